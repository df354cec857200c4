/*
 * View model for a credential host used by automatic password changing. It holds the host's name,
 * type, per-type connection settings, schedule, password profile and owning credential group. The
 * parameterless constructor fills in defaults. FromBusinessObject copies a CredentialHost,
 * including read-only display values such as execution dates and permission flags.
 * ToBusinessObject sends back only the editable values. HostConfigHtmlSummary picks the config
 * that matches HostType to build an HTML description.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;
using BelriZo.Business;
using BelriZo.Business.PasswordAutoChange;
using BeltaTor.DirectoryServices;


namespace BelriZo.Website.Areas.WebClient.Models.PasswordAutoChange
{
    public class VMCredentialHost
    {
        public Guid Id { get; set; }

        /// <summary>
        /// MVC validation requires the regular expression to match the whole value, so any name
        /// containing '/' is rejected, for example "web/01". Required rejects a missing or empty
        /// name.
        /// </summary>
        [Required]
        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Name")]
        [RegularExpression(@"[^/]+", ErrorMessageResourceType = typeof(BelriZo_Website_Resources), ErrorMessageResourceName = "CannotHaveSlashName")]
        public string Name { get; set; }

        /// <summary>
        /// All three configs are kept at once, whatever HostType is. They have private setters, so
        /// they come only from the constructor defaults or from FromBusinessObject.
        /// </summary>
        public PasswordChangerUnixHostConfig UnixHostConfig { get; private set; }
        public PasswordChangerDirectoryHostConfig LdapHostConfig { get; private set; }
        public PasswordChangerDirectoryHostConfig ActiveDirectoryHostConfig { get; private set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "HostType")]
        public CredentialHostType HostType { get; set; }
        public string HostTypeString
        {
            get { return HostType.ToString(); }
        }

        /// <summary>
        /// Starts with a bold localized "Type" label and the host type name. It then appends
        /// ToString of the config that matches HostType. For example, a Unix host gives the Type
        /// line followed by UnixHostConfig's text. Any other host type gets only the first line.
        /// </summary>
        public string HostConfigHtmlSummary
        {
            get
            {
                string config = "<b>" + BelriZo_Website_Resources.Type + ": </b>" + HostType + "<br/>";
                if (HostType == CredentialHostType.ActiveDirectory)
                {
                    config += ActiveDirectoryHostConfig.ToString();
                }
                else if (HostType == CredentialHostType.OpenLDAP)
                {
                    config += LdapHostConfig.ToString();
                }
                else if (HostType == CredentialHostType.Unix)
                {
                    config += UnixHostConfig.ToString();
                }

                return config;
            }
        }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "CredentialHostSchedule")]
        public string Schedule { get; set; }

        public bool IsEnabled { get; set; }
        public Guid PasswordProfileId { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "CredentialHostPasswordProfile")]
        public string PasswordProfileName { get; private set; }
        public Guid OwnerCredentialGroupId { get; set; }
        public string OwnerCredentialGroupPath { get; private set; }
        public bool IsScheduled { get; private set; }
        public bool CanSchedule { get; private set; }
        public bool CanModify { get; private set; }
        public DateTimeOffset? LastExecutionDate { get; private set; }
        public DateTimeOffset? NextExecutionDate { get; private set; }
        public bool CommentRequired { get; set; }
        public string Comment { get; set; }

        public VMCredentialHost()
        {
            IsEnabled = true;
            Schedule = "0 0 0 ? * SUN *"; // Default to weekly chron schedule that runs every sunday at midnight

            // Construct default host configs
            UnixHostConfig = new PasswordChangerUnixHostConfig {Address = "", Port = 22};
            // OpenLDAP and Active Directory both default to port 389 without SSL. They differ only
            // in auth type: Basic for LDAP, Negotiate for Active Directory.
            LdapHostConfig = new PasswordChangerDirectoryHostConfig{
                 HostType = CredentialHostType.OpenLDAP,
                 Address = "",
                 Alias = "",
                 Port = 389,
                 UseSSL = false,
                 AuthType = DirectoryAuthType.Basic
            };
            ActiveDirectoryHostConfig = new PasswordChangerDirectoryHostConfig{
                HostType = CredentialHostType.ActiveDirectory,
                Address = "",
                Alias = "",
                Port = 389,
                UseSSL = false,
                AuthType = DirectoryAuthType.Negotiate
            };
        }

        /// <summary>
        /// The initializer runs after the parameterless constructor, so the default configs,
        /// schedule and IsEnabled are overwritten by the business object's values, including any
        /// nulls. Comment and CommentRequired are not copied.
        /// </summary>
        public static VMCredentialHost FromBusinessObject(CredentialHost blObj)
        {
            if (blObj == null)
            {
                return null;
            }

            var model = new VMCredentialHost
            {
                Id = blObj.Id,
                Name = blObj.Name,
                HostType = blObj.HostType,
                UnixHostConfig = blObj.UnixHostConfig,
                LdapHostConfig = blObj.LdapHostConfig,
                ActiveDirectoryHostConfig = blObj.ActiveDirectoryHostConfig,
                Schedule = blObj.Schedule,
                IsEnabled = blObj.IsEnabled,
                PasswordProfileId = blObj.PasswordProfileId,
                PasswordProfileName = blObj.PasswordProfileName,
                OwnerCredentialGroupId = blObj.OwnerCredentialGroupId,
                OwnerCredentialGroupPath = blObj.OwnerCredentialGroupPath,
                IsScheduled = blObj.IsScheduled,
                CanSchedule = blObj.CanSchedule,
                CanModify = blObj.CanModify,
                LastExecutionDate = blObj.LastExecutionDate,
                NextExecutionDate = blObj.NextExecutionDate
            };

            return model;
        }

        /// <summary>
        /// Omits the read-only values (profile name, group path, schedule state, permission flags,
        /// execution dates) and the comment fields. The business object receives the config objects
        /// held by this model.
        /// </summary>
        public CredentialHost ToBusinessObject()
        {
            var bl = new CredentialHost()
                {
                    Id = Id,
                    Name = Name,
                    HostType = HostType,
                    UnixHostConfig = UnixHostConfig,
                    LdapHostConfig = LdapHostConfig,
                    ActiveDirectoryHostConfig = ActiveDirectoryHostConfig,
                    Schedule = Schedule,
                    IsEnabled = IsEnabled,
                    PasswordProfileId = PasswordProfileId,
                    OwnerCredentialGroupId = OwnerCredentialGroupId
                };
            
            return bl;
        }
    }
}
