namespace KeywordBuilder.Data {
	using NHibernate.Properties;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SelviTia", "3.0.22")]
	public class KeywordBuilderModelInternalPropertyAccessor : IPropertyAccessor {
		
		private NHibernate.Properties.BasicPropertyAccessor accessor = new NHibernate.Properties.BasicPropertyAccessor();
		
		public bool CanAccessThroughReflectionOptimizer {
			get {
				return false;
			}
		}
		
		public NHibernate.Properties.IGetter GetGetter(System.Type theClass, string propertyName) {
			return accessor.GetGetter(theClass, propertyName + "Internal");
		}
		
		public NHibernate.Properties.ISetter GetSetter(System.Type theClass, string propertyName) {
			return accessor.GetSetter(theClass, propertyName + "Internal");
		}
	}
}
