/*
 * Event for synchronizing one user from a directory. The user is required at construction and kept
 * as IUser. Each User<T> call passes it to EntityConverter to obtain the type the caller asks for.
 */
namespace BeltaTor.Events.Directory
{
    using System;
    using System.Security.Principal;

    using BeltaTor.Model;

    public class SyncUserEvent : DirectoryEventBase
    {
        private readonly IUser _user;

        public SyncUserEvent(IPrincipal activePrincipal, IUserDirectory targetDirectory, IUser user)
            : base(activePrincipal, targetDirectory)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            _user = user;
        }

        public T User<T>() where T : class, IUser
        {
            return EntityConverter.Convert<T>(_user);
        }
    }
}
