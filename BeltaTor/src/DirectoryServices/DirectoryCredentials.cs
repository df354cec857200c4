/*
 * Holds a user name and password that are set once in the constructor, which accepts nulls without
 * checking.
 */
namespace BeltaTor.DirectoryServices
{
	public class DirectoryCredentials
	{
		public string UserName { get; private set; }
		public string Password { get; private set; }

		public DirectoryCredentials(string userName, string password)
		{
			this.UserName = userName;
			this.Password = password;
		}
	}
}
