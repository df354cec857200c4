namespace Pleasant.Web.VisitorTracker {
	using Castle.ActiveRecord;
	using NHibernate;
	using NHibernate.Persister.Entity;
	using NHibernate.Properties;
	using NHibernate.Criterion;
	using Pleasant.Watchers;
	using MelveTec;
	using SelviTia.Support;
	
}
