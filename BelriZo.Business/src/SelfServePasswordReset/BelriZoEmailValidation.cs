/*
 * Email check that adds a uniqueness rule over reset users to the inherited validation.
 */
using BeltaTor.Validation;
using System.Collections.Generic;
using Pleasant.Extensions;
using BeltaTor;
using BelriZo.Business.Data;
using BeltaTor.Model;
using MelveTec;

namespace BelriZo.Business.SelfServePasswordReset
{
    public class BelriZoEmailValidation : EmailValidation
    {
        private readonly ISelfServeResetBusinessLayer _resetBusinessLayer;

        public BelriZoEmailValidation(BeltaTor.Messages.EmailValidation validationMessages, BeltaTor.IUserLocator<BeltaTor.Model.IUser> userLocator,
            ISelfServeResetBusinessLayer resetBusinessLayer)
            : base(validationMessages)
        {
            this._resetBusinessLayer = resetBusinessLayer;
        }

        /// <summary>
        /// Runs the base checks first, then looks up a reset user with the same email. If one
        /// exists and no user is given or it has another id, the result is only the duplicate
        /// message and the base messages are dropped. Otherwise the base result is returned
        /// unchanged. Blank emails skip the lookup.
        /// </summary>
        public override IEnumerable<IdentityValidationMessage> Validate(BeltaTor.Model.IUser user, string emailToValidate,
            BeltaTor.IIdentityConfiguration configuration)
        {
            var base_result = base.Validate(user, emailToValidate, configuration);
            using (var data = new DataScope())
            {
                if (!string.IsNullOrWhiteSpace(emailToValidate))
                {
                    var resetUser = this._resetBusinessLayer.FindByEmail<IResetUser>(data.Repository, emailToValidate);
                    if (resetUser != null)
                    {
                        // A match on the user's own id is not a duplicate, so keeping an unchanged
                        // email passes.
                        if (user == null || resetUser.Id != user.Id)
                        {
                            return new IdentityValidationMessage("Email", base.ValidationMessages.DuplicateEmail).ToEnumerable();
                        }
                    }
                }
            }
            return base_result;
        }
    }
}
