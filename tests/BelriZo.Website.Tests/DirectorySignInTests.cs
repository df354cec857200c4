using System;
using System.Net;
using BelriZo.Tests;
using BeltaTor.DirectoryServices.OpenLdap;
using MelveTec;
using Newtonsoft.Json;
using Npgsql;
using Pleasant.Security;
using Xunit;

namespace BelriZo.Website.Tests
{
    [Collection("site")]
    public class DirectorySignInTests
    {
        private readonly TestSite _site;

        public DirectorySignInTests(TestSite site)
        {
            _site = site;
        }

        /// <summary>
        /// A directory user (an administrator: unlicensed, directory sign-in is a trial that only administrators pass)
        /// signs in with the password the directory holds, found there by the directory's own account, and a wrong
        /// one is refused.
        /// </summary>
        [Fact]
        public void A_directory_user_signs_in_with_the_directory_password_and_is_refused_with_a_wrong_one()
        {
            using (var slapd = new Slapd())
            {
                // The site's first request makes its tables.
                var wrong = new Browser(_site);
                wrong.Get("Account/SignIn");
                var id = AddDirectoryUser(slapd, "alice");
                try
                {
                    Assert.Contains("The user name or password is incorrect.", wrong.Post("Account/SignIn", "UserName", "alice", "Password", "bob-pw"));
                    Assert.Null(wrong.Cookie(".AspNet.ApplicationCookie"));

                    var alice = new Browser(_site);
                    alice.Get("Account/SignIn");
                    alice.Post("Account/SignIn", "UserName", "alice", "Password", "alice-pw");
                    Assert.Equal(HttpStatusCode.Found, alice.Status);
                    Assert.NotNull(alice.Cookie(".AspNet.ApplicationCookie"));
                }
                finally
                {
                    var admin = new Browser(_site);
                    admin.Get("Account/SignIn");
                    admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
                    admin.DeleteUser(id.ToString());
                }
            }
        }

        /// <summary>
        /// The directory (OpenLDAP defaults, the server's manager as its account) and its user in the Administration
        /// role, written into the site's database as the program saves them: the schema as JSON, the account's
        /// password obfuscated.
        /// </summary>
        private Guid AddDirectoryUser(Slapd slapd, string uid)
        {
            using (var db = new NpgsqlConnection(_site.ConnectionString + ";Pooling=false"))
            {
                db.Open();
                var directory = Guid.NewGuid();
                var user = Guid.NewGuid();
                var command = new NpgsqlCommand("INSERT INTO \"UserDirectory\" (\"Id\", \"Name\", \"Alias\", \"ConnectionType\", \"Host\", \"Port\", \"UseSSL\", \"AuthType\", \"Username\", \"Password\", \"Schema\") " +
                    "VALUES (@directory, 'Example', 'example', 'OpenLdap', '127.0.0.1', @port, false, 'Basic', @account, @password, @schema); " +
                    "INSERT INTO \"User\" (\"Id\", \"UserName\", \"DisplayName\", \"DirectoryId\", \"UniqueDirectoryId\", \"AccessStamp\", \"SecurityStamp\") " +
                    "VALUES (@user, @uid, @uid, @directory, @uuid, @stamp, @stamp); " +
                    "INSERT INTO \"UserToRole\" (\"Id\", \"RoleId\", \"UserId\") SELECT @link, \"Id\", @user FROM \"Role\" WHERE \"Name\" = 'Administration'", db);
                command.Parameters.AddWithValue("directory", directory);
                command.Parameters.AddWithValue("port", slapd.Port);
                command.Parameters.AddWithValue("account", Slapd.Admin);
                command.Parameters.AddWithValue("password", Obfuscation.ObfuscateToBytes(Slapd.AdminPassword));
                command.Parameters.AddWithValue("schema", JsonConvert.SerializeObject(new OpenLdapSchema()));
                command.Parameters.AddWithValue("user", user);
                command.Parameters.AddWithValue("uid", uid);
                command.Parameters.AddWithValue("uuid", slapd.EntryUuid(Slapd.Dn(uid)));
                command.Parameters.AddWithValue("stamp", Guid.NewGuid().ToString());
                command.Parameters.AddWithValue("link", Guid.NewGuid());
                command.ExecuteNonQuery();
                return user;
            }
        }
    }
}
