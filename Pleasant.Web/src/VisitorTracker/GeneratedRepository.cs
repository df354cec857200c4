namespace Pleasant.Web.VisitorTracker {
	using System.Linq.Expressions;
	
}
