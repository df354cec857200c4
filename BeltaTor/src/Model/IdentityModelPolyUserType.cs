/*
 * Binds the two directory enums to NHibernate's EnumStringType, so their values are persisted by
 * name rather than by number.
 */
using NHibernate.Type;
using BeltaTor.DirectoryServices;

namespace BeltaTor.Model
{
    public class IdentityModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectoryAuthType : EnumStringType<BeltaTor.DirectoryServices.DirectoryAuthType> { }
    public class IdentityModelEnumStringUserTypePleasant_Identity_DirectoryServices_DirectorySyncStatus : EnumStringType<BeltaTor.DirectoryServices.DirectorySyncStatus> { }
}
