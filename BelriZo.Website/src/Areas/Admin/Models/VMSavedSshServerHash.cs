/*
 * Copies a saved SSH server key hash record into a plain view model; the source's ServerKeyHash is
 * exposed as KeyHash.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMSavedSshServerHash
    {
        public VMSavedSshServerHash(ISshServerKeyHash model)
        {
            Id = model.Id;
            ServerName = model.ServerName;
            KeyHash = model.ServerKeyHash;
        }

        public Guid Id { get; set; }
        public string ServerName{ get; set; }
        public string KeyHash{ get; set; }
    }
}
