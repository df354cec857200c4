/*
 * View model for creating or editing a user directory connection, holding the connection,
 * authentication and sync settings bound from a form plus a nested schema view model. The
 * constructor registers a ModelMap for each settings property and gets the schema factory from the
 * MVC dependency resolver, so that resolver must be set up before an instance is built. A full
 * load builds Schema from the directory through the factory. A save writes Schema back with a
 * serializer chosen for that directory, then applies the password rules, then calls the base save.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Pleasant.Web.Mvc.ViewModel;
using System.Web.Mvc;
using BeltaTor.DirectoryServices;
using BeltaTor.Localization;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Directory
{
	public class VMDirectory_Edit : VMBase<VMDirectory_Edit, IUserDirectory>
	{
		internal const int MaxFilters = 4;
		private readonly DirectoryEditSchemaViewModelFactory directoryEditSchemaViewModelFactory;
		private ModelMap IdMap;
		private ModelMap ConnectionTypeMap;
		private ModelMap NameMap;
		private ModelMap AliasMap;
		private ModelMap HostMap;
		private ModelMap PortMap;
		private ModelMap UseSSLMap;
		private ModelMap AuthTypeMap;
		private ModelMap UsernameMap;
		private ModelMap AutoImportMap;
		private ModelMap SyncGroupsMap;
		private ModelMap SyncFieldsMap;
		private ModelMap AllowDefaultCredentialsMap;
		private ModelMap AllowPasswordChangesMap;

		public VMDirectory_Edit() : base(false)
		{
			IdMap = ModelMap(u => u.Id);
			ConnectionTypeMap = ModelMap(u => u.ConnectionType);
			NameMap = ModelMap(u => u.Name);
			AliasMap = ModelMap(u => u.Alias);
			HostMap = ModelMap(u => u.Host);
			PortMap = ModelMap(u => u.Port);
			UseSSLMap = ModelMap(u => u.UseSSL);
			AuthTypeMap = ModelMap(u => u.AuthType);
			UsernameMap = ModelMap(u => u.Username);
			AutoImportMap = ModelMap(u => u.AutoImport);
			SyncGroupsMap = ModelMap(u => u.SyncGroups);
			SyncFieldsMap = ModelMap(u => u.SyncFields);
            AllowDefaultCredentialsMap = ModelMap(u => u.AllowDefaultCredentials);
            AllowPasswordChangesMap = ModelMap(u => u.AllowPasswordChanges);
			// Resolved once per instance at construction, so building a view model, even for
			// binding, needs DependencyResolver.Current to be configured.
			directoryEditSchemaViewModelFactory = DependencyResolver.Current.GetService<DirectoryEditSchemaViewModelFactory>();
		}

		/// <summary>
		/// Read-only for binding and display, and it has no backing field, so it always returns
		/// MaxFilters (4).
		/// </summary>
		[ReadOnly(true)]
		public int NumFilters
		{
			get { return MaxFilters; }
		}

		[Required]
		public string ConnectionType { get; set; }

		[Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Name", Description = "NicknameForDirectory")]
		public string Name { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Alias")]
        [Required]
		public string Alias { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Host")]
		[Required]
		public string Host { get; set; }


        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Port")]
		[Required]
		public int Port { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UseSsl")]
		public bool UseSSL { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AuthenticationType")]
		public DirectoryAuthType AuthType { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Username")]
		[Required(ErrorMessageResourceType = typeof (BeltaTor_Resources), ErrorMessageResourceName = "DirectoryUsernameRequired")]
		public string Username { get; set; }

        /// <summary>
        /// Password has no ModelMap, so it reaches the model only through the explicit handling in
        /// DoSpecialSaveToModel.
        /// </summary>
        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "Password")]
		[Required(ErrorMessageResourceType = typeof(BeltaTor_Resources), ErrorMessageResourceName = "DirectoryPasswordRequired")]
		[DataType(DataType.Password)]
		public string Password { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "AutoImport")]
		public bool AutoImport { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UpdateGroups")]
		public DirectorySyncStatus SyncGroups { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UpdateFields")]
		public DirectorySyncStatus SyncFields { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="AllowDefaultCredentials")]
        public bool AllowDefaultCredentials { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="AllowPasswordChanges")]
        public bool AllowPasswordChanges { get; set; }

		public VMDirectory_Edit_Schema Schema { get; set; }

		protected override void DoSpecialLoadFromModel(IUserDirectory model, bool displayFieldsOnly)
		{
			// Schema is built only for full loads; a display-only load leaves it as it was, which
			// may be null.
			if (!displayFieldsOnly)
			{
				Schema = directoryEditSchemaViewModelFactory.FromModel(model);
			}
		}

		protected override void DoSpecialSaveToModel(IUserDirectory model)
		{
			// Schema must already be set here, either by a full load or by model binding, or this
			// line throws before anything is saved. Schema is written before the password and the
			// base save.
			Schema.SaveToModel(model, DependencyResolver.Current.GetService<IDirectoryConnectionFactory>().GetSchemaSerializer(model));

			// When Username is blank, the stored password is cleared. With a username and a blank
			// Password, the stored password is kept, so a user can edit other fields without
			// retyping it. With both present, it is replaced. For example, Username "svc" and
			// Password "" leave PlainTextPassword untouched.
			if (string.IsNullOrWhiteSpace(Username))
			{
				model.PlainTextPassword = string.Empty;
			}
			else if (!string.IsNullOrWhiteSpace(Password))
			{
				model.PlainTextPassword = Password;
			}

			// Runs last, after the schema and password have been written to the model.
			base.DoSpecialSaveToModel(model);
		}
	}
}
