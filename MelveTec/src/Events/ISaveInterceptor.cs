/*
 * Declares a hook shaped like NHibernate's IInterceptor.OnSave; under that contract, returning
 * true means the implementer modified the state array.
 */
using NHibernate.Event;
using NHibernate.Type;
using Pleasant.DependencyInjection;

//----------------------------------------------------------------------------------------------
// This is an automatically generated file (HibernateExtensions v2.3.2.0)
//----------------------------------------------------------------------------------------------

namespace MelveTec.Events {
	public interface ISaveInterceptor {
		bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types);
	}
}
