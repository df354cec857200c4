/*
 * One entry found by a search: display fields without a password, its group id and path, and its
 * tags as a single string.
 */
using System;

namespace BelriZo.Client.ServiceModels
{
    public class SCredentialSearchResult
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Username { get; set; }

        public string Url { get; set; }

        public string Notes { get; set; }

        public string Tags { get; set; }

        public Guid GroupId { get; set; }

        public string Path { get; set; }
    }
}
