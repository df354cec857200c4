using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using BelriZo.Data;

namespace BelriZo.Service.Server
{
    /// <summary>
    /// Signs the service's callers in: their user name and password must be those of a user of the database. The
    /// service's configuration names it (serviceCredentials, userNameAuthentication, Custom).
    /// </summary>
    public class UserValidator : UserNamePasswordValidator
    {
        public override void Validate(string userName, string password)
        {
            if (UserBase.FindOne(userName, password) == null)
                throw new SecurityTokenException("Invalid Username or Password");
        }
    }
}
