/*
 * A concrete, lazily loaded ActiveRecord footprint entity that adds only a parameterless
 * constructor to FootPrintBase.
 */
namespace Pleasant.Web.VisitorTracker {
	using System;
	using Castle.ActiveRecord;
	using NHibernate;
	using NHibernate.Criterion;
	using MelveTec;
	using Pleasant.Watchers;
	using SelviTia.Support;
	
        [ActiveRecord(Lazy = true)]
        public class FootPrint : FootPrintBase {
		public FootPrint() :
			base() { }
	}
}
