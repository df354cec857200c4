/*
 * Rewrites an expression tree by replacing each call to a listed method, matched by name alone and
 * ignoring case, with its first argument, so Foo(a, b) becomes a. With conditional names,
 * PreProcess must run first: it walks the tree and turns replacing on if any call matches one of
 * them, and otherwise Replace returns the tree unchanged. Without conditional names, replacing is
 * on from construction. Once on, the flag is never cleared, so reusing one instance on another
 * tree keeps stripping.
 */
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pleasant.Web.Mvc.ViewModel
{
    public class MethodStrippingVisitor : ExpressionVisitor
    {
        private bool _isPrePass;
        private bool _doReplace;

        public IList<string> MethodNamesToStrip { get; protected set; }

        public IList<string> ConditionalMethodNames { get; protected set; }


        public MethodStrippingVisitor(IList<string> stripMethodNames, IList<string> conditionalMethodNames = null)
        {
            if (stripMethodNames == null)
                throw new ArgumentNullException("stripMethodNames");

            MethodNamesToStrip = stripMethodNames;
            ConditionalMethodNames = conditionalMethodNames;

            //If conditions are empty then do not do a pre-pass
            if (ConditionalMethodNames == null)
                _doReplace = true;
        }

        /// <summary>
        /// Trims the expression tree if the pre-pass found any of the conditional method calls, or if there are no conditions
        /// </summary>
        public Expression Replace(Expression node)
        {
            if (!_doReplace)
                return node;

            return Visit(node);
        }

        public void PreProcess(Expression node)
        {
            if (ConditionalMethodNames == null)
                return;

            _isPrePass = true;
            Visit(node);
            _isPrePass = false;
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (_isPrePass)
                return PreProcessVisitMethodCall(node);

            return ReplaceVisitMethodCall(node);
        }

        protected Expression PreProcessVisitMethodCall(MethodCallExpression node)
        {
            if (ConditionalMethodNames.Contains(node.Method.Name, StringComparer.InvariantCultureIgnoreCase))
                _doReplace = true;

            return base.VisitMethodCall(node);
        }

        protected Expression ReplaceVisitMethodCall(MethodCallExpression node)
        {
            if (MethodNamesToStrip.Contains(node.Method.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                // The receiver is visited but dropped, so stripping an instance call keeps only
                // its first argument. A call with no arguments makes First throw, and that
                // argument's type must fit the enclosing node or rebuilding that node fails.
                Visit(node.Object);
                var args = Visit(node.Arguments);

                return args.First();
            }

            return base.VisitMethodCall(node);
        }
    }
}
