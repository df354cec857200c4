/*
 * Lets the NHibernate LINQ provider translate the DbStartOfWeekMonday extension on DateTime into
 * an HQL call to a function named startofweekmonday. SupportedMethods names the handled method
 * through an inspected lambda. Being an extension method, it passes its date as arguments[0]
 * rather than as targetObject.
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
    public class StartOfWeekMonday : IHqlGeneratorForMethod
    {
        public HqlTreeNode BuildHql(MethodInfo method, Expression targetObject, ReadOnlyCollection<Expression> arguments, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            return treeBuilder.MethodCall("startofweekmonday",
                visitor.Visit(arguments[0]).AsExpression());
        }

        public IEnumerable<MethodInfo> SupportedMethods
        {
            get
            {
                return new[]{ ReflectionHelper.GetMethodDefinition<DateTime>(x => x.DbStartOfWeekMonday()),  };
            }
        }
    }
}
