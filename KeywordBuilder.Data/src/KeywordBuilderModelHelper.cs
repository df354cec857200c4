namespace KeywordBuilder.Data {
	
	using System;
	using System.Collections.Generic;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SelviTia", "3.0.22")]
	public class KeywordBuilderModelHelper {
		
		public static System.Type[] GetTypes() {
			return new System.Type[] {
					typeof(Combination),
					typeof(Group),
					typeof(Keyword),
					typeof(Master),
					typeof(Phrase)};
		}
		
		public static IEnumerable<KeyValuePair<System.Type, System.Type>> GetConcreteTypeMap() {
			return new KeyValuePair<System.Type, System.Type>[] {
					new KeyValuePair<System.Type, System.Type>(typeof(ICombination), typeof(Combination)),
					new KeyValuePair<System.Type, System.Type>(typeof(IGroup), typeof(Group)),
					new KeyValuePair<System.Type, System.Type>(typeof(IKeyword), typeof(Keyword)),
					new KeyValuePair<System.Type, System.Type>(typeof(IMaster), typeof(Master)),
					new KeyValuePair<System.Type, System.Type>(typeof(IPhrase), typeof(Phrase))};
		}
	}
}
