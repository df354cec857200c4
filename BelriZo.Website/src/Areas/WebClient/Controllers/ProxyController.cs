/*
 * Serves the web client's proxy settings panels for credentials and credential groups. GET actions
 * read the settings through the business layer into a view model for a partial view. POST actions
 * map the submitted model back, persist it and answer with a JSON success status. An inherited
 * user name or secret is stored as null. Saving a credential also tells the proxy messaging
 * service how its URL lists changed. RdpCredentialToken creates a fresh access token for a
 * credential, attaches it to the current user and redirects the browser to an rdpproxy: URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Proxy;
using BelriZo.Proxy.Rdp;
using BelriZo.Proxy.Rdp.Helper;
using BelriZo.Website.Areas.WebClient.Models;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	[PermitAuthenticatedUsers]
	public class ProxyController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;
		private readonly IProxyMessagingService _pms;
		private readonly ISettingsBusinessLayer _settingsBusinessLayer;

		public ProxyController(IBelriZoBusinessLayer bl, IProxyMessagingService pms, ISettingsBusinessLayer settingsBusinessLayer)
		{
			this._bl = bl;
			this._pms = pms;
			this._settingsBusinessLayer = settingsBusinessLayer;
		}

		[HttpGet]
		public PartialViewResult CredentialGroupPlaceHolder(Guid id)
		{
			BelriZoDataContext dc = this.CurrentDataContext;
			CredentialGroupProxySettings m = this._bl.ReadCredentialGroupProxySettings(dc, id);
			// CommentRequired asks the business layer whether a "ModifyProxySettings" change on
			// this group needs a comment, so the view can ask for one before posting.
			VMCredentialGroupPlaceHolder vm = new VMCredentialGroupPlaceHolder { CredentialGroupId = m.CredentialGroupId, CgInheritSecret = m.InheritPassword, CgInheritUserName = m.InheritName, CgName = m.Name, CgSecret = m.Password, CgParentName = m.ParentName, CgParentSecret = m.ParentPassword, IsRoot = m.IsRoot, CredentialGroupTitle = m.CredentialGroupTitle, CommentRequired = this._bl.IsCommentRequired(dc, id, "ModifyProxySettings") };
			return this.PartialView("EditCredentialGroupPlaceHolder", vm);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult CredentialGroupPlaceHolder(VMCredentialGroupPlaceHolder model)
		{
			BelriZoDataContext dc = this.CurrentDataContext;
			// When an inherit flag is set, the group's own value is replaced by null, so text left
			// in a disabled field is not saved; for example, CgInheritSecret true stores Password
			// as null.
			CredentialGroupProxySettings m = new CredentialGroupProxySettings { CredentialGroupId = model.CredentialGroupId, InheritName = model.CgInheritUserName, InheritPassword = model.CgInheritSecret, Name = !model.CgInheritUserName ? model.CgName : null, Password = !model.CgInheritSecret ? model.CgSecret : null };
			this._bl.UpdateCredentialGroupProxySettings(dc, m, model.Comment);
			// Success is returned only when the update did not throw; an exception propagates
			// instead of producing an error JSON.
			return this.Json(new { status = "Success" });
		}

		[HttpGet]
		public PartialViewResult CredentialPlaceHolder(Guid id)
		{
			// Turns a URL list into one text box value: null becomes an empty string, and
			// ["a","b"] becomes "a b".
			Func<IEnumerable<string>, string> joinListToString = list =>
			{
				return list == null ? string.Empty : string.Join(" ", list);
			};

			BelriZoDataContext dc = this.CurrentDataContext;
			CredentialProxySettings m = this._bl.ReadCredentialProxySettings(dc, id);
			// The view gets both the space-joined text and the raw PostUrls and RedirectEarlyUrls
			// lists, plus the parent's name and secret for display when values are inherited.
			VMCredentialPlaceHolder vm = new VMCredentialPlaceHolder { CredentialId = m.CredentialId, Name = m.Name, Secret = m.Secret, ParentName = m.ParentName, ParentSecret = m.ParentSecret, InheritSecret = m.InheritSecret, InheritUserName = m.InheritName , PostUrls = joinListToString(m.PostUrls), RedirectEarlyUrls = joinListToString(m.RedirectEarlyUrls), PostUrlsList = m.PostUrls, RedirectUrlsList = m.RedirectEarlyUrls, CredentialTitle = m.CredentialTitle, UniqueIdentifier = m.UniqueIdentifier, CommentRequired = this._bl.IsCommentRequired(dc, id, "ModifyProxySettings") };
			return this.PartialView("EditCredentialPlaceHolder", vm);
		}
        
		[ValidateAntiForgeryToken]
		[HttpPost]
		public ActionResult CredentialPlaceHolder(VMCredentialPlaceHolder model)
		{
			// Reverses the join: newlines become spaces, the text is split on spaces and blank
			// pieces are dropped, so "a  b" + newline + "c" gives ["a","b","c"]; null gives an
			// empty list, never null.
			Func<string, List<string>> urlTxtToList = s =>
			{
				if (s != null)
				{
					string[] spaceSeparated = s.Replace(Environment.NewLine, " ").Split(' ');
					return spaceSeparated.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
				}

				return new List<string>();

			};

			BelriZoDataContext dc = this.CurrentDataContext;
			CredentialProxySettings m = new CredentialProxySettings { CredentialId = model.CredentialId, InheritName = model.InheritUserName, InheritSecret = model.InheritSecret, Name = !model.InheritUserName ? model.Name : null, Secret = !model.InheritSecret ? model.Secret : null, PostUrls = urlTxtToList(model.PostUrls), RedirectEarlyUrls = urlTxtToList(model.RedirectEarlyUrls), UniqueIdentifier = model.UniqueIdentifier };
			// The update returns the URLs as they were before saving, which is the only place the
			// old values are available for the change notification.
			CredentialUrls oldUrlsAndPost = this._bl.UpdateCredentialProxySettings(dc, m, model.Comment);
			CredentialUrls newUrls = new CredentialUrls(m.PostUrls, m.RedirectEarlyUrls);
			// The notification is sent only after the update succeeded, passing the credential id
			// with the old and new URL sets.
			this._pms.OnCredentialUrlsChanged(m.CredentialId, oldUrlsAndPost, newUrls);

			return this.Json(new { status = "Success" });
		}

		[HttpGet]
		public PartialViewResult CredentialPlaceHolderReadOnly(Guid id)
		{
            Func<IEnumerable<String>, String> joinListToString = list =>
			{
				return list == null ? String.Empty : String.Join(" ", list);
			};

			BelriZoDataContext dc = this.CurrentDataContext;
			CredentialProxySettings m = this._bl.ReadCredentialProxySettings(dc, id);

			// The read-only variant leaves out the parent values and raw lists, and takes the
			// title from the credential's name rather than from the proxy settings.
			VMCredentialPlaceHolder vm = new VMCredentialPlaceHolder { CredentialId = m.CredentialId, Name = m.Name, Secret = m.Secret, InheritSecret = m.InheritSecret, InheritUserName = m.InheritName, PostUrls = joinListToString(m.PostUrls), RedirectEarlyUrls = joinListToString(m.RedirectEarlyUrls), CredentialTitle = this._bl.ReadCredential(dc, id).Name, UniqueIdentifier = m.UniqueIdentifier };
			return this.PartialView("ViewCredentialPlaceHolder", vm);
		}

        [HttpGet]
        public RedirectResult RdpCredentialToken(Guid id)
        {
            BelriZoDataContext dc = this.CurrentDataContext;
            this._bl.ReadCredential(dc, id);
            // The token is a new random GUID string, so it contains hyphens but no colons and fits
            // between the colon separators of the URL below.
            string token = Guid.NewGuid().ToString();
            // The token and the user are saved and flushed in their own DataScope before the
            // redirect. The user's CredentialAccessToken is a single reference, so setting it
            // replaces whatever token the user held before.
            using (var scope = new DataScope())
            {
                var accessToken = scope.Repository.New<ICredentialAccessToken>();
                accessToken.Credential = scope.Repository.Single<ICredential>(id);
                accessToken.Token = token;
                dc.CurrentUser.CredentialAccessToken = accessToken;
                scope.Repository.SaveAndFlush(accessToken);
                scope.Repository.SaveAndFlush(dc.CurrentUser);
            }

            // Fetch server info since we need to pass the host and port to the proxy:
            ProxyRdpConfiguration config = new ProxyRdpConfiguration(this._settingsBusinessLayer.ReadUserSettingsNoUser(null));
            // The endpoint itself contains a colon, for example "host:port", so the URL below has
            // one more colon-separated field than its parts suggest.
            string endpoint = string.Format("{0}:{1}", config.IpAddress, config.Port);

            // Reads the DNS domain of the machine running the website; this may be empty, and the
            // NetBIOS lookup then may also give an empty string.
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string domainNetbiosName = DomainNameHelper.GetNetbiosNameForDomain(domainName);

            // Builds rdpproxy:<ip>:<port>:<token>:<NETBIOS>\<user>; when the NetBIOS name is "",
            // the last field is the active user name alone.
            string url = "rdpproxy:" + endpoint + ":" + token + ":" + (domainNetbiosName != "" ? domainNetbiosName + "\\" : "") + dc.ActiveUserName;
            return Redirect(url);
        }
	}
}
