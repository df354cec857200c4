/*
 * Carries a Guid id plus a username and password for a user sync reset request.
 */
using System;

namespace BelriZo.Website.Models
{
    public class VMDirectory_ResetUserSyncRequest
    {
        public Guid Id { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
