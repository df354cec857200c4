/*
 * Lets the NHibernate LINQ provider translate the DbAddHours extension on DateTimeOffset into an
 * HQL call to a function named addhours. SupportedMethods names the method this generator handles,
 * and its lambda is only inspected. Because DbAddHours is an extension method, arguments[0] is the
 * date and arguments[1] is the hour count.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Reflection;
using NHibernate.Hql.Ast;
using NHibernate.Linq;
using NHibernate.Linq.Functions;
using NHibernate.Linq.Visitors;
using Pleasant.Extensions;

namespace MelveTec.Linq
{
    public class AddHours : IHqlGeneratorForMethod
    {
        public HqlTreeNode BuildHql(MethodInfo method, Expression targetObject, ReadOnlyCollection<Expression> arguments, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            return treeBuilder.MethodCall("addhours",
                visitor.Visit(arguments[0]).AsExpression(),
                visitor.Visit(arguments[1]).AsExpression());
        }

        public IEnumerable<MethodInfo> SupportedMethods
        {
            get
            {
                return new[]{ ReflectionHelper.GetMethodDefinition<DateTimeOffset>(x => x.DbAddHours(0)),  };
            }
        }
    }
}
