namespace BelriZo.Business.Data
{
	/// <summary>
	/// The user types the user directory's columns name (the identity model's directory enums, stored by name).
	/// </summary>
	public class BelriZoModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectoryAuthType : global::NHibernate.Type.EnumStringType<global::BeltaTor.DirectoryServices.DirectoryAuthType>
	{
	}

	public class BelriZoModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectorySyncStatus : global::NHibernate.Type.EnumStringType<global::BeltaTor.DirectoryServices.DirectorySyncStatus>
	{
	}
}
