/*
 * Expression visitor that swaps the query source inside a LINQ expression tree. Constants whose
 * type matches SourceIQueryableType are replaced by a constant holding TargetIQueryable. Every
 * other node goes through the standard ExpressionVisitor walk. TargetIQueryable must be assigned
 * before Visit runs on any tree that contains such a constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pleasant.Web.Mvc.ViewModel
{
	public class RewritingIQueryableVisitor : ExpressionVisitor
	{		
		public IQueryable TargetIQueryable { get; protected internal set; }
		public Type SourceIQueryableType { get; private set; }
		
		public RewritingIQueryableVisitor(Type sourceIQueryableType)
		{
			if (sourceIQueryableType == null) { throw new ArgumentNullException("sourceIQueryableType"); }
			
			SourceIQueryableType = sourceIQueryableType;
		}

		protected override Expression VisitConstant(ConstantExpression node)
		{
			// A constant matches when it has the exact source type or shares its generic
			// definition, so with a source of EnumerableQuery<A> a constant of EnumerableQuery<B>
			// is replaced as well.
			if ((node.Type.IsGenericType && SourceIQueryableType.IsGenericType && node.Type.GetGenericTypeDefinition() == SourceIQueryableType.GetGenericTypeDefinition()) ||
				node.Type == SourceIQueryableType)
			{
				// The new constant is typed from TargetIQueryable.GetType(), so a null target
				// throws here instead of producing a constant.
				return Expression.Constant(TargetIQueryable, TargetIQueryable.GetType());
			}

			return base.VisitConstant(node);
		}
				
		public override Expression Visit(Expression node)
		{
			if (SourceIQueryableType == null) { throw new NullReferenceException("SourceIQueryableType must be set"); }

			return base.Visit(node);
		}

		/// <summary>
		/// Copy-on-write: returns the original collection when no element changes. On the first
		/// changed element, say index 1 of [a, b, c], it copies the unchanged prefix [a] and then
		/// appends every later result, giving [a, b', c].
		/// </summary>
		protected virtual System.Collections.ObjectModel.ReadOnlyCollection<Expression> VisitExpressionList(System.Collections.ObjectModel.ReadOnlyCollection<Expression> original)
		{
			List<Expression> list = null;
			for (int i = 0, n = original.Count; i < n; i++)
			{
				Expression p = this.Visit(original[i]);
				if (list != null)
				{
					list.Add(p);
				}
				else if (p != original[i])
				{
					list = new List<Expression>(n);
					for (int j = 0; j < i; j++)
					{
						list.Add(original[j]);
					}
					list.Add(p);
				}
			}
			if (list != null)
			{
				return list.AsReadOnly();
			}
			return original;
		}
	}
}
