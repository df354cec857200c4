/*
 * Rewrites an expression tree written against TViewModel into one typed against TModel, building
 * on the source-swapping visitor. Lambdas, parameters and generic method calls whose types contain
 * TViewModel, directly or as a nested generic argument, are rebuilt through RewriteType.
 * HasRewriteableType decides whether a node needs rebuilding at all. Parameter replacements are
 * cached in ParamExpressionMap so that a lambda's parameter list and its body refer to the same
 * new ParameterExpression objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pleasant.Web.Mvc.ViewModel
{
	public class RewritingTypeVisitor<TViewModel, TModel> : RewritingIQueryableVisitor
	{
		/// <summary>
		/// Maps each original parameter to its replacement; entries persist for the lifetime of the
		/// visitor instance.
		/// </summary>
		protected Dictionary<ParameterExpression, ParameterExpression> ParamExpressionMap { get; set; }

		public RewritingTypeVisitor(Type sourceIQueryableType)
			: base(sourceIQueryableType)
		{
			ParamExpressionMap = new Dictionary<ParameterExpression, ParameterExpression>();
		}

		protected override Expression VisitLambda<T>(Expression<T> node)
		{
			Type type = typeof(T);
			if (type.IsGenericType)
			{
				Type[] genArgs = type.GetGenericArguments();
				// Example: Func<TViewModel, bool> contains TViewModel, so it becomes Func<TModel,
				// bool>, while Func<int, string> is left to the base visitor.
				if (!genArgs.Any(a => HasRewriteableType(a)))
				{
					return base.VisitLambda<T>(node);
				}

				Type generic = type.GetGenericTypeDefinition();
				Type newType = generic.MakeGenericType(genArgs.Select(a => RewriteType(a)).ToArray());

				// Parameters are visited before the body, so the body's references hit the map
				// entries created here and resolve to the same instances.
				List<ParameterExpression> newParams = node.Parameters.Select(p =>
				{
					ParameterExpression newP = (ParameterExpression)Visit(p);

					if (p == newP)
					{
						return p;
					}
					
					return newP;
				}).ToList();

				// base.Visit dispatches back into these overrides, so the body's parameters,
				// source constants and generic method calls are rewritten too.
				return Expression.Lambda(newType, base.Visit(node.Body), node.Name, newParams);
			}

			return base.VisitLambda<T>(node);
		}

		protected override Expression VisitParameter(ParameterExpression node)
		{
			if (node.Type == typeof(TViewModel))
			{
				if (ParamExpressionMap.ContainsKey(node))
				{
					return ParamExpressionMap[node];
				}

				// A TViewModel parameter becomes a TModel parameter named "m"; unlike the generic
				// branch below, the original name is not kept.
				ParameterExpression p = Expression.Parameter(typeof(TModel), "m");
				ParamExpressionMap.Add(node, p);
				return p;
			}
			else if (HasRewriteableType(node.Type))
			{
				if (ParamExpressionMap.ContainsKey(node))
				{
					return ParamExpressionMap[node];
				}

				Type generic = node.Type.GetGenericTypeDefinition();
				Type[] genArgs = node.Type.GetGenericArguments();
				Type newType = generic.MakeGenericType(genArgs.Select(a => RewriteType(a)).ToArray());

				// One parameter is created per original and kept in the map, so every reference
				// to it shares an instance.
				ParameterExpression newP = Expression.Parameter(newType, node.Name);
				ParamExpressionMap.Add(node, newP);
				return newP;
			}

			return base.VisitParameter(node);
		}

		protected override Expression VisitMethodCall(MethodCallExpression node)
		{
			// Non-generic methods return an empty array here, so they fall through to the base
			// visitor.
			Type[] genParams = node.Method.GetGenericArguments();

			if (genParams.Any(a => HasRewriteableType(a)))
			{
				System.Reflection.MethodInfo generic = node.Method.GetGenericMethodDefinition();
				// Example: Queryable.Where<TViewModel>(source, lambda) is rebuilt as
				// Queryable.Where<TModel> with its instance and arguments visited, so the source
				// constant and the lambda are rewritten to match.
				System.Reflection.MethodInfo newMethod = generic.MakeGenericMethod(genParams.Select(a => RewriteType(a)).ToArray());

				Expression obj = Visit(node.Object);
				IEnumerable<Expression> args = VisitExpressionList(node.Arguments);
				return Expression.Call(obj, newMethod, args);
			}

			return base.VisitMethodCall(node);
		}

		/// <summary>
		/// Recursively substitutes TModel for TViewModel, e.g. IEnumerable&lt;KeyValuePair&lt;int,
		/// TViewModel&gt;&gt; becomes IEnumerable&lt;KeyValuePair&lt;int, TModel&gt;&gt;;
		/// non-generic types other than TViewModel come back unchanged.
		/// </summary>
		protected Type RewriteType(Type type)
		{
			if (type == typeof(TViewModel))
			{
				return typeof(TModel);
			}
			else if (type.IsGenericType)
			{
				Type generic = type.GetGenericTypeDefinition();
				Type[] genParams = type.GetGenericArguments();
				return generic.MakeGenericType(genParams.Select(a => RewriteType(a)).ToArray());
			}

			return type;
		}

		/// <summary>
		/// Follows the same recursion as RewriteType, so it is true exactly when RewriteType would
		/// return a different type.
		/// </summary>
		protected bool HasRewriteableType(Type type)
		{
			if (type == typeof(TViewModel))
			{
				return true;
			}
			else if (type.IsGenericType)
			{
				Type[] genParams = type.GetGenericArguments();
				return genParams.Any(a => HasRewriteableType(a));
			}

			return false;
		}
	}
}
