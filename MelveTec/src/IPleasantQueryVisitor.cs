using System.Linq.Expressions;
using NHibernate.Engine;
using Pleasant.DependencyInjection;

namespace MelveTec
{
	/// <summary>
	/// Rewrites the expression of every LINQ query a repository or typed reader runs.
	/// </summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IPleasantQueryVisitor
	{
		Expression Visit(Expression expression, ISessionImplementor session);
	}
}
