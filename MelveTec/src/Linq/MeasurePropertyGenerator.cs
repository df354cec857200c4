/*
 * Implements NHibernate LINQ's per-property HQL generator. BuildHql ignores the member and the
 * tree builder and returns what the visitor produces for the given expression, converted to an HQL
 * expression node.
 */
using System.Linq.Expressions;
using System.Reflection;
using NHibernate.Hql.Ast;
using NHibernate.Linq.Visitors;
using NHibernate.Linq.Functions;
using NHibernate.Type;
using Pleasant.Extensions;

namespace MelveTec.Linq
{
    public class MeasurePropertyGenerator : IHqlGeneratorForProperty
    {
        private readonly MemberInfo[] _supportedProperties;

        public HqlTreeNode BuildHql(MemberInfo member, Expression expression, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            return visitor.Visit(expression).AsExpression();
        }

        #region IHqlGeneratorForProperty Members

        public System.Collections.Generic.IEnumerable<MemberInfo> SupportedProperties
        {
            get { return _supportedProperties; }
        }

        #endregion
    }
}
