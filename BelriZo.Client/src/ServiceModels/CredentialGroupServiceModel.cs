/*
 * Fields shared by credential groups exchanged with the server; Children and Credentials nest
 * groups and entries into a tree, and ParentId links a group upward. The class is abstract, so
 * only derived models are instantiated.
 */
using System;
using System.Collections.Generic;

namespace BelriZo.Client.ServiceModels
{
    public abstract class CredentialGroupServiceModel
    {
        public Guid Id;
        public string Name;
        public Guid ParentId;
        public string Notes;
        public DateTimeOffset Created;
        public DateTimeOffset Modified;
        public DateTimeOffset? Expires;
        public List<CredentialGroupServiceModel> Children;
        public List<CredentialServiceModel> Credentials;
        public string UsageComment;
    }
}
