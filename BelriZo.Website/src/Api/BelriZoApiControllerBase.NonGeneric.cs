/*
 * Exposes credential, credential group, password, server info and client configuration operations
 * over Web API, as a base class that derived controllers build with a business layer, a service
 * object converter, a password strength measurer and a user manager. Most actions take the
 * per-request data context from Request.Properties. They convert service models to business
 * objects or back through IServiceObjectConverter, call the business layer, and turn a
 * BLFaultException into an ApiHttpException. Actions that need a body reject a null body with
 * BadRequest before any other work. Password changes go through the user manager inside a
 * transaction scope, not through the business layer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using MelveTec;
using BeltaTor;
using BeltaTor.Model;
using Pleasant.Web.Mvc.Attributes;
using Pleasant;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;

namespace BelriZo.Website.Api
{
    [PermitAuthenticatedUsers]
    public abstract class BelriZoApiControllerBase : ApiController
    {
        /// <summary>
        /// Key under which the per-request BelriZoDataContext must be stored in Request.Properties;
        /// CurrentDataContext reads it back with this exact string, so whatever stores the context
        /// has to use this constant.
        /// </summary>
        public const string ContextPropertyKey = "BelriZo_WebApi_DataContext";

        protected BelriZoApiControllerBase(
            IBelriZoBusinessLayer bl,
            IPasswordStrengthMeasurer passwordStrengthMeasurer,
            IServiceObjectConverter serviceObjectConverter,
            IUserManager userManager)
        {
            // Each dependency is checked once here, so the actions use the properties without null
            // checks; the properties have private setters and are assigned only in this
            // constructor.
            if (bl == null) throw new ArgumentNullException("bl");
            if (passwordStrengthMeasurer == null) throw new ArgumentNullException("passwordStrengthMeasurer");
            if (serviceObjectConverter == null) throw new ArgumentNullException("serviceObjectConverter");
            if (userManager == null) throw new ArgumentNullException("userManager");
            this.BL = bl;
            this.PasswordStrengthMeasurer = passwordStrengthMeasurer;
            this.ServiceObjectConverter = serviceObjectConverter;
            this.UserManager = userManager;
        }


        protected IBelriZoBusinessLayer BL { get; private set; }
        protected IPasswordStrengthMeasurer PasswordStrengthMeasurer { get; private set; }
        protected IServiceObjectConverter ServiceObjectConverter { get; private set; }
        protected IUserManager UserManager { get; private set; }

        /// <summary>
        /// Does not create a context: one must already be in Request.Properties under
        /// ContextPropertyKey when an action runs. A missing key makes the indexer throw
        /// KeyNotFoundException, and a value of another type makes the cast throw
        /// InvalidCastException. Neither is a BLFaultException, so the actions' catch blocks do not
        /// map them.
        /// </summary>
        protected BelriZoDataContext CurrentDataContext
        {
            get
            {
                return (BelriZoDataContext)this.Request.Properties[ContextPropertyKey];
            }
        }


        /// <summary>
        /// The GET, POST, PUT and DELETE actions named Credential share one action name, so the
        /// HTTP method attribute decides which one a request reaches.
        /// </summary>
        [HttpGet]
        [ActionName("Credential")]
        public SCredential GetCredential(Guid id)
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                // Reads the business object and converts it to the SCredential service model in
                // one expression. Only BLFaultException is translated; any other exception from
                // the read or the conversion propagates unchanged.
                SCredential result = this.ServiceObjectConverter.ConvertCredentialToServiceObject(this.BL.ReadCredential(context, id));
                return result;
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpGet]
        public SAboutServer GetServerInfo()
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                SAboutServer result = this.ServiceObjectConverter.ConvertAboutServerToServiceObject(this.BL.GetServerInfo(context));
                return result;
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpPost]
        [ActionName("Credential")]
        public Guid AddCredential([FromBody]SCredential sCredential)
        {
            // A missing body binds as null and is rejected with BadRequest before the data context
            // is read.
            if (sCredential == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                Credential cred = this.ServiceObjectConverter.ConvertCredentialToBusinessObject(sCredential);
                // The Guid sent back to the client is the one CreateCredential returns.
                Guid result = this.BL.CreateCredential(context, cred);
                return result;
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpPut]
        [ActionName("Credential")]
        public void UpdateCredential(Guid id, [FromBody]SCredential sCredential)
        {
            if (sCredential == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                Credential cred = this.ServiceObjectConverter.ConvertCredentialToBusinessObject(sCredential);
                // The true flag and the body's UsageComment go straight to the business layer. The
                // route id is not passed on, so the credential to update is taken from the
                // converted body.
                this.BL.UpdateCredential(context, cred, true, sCredential.UsageComment);
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpDelete]
        [ActionName("Credential")]
        public void DeleteCredential(Guid id, [FromBody]SUsageComment comment)
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                // Here the body is optional: a null SUsageComment passes a null comment instead of
                // being rejected.
                this.BL.DeleteCredential(context, id, (comment != null) ? comment.Comment : null);
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpPost]
        public Dictionary<Guid, string> OfflineSync([FromBody]SUsageComment comment)
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                // Returns the business layer's Guid-to-string map as it is, with the same optional
                // comment handling as the deletes.
                Dictionary<Guid, string> result = this.BL.OfflineSync(context, (comment != null) ? comment.Comment : null);
                return result;
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpGet]
        // ?id=3eebd2a7-3f56-46bb-ba64-5a048d61d5b9
        // P@ssW0rd
        public string GetCredentialPassword(Guid id)
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                // This GET form sends no usage comment. The POST overload below takes one from the
                // body, and both call ReadCredentialPassword.
                return this.BL.ReadCredentialPassword(context, id, null);
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpPost]
        // ?id=3eebd2a7-3f56-46bb-ba64-5a048d61d5b9
        // {"Comment" : "Some comment"}
        // P@ssW0rd
        public string GetCredentialPassword(Guid id, [FromBody]SUsageComment comment)
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                // A null body gives a null comment, the same as the GET form.
                return this.BL.ReadCredentialPassword(context, id, (comment != null) ? comment.Comment : null);
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpGet]
        public Guid GetRootCredentialGroupId()
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                // Uses the ReadCredentialGroup overload that takes no id and sends back only the
                // Id of the group it returns.
                CredentialGroup group = this.BL.ReadCredentialGroup(context);
                return group.Id;
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        /// <summary>
        /// Shares the CredentialGroup action name with the id-taking GET below; Web API picks
        /// between them by whether an id is supplied. This one converts the whole tree from
        /// ReadFullTree.
        /// </summary>
        [HttpGet]
        [ActionName("CredentialGroup")]
        public SCredentialGroup GetDatabaseHierarchy()
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                return this.ServiceObjectConverter.ConvertCredentialGroupToServiceObject(this.BL.ReadFullTree(context));
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpGet]
        [ActionName("CredentialGroup")]
        public SCredentialGroup GetCredentialGroup(Guid id)
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                // The id is wrapped as a nullable Guid, and the read is limited to TreeDepth.Three
                // before conversion.
                SCredentialGroup result = this.ServiceObjectConverter.ConvertCredentialGroupToServiceObject(this.BL.ReadCredentialGroup(context, new Guid?(id), TreeDepth.Three));
                return result;
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpPost]
        [ActionName("CredentialGroup")]
        public Guid AddCredentialGroup([FromBody]SCredentialGroup sCredentialGroup)
        {
            if (sCredentialGroup == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                CredentialGroup group = this.ServiceObjectConverter.ConvertCredentialGroupToBusinessObject(sCredentialGroup);
                Guid result = this.BL.CreateCredentialGroup(context, group);
                return result;
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpPut]
        [ActionName("CredentialGroup")]
        public void UpdateCredentialGroup(Guid id, [FromBody]SCredentialGroup sCredentialGroup)
        {
            if (sCredentialGroup == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                CredentialGroup group = this.ServiceObjectConverter.ConvertCredentialGroupToBusinessObject(sCredentialGroup);
                // Same pattern as UpdateCredential: the route id is not passed on, and the
                // UsageComment travels in the body.
                this.BL.UpdateCredentialGroup(context, group, true, sCredentialGroup.UsageComment);
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpDelete]
        [ActionName("CredentialGroup")]
        public void DeleteCredentialGroup(Guid id, [FromBody]SUsageComment comment)
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                this.BL.DeleteCredentialGroup(context, id, (comment != null) ? comment.Comment : null);
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpPut]
        // {"OldPassword" : "P@ssW0rd" , "NewPassword" : "P@ssW0rdChanged"}
        public void ChangeUserPassword([FromBody]ChangePasswordArguments args)
        {
            if (args == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            try
            {
                // No data context is used here. The active user is read and the password changed
                // inside a TransactionDataScope. FlushAndComplete runs only after ChangePassword
                // returns, so an exception leaves the scope without that call.
                using (TransactionDataScope scope = new TransactionDataScope())
                {
                    BelriZo.Business.Data.IUser user = BelriZo.Business.Data.User.GetActiveUser();
                    // The user is cast from the business IUser to BeltaTor.Model.IUser. A failing
                    // cast throws InvalidCastException, which the final catch turns into
                    // BadRequest.
                    this.UserManager.ChangePassword((BeltaTor.Model.IUser)user, args.OldPassword, args.NewPassword);
                    scope.FlushAndComplete();
                    return;
                }
            }
            catch (IdentityOperationException ex)
            {
                throw ApiHttpException.Create(ex);
            }
            catch (IdentityValidationException ex)
            {
                throw ApiHttpException.Create(ex);
            }
            catch (Exception e)
            {
                // The identity exceptions are caught first and mapped by ApiHttpException.Create.
                // Any other exception, including one from GetActiveUser or the scope, becomes
                // BadRequest with its message as text.
                throw ApiHttpException.Create(HttpStatusCode.BadRequest, e.Message);
            }
        }

        [HttpGet]
        public SClientConfig GetClientConfiguration(string client)
        {
            // Without enterprise features the action returns null before the data context is read.
            if (!PasswordServerRegistration.HasEnterpriseFeatures)
            {
                return null;
            }
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                // Looks up the configuration for the context's ActiveUserId and the client name
                // from the query. A null result gives null; otherwise only Name and ConfigXml are
                // copied into the service model.
                ClientConfig config = this.BL.ReadClientConfig(context, context.ActiveUserId, client);
                return (config == null) ? null : new SClientConfig
                {
                    Name = config.Name,
                    ConfigXml = config.ConfigXml
                };

            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }

        [HttpPost]
        // {"Password" : "P@ssW0rd"}
        public PasswordStrength GetPasswordStrength([FromBody]PasswordModel password)
        {
            if (password == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            // Runs without a data context and catches nothing, so any exception from the measurer
            // propagates as it is.
            return this.PasswordStrengthMeasurer.PasswordStrength(password.Password);
        }

        [HttpGet]
        [ActionName("CanUserAddEntry")]
        public bool GetCanUserAddEntry(Guid id)
        {
            BelriZoDataContext context = this.CurrentDataContext;
            try
            {
                return this.BL.CanUserAddEntry(context, id);
            }
            catch (BLFaultException bLFaultException)
            {
                throw ApiHttpException.Create(bLFaultException);
            }
        }
    }
}
