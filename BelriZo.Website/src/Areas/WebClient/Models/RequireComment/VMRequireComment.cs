/*
 * Edit model for a rule that requires a comment: a trigger plus the roles and users it applies to
 * on a credential object. The business-object constructor also precomputes HTML-encoded,
 * comma-joined role and user lists, and flags rules defined on another object as inherited.
 * ToBusinessObject maps back only the id, trigger, roles and users.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using BelriZo.Business;
using BelriZo.Localization;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.ViewModel;

namespace BelriZo.Website.Areas.WebClient.Models.RequireComment
{
	public class VMRequireComment : VMBase<VMRequireComment, Business.RequireComment>
	{
		public Guid CredentialObjectId { get; set; }
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CommentTrigger")]
		public VMCommentTrigger CommentTrigger { get; set; }
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "TriggeringRoles")]
		public IList<VMRole> TriggeringVmRoles { get; set; }
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "TriggeringUsers")]
		public IList<VMUser> TriggeringVmUsers { get; set; }
		[ReadOnly(true)]
		public string TriggeringRolesHtml { get; set; }
		[ReadOnly(true)]
		public string TriggeringUsersHtml { get; set; }
		[ReadOnly(true)]
		public string FullPath { get; set; }
		[ReadOnly(true)]
		public bool IsInherited { get; set; }

		public VMRequireComment()
			: base(true)
		{
		}

		/// <summary>
		/// The credentialObjectId is the object being viewed, which may differ from the object the
		/// rule is defined on.
		/// </summary>
		public VMRequireComment(Business.RequireComment blObj, Guid credentialObjectId)
			: base(true)
		{
			this.Id = blObj.Id;
			this.CredentialObjectId = credentialObjectId;
			this.CommentTrigger = new VMCommentTrigger(blObj.CommentTrigger);
			this.TriggeringVmRoles = blObj.TriggeringRoles.Select(r => new VMRole(r)).ToList();
			this.TriggeringVmUsers = blObj.TriggeringUsers.Select(u => new VMUser(u)).ToList();
			// Names are sorted, HTML-encoded and joined with ", ", so roles "B" and "A&C" give
			// "A&amp;C, B".
			this.TriggeringRolesHtml = TriggeringVmRoles.OrderBy(r => r.Name).Select(r => HttpUtility.HtmlEncode(r.Name)).StringJoin( ", ");
            this.TriggeringUsersHtml = TriggeringVmUsers.OrderBy(r => r.FullName).Select(r => HttpUtility.HtmlEncode(r.FullName + " (" + r.Username + ")")).StringJoin(", ");
			// A rule counts as inherited when it belongs to a different credential object than the
			// one being viewed.
			this.IsInherited = credentialObjectId != blObj.CredentialObject.Id;
			this.FullPath = blObj.FullPath;
		}

		/// <summary>
		/// CommentTrigger, TriggeringVmRoles and TriggeringVmUsers must be non-null here, because
		/// each is dereferenced; FullPath and IsInherited are not copied back.
		/// </summary>
		public Business.RequireComment ToBusinessObject()
		{
			Business.RequireComment m = new Business.RequireComment();
			m.Id = !string.IsNullOrWhiteSpace(Id.ToString()) ? Id : default(Guid);
			m.CommentTrigger = CommentTrigger.ToBusinessObject();
			m.TriggeringRoles = TriggeringVmRoles.Select(r => new NotificationRole() { Id = r.Id, Name = r.Name }).ToList();
			m.TriggeringUsers = TriggeringVmUsers.Select(u => new NotificationUser() { Id = u.Id, DisplayName = u.FullName, UserName = u.Username }).ToList();
			return m;
		}
	}
}
