namespace KeywordBuilder.Data {
	using System.Collections;
	using System.Collections.Generic;
	using Pleasant;
	using MelveTec;
	using SelviTia.Support;
	using SelviTia.Support.Helpers;
	using SelviTia.Support.Wpf;
	
	
	[ModellerDataStructureAttribute()]
	public interface ICombination : IModellerRecordBase {
		
		/// <summary>
		/// A combination refers separately to the master that offers it and the master that has
		/// selected it.
		/// </summary>
		IMaster AvailableMaster {
			get;
			set;
		}
		
		IMaster SelectedMaster {
			get;
			set;
		}
		
		IObservableList<IGroup> Groups {
			get;
		}
		
		IEnumerable<IEnumerable<IKeyword>> Results {
			get;
		}
		
		/// <summary>
		/// Name is recomputed by callback whenever either master or its name, the group list or any group's
		/// name changes.
		/// </summary>
		[ModellerModifierPropertyCallbackAttribute("ComputeCombinationNameCallback", "Name", "AvailableMaster", "AvailableMaster.Name", "SelectedMaster", "SelectedMaster.Name", "Groups", "Groups.Name")]
		string Name {
			get;
		}
	}
}
