/*
 * Turns LINQ queries over view models into queries over the model type and runs them on the
 * model's provider. It then replays the original query in memory over view models built from the
 * results. In Execute, eager-fetch calls are stripped from the base query. VisitMember and
 * TranslateMemberExpression then swap each view-model member access for the mapped model
 * expression taken from the per-thread property map. Any failure falls back to running the whole
 * query in memory over the unoptimized base query.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using NHibernate.Util;
using LinqKit.Core;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Logging;
using Pleasant.Reflection;
using Pleasant.Web.Mvc.Config;
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc.ViewModel.Attribute;

namespace Pleasant.Web.Mvc.ViewModel
{

	public partial class VMQueryExecutor<TViewModel, TModel>
		: RewritingTypeVisitor<TViewModel, TModel>
		where TViewModel : VMBaseDynamic<TViewModel, TModel>, new()
		where TModel : class
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Per-thread map from each view-model type to its property maps. TranslateMemberExpression
		/// resolves every member access through it, and a type missing from it raises
		/// UnknownViewModel.
		/// </summary>
		[ThreadStatic]
		protected static IDictionary<Type, IEnumerable<ModelMap.PropertyMap>> ViewModelPropertyMap = null;


		public new IQueryable<TModel> TargetIQueryable
		{
			get { return (IQueryable<TModel>)base.TargetIQueryable; }
			protected internal set { base.TargetIQueryable = value; }
		}



		public VMQueryExecutor()
			: base(typeof(QueryableVM<,,,>))
		{
			// Runs RegisterModelMap for TViewModel on construction, before any expression is
			// visited.
			RegisterModelMap<TViewModel>();
		}


		/// <summary>
		/// Recursively rewrites a view-model member chain into model terms. For vm.Child.Name it
		/// first translates vm.Child, recursing until node.Expression is the parameter; there the
		/// as-cast gives null and targetParam is returned. That result is then substituted for the
		/// parameter of the Name map's QueryExpression lambda. A suppress attribute on the property
		/// only allows an automatic nullable adjustment; otherwise it aborts optimization with its
		/// reason.
		/// </summary>
		protected virtual Expression TranslateMemberExpression(MemberExpression node, ParameterExpression originalParam, ParameterExpression targetParam)
		{
			if (node == null || node.Expression == null)
			{
				return targetParam;
			}

			IEnumerable<ModelMap.PropertyMap> propertyMaps = ViewModelPropertyMap.SingleOrDefault(m => m.Key == node.Expression.Type).Value;

			if (propertyMaps == null)
			{
				throw QueryOptimizationException.UnknownViewModel(node.Expression.Type);
			}

			ModelMap.PropertyMap propertyMap = propertyMaps.FirstOrDefault(m => m.Property.Name == node.Member.Name);

			if (propertyMap == null)
			{
				throw QueryOptimizationException.UnmappedProperty(node.Expression.Type, node.Member.Name);
			}

			LambdaExpression rightSideLambda;

			try
			{
				// The map object is read by reflection, so a map type without a QueryExpression
				// property fails here and is reported as MappingNotFound.
				rightSideLambda = (LambdaExpression)propertyMap.Map.GetPropertyValue("QueryExpression");
			}
			catch (Exception e)
			{
				throw QueryOptimizationException.MappingNotFound(node.Expression.Type, propertyMap, "QueryExpression does not exist on " + propertyMap.Map.GetType().Name, e);
			}

			Expression propExpr = TranslateMemberExpression(node.Expression as MemberExpression, originalParam, targetParam);
			var replaceVisit = new ParameterReplacementRewriter();

			Expression expr = rightSideLambda.Body;
			SuppressGridOptimizationErrorsAttribute suppress = QueryOptimizationHelpers.GetSuppressAttribute(node.Expression.Type, propertyMap.Property);

			// A Convert wrapper, such as the boxing cast in a lambda typed to return object, is
			// removed so that the underlying type is what gets compared with the view-model
			// property type.
			if (expr is UnaryExpression)
			{
				var unaryExpression = (UnaryExpression)expr;

				if (unaryExpression.NodeType == ExpressionType.Convert)
				{
					expr = unaryExpression.Operand;
				}

				if (expr.Type.IsNullable() != propertyMap.Property.PropertyType.IsNullable())
				{
					if (suppress != null)
					{
						Log.TraceFormat("Query Optimization Override: Automatic nullable conversion on {0}.{1}, mapping {2} to {3}",
							node.Expression.Type.Name, propertyMap.Property.Name, expr.Type, propertyMap.Property.PropertyType);

						// converting from a nullable type to a non-nullable type
						if (expr.Type.IsNullable() && !propertyMap.Property.PropertyType.IsNullable())
						{
							// Activator yields the default value of the property type, so for an
							// int property this builds expr ?? 0.
							expr = Expression.Coalesce(expr, Expression.Constant(Activator.CreateInstance(propertyMap.Property.PropertyType)));
						}
						else if (!expr.Type.IsNullable() && propertyMap.Property.PropertyType.IsNullable())
						{
							expr = Expression.Convert(expr, propertyMap.Property.PropertyType);
						}

						// suppressed
						suppress = null;
					}
					else
					{
						throw QueryOptimizationException.NullableMismatch(node.Expression.Type, expr.Type, propertyMap);
					}
				}
			}

			// A suppress attribute still set here was not used up by a nullable adjustment, so
			// optimization is refused for this property.
			if (suppress != null)
			{
				throw QueryOptimizationException.OptimizationDisabled(suppress.Reason);
			}

			Expression propertyMapExpression;

			try
			{
				propertyMapExpression = replaceVisit.Rewrite(expr, rightSideLambda.Parameters[0], propExpr);
			}
			catch (Exception e)
			{
				throw QueryOptimizationException.MappingFailure(node.Expression.Type, expr.Type, propertyMap, e);
			}

			return propertyMapExpression;
		}

		/// <summary>
		/// Accesses rooted in a view-model parameter go through the property maps. Other accesses
		/// on a rewriteable type visit their inner expression first. When that changes the closed
		/// generic type, the member is looked up again by name, because MakeMemberAccess needs a
		/// member of the new type.
		/// </summary>
		protected override Expression VisitMember(MemberExpression node)
		{
			ParameterExpression param = GetVMBaseMember(node);

			if (param == null)
				if (node.Expression != null && HasRewriteableType(node.Expression.Type))
				{
					Expression rewritten = Visit(node.Expression);

					if (rewritten != node.Expression)
					{
						var member = node.Member;

						if (rewritten.Type.IsGenericType
							&& node.Member.DeclaringType.IsGenericType
							&& rewritten.Type.GetGenericTypeDefinition() == node.Member.DeclaringType.GetGenericTypeDefinition()
							&& rewritten.Type != node.Member.DeclaringType)
						{
							if (member.MemberType == MemberTypes.Property)
							{
								member = rewritten.Type.GetProperty(member.Name);
							}
							else
							{
								member = rewritten.Type.GetField(member.Name);
							}
						}

						return Expression.MakeMemberAccess(rewritten, member);
					}

					return rewritten;
				}
				else
				{
					return base.VisitMember(node);
				}

			ParameterExpression targetParam = null;

			// Without an entry in the base visitor's parameter map, targetParam stays null, and
			// that is what the root of the chain then translates to.
			if (ParamExpressionMap.ContainsKey(param))
			{
				targetParam = ParamExpressionMap[param];
			}

			return TranslateMemberExpression(node, param, targetParam);
		}

		protected override Expression VisitBinary(BinaryExpression node)
		{
			return base.VisitBinary(node);
		}

		/// <summary>
		/// isEnumerable chooses between executing a scalar result, such as Count, and producing a
		/// sequence. The translated model query's result, or on failure the unoptimized base query,
		/// is converted to view models. The original expression is then replayed over them with
		/// LINQ to Objects.
		/// </summary>
		public TResult Execute<TResult>(Expression expression, DataRepository repo, bool isEnumerable)
		{
			var elementType = TypeSystem.GetElementType(expression.Type);
			var hasValidQuery = true;


			IQueryable<TModel> memoryIQueryable = null;
			IQueryable<TModel> preOptimizedIQueryable = TargetIQueryable;

			try
			{
				// Prepare and modify the query graph for query optimization.
				// Fetch and some other methods are removed temporarily.
				var preExecMethods = new List<string> { "Fetch", "FetchMany", "ThenFetch", "ThenFetchMany", "Distinct" };

				var methodStripVisitor = new MethodStrippingVisitor(preExecMethods, new List<string>() { "Count" });
				methodStripVisitor.PreProcess(expression);

				// AsExpandable from LinqKit lets expressions composed inside the query be expanded
				// before the model provider sees them.
				TargetIQueryable = ((IQueryable<TModel>)TargetIQueryable.Provider.CreateQuery(methodStripVisitor.Replace(TargetIQueryable.Expression))).AsExpandable<TModel>();

				Expression replacedExpression = Visit(expression);

				// when not enumerable, execute normal expression
				if (!isEnumerable)
				{
					return (TResult)TargetIQueryable.Provider.Execute(replacedExpression);
				}

				memoryIQueryable = (IQueryable<TModel>)TargetIQueryable.Provider.Execute(replacedExpression);
			}
			catch (Exception e)
			{
				var queryException = e as QueryOptimizationException
									  ?? QueryOptimizationException.ExecutionFailure(typeof(TViewModel), typeof(TModel), e);

				// Failures are rethrown only while a debugger is attached and configuration
				// enforces optimization, and never when the failure itself asked to disable
				// optimization. Otherwise they are logged and the query degrades to the in-memory
				// path.
				if (Debugger.IsAttached && Service.Get<IPleasantWebMvcConfigFactory>().Build().EnforceGridOptimization && !queryException.DisableOptimization)
				{
					throw queryException;
				}

				if (queryException.DisableOptimization)
				{
					Log.Trace(string.Format("Query Optimization Override: {0}", queryException.DisableOptimizationReason ?? "No reason provided"), e);
				}
				else
				{
					Log.Warn(queryException.Message, e);
				}

				hasValidQuery = false;

				// use default query so we still show something
				memoryIQueryable = preOptimizedIQueryable;
			}


			IEnumerable<TViewModel> memoryList = VMBaseDynamic<TViewModel, TModel>.FromModel(memoryIQueryable);
			IQueryable<TViewModel> memoryIQueryableResult = memoryList.AsQueryable();

			var queryVisitor = new RewritingIQueryableVisitor(typeof(QueryableVM<,,,>))
			{
				TargetIQueryable = memoryIQueryableResult
			};
			// Replays the caller's original expression over the in-memory view models, so its
			// filters and ordering apply here as well.
			Expression memoryExpr = queryVisitor.Visit(expression);

			// The translated store query already contained the Skip, so it is removed from the
			// in-memory replay. Applying it a second time would skip past the rows of the returned
			// page.
			if (hasValidQuery)
			{
				var methodStripVisitor = new MethodStrippingVisitor(new List<string> { "Skip" }, null);
				memoryExpr = methodStripVisitor.Replace(memoryExpr);
			}

			if (isEnumerable)
			{
				return (TResult)memoryIQueryableResult.Provider.CreateQuery(memoryExpr);
			}

			return (TResult)memoryIQueryableResult.Provider.Execute(memoryExpr);
		}


		/// <summary>
		/// Follows node.Expression down a chain of member accesses to the innermost one. It returns
		/// that access's target when it is of a VMBaseDynamic type; for vm.Child.Name this is vm.
		/// Null means the chain is not rooted in a view model.
		/// </summary>
		protected ParameterExpression GetVMBaseMember(MemberExpression node)
		{
			while (node.Expression != null && node.Expression is MemberExpression)
			{
				node = (MemberExpression)node.Expression;
			}

			if (node.Expression != null && typeof(VMBaseDynamic).IsAssignableFrom(node.Expression.Type))
			{
				return (ParameterExpression)node.Expression;
			}

			return null;
		}

		protected virtual MemberExpression VMExpression(Expression<Func<TViewModel, object>> exp)
		{
			return (MemberExpression)exp.Body;
		}

		/// <summary>
		/// Returns the body of a model lambda, with its parameter replaced by targetParam when one
		/// is given, so that a hand-written model expression can be spliced into a translated
		/// query.
		/// </summary>
		public Expression ModelExpression(ParameterExpression targetParam, Expression<Func<TModel, object>> exp)
		{
			return ModelExpression<TModel>(targetParam, exp);
		}

		private Expression ModelExpression<T>(ParameterExpression targetParam, Expression<Func<T, object>> exp)
		{
			Expression body = exp.Body;

			if (targetParam != null)
			{
				if (targetParam.Type != typeof(T))
				{
					throw new ArgumentException(string.Format("targetParam type should be '{0}'", typeof(TModel).Name), "targetParam");
				}

				var replaceVisit = new ParameterReplacementRewriter();
				return replaceVisit.Rewrite(body, exp.Parameters[0], targetParam);
			}

			return body;
		}

		protected static bool AreEqual(MemberExpression e1, MemberExpression e2)
		{
			return e1.Member.Equals(e2.Member);
		}

		private static bool IsQueryOverDataSource(Expression expression)
		{
			// If expression represents an unqueried IQueryable data source instance, 
			// expression is of type ConstantExpression, not MethodCallExpression. 
			if (!(expression is MethodCallExpression))
				throw new InvalidProgramException("No query over the data source was specified.");

			return expression is MethodCallExpression;
		}



		/// <summary>
		/// Finds the view-model type behind a property: the property type itself, the T of
		/// IList&lt;T&gt; or IEnumerable&lt;T&gt;, or an array's element type. Other types, such as
		/// List&lt;T&gt;, leave vmType null and are skipped. RegisterModelMap is then invoked by
		/// reflection, closed over that type, because the type is only known at run time.
		/// </summary>
		private static void RegisterChildModelMap<TVM>(ModelMap.PropertyMap p) where TVM : VMBaseDynamic, new()
		{
			if (ModelMap.IsViewModelProperty(p.Property) || ModelMap.IsEnumerableViewModelProperty(p.Property))
			{
				Type vmType = null;

				if (ModelMap.IsViewModelProperty(p.Property))
				{
					// just a foreign ViewModel
					vmType = p.Property.PropertyType;
				}
				else
				{
					// IEnumerable or IList of child view models
					if (p.Property.PropertyType.IsGenericType)
					{
						if (p.Property.PropertyType.GetGenericTypeDefinition() == typeof(IList<>)
							|| p.Property.PropertyType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
						{
							vmType = p.Property.PropertyType.GetGenericArguments()[0];
						}
					}

					// if not IEnumerable/IList, try array
					if (p.Property.PropertyType.IsArray)
					{
						vmType = p.Property.PropertyType.GetElementType();
					}
				}

				// if we don't know the viewmodel type then return
				if (vmType == null)
					return;

				MethodInfo reg = typeof(VMQueryExecutor<TViewModel, TModel>).GetMethod("RegisterModelMap", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				reg.GetGenericMethodDefinition().MakeGenericMethod(vmType).Invoke(null, new object[0]);
			}
		}
	}
}
