/*
 * One group found by a search, with its id and full path.
 */
using System;

namespace BelriZo.Client.ServiceModels
{
    public class SCredentialGroupSearchResult
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string FullPath { get; set; }
    }
}
