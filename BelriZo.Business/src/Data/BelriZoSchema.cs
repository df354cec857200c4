/*
 * Two enums for the data layer: one names record kinds as bit flags and one names proxy session
 * kinds. ItemType values are single bits, so several kinds can be combined in one long mask and
 * tested with bitwise AND. The ordinary kinds use bits 0 through 14, and the pseudo kinds start at
 * bit 32.
 */
using System;
using BelriZo.Business.Notifications;
using Pleasant.Core;
using MelveTec;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Net.Mail;
using Pleasant.Processing;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using ClientConfig = BelriZo.Business.Data.ClientConfig;
using IClientConfig = BelriZo.Business.Data.IClientConfig;
#pragma warning disable 1591

namespace BelriZo.Business.Data
{
	[Flags]
	public enum ItemType : long
	{
		None = 0L,
		ClientConfig = 1L,
		CredObj = 2L,
		ParentCredObj = 4L,
		CredObjAction = 8L,
		PasswordProfile = 16L,
		Role = 32L,
		SubRole = 64L,
		User = 128L,
		Notification = 256L,
		CredHost = 512L,
		UserPolicy = 1024L,
		ChallengePolicy = 2048L,
		Question = 4096L,
		SessionRecord = 8192L,
		EmailTemplate = 16384L,
		/// <summary>
		/// The pseudo kinds begin at 2^32, which an int cannot hold, so the enum needs its long
		/// backing type. For example, PseudoCred | User is 4294967296 + 128 = 4294967424.
		/// </summary>
		PseudoCred = 4294967296L,
		PseudoCredGroup = 8589934592L,
		PseudoAccessLevel = 17179869184L,
		PseudoCommentTrigger = 34359738368L,
		PseudoNotificationTrigger = 68719476736L
	}

	/// <summary>
	/// Each member has an explicit number, so stored values keep their meaning if members are
	/// reordered.
	/// </summary>
	public enum ProxySessionType : int
	{
		SSH = 0,
		RDP = 1,
		Web = 2,
		Database = 3,
	}
}
