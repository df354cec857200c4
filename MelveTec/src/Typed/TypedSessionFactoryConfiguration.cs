/*
 * Connection and revision listener settings, assigned only within this assembly by a builder.
 */
using NHibernate.Envers;

namespace MelveTec.Typed
{
	public abstract class TypedSessionFactoryConfiguration
	{
		public ConnectionInfo ConnectionInfo { get; internal set; }
		public IRevisionListener RevisionListener { get; internal set; }
	}
}
