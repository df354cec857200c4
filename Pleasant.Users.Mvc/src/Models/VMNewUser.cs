using System.ComponentModel.DataAnnotations;
using Pleasant.Security;
using Pleasant.Web.Mvc.ViewModel;
using CompareAttribute = System.ComponentModel.DataAnnotations.CompareAttribute;

namespace Pleasant.Users.Mvc.Models
{
  /// <summary>
  /// The entries for a new user; only the hash of the password is put on the user.
  /// </summary>
  public class VMNewUser : VMBase<VMNewUser, IUser>
  {
    /// <summary>
    /// Id, FullName and Username are mapped to the user. Password has no map, so it reaches the
    /// user only through DoSpecialSaveToModel.
    /// </summary>
    private ModelMap IdMap;
    private ModelMap FullNameMap;
    private ModelMap UsernameMap;

    public VMNewUser() : base(true)
    {
      IdMap = ModelMap(u => u.Id);
      FullNameMap = ModelMap(u => u.FullName);
      UsernameMap = ModelMap(u => u.Username);
    }

    [Required()]
    public string Username { get; set; }

    public string FullName { get; set; }

    [Required()]
    [DataType(DataType.Password)]
    public string Password { get; set; }

    [Required()]
    [DataType(DataType.Password)]
    [Compare("Password", ErrorMessage = "Passwords must match.")]
    public string PasswordConfirmation { get; set; }

    /// <summary>
    /// Runs on save. This is the only place the entered Password is used.
    /// </summary>
    protected override void DoSpecialSaveToModel(IUser model)
    {
      model.Password = PasswordEncryptor.CreatePasswordHash(Password);
    }
  }
}
