/*
 * Maps calls to object.Equals(object) in a LINQ query to an HQL equality between the visited
 * receiver and the visited argument, so x.Equals(y) becomes x = y. Unlike the date generators,
 * this one reads targetObject, because Equals is an instance method and its receiver is not among
 * the arguments.
 */
using System;
using NHibernate.Hql.Ast;
using System.Collections.ObjectModel;
using NHibernate.Linq;
using System.Linq.Expressions;
using NHibernate.Linq.Functions;
using System.Collections.Generic;
using System.Reflection;
using NHibernate.Linq.Visitors;

namespace MelveTec.Linq
{
    public class ObjectEquals : IHqlGeneratorForMethod
    {
        public HqlTreeNode BuildHql(MethodInfo method, Expression targetObject, ReadOnlyCollection<Expression> arguments, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            return treeBuilder.Equality(
                visitor.Visit(targetObject).AsExpression(),
                visitor.Visit(arguments[0]).AsExpression()
                );
        }

        public IEnumerable<MethodInfo> SupportedMethods
        {
            get
            {
                return new[]
                       {
                           ReflectionHelper.GetMethodDefinition<object>(x =>
                                                                        x.Equals(x))
                       };
            }
        }
    }
}
