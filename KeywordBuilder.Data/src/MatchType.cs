namespace KeywordBuilder.Data {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SelviTia", "3.0.22")]
	public enum MatchType {
		
		Broad = 0,
		
		Phrase = 1,
		
		Exact = 2,
	}
}
