using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Proxy;
using BelriZo.Website.Areas.WebClient.Models;
using BelriZo.Website.Controllers;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	/// <summary>
	/// The web client's main screen: the folder tree and a folder's entries, an entry's form, its password on request,
	/// moves and deletes of entries and folders, and an entry's history with its revisions and their restore. A fault
	/// of the business layer (access denied, a comment required, ...) is shown on the page the request came from.
	/// </summary>
	[PermitAuthenticatedUsers]
	public class MainController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;
		private readonly IProxyMessagingService _pms;

		public MainController(IBelriZoBusinessLayer bl, IProxyMessagingService pms)
		{
			_bl = bl;
			_pms = pms;
		}

		/// <summary>
		/// The folder named by itemId (the root when none); an entry's id opens the entry, or its history.
		/// </summary>
		public ActionResult Index(Guid? itemId, ItemAction itemAction = ItemAction.ItemShow)
		{
			var dc = CurrentDataContext;
			var vm = new VMWebClient { ItemAction = itemAction, LinkInfo = itemId == null ? null : _bl.ReadCredentialObjectForLink(dc, itemId.Value) };
			if (vm.LinkInfo != null && !vm.LinkInfo.IsCredentialGroup)
				return RedirectToAction(itemAction == ItemAction.CredentialHistory ? "History" : "Edit", new { id = itemId });

			var group = _bl.ReadCredentialGroup(dc, itemId, 0);
			ViewBag.Tree = _bl.ReadFullTree(dc);
			ViewBag.Folder = new VMCredentialList
			{
				CredentialGroupId = group.Id,
				CredentialGroupName = group.Name,
				NumberOfCredentials = group.Credentials.Count,
				HasAddEntriesAccess = group.HasAddEntriesAccess,
				HasAddFoldersAccess = group.HasAddFoldersAccess,
				HasEditPermissions = group.HasModifyFolderNamesAccess,
				HasMovePermissions = group.HasMoveFoldersAccess,
				HasDeletePermissions = group.HasDeleteFoldersAccess,
				HasProxyPermissions = group.HasModifyProxySettingsAccess,
				HasSecurityPermissions = group.HasAnyGrantPermission || group.HasSetBlockInheritanceAccess || group.HasViewSecurityAccess,
				HasNotificationPermissions = group.HasModifyNotificationSettingsAccess,
				HasPasswordAutoChangePermissions = group.HasModifyPasswordAutoChangeSettingsAccess,
				HasRequireCommentPermissions = group.HasModifyCommentSettingsAccess,
				AskForCommentOnMoveFolders = group.AskForCommentOnMoveFolders,
				AskForCommentOnModifyFolders = group.AskForCommentOnModifyFolders
			};
			return View(vm);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult CreateFolder(Guid parentId, string name)
		{
			var id = _bl.CreateCredentialGroup(CurrentDataContext, new CredentialGroup { ParentId = parentId, Name = name });
			return RedirectToAction("Index", new { itemId = id });
		}

		[HttpGet]
		public ActionResult Create(Guid groupId)
		{
			return View("Credential", new VMCredentialDetail { CredentialGroupId = groupId, UserCanSave = _bl.CanUserAddEntry(CurrentDataContext, groupId) });
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Create(VMCredentialDetail vm)
		{
			return Save(vm, credential => _bl.CreateCredential(CurrentDataContext, credential));
		}

		[HttpGet]
		public ActionResult Edit(Guid id)
		{
			var credential = _bl.ReadCredential(CurrentDataContext, id);
			return View("Credential", new VMCredentialDetail(credential) { CommentRequired = credential.AskForCommentOnModifyEntries });
		}

		/// <summary>
		/// A password left empty keeps the entry's password.
		/// </summary>
		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Edit(VMCredentialDetail vm)
		{
			return Save(vm, credential =>
			{
				if (string.IsNullOrEmpty(vm.Password))
					credential.Password = null;
				_bl.UpdateCredential(CurrentDataContext, credential, vm.Comment);
			});
		}

		private ActionResult Save(VMCredentialDetail vm, Action<Credential> save)
		{
			vm.UserCanSave = true;
			if (ModelState.IsValid)
			{
				try
				{
					save(vm.ToBusinessObject());
					return RedirectToAction("Index", new { itemId = vm.CredentialGroupId });
				}
				catch (BLFaultException e)
				{
					ModelState.AddModelError("", e.Message);
					vm.CommentRequired |= e is BLFaultExceptionRequireComment;
					vm.UserCanSave = !(e is BLFaultExceptionAccessDenied);
				}
			}
			return View("Credential", vm);
		}

		/// <summary>
		/// The entry's password; where a comment is required, it is asked for first.
		/// </summary>
		[AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
		public ActionResult Password(Guid id, string comment = null)
		{
			var credential = _bl.ReadCredential(CurrentDataContext, id);
			var vm = new VMCredentialDetail(credential) { CommentRequired = credential.AskForCommentOnViewPassword && string.IsNullOrWhiteSpace(comment) };
			if (!vm.CommentRequired)
				vm.Password = _bl.ReadCredentialPassword(CurrentDataContext, id, comment);
			return View(vm);
		}

		/// <summary>
		/// The folders an entry or a folder may be moved to.
		/// </summary>
		[HttpGet]
		public ActionResult Move(VMMoveCredentialObject vm)
		{
			var folders = new List<SelectListItem>();
			AddFolders(folders, _bl.ReadFullTree(CurrentDataContext), "", vm.CredentialObjectId);
			ViewBag.Folders = folders;
			CredentialObject item = vm.IsCredential ? (CredentialObject)_bl.ReadCredential(CurrentDataContext, vm.CredentialObjectId) : _bl.ReadCredentialGroupIgnoreChildren(CurrentDataContext, vm.CredentialObjectId);
			ViewBag.Name = item.Name;
			ViewBag.CommentRequired = vm.IsCredential ? item.AskForCommentOnMoveEntries : item.AskForCommentOnMoveFolders;
			return View(vm);
		}

		/// <summary>
		/// Each folder by its path, but the one moved and those under it; none where the user may see no folder (no tree).
		/// </summary>
		private static void AddFolders(List<SelectListItem> folders, CredentialGroup group, string path, Guid moved)
		{
			if (group == null || group.Id == moved)
				return;
			path += "/" + group.Name;
			folders.Add(new SelectListItem { Text = path, Value = group.Id.ToString() });
			foreach (var child in group.Children)
				AddFolders(folders, child, path, moved);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Move(VMMoveCredentialObject vm, Guid targetId, string comment = null)
		{
			var dc = CurrentDataContext;
			if (vm.IsCredential)
			{
				var credential = _bl.ReadCredential(dc, vm.CredentialObjectId);
				credential.CredentialGroupId = targetId;
				credential.Password = null;
				_bl.UpdateCredential(dc, credential, comment);
			}
			else
			{
				var group = _bl.ReadCredentialGroupIgnoreChildren(dc, vm.CredentialObjectId);
				group.ParentId = targetId;
				_bl.UpdateCredentialGroup(dc, group, false, comment);
			}
			return RedirectToAction("Index", new { itemId = targetId });
		}

		/// <summary>
		/// Deletes the entry or the folder (with all it holds), and clears their addresses from the proxy.
		/// </summary>
		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Delete(VMMoveCredentialObject vm, string comment = null)
		{
			var dc = CurrentDataContext;
			var id = vm.CredentialObjectId;
			Guid parentId;
			if (vm.IsCredential)
			{
				parentId = _bl.ReadCredential(dc, id).CredentialGroupId;
				_pms.OnCredentialUrlsChanged(id, _bl.DeleteCredential(dc, id, comment), new CredentialUrls());
			}
			else
			{
				parentId = _bl.ReadCredentialGroupIgnoreChildren(dc, id).ParentId;
				_pms.OnCredentialGroupDeleted(_bl.DeleteCredentialGroup(dc, id, comment));
			}
			return RedirectToAction("Index", new { itemId = parentId });
		}

		/// <summary>
		/// The entry's revisions (read from the history grid).
		/// </summary>
		[HttpGet]
		public ActionResult History(Guid id)
		{
			var dc = CurrentDataContext;
			var credential = _bl.ReadCredential(dc, id);
			ViewBag.Name = credential.Name;
			return View(new VMCredentialHistory
			{
				Id = id,
				LatestRevisionNumber = _bl.ReadCredentialHistory(dc, id).Select(h => h.RevisionNumber).DefaultIfEmpty().Max(),
				AskForCommentOnViewPassword = credential.AskForCommentOnViewPassword,
				AskForCommentOnModifyCredential = credential.AskForCommentOnModifyEntries,
				AskForCommentOnMoveEntry = credential.AskForCommentOnMoveEntries
			});
		}

		/// <summary>
		/// One revision of the entry; its password when asked for (with a comment where one is required).
		/// </summary>
		[AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
		public ActionResult HistoryDetails(Guid id, long revisionNumber, bool showPassword = false, string comment = null)
		{
			var dc = CurrentDataContext;
			var credential = _bl.ReadCredential(dc, id);
			var revision = _bl.ReadHistoricalCredential(dc, id, revisionNumber);
			var vm = new VMCredentialHistoryDetails
			{
				CredentialId = id,
				RevisionNumber = revisionNumber,
				Name = revision.Name,
				Username = revision.Username,
				DateModified = revision.DateModified,
				ModifiedByUsername = revision.RevisionUser,
				Url = revision.Url,
				Notes = revision.Notes,
				CustomFields = revision.CustomFields.ToArray(),
				Attachments = revision.FileAttachments.ToArray(),
				Expiration = revision.ExpirationDate,
				Tags = revision.Tags.ToArray(),
				HasRestorePermission = credential.HasModifyEntriesAccess,
				ParentDifferentThanCurrent = revision.ParentId != credential.CredentialGroupId
			};
			try
			{
				var proxy = _bl.ReadHistoricalCredentialProxy(dc, id, revisionNumber);
				vm.ProxyPlaceholderUserName = proxy.Name;
				vm.ProxyPlaceholderPassword = proxy.Secret;
				vm.ProxyUniqueIdentifier = proxy.UniqueIdentifier;
				vm.ProxyPostUrls = proxy.PostUrls.ToArray();
				vm.ProxyRedirectUrls = proxy.RedirectEarlyUrls.ToArray();
			}
			catch (BLFaultExceptionAccessDenied)
			{
				vm.ProxyAccessDenied = true;
			}
			ViewBag.AskForCommentOnViewPassword = credential.AskForCommentOnViewPassword;
			ViewBag.AskForCommentOnModifyCredential = credential.AskForCommentOnModifyEntries;
			if (showPassword && (!credential.AskForCommentOnViewPassword || !string.IsNullOrWhiteSpace(comment)))
				vm.Password = _bl.ReadHistoricalCredentialPassword(dc, id, revisionNumber, comment);
			return View(vm);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Restore(Guid id, long revisionNumber, string comment = null)
		{
			_bl.RestoreHistoricalCredential(CurrentDataContext, id, revisionNumber, comment);
			AlertMessenger.Success("Revision " + revisionNumber + " restored.");
			return RedirectToAction("Edit", new { id });
		}

		protected override void OnException(ExceptionContext filterContext)
		{
			var referrer = Request.UrlReferrer;
			var page = referrer != null && referrer.PathAndQuery != Request.Url.PathAndQuery ? referrer.PathAndQuery : Url.Action("Index");
			if (filterContext.Exception is BLFaultException && page != Request.Url.PathAndQuery)
			{
				AlertMessenger.Error(filterContext.Exception.Message);
				// A result set here runs without the result filters, which keep the alerts for a redirect.
				HttpContext.MvcAlertMessenger().KeepForRedirect();
				filterContext.Result = Redirect(page);
				filterContext.ExceptionHandled = true;
			}
			base.OnException(filterContext);
		}
	}
}
