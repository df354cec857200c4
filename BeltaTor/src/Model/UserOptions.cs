/*
 * Loads the single user options record by the fixed identifier IdentityModel.UserOptionsId, inside
 * a DataScope that is disposed once the lookup returns.
 */
using System;
using Castle.ActiveRecord;
using Newtonsoft.Json;
using MelveTec;

namespace BeltaTor.Model
{
    [ActiveRecord(Lazy=true)]
    public class UserOptions : UserOptionsBase
    {
        /// <summary>
        /// Gets the user options singleton
        /// </summary>
        public static IUserOptions GetInstance()
        {
            using (var scope = new DataScope(RepoSource.Inherit<IUserOptions>())) {
                return scope.Repository.Single<IUserOptions>(IdentityModel.UserOptionsId);
            }
        }
    }
}
