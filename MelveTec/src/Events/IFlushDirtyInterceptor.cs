/*
 * Declares a hook shaped like NHibernate's IInterceptor.OnFlushDirty; under that contract, an
 * implementer returns true when it changed the currentState array.
 */
using NHibernate.Event;
using NHibernate.Type;
using Pleasant.DependencyInjection;

//----------------------------------------------------------------------------------------------
// This is an automatically generated file (HibernateExtensions v2.3.2.0)
//----------------------------------------------------------------------------------------------

namespace MelveTec.Events {
	public interface IFlushDirtyInterceptor {
		bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types);
	}
}
