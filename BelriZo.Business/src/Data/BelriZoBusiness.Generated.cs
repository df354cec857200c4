#pragma warning disable 109



#pragma warning disable 108



#pragma warning restore 108
#pragma warning restore 109

namespace BelriZo.Business.Data
{ 
	#region CredObjAction
	
	/// <summary>
	/// There are no comments for BelriZo.Business.Data.CredObjAction in the schema.
	/// </summary>
	[global::Castle.ActiveRecord.ActiveRecordAttribute(DiscriminatorColumn="Class", DiscriminatorType="String", DiscriminatorValue="CredObjAction", Lazy=true)]
	public class CredObjAction : CredObjActionBase
	{
	#region Constructors
		
		/// <summary>
		/// Concrete CredObjAction rows are stored with the discriminator value "CredObjAction" in
		/// the shared Class column, so subclasses like CommentTrigger need their own value.
		/// </summary>
		public CredObjAction() : base() {}
	
	#endregion
	}
	
	#endregion
}
