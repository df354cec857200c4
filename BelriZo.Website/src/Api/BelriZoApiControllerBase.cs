using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using BelriZo.Business;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using BelriZo.Localization;
using MelveTec;
using BeltaTor;
using BeltaTor.Model;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Api
{
    /// <summary>
    /// Holds every endpoint; a versioned subclass supplies only the credential and group model
    /// types and the converter that maps them.
    /// </summary>
    [PermitAuthenticatedUsers]
    public abstract class BelriZoApiControllerBase<TCredential, TGroup> : ApiController where TCredential : CredentialServiceModel where TGroup : CredentialGroupServiceModel
    {
        /// <summary>
        /// Using a definition like this eliminates a lot of code duplication,
        /// and makes it more maintainable and extendable too.
        /// </summary>
        public const string ContextPropertyKey = "BelriZo_WebApi_DataContext";

		/// <summary>
		/// Each subclass must set this before any action runs, because every action dereferences
		/// it.
		/// </summary>
		protected abstract IServiceObjectConverter<TCredential, TGroup> ServiceObjectConverter { get;set; }

        protected IBelriZoBusinessLayer BL { get; private set; }
        protected IPasswordStrengthMeasurer PasswordStrengthMeasurer { get; private set; }
        protected IUserManager UserManager { get; private set; }
        /// <summary>
        /// Read from the request properties under ContextPropertyKey; the cast fails if something
        /// else was stored there, and the value is null if nothing was.
        /// </summary>
        protected BelriZoDataContext CurrentDataContext { get { return (BelriZoDataContext) Request.Properties[ContextPropertyKey]; } }
        /// <summary>
        /// Begins with a space so it can be appended straight onto a business error message.
        /// </summary>
        private readonly string _apiVersion4Message = string.Format(" {0}", BelriZo_Website_Resources.ProvideUsageCommentMessage);


		/// <summary>
		/// Rejects null dependencies at construction so actions never have to check them.
		/// </summary>
		protected BelriZoApiControllerBase(IBelriZoBusinessLayer bl, IPasswordStrengthMeasurer passwordStrengthMeasurer, IUserManager userManager)
        {
            if (bl == null)
            {
                throw new ArgumentNullException("bl");
            }
            if (passwordStrengthMeasurer == null)
            {
                throw new ArgumentNullException("passwordStrengthMeasurer");
            }
            if (userManager == null)
            {
                throw new ArgumentNullException("userManager");
            }
            BL = bl;
            PasswordStrengthMeasurer = passwordStrengthMeasurer;
            UserManager = userManager;
        }

		/// <summary>
		/// Example, "GET /api/ApiVersion3/GetServerInfo"
		/// </summary>
		[HttpGet]
		public SAboutServer GetServerInfo()
		{
			return Handle(dc => ServiceObjectConverter.ConvertAboutServerToServiceObject(BL.GetServerInfo(dc)));
		}

        /// <summary>
        /// Example, "GET /api/ApiVersion3/Credential/foo"
        /// </summary>
        [HttpGet]
        [ActionName("Credential")]
        public TCredential GetCredential(string host)
        {
            // Handles faults directly rather than through Handle so the require-comment fault can
            // be rebuilt with extra text.
            var context = CurrentDataContext;
            try
            {
                var credential = ServiceObjectConverter.ConvertCredentialToServiceObject(BL.ReadCredential(context, host));

                // fetch password as well.
                credential.Password = BL.ReadCredentialPassword(context, credential.Id, credential.UsageComment);


                return credential;
            }
            catch (BLFaultException ex)
            {
	            if (ex is BLFaultExceptionRequireComment)
	            {
					// Replaces the fault with the same subtype so it maps to the same status, only
					// with the usage comment hint added.
					ex = new BLFaultExceptionRequireComment(ex.Message + this._apiVersion4Message);
	            }
	            
	            throw ApiHttpException.Create(ex);
            }
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/Credential/123e4567-e89b-12d3-a456-426655440000"
        /// </summary>
        [HttpGet]
        [ActionName("Credential")]
        public TCredential GetCredential(Guid id)
        {
            // Unlike the host lookup, the password is left empty here.
            return Handle(dc =>
            {
                var credential = ServiceObjectConverter.ConvertCredentialToServiceObject(BL.ReadCredential(dc, id));
                //the password is not filled in, because the plain format has no support for UsageComment
                return credential;
            });
        }

        /// <summary>
        /// Example, "POST /api/ApiVersion3/Credential/"
        /// 
        /// (This endpoint Accepts both legacy XML AddGroup requests, and JSON AddGroup requests)
        /// </summary>
        [HttpPost]
        [ActionName("Credential")]
        public Guid AddCredential([FromBody] TCredential sCredential)
        {
            // A body missing or not bound by the formatter arrives as null; it is rejected as 400
            // before the business layer sees it.
            if (sCredential == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            return Handle(dc =>
            {

                var credential = ServiceObjectConverter.ConvertCredentialToBusinessObject(sCredential);
                return BL.CreateCredential(dc, credential);
            });
        }

        /// <summary>
        /// Example, "PUT /api/ApiVersion3/Credential/123e4567-e89b-12d3-a456-426655440000"
        /// 
        /// This method currently expects a usageComment from the client, so the client must be upgraded to sent it.
        /// </summary>
        [HttpPut]
        [ActionName("Credential")]
        public void UpdateCredential(Guid id, [FromBody] TCredential sCredential)
        {
            if (sCredential == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            Handle(dc =>
            {
                var credential = ServiceObjectConverter.ConvertCredentialToBusinessObject(sCredential);
                KeepWhatIsNotSent(credential, () => BL.ReadCredential(dc, credential.Id));
                // The usage comment comes from the request body model, so a client that omits it
                // sends null.
                BL.UpdateCredential(dc, credential, sCredential.UsageComment, true); 
                return;
            });
        }

        /// <summary>
        /// Example, "DELETE /api/ApiVersion3/Credential/123e4567-e89b-12d3-a456-426655440000"
        /// </summary>
        [HttpDelete]
        [ActionName("Credential")]
        public void DeleteCredential(Guid id, [FromBody] SUsageComment comment)
        {
            // A missing body is passed on as a null comment rather than rejected.
            Handle(dc => BL.DeleteCredential(dc, id, comment == null ? null : comment.Comment));
        }

        /// <summary>
        /// Example, "POST /api/ApiVersion3/OfflineSync" with {"Comment" : "Some comment"}: the passwords the user may
        /// view offline, by entry id.
        /// </summary>
        [HttpPost]
        public Dictionary<Guid, string> OfflineSync([FromBody] SUsageComment comment)
        {
            return Handle(dc => BL.OfflineSync(dc, comment == null ? null : comment.Comment));
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/GetCredentialPassword/123e4567-e89b-12d3-a456-426655440000"
        /// </summary>
        [HttpGet]
        public string GetCredentialPassword(Guid id)
        {
            return Handle(dc =>
            {
                // No comment is sent, so credentials that require one need the POST overload
                // instead.
                var password = BL.ReadCredentialPassword(dc, id, null);
                return password;
            });
        }

        /// <summary>
        /// Example, "POST /api/ApiVersion3/GetCredentialPassword/123e4567-e89b-12d3-a456-426655440000"
        /// </summary>
        [HttpPost]
        public string GetCredentialPassword(Guid id, [FromBody] SUsageComment comment)
        {
            return Handle(dc =>
            {
                var password = BL.ReadCredentialPassword(dc, id,comment == null ? null : comment.Comment);
                return password;
            });
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/GetRootCredentialGroupId"
        /// </summary>
        [HttpGet]
        public Guid GetRootCredentialGroupId()
        {
            // A null id with recursion 0 reads only the root group, just to return its id.
            return Handle(dc => Visible(BL.ReadCredentialGroup(dc, null, 0)).Id);
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/CredentialGroup"
        /// </summary>
        [HttpGet]
		[ActionName("CredentialGroup")]
		public TGroup GetDatabaseHierarchy() 
		{
			return Handle(dc => ServiceObjectConverter.ConvertCredentialGroupToServiceObject(Visible(BL.ReadFullTreeForApi(dc))));
		}

        /// <summary>
        /// Example, "GET /api/ApiVersion3/GetDatabaseHierarchyOffline": the tree the user may view offline.
        /// </summary>
        [HttpGet]
        public TGroup GetDatabaseHierarchyOffline()
        {
            return Handle(dc => ServiceObjectConverter.ConvertCredentialGroupToServiceObject(Visible(BL.ReadFullTreeOffline(dc))));
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/CredentialGroup/123e4567-e89b-12d3-a456-426655440000?recurseLevel=0
        /// </summary>
        [HttpGet]
        [ActionName("CredentialGroup")]
        public TGroup GetCredentialGroup(Guid id, int recurseLevel = 1)
        {
            return Handle(dc => ServiceObjectConverter.ConvertCredentialGroupToServiceObject(Visible(BL.ReadCredentialGroup(dc, id, recurseLevel))));
        }
        
        /// <summary>
        /// Example, "POST /api/ApiVersion3/CredentialGroup/"
        /// 
        /// (This endpoint accepts both legacy XML AddGroup requests, and JSON AddGroup requests)
        /// </summary>
        [HttpPost]
        [ActionName("CredentialGroup")]
        public Guid AddCredentialGroup([FromBody] TGroup sCredentialGroup)
        {
            if (sCredentialGroup == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            return Handle(dc =>
            {

                var credentialGroup = ServiceObjectConverter.ConvertCredentialGroupToBusinessObject(sCredentialGroup);
                return BL.CreateCredentialGroup(dc, credentialGroup);
            });
        }

        /// <summary>
        /// Example, "PUT /api/ApiVersion3/CredentialGroup/123e4567-e89b-12d3-a456-426655440000"
        /// 
        /// This method currently expects a usageComment from the client, so the client must be upgraded to sent it.
        /// </summary>
        [HttpPut]
        [ActionName("CredentialGroup")]
        public void UpdateCredentialGroup(Guid id, [FromBody] TGroup sCredentialGroup)
        {
            if (sCredentialGroup == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            Handle(dc =>
            {
				var credentialGroup = ServiceObjectConverter.ConvertCredentialGroupToBusinessObject(sCredentialGroup);
                KeepWhatIsNotSent(credentialGroup, () => BL.ReadCredentialGroup(dc, credentialGroup.Id, 0));
                // This takes the comment after the flag, the reverse of the order UpdateCredential
                // uses.
                BL.UpdateCredentialGroup(dc, credentialGroup, true, sCredentialGroup.UsageComment);
                return;
            });
        }

        /// <summary>
        /// Example, "DELETE /api/ApiVersion3/CredentialGroup/123e4567-e89b-12d3-a456-426655440000"
        /// </summary>
        [HttpDelete]
        [ActionName("CredentialGroup")]
        public void DeleteCredentialGroup(Guid id, [FromBody] SUsageComment comment)
        {
            Handle(dc => BL.DeleteCredentialGroup(dc, id, comment == null ? null : comment.Comment));
        }


        /// <summary>
        /// Example, "PUT /api/ApiVersion3/ChangeUserPassword"
        /// </summary>
        [HttpPut]
        public void ChangeUserPassword([FromBody] ChangePasswordArguments args)
        {
            if (args == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            try
            {
                // The password change only persists when FlushAndComplete runs; if an exception is
                // thrown first, the scope is disposed without completing.
                using (var scope = new TransactionDataScope())
                {
                    var user = BeltaTor.Model.User.GetActiveUser();
                    UserManager.ChangePassword(user, args.OldPassword, args.NewPassword);
                    scope.FlushAndComplete();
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
            catch (Exception ex)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest, ex.Message);
            }
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/GetClientConfiguration?client=foo"
        /// </summary>
        [HttpGet]
        public SClientConfig GetClientConfiguration(string client)
        {
            // Without the licensed feature the response is empty, just as when no configuration
            // exists.
            if (!BelriZo.Business.Data.PasswordServerActivation.HasFeature(BelriZo.Business.Data.PasswordServerActivation.ClientConfiguration))
            {
                return null;
            }
            return Handle(dc =>
            {
                // Looks up the configuration for the signed-in user and the named client.
                var clientConfig = BL.ReadClientConfig(dc, dc.ActiveUserId, client);
                if (clientConfig != null)
                {
                    return new SClientConfig
                    {
                        Name = clientConfig.Name,
                        ConfigXml = clientConfig.ConfigXml
                    };
                }
                return null;
            });
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/CanUserAddEntry/123e4567-e89b-12d3-a456-426655440000" (a folder)
        /// </summary>
        [HttpGet]
        [ActionName("CanUserAddEntry")]
        public bool GetCanUserAddEntry(Guid id)
        {
            return Handle(dc => BL.CanUserAddEntry(dc, id));
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/CanUserAddGroup/123e4567-e89b-12d3-a456-426655440000" (a folder)
        /// </summary>
        [HttpGet]
        [ActionName("CanUserAddGroup")]
        public bool GetCanUserAddGroup(Guid id)
        {
            return Handle(dc => BL.CanUserAddGroup(dc, id));
        }

        /// <summary>
        /// Example, "POST /api/ApiVersion3/Search" with {"Search" : "router"}: the entries and folders the user may
        /// see that match.
        /// </summary>
        [HttpPost]
        public SSearchResults Search([FromBody] SearchArguments args)
        {
            if (args == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            return Handle(dc => new SSearchResults
            {
                Credentials = BL.FindCredentials(dc, args.Search).Select(ServiceObjectConverter.ConvertCredentialSearchResultToServiceObject).ToList(),
                Groups = BL.FindCredentialGroups(dc, args.Search).Select(ServiceObjectConverter.ConvertCredentialGroupSearchResultToServiceObject).ToList()
            });
        }

        /// <summary>
        /// Example, "POST /api/ApiVersion3/IsCommentRequired/123e4567-e89b-12d3-a456-426655440000" with
        /// {"ActionName" : "ViewEntryPassword"}
        /// </summary>
        [HttpPost]
        public bool IsCommentRequired(Guid id, [FromBody] SCommentAction action)
        {
            if (action == null || action.ActionName == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.BadRequest);
            }
            return Handle(dc => BL.IsCommentRequired(dc, id, action.ActionName));
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/IsOfflineAvailable"
        /// </summary>
        [HttpGet]
        public bool IsOfflineAvailable()
        {
            return Handle(dc => BL.IsOfflineAvailable(dc));
        }

        /// <summary>
        /// Example, "GET /api/ApiVersion3/GetDaysTillOfflineExpiry": the days the user's offline copy is kept.
        /// </summary>
        [HttpGet]
        public int GetDaysTillOfflineExpiry()
        {
            return Handle(dc => BL.GetDaysTillOfflineExpiryForUser(dc, dc.ActiveUserId));
        }

        /// <summary>
        /// A folder the business layer reads as null is one the user may not see.
        /// </summary>
        private static T Visible<T>(T group) where T : class
        {
            if (group == null)
            {
                throw ApiHttpException.Create(HttpStatusCode.Forbidden);
            }
            return group;
        }

        /// <summary>
        /// An update copies the object the client sent onto the stored one; what the client's form does not carry
        /// stays as stored: the creation date, an entry's directory DN, and the tags and attachments unless it sends some. Where the stored
        /// object can't be read, the update itself refuses (and audits) it.
        /// </summary>
        private static void KeepWhatIsNotSent(CredentialObject sent, Func<CredentialObject> readStored)
        {
            CredentialObject stored;
            try
            {
                stored = readStored();
            }
            catch (BLFaultException)
            {
                return;
            }
            if (stored == null)
            {
                return;
            }
            sent.Created = stored.Created;
            if (sent is Credential)
            {
                ((Credential)sent).DirectoryDistinguishedName = ((Credential)stored).DirectoryDistinguishedName;
            }
            if (sent.Tags.Count == 0)
            {
                sent.Tags = stored.Tags;
            }
            if (sent.FileAttachments.Count == 0)
            {
                sent.FileAttachments = stored.FileAttachments;
            }
        }

        /// <summary>
        /// Runs the action with the request's data context and turns business faults into HTTP
        /// statuses; other exceptions pass through unchanged.
        /// </summary>
        private T Handle<T>(Func<BelriZoDataContext, T> funcExpression)
        {
            var context = CurrentDataContext;
            try
            {
                return funcExpression(context);
            }
            catch (BLFaultException ex)
            {
                throw ApiHttpException.Create(ex);
            }
        }

        private void Handle(Action<BelriZoDataContext> funcExpression)
        {
            var context = CurrentDataContext;
            try
            {
                funcExpression(context);
            }
            catch (BLFaultException ex)
            {
                throw ApiHttpException.Create(ex);
            }
        }
    }
}
