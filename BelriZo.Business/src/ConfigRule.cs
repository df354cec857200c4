/*
 * Links a client configuration to a user, to a role or to neither, with an optional sort order and
 * an offline expiry in days. FromDataModel flattens the related user and role into their ids, and
 * CopyToDataModel writes back only the sort order and the expiry.
 */
using System;
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class ConfigRule
    {
        public Guid Id { get; set; }
        public Guid? UserId { get; set; }
        public Guid? RoleId { get; set; }
        public int? SortOrder { get; set; }
        public int DaysTillExpiry { get; set; }
        public ClientConfig ClientConfig { get; set; }

        public static ConfigRule FromDataModel(IConfigRule model)
        {
            if (model == null) {
                return null;
            }
            return new ConfigRule {
                Id = model.Id
                , SortOrder = model.SortOrder
                , UserId = model.User == null ? null : (Guid?)model.User.Id
                , RoleId = model.Role == null? null: (Guid?)model.Role.Id
                , ClientConfig = Business.ClientConfig.FromDataModel(model.ClientConfig)
                , DaysTillExpiry = model.DaysTillOfflineExpiry
            };
        }

        /// <summary>
        /// SortOrder is kept when null here. DaysTillExpiry is a plain int, so it always
        /// overwrites, and a 0 is written as 0. User, role and client config are not written back.
        /// </summary>
        internal void CopyToDataModel(DataScope scope, IConfigRule model)
        {
            model.SortOrder = this.SortOrder ?? model.SortOrder;
            model.DaysTillOfflineExpiry = this.DaysTillExpiry;
        }

        /// <summary>
        /// True only when neither id is set. Both null gives true, while a set RoleId with a null
        /// UserId gives false.
        /// </summary>
        public bool IsDefaultConfigRule()
        {
            return !UserId.HasValue && !RoleId.HasValue;
        }
    }
}
