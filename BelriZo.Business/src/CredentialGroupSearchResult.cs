using System;
using BelriZo.Business.Data;

namespace BelriZo.Business {
	public class CredentialGroupSearchResult {
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string FullPath { get; set; }

		/// <summary>
		/// Copies only the group's Id, Name and FullPath, and does not read the user argument.
		/// </summary>
		public static CredentialGroupSearchResult FromDataModel(ICredentialGroup model, IUser user) {

			return new CredentialGroupSearchResult {
				Id = model.Id,
				Name = model.Name,
				FullPath = model.FullPath
			};
		}

	}
}
