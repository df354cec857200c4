/*
 * Declares the contract for turning a model user and an authentication type into a claims
 * identity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Localization;

namespace BeltaTor
{
    public interface IClaimsIdentityFactory
    {
        System.Security.Claims.ClaimsIdentity Build(Model.IUser user, String authenticationType);
    }
}
