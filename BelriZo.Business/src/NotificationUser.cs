/*
 * Reduces a user to id, display name and a user name. The user name comes from
 * DirectoryQualifiedName, not from a stored user-name field.
 */
using System;
using BeltaTor.Model;
using BelriZo.Business.Data;
using IUser = BelriZo.Business.Data.IUser;

namespace BelriZo.Business {
    public class NotificationUser {
        public Guid Id { get; set; }
        public String UserName { get; set; }
        public String DisplayName { get; set; }

        public static NotificationUser FromDataModel(IUser user) {
            return new NotificationUser {
                Id = user.Id,
                UserName = user.DirectoryQualifiedName(),
                DisplayName = user.DisplayName
            };
        }


    }
}
