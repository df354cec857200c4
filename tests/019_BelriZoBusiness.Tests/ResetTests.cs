using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.SelfServePasswordReset;
using MelveTec;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class ResetTests
    {
        /// <summary>
        /// As the e-mailed reset ends: the new password is set and the administrators' alert looked up; the seeded
        /// Default Policy has no challenge policy, and so no alert.
        /// </summary>
        [Fact]
        public void The_reset_sets_the_password_of_a_user_of_the_default_policy_which_has_no_challenge_policy()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            {
                BusinessSetup.AddUser("dana");
                Service.Get<ISelfServeResetBusinessLayer>().ResetUserPassword(BusinessSetup.ContextOf("dana"), "dana", "Reset-Pass2");
                using (var scope = new DataScope(RepoSource.New()))
                {
                    Assert.True(scope.Repository.Linq<IUser>().Single(u => u.UserName == "dana").VerifyLocalPassword("Reset-Pass2"));
                }
            }
        }
    }
}
