/*
 * Defines the nine proxy audit event kinds, all under "Proxy Events". Only ProxyReplacement
 * carries a message lambda and help text. The other eight pass a null message lambda and empty
 * help text and are chained through NotUsed(); all of them except CredentialProxySettingsUpdated
 * also pass null where other kinds pass ItemType. Each getter builds a new SimpleAuditEventType
 * per call, while AvailableEventTypes caches all nine on first read. The concrete class maps to
 * ActiveRecord discriminator "AuditProxyCredentialEvent" with lazy loading.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Envers.Configuration.Attributes;
using NHibernate.Proxy;
using Castle.ActiveRecord;
using NHibernate.Engine;
using NHibernate.Envers;
using NHibernate.Envers.Entities;
using Pleasant;
using MelveTec;
using BeltaTor;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Net;
using Pleasant.Net.Mail.Smtp;
using Pleasant.Processing;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using SelviTia;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
	public abstract partial class AuditProxyCredentialEventBase : AuditEvent, IAuditProxyCredentialEvent
	{
		public const string ParentCategory = "Proxy Events";
		/// <summary>
		/// Credential is the item type only for ProxyReplacement and
		/// CredentialProxySettingsUpdated; the other getters pass null in that position.
		/// </summary>
		public static readonly Type ItemType = typeof(Credential);
		/// <summary>
		/// There are nine fixed Guid identifiers, one per kind, and each must stay distinct.
		/// </summary>
		public static readonly Guid ProxyReplacementIdentifier = new Guid("9ECA858A-B04D-425D-A46C-D43E7ACBBC89");
		public static readonly Guid CredentialProxySettingsUpdatedIdentifier = new Guid("5D0948FC-86DC-41B0-8A66-2BCC6A85337D");
		public static readonly Guid FolderProxySettingsUpdatedIdentifier = new Guid("A57EB46D-E908-464C-AF5F-712E53C3AB82");
		public static readonly Guid UpdateCredentialProxySettingsUserNameIdentifier = new Guid("E19D9367-A32A-409C-B9B9-364F7B6A1517");
		public static readonly Guid UpdateCredentialProxyPostUrlsIdentifier = new Guid("72133E84-3A20-4A4B-9AF5-002196ADBE94");
		/// <summary>
		/// Read by the UpdateCredentialProxySettingsRedirectUrls getter.
		/// </summary>
		public static readonly Guid UpdateCredentialProxySettingsRedirectIdentifier = new Guid("1EC3249B-C083-4975-B046-0C20309244FD");
		public static readonly Guid UpdateCredentialProxySettingsPasswordIdentifier = new Guid("5972AE83-C649-4D70-B18D-780823976D98");
		public static readonly Guid UpdateCredentialProxySettingsGroupUserNameIdentifier = new Guid("FE08C584-73F3-45EC-8182-9158C74E3D65");
		public static readonly Guid UpdateCredentialProxySettingsGroupPasswordIdentifier = new Guid("64601B63-B987-45E6-8B77-0C30923D75EE");

		public AuditProxyCredentialEventBase()
		{
			PartialClassInitializer<AuditProxyCredentialEventBase>.Initialize(this);
		}

		private static IEnumerable<IAuditEventType> _eventTypes;
		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// The cached order places Password before PostUrls and RedirectUrls, which differs
				// from field declaration order. The array holds the instances made on this first
				// read, and with no lock, two simultaneous first reads may each build one.
				return _eventTypes ?? (_eventTypes = new IAuditEventType[]
				{
					ProxyReplacement,
					CredentialProxySettingsUpdated,
					FolderProxySettingsUpdated,
					UpdateCredentialProxySettingsUserName,
					UpdateCredentialProxySettingsPassword,
					UpdateCredentialProxyPostUrls,
					UpdateCredentialProxySettingsRedirectUrls,
					UpdateCredentialProxySettingsGroupUserName,
					UpdateCredentialProxySettingsGroupPassword
				});
			}
		}

		public static IAuditEventType ProxyReplacement
		{
			get
			{
				// The message names the replaced entry and the value of data.Get("url"). Item
				// "Web/Mail" with url value "U" gives "replaced entry <Web/Mail> on url <U>".
				// Status is not checked, so failed attempts read the same.
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(ProxyReplacementIdentifier, "Proxy Server Replacement", "When an entry is replaced through proxy server", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("replaced entry <{0}> on url <{1}>", item, data.Get("url")), "Entry: the full path of the entry being replaced\nUrl: the url on which the entry was replaced");
			}
		}

		public static IAuditEventType CredentialProxySettingsUpdated
		{
			get
			{
				// Passes null for the message lambda and "" for the help text, then NotUsed().
				// This kind keeps ItemType, unlike the seven getters below.
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(CredentialProxySettingsUpdatedIdentifier, "Entry Proxy Settings Updated", "When a user updates the proxy settings for an entry", ItemType, new[] { ParentCategory }, null, "").NotUsed();
			}
		}

		public static IAuditEventType FolderProxySettingsUpdated
		{
			get
			{
				// Same shape as the entry settings kind above but with a null item type. The
				// placeholder, url and group kinds that follow repeat this pattern.
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(FolderProxySettingsUpdatedIdentifier, "Folder Proxy Settings Updated", "When a user updates the proxy settings for a folder", null, new[] { ParentCategory }, null, "").NotUsed();
			}
		}

		public static IAuditEventType UpdateCredentialProxySettingsUserName
		{
			get
			{
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(UpdateCredentialProxySettingsUserNameIdentifier, "Entry Placeholder Username Updated", "When a user updates the placeholder username for an entry", null, new[] { ParentCategory }, null, "").NotUsed();
			}
		}

		public static IAuditEventType UpdateCredentialProxyPostUrls
		{
			get
			{
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(UpdateCredentialProxyPostUrlsIdentifier, "Entry Post Urls Updated", "When a user updates the post urls for an entry", null, new[] { ParentCategory }, null, "").NotUsed();
			}
		}

		public static IAuditEventType UpdateCredentialProxySettingsRedirectUrls
		{
			get
			{
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(UpdateCredentialProxySettingsRedirectIdentifier, "Entry Redirect Urls Updated", "When a user updates the redirect urls for an entry", null, new[] { ParentCategory }, null, "").NotUsed();
			}
		}

		public static IAuditEventType UpdateCredentialProxySettingsPassword
		{
			get
			{
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(UpdateCredentialProxySettingsPasswordIdentifier, "Entry Placeholder Password Updated", "When a user updates the placeholder password for an entry", null, new[] { ParentCategory }, null, "").NotUsed();
			}
		}

		public static IAuditEventType UpdateCredentialProxySettingsGroupUserName
		{
			get
			{
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(UpdateCredentialProxySettingsGroupUserNameIdentifier, "Folder Placeholder Username Updated", "When a user updates the placeholder username for a folder", null, new[] { ParentCategory }, null, "").NotUsed();
			}
		}

		public static IAuditEventType UpdateCredentialProxySettingsGroupPassword
		{
			get
			{
				// Adding a kind here also needs a Guid field and an entry in AvailableEventTypes,
				// or it will not be listed.
				return new SimpleAuditEventType<IAuditProxyCredentialEvent>(UpdateCredentialProxySettingsGroupPasswordIdentifier, "Folder Placeholder Password Updated", "When a user updates the placeholder password for a folder", null, new[] { ParentCategory }, null, "").NotUsed();
			}
		}
	}

	[ActiveRecord( DiscriminatorValue = "AuditProxyCredentialEvent", Lazy = true )]
	public partial class AuditProxyCredentialEvent : AuditProxyCredentialEventBase
	{
	}
}
