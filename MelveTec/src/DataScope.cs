/*
 * Tracks which DataRepository code should use by keeping a stack of nested scopes in the shared
 * ambient context, which it gets from the service locator. Each scope gets its repository from a
 * RepoSource when it is built and hands it back to that source on Dispose. CurrentRepository
 * answers from the innermost stacked scope and falls back to a separately stored ambient scope.
 * Scopes must be disposed in the reverse order of creation, since Dispose only pops the top of the
 * stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Context;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Logging;

namespace MelveTec
{
	public class DataScope : IDisposable
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();
		private const string AmbientScopeKey = "MelveTec.DataScope.AmbientScope";
		private const string ScopeStackKey = "MelveTec.DataScope.ScopeStack";
		private RepoSource _repoSource;

		private static IAmbientContext Context
		{
			get { return Service.Get<IAmbientContext>(); }
		}

		protected static Stack<DataScope> ScopeStack
		{
			get { return (Stack<DataScope>)Context.GetOrDefault(ScopeStackKey); }
			set { Context[ScopeStackKey] = value; }
		}

		private static DataScope AmbientScope
		{
			get { return (DataScope)Context.GetOrDefault(AmbientScopeKey); }
			set { Context[AmbientScopeKey] = value; }
		}

		public DataRepository Repository { get; private set; }

		public static DataRepository CurrentRepository
		{
			get
			{
				if (ScopeStack != null && ScopeStack.Count > 0)
				{
					return ScopeStack.Peek().Repository;
				}
				if (AmbientScope != null)
				{
					return AmbientScope.Repository;
				}
				throw new RepositoryUnavailableException("No DataScope is active.");
			}
		}

		public static bool HasCurrentRepository
		{
			get
			{
				if (ScopeStack != null && ScopeStack.Count > 0)
				{
					return true;
				}
				if (AmbientScope != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Lists the stacked scopes innermost first, since Stack enumerates in pop order, with the
		/// ambient scope, if any, last. RepoSource and TransactionDataScope search this list for a
		/// repository.
		/// </summary>
		internal static IEnumerable<DataScope> AvailableScopes
		{
			get
			{
				IEnumerable<DataScope> scopes = ScopeStack ?? Enumerable.Empty<DataScope>();
				if (AmbientScope != null)
				{
					scopes = scopes.ConcatItem(AmbientScope);
				}
				return scopes;
			}
		}

		public DataScope()
			: this(RepoSource.Inherit())
		{ }

		/// <summary>
		/// A scope on a repository of its own when newRepository, else on the one in scope.
		/// </summary>
		public DataScope(bool newRepository)
			: this(newRepository ? RepoSource.New() : RepoSource.Inherit())
		{ }

		public DataScope(RepoSource repoSource)
			: this(repoSource, () => { })
		{ }

		/// <summary>
		/// The ambient scope is stored outside the stack, so the nesting check in Dispose does not
		/// apply to it, and it only serves as the fallback when the stack is empty.
		/// </summary>
		[Obsolete("Use of ambient scope is not recommended")]
		public DataScope(RepoSource repoSource, bool setAsAmbientScope)
		{
			if (setAsAmbientScope)
			{
				_repoSource = repoSource;
				Repository = repoSource.Acquire();
				AmbientScope = this;
				if (Log.IsTraceEnabled)
				{
					Log.Trace("Activating repository: " + Repository.GetType().FullName + " (" + Repository.GetHashCode() + ") [Set AmbientScope]" + Environment.NewLine + Environment.StackTrace.Indent(4));
				}
			}
			else
			{
				Initialize(repoSource);
			}
		}

		/// <summary>
		/// The validator runs before Initialize pushes this scope, so it sees the scopes as they
		/// were before; TransactionDataScope uses this to compare itself with the enclosing
		/// transaction.
		/// </summary>
		protected DataScope(RepoSource repoSource, Action stateValidator)
		{
			stateValidator();
			Initialize(repoSource);
		}

		protected void Initialize(RepoSource repoSource)
		{
			// The stack is created on first use, and Dispose removes its key again once the stack
			// is empty.
			if (ScopeStack == null)
			{
				ScopeStack = new Stack<DataScope>();
			}
			_repoSource = repoSource;
			Repository = repoSource.Acquire();
			ScopeStack.Push(this);
			if (Log.IsTraceEnabled)
			{
				Log.Trace("Activating repository: " + Repository.GetType().FullName + " (" + Repository.GetHashCode() + ") [DataScope Pushed]" + Environment.NewLine + Environment.StackTrace.Indent(4));
			}
		}

		public virtual void Dispose()
		{
			if (this != AmbientScope && ScopeStack.Count != 0)
			{
				// Only the innermost scope may be disposed; disposing an outer one first throws
				// before anything is popped or released.
				if (ScopeStack.Peek() != this)
				{
					throw new InvalidOperationException("Attempting to dispose of a scope without proper nesting.");
				}
				ScopeStack.Pop();
				if (ScopeStack.Count == 0)
				{
					Context.Remove(ScopeStackKey);
				}
				if (Log.IsTraceEnabled)
				{
					string newTopName = "NONE";
					if (ScopeStack != null && ScopeStack.Count > 0)
					{
						newTopName = ScopeStack.Peek().Repository.GetType().FullName + " (" + ScopeStack.Peek().Repository.GetHashCode() + ")";
					}
					Log.Trace("Activating repository: " + newTopName + " [DataScope Popped: " + Repository.GetType().FullName + " (" + Repository.GetHashCode() + ")]" + Environment.NewLine + Environment.StackTrace.Indent(4));
				}
			}
			if (this == AmbientScope)
			{
				AmbientScope = null;
			}
			// The repository goes back to the source that produced it, which disposes it only if
			// that source created it.
			_repoSource.Release(Repository);
			Repository = null;
		}
	}
}
