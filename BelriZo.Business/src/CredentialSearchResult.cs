/*
 * Builds a search result from a credential and shows entry contents only when the caller is
 * allowed to see them.
 */
using System;
using System.Linq;
using BelriZo.Business.Data;

namespace BelriZo.Business {
	public class CredentialSearchResult {
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Username { get; set; }
		public string Url { get; set; }
		public string Notes { get; set; }
		public string Tags { get; set; }
		public Guid GroupId { get; set; }
		public string Path { get; set; }

		/// <summary>
		/// Id, Name and GroupId are always filled; the content fields stay null unless
		/// canViewEntryContents is true.
		/// </summary>
		public static CredentialSearchResult FromDataModel(ICredential model, bool canViewEntryContents = false) {
			
			CredentialSearchResult csr = new CredentialSearchResult {
				Id = model.Id,
				Name = model.Name,
				GroupId = model.CredentialGroup.Id,
			};
			if(canViewEntryContents) {
				csr.Username = model.Username;
				csr.Url = model.Url;
				csr.Notes = model.Notes;
				csr.Path = model.Path;
				// Tag names are joined with a comma and a space; for example, tags "a" and "b"
				// become "a, b".
				csr.Tags = string.Join(", ", model.Tags.Select(t => t.Name));
				}

			return csr;
		}

	}
}
