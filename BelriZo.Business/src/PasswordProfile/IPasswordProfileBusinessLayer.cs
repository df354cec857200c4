/*
 * Declares create, read, list, update and delete calls for password profiles, each taking the data
 * context. Create returns the new profile's Guid, and read and delete take a Guid.
 */
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;
namespace BelriZo.Business.PasswordProfile
{
	public interface IPasswordProfileBusinessLayer
	{
		Guid CreatePasswordProfile(BelriZoDataContext dataContext, PasswordProfile sourcePasswordProfile);
		PasswordProfile ReadPasswordProfile(BelriZoDataContext dataContext, Guid passwordProfileGuid);
		IList<PasswordProfile> ReadPasswordProfiles(BelriZoDataContext dataContext);
		void UpdatePasswordProfile(BelriZoDataContext dataContext, PasswordProfile sourcePasswordProfile);
		void DeletePasswordProfile(BelriZoDataContext dataContext, Guid passwordProfileGuid);
	}
}
