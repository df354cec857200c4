/*
 * Empty ActiveRecord type, mapped with lazy loading, whose members all come from CredentialBase.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Data
{
    [ActiveRecord(Lazy = true)]
	public class Credential : CredentialBase
	{
	}
}
