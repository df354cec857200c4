/*
 * Declares a delete hook whose parameters match NHibernate's IInterceptor.OnDelete: the entity,
 * its id, and its state, property names and types as index-aligned arrays.
 */
using NHibernate.Event;
using NHibernate.Type;
using Pleasant.DependencyInjection;

//----------------------------------------------------------------------------------------------
// This is an automatically generated file (HibernateExtensions v2.3.2.0)
//----------------------------------------------------------------------------------------------

namespace MelveTec.Events {
	public interface IDeleteInterceptor {
		void OnDelete(object entity, object id, object[] state, string[] propertyNames, IType[] types);
	}
}
