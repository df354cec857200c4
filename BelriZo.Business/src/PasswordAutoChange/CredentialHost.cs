/*
 * Converts between a stored credential host record and a serializable object for a host whose
 * passwords are changed automatically. FromDataModel copies the stored fields and fills defaults
 * when the password profile or owner group is missing. It computes caller-specific flags by
 * walking the current credential object's parent chain and checking permissions, and reads run
 * times from the processing engine. It also deserializes the JSON config into the property that
 * matches the host type. CopyToDataModel goes the other way: it serializes that config and
 * resolves the profile and owner group through the repository.
 */
using Newtonsoft.Json;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.DependencyInjection;
using System;
using System.Runtime.Serialization;
using System.Security.Principal;

namespace BelriZo.Business.PasswordAutoChange
{
    [DataContract]
    public class CredentialHost
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CredentialHostType HostType { get; set; }

        /// <summary>
        /// Only the config property that matches HostType is filled or saved. LDAP and Active
        /// Directory hosts share one config type but keep separate properties.
        /// </summary>
        [DataMember]
        public PasswordChangerUnixHostConfig UnixHostConfig { get; set; }

        [DataMember]
        public PasswordChangerDirectoryHostConfig LdapHostConfig { get; set; }

        [DataMember]
        public PasswordChangerDirectoryHostConfig ActiveDirectoryHostConfig { get; set; }

        [DataMember]
        public string Schedule { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public Guid PasswordProfileId { get; set; }

        [DataMember]
        public string PasswordProfileName { get; private set; }

        [DataMember]
        public Guid OwnerCredentialGroupId { get; set; }

        [DataMember]
        public string OwnerCredentialGroupPath { get; private set; }

        [DataMember]
        public bool IsScheduled { get; private set; }
        
        [DataMember]
        public bool CanSchedule { get; private set; }
        
        [DataMember]
        public bool CanModify { get; private set; }

        [DataMember]
        public DateTimeOffset? LastExecutionDate { get; private set; }

        [DataMember]
        public DateTimeOffset? NextExecutionDate { get; private set; }

        [DataMember]
        public bool CommentRequired { get; private set; }

        public static CredentialHost FromDataModel(
            BelriZoDataContext dataContext,
            ICredentialHost model,
            ICredentialObject currentCredentialObject,
            AccessVerifier accessVerifier)
        {
            // A null model maps to null, so a caller can pass the result of an optional lookup
            // straight through.
            if (model == null)
                return null;

            // A missing profile gives Guid.Empty with the name "Default". A missing owner group
            // gives Guid.Empty with an empty path, and that empty id is what the CanModify
            // permission check then receives.
            var r = new CredentialHost
            {
                Id = model.Id,
                Name = model.Name,
                HostType = model.HostType,
                Schedule = model.Schedule,
                IsEnabled = model.IsEnabled,
                PasswordProfileId = model.PasswordProfile == null ? Guid.Empty : model.PasswordProfile.Id,
                PasswordProfileName = model.PasswordProfile == null ? "Default" : model.PasswordProfile.Name,
                OwnerCredentialGroupId = model.OwnerCredentialGroup == null ? Guid.Empty : model.OwnerCredentialGroup.Id,
                OwnerCredentialGroupPath = model.OwnerCredentialGroup == null ? "" : model.OwnerCredentialGroup.FullPath,
            };

            r.IsScheduled = IsCredentialHostScheduled(model, currentCredentialObject);
            // GetParent is called on the current object without a null check, so this needs a
            // non-null currentCredentialObject. IsCredentialHostScheduled accepts null.
            r.CanSchedule = CanCredentialHostBeScheduled(currentCredentialObject);
            r.CanModify = accessVerifier.UserHasPermissionOnObject(
                dataContext.CurrentUser,
                r.OwnerCredentialGroupId,
                p => p.ModifyPasswordAutoChangeSettings);

            // Item1 is the last completed run and Item2 the next fire time. Both are null when
            // there is no trigger or the lookup fails.
            var triggerInfo = GetTriggerInfo(model.TriggerId);
            r.LastExecutionDate = triggerInfo.Item1;
            r.NextExecutionDate = triggerInfo.Item2;

            // A host type other than these three leaves all config properties null.
            if (r.HostType == CredentialHostType.ActiveDirectory)
                r.ActiveDirectoryHostConfig = JsonConvert.DeserializeObject<PasswordChangerDirectoryHostConfig>(model.ConfigJson);
            else if (r.HostType == CredentialHostType.OpenLDAP)
                r.LdapHostConfig = JsonConvert.DeserializeObject<PasswordChangerDirectoryHostConfig>(model.ConfigJson);
            else if (r.HostType == CredentialHostType.Unix)
                r.UnixHostConfig = JsonConvert.DeserializeObject<PasswordChangerUnixHostConfig>(model.ConfigJson);

            return r;
        }

        private static Tuple<DateTimeOffset?, DateTimeOffset?> GetTriggerInfo(Guid? triggerId)
        {
            // A null or empty id means no trigger, so the processing engine is not called at all.
            if (triggerId == null || triggerId.Value == Guid.Empty)
                return new Tuple<DateTimeOffset?, DateTimeOffset?>(null, null);

            var processingEngine = Service.Get<Pleasant.Processing.IProcessingEngine>();
            try
            {
                var triggerInstance = processingEngine.Single<Pleasant.Processing.ITriggerInstance>(triggerId.Value);
                var nextExectionTime = processingEngine.GetNextFireTime(triggerId.Value);
                return new Tuple<DateTimeOffset?, DateTimeOffset?>(triggerInstance.LastCompletedDate, nextExectionTime);
            }
            catch (Exception)
            {
                return new Tuple<DateTimeOffset?, DateTimeOffset?>(null, null);
            }
        }

        private static bool IsCredentialHostScheduled(ICredentialHost host, ICredentialObject currentCredentialObject)
        {
            var obj = currentCredentialObject;
            while (obj != null)
            {
                // Checks the current object first and then each ancestor. Example: if host X is
                // scheduled on the grandparent, the loop returns true on its third pass.
                if (obj.ScheduledCredentialHost != null && host.Id == obj.ScheduledCredentialHost.Id)
                    return true;
                obj = obj.GetParent();
            }

            return false;
        }

        private static bool CanCredentialHostBeScheduled(ICredentialObject currentCredentialObject)
        {
            // Starts at the parent, so a host scheduled on the current object itself does not
            // block scheduling. Any ancestor with a scheduled host returns false.
            var obj = currentCredentialObject.GetParent();
            while (obj != null)
            {
                if (obj.ScheduledCredentialHost != null)
                    return false;

                obj = obj.GetParent();
            }

            return true;
        }
        
        internal void CopyToDataModel(DataScope scope, ICredentialHost model)
        {
            // A null model is ignored and nothing is written.
            if (model == null)
                return;
            
            model.Id = Id;
            model.Name = Name;
            model.HostType = HostType;

            // For any other host type, ConfigJson keeps its previous value.
            if (HostType == CredentialHostType.ActiveDirectory)
                model.ConfigJson = JsonConvert.SerializeObject(ActiveDirectoryHostConfig);
            else if (HostType == CredentialHostType.OpenLDAP)
                model.ConfigJson = JsonConvert.SerializeObject(LdapHostConfig);
            else if (HostType == CredentialHostType.Unix)
                model.ConfigJson = JsonConvert.SerializeObject(UnixHostConfig);

            model.Schedule = Schedule;
            model.IsEnabled = IsEnabled;

            // Guid.Empty clears the profile, which is the reverse of the "Default" mapping in
            // FromDataModel.
            if (PasswordProfileId == Guid.Empty)
            {
                model.PasswordProfile = null;
            }
            else
            {
                // The lookup result is stored without a null check.
                var passwordProfile = scope.Repository.SingleOrDefault<IPasswordProfile>(PasswordProfileId);
                model.PasswordProfile = passwordProfile;
            }

            // The owner id may name either a group or a credential. If no group matches, a
            // credential with that id is looked up and its containing group becomes the owner. If
            // neither exists, the method throws after the earlier fields of the model have already
            // been assigned.
            var ownerCredentialGroup = scope.Repository.SingleOrDefault<ICredentialGroup>(OwnerCredentialGroupId);
            if (ownerCredentialGroup == null)
            {
                var ownerCredential = scope.Repository.SingleOrDefault<ICredential>(OwnerCredentialGroupId);
                if (ownerCredential == null)
                    throw new BLFaultExceptionInvalidArgument("Cannot find the requested folder.");

                ownerCredentialGroup = ownerCredential.CredentialGroup;
            }

            model.OwnerCredentialGroup = ownerCredentialGroup;
        }
    }
}
