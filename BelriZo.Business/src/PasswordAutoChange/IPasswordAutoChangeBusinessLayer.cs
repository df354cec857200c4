/*
 * Declares operations on credential hosts used for automatic password change. They read the hosts
 * of a credential object, create and delete hosts, prepare a host for removal, select or deselect
 * a host for a requesting object, and change passwords through a host.
 */
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;
namespace BelriZo.Business.PasswordAutoChange
{
	public interface IPasswordAutoChangeBusinessLayer
	{
		IList<CredentialHost> ReadCredentialHostsByCredentialObject(BelriZoDataContext dataContext, Guid credentialObjectId);
		Guid CreateCredentialHost(BelriZoDataContext dataContext, CredentialHost sourcehost, string usageComment = null);
		void DeleteCredentialHost(BelriZoDataContext dataContext, Guid id, string usageComment = null);
		void PrepareCredentialHostForRemoval(ICredentialHost host);
		void SelectCredentialHost(BelriZoDataContext dataContext, Guid credentialHostId, Guid requestingCredentialObjectId, string usageComment = null);
		void DeselectCredentialHost(BelriZoDataContext dataContext, Guid credentialHostId, Guid requestingCredentialObjectId, string usageComment = null);
		/// <summary>
		/// With the defaults, credentialObjectId is null and abortOnException is false, so a call
		/// can pass only the context and the host id.
		/// </summary>
		void ChangePasswords(BelriZoDataContext dataContext, Guid credentialHostId, Guid? credentialObjectId = null, bool abortOnException = false);
	}
}
