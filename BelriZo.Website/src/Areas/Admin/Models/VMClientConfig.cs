/*
 * Id-and-name view model for a client configuration. A null ClientConfig becomes Guid.Empty with
 * the localized "None" name, and ToBusinessObject turns that back into a ClientConfig with an
 * empty id.
 */
#region

using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

#endregion

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMClientConfig
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Name")]
        public String Name { get; set; }

        /// <summary>
        /// The MVC default model binder needs a parameterless constructor.
        /// </summary>
        public VMClientConfig()
        {
        }

        public VMClientConfig(ClientConfig blObj)
        {
            if (blObj == null)
            {
                Id = Guid.Empty;
                Name = BelriZo_Website_Resources.None;
            }
            else
            {
                Id = blObj.Id;
                Name = blObj.Name;
            }
        }

        public ClientConfig ToBusinessObject()
        {
            return new ClientConfig
            {
                Id = Id,
                Name = Name,
            };
        }
    }
}
