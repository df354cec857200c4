/*
 * Fields shared by credential entries sent to and from the server; GroupId names the holding
 * group, and Expires may be absent.
 */
using System;

namespace BelriZo.Client.ServiceModels
{
    public abstract class CredentialServiceModel
    {
        public Guid Id;
        public string Name;
        public string Username;
        public string Password;
        public string Url;
        public string Notes;
        public Guid GroupId;
        public DateTimeOffset Created;
        public DateTimeOffset Modified;
        public DateTimeOffset? Expires;
        public string UsageComment;
    }
}
