/*
 * Form view models for editing a role's name and a user's name or password. Each constructor
 * passes true to its VMBase base and registers ModelMap links from its properties to the matching
 * entity properties. Validation comes from data annotations, and the password form writes a hash
 * to the entity.
 */
using BelriZo.Data;
using System.Web;
using System.Web.Security;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMRoleList_EditName : VMBase<VMRoleList_EditName, IRole>
	{
        ModelMap IdMap;
		ModelMap NameMap;
		public VMRoleList_EditName() : base(true)
		{
			IdMap = ModelMap(m => m.Id);
			NameMap = ModelMap(m => m.Name);
		}

		[Required]
		public string Name { get; set; }
	}

	public class VMUserList_EditPassword : VMBase<VMUserList_EditPassword, IUser>
	{
        ModelMap IdMap;
		ModelMap FullNameMap;
		ModelMap UsernameMap;
		ModelMap PasswordMap;
		public VMUserList_EditPassword() : base(true)
		{
			IdMap = ModelMap(m => m.Id);
			FullNameMap = ModelMap(m => m.FullName);
			UsernameMap = ModelMap(m => m.Username);
			PasswordMap = ModelMap(m => m.Password);
		}

		/// <summary>
		/// Shown for context and marked read-only so the form does not edit it.
		/// </summary>
		[ReadOnly(true)]
		public string FullName { get; set; }

		[ReadOnly(true)]
		public string Username { get; set; }

		[Required]
		public string Password { get; set; }

		/// <summary>
		/// Must equal Password and has no ModelMap entry, so it serves only this match check.
		/// </summary>
		[Required]
		[System.Web.Mvc.Compare("Password", ErrorMessage = "Passwords must match.")]
		public string PasswordConfirm { get; set; }

		protected override void DoSpecialSaveToModel(IUser model)
		{
			// Sets the entity's Password to a hash of the typed password rather than the text
			// itself.
			model.Password = Pleasant.Security.PasswordEncryptor.CreatePasswordHash(Password);
		}
	}

	public class VMUserList_EditName : VMBase<VMUserList_EditName, IUser>
	{
        ModelMap IdMap;
		ModelMap FullNameMap;
		ModelMap UsernameMap;
		public VMUserList_EditName() : base(true)
		{
			IdMap = ModelMap(m => m.Id);
			FullNameMap = ModelMap(m => m.FullName);
			UsernameMap = ModelMap(m => m.Username);
		}

		[Required]
		public string FullName { get; set; }
		[ReadOnly(true)]
		public string Username { get; set; }
	}
}
