/*
 * View model for setting a user's password: Id, FullName and Username are mapped from the IUser,
 * both password fields are required and must be equal, and saving stores the value from
 * PasswordEncryptor.CreatePasswordHash rather than the typed text.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Pleasant.Security;
using Pleasant.Web.Mvc.ViewModel;
using CompareAttribute = System.ComponentModel.DataAnnotations.CompareAttribute;

namespace Pleasant.Users.Mvc.Models
{
  public class VMChangePassword : VMBase<VMChangePassword, IUser>
  {
    private ModelMap IdMap;
    private ModelMap FullNameMap;
    private ModelMap UsernameMap;

    public VMChangePassword() : base(true)
    {
      IdMap = ModelMap(u => u.Id);
      FullNameMap = ModelMap(u => u.FullName);
      UsernameMap = ModelMap(u => u.Username);
    }

    [ReadOnly(true)]
    public string FullName { get; set; }

    [ReadOnly(true)]
    public string Username { get; set; }

    [Required()]
    [DataType(DataType.Password)]
    public string Password { get; set; }

    [Required()]
    [DataType(DataType.Password)]
    [Compare("Password", ErrorMessage = "Passwords must match.")]
    public string PasswordConfirmation { get; set; }

    /// <summary>
    /// Only the hash reaches the model; the confirmation field serves validation alone.
    /// </summary>
    protected override void DoSpecialSaveToModel(IUser model)
    {
      model.Password = PasswordEncryptor.CreatePasswordHash(Password);
    }
  }
}
