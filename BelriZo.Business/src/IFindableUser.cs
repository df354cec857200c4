/*
 * A read-only view of a user, giving its id, name, email and user directory.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public interface IFindableUser
    {
        Guid Id { get; }

        string UserName { get; }

        string Email { get; }

        IUserDirectory Directory { get; }
    }
}
