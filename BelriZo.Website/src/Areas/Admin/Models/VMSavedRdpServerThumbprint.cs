/*
 * Copies a stored RDP target's id, server name and thumbprint into a plain view model, as listed
 * in the SSO settings.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMSavedRdpServerThumbprint
    {
        public VMSavedRdpServerThumbprint(IRdpTargetThumbprint model)
        {
            Id = model.Id;
            ServerName = model.ServerName;
            Thumbprint = model.Thumbprint;
        }

        public Guid Id { get; set; }
        public string ServerName { get; set; }
        public string Thumbprint { get; set; }
    }
}
