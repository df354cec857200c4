namespace BelriZo.Business.Data
{
    /// <summary>
    /// A user's account state (a component of User): the identity model's, whose stamps and rules it keeps.
    /// </summary>
    public class UserInfo : BeltaTor.Model.UserInfo, IUserInfo
    {
    }
}
