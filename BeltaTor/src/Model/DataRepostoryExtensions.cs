/*
 * Gives DataRepository an extension method that wraps it in the identity-model writer adapter
 * after rejecting a null repository.
 */
using System;
using MelveTec;

namespace BeltaTor.Model
{
	public static class DataRepostoryExtensions
	{
		[Obsolete("Inject the typed repository factory directly.")]
		public static IIdentityModelWriter CreateIdentityModelWriter(this DataRepository repo)
		{
			if(repo == null)
				throw new ArgumentNullException("repo");

			return new BeltaTor.Model.DataRepositoryIdentityModelWriter(repo);
		}
	}
}
