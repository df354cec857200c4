namespace KeywordBuilder.Data {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SelviTia", "3.0.22")]
	public class KeywordBuilderModelEnumStringUserTypeMatchType : NHibernate.Type.EnumStringType<MatchType> {
	}
}
