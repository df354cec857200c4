/*
 * Turns a user into a claims identity, and holds identity settings that other code checks through
 * extension methods. Build rejects a null user or one with an empty id. It then creates an
 * identity whose name and role claim types come from the factory, adds the base claims, and
 * finally adds the overridable additional claims. Subclasses can pass their own claim types
 * through the protected constructor, while the public one uses the standard role, name-identifier
 * and name types. IdentityConfiguration is filled once in its constructor, and the extension
 * methods turn directory support status into exceptions.
 */
using Pleasant.Authorization;
using BeltaTor.Localization;
using BeltaTor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using ClaimTypes = System.Security.Claims.ClaimTypes;

namespace BeltaTor
{
  public class ClaimsIdentityFactory<TUser> : IClaimsIdentityFactory where TUser : class, IUser
  {
    protected string RoleClaimType { get; private set; }

    protected string UserIdClaimType { get; private set; }

    protected string UserNameClaimType { get; private set; }

    protected ClaimsIdentityFactory(string roleClaimType, string userIdClaimType, string userNameClaimType)
    {
      this.RoleClaimType = roleClaimType;
      this.UserIdClaimType = userIdClaimType;
      this.UserNameClaimType = userNameClaimType;
    }

    public ClaimsIdentityFactory()
      : this("http://schemas.microsoft.com/ws/2008/06/identity/claims/role", "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name")
    {
    }

    public virtual ClaimsIdentity Build(IUser user, string authenticationType)
    {
      if (user == null)
        throw new ArgumentNullException("user");
      if (user.Id == Guid.Empty)
        throw new IdentityOperationException(BeltaTor_Resources.CannotBuildIdentity);
      // Passing the name and role claim types here makes the identity's Name and IsInRole read the
      // same claim types that AddBaseClaims writes.
      ClaimsIdentity claimsIdentity = new ClaimsIdentity(authenticationType, this.UserNameClaimType, this.RoleClaimType);
      this.AddBaseClaims(claimsIdentity, user);
      // Base claims go first, so an override only adds to them and cannot stop the identity, id,
      // stamp, role and permission claims from being present.
      this.AddAdditionalClaims(claimsIdentity, user.Convert<TUser>());
      return claimsIdentity;
    }

    protected void AddBaseClaims(ClaimsIdentity identity, IUser user)
    {
      identity.AddClaim(new Claim("http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider", "BeltaTor"));
      identity.AddClaim(new Claim(this.UserIdClaimType, user.Id.ToString()));
      identity.AddClaim(new Claim(this.UserNameClaimType, user.DirectoryQualifiedName()));
      identity.AddClaim(new Claim("BeltaTor.SecurityStamp", user.Info.SecurityStamp));
      identity.AddClaim(new Claim("BeltaTor.AccessStamp", user.Info.AccessStamp));
      // The list is materialized once because the roles are walked twice below, once for role
      // claims and once for permissions.
      IList<IRole> list = user.GetEffectiveRoles<IRole>().ToList<IRole>();
      // Each role becomes a string-typed claim holding the role id. Its issuer is the role's
      // directory alias, or "LOCAL AUTHORITY" when the role has no directory.
      identity.AddClaims(list.Select<IRole, Claim>(x => new Claim(this.RoleClaimType, x.Id.ToString(), "http://www.w3.org/2001/XMLSchema#string", x.Directory != null ? x.Directory.Alias : "LOCAL AUTHORITY")));
      // Permissions from every effective role are merged and deduplicated by identifier. For
      // example, role A with permissions x and y plus role B with y yields exactly two claims, x
      // and y.
      identity.AddClaims(list.SelectMany<IRole, Permission>(x => x.GetDirectPermissions()).Select<Permission, string>(x => x.Identifier).Distinct<string>().Select<string, Claim>(x => new Claim("http://schemas.priretia.com/ws/2014/12/identity/claims/permission", x)));
      identity.AddClaims(user.GetAdditionalClaims());
    }

    protected virtual void AddAdditionalClaims(ClaimsIdentity identity, TUser user)
    {
      // Display name and email are added only when non-empty, so an identity never carries a blank
      // given-name or email claim.
      if (!string.IsNullOrEmpty(user.DisplayName))
        identity.AddClaim(new Claim(ClaimTypes.GivenName, user.DisplayName));
      if (string.IsNullOrEmpty(user.Email))
        return;
      identity.AddClaim(new Claim(ClaimTypes.Email, user.Email));
    }
  }
}

namespace BeltaTor
{
  public class IdentityConfiguration : IIdentityConfiguration
  {
    private readonly IEnumerable<IRole> _initalRoles;
    private readonly IUserPolicy _defaultPolicy;

    public int? MaxUserLimit { get; private set; }

    public EmailSupportStatus EmailSupportStatus { get; private set; }

    public bool EmailConfirmationRequired { get; private set; }

    public bool ManualConfirmationRequired { get; private set; }

    public bool AllowRememberMe { get; private set; }

    public IEnumerable<TRole> GetInitialRoles<TRole>() where TRole : class, IRole
    {
      // Cast is lazy, so the stored sequence is enumerated again on each call, and an element that
      // is not a TRole throws only when it is reached.
      return this._initalRoles.Cast<TRole>();
    }

    public TPolicy GetDefaultPolicy<TPolicy>() where TPolicy : class, IUserPolicy
    {
      return this._defaultPolicy.Convert<TPolicy>();
    }

    public DirectorySupportStatus DirectorySupportStatus { get; private set; }

    public bool AllowDirectoryUserPasswordChanges { get; private set; }

    public IdentityConfiguration(IEnumerable<IRole> initalRoles, IUserPolicy defaultPolicy, int? maxUserLimit, EmailSupportStatus emailSupportStatus, bool emailConfirmationRequired, bool manualConfirmationRequired, DirectorySupportStatus directorySupportStatus, bool allowDirectoryUserPasswordChanges, bool allowRememberMe)
    {
      // Both references are required, because GetInitialRoles and GetDefaultPolicy use them
      // without checking for null.
      if (initalRoles == null)
        throw new ArgumentNullException("initalRoles");
      this._initalRoles = initalRoles;
      if (defaultPolicy == null)
        throw new ArgumentNullException("defaultPolicy");
      this._defaultPolicy = defaultPolicy;
      this.MaxUserLimit = maxUserLimit;
      this.EmailSupportStatus = emailSupportStatus;
      this.EmailConfirmationRequired = emailConfirmationRequired;
      this.ManualConfirmationRequired = manualConfirmationRequired;
      this.DirectorySupportStatus = directorySupportStatus;
      this.AllowDirectoryUserPasswordChanges = allowDirectoryUserPasswordChanges;
      this.AllowRememberMe = allowRememberMe;
    }
  }
}

namespace BeltaTor
{
  public static class IdentityConfigurationExtensions
  {
    public static void ThrowIfDirectorySupportDisabled(this IIdentityConfiguration configuration)
    {
      if (configuration.DirectorySupportStatus == DirectorySupportStatus.Disabled)
        throw new IdentityOperationException(BeltaTor_Resources.DirectorySupportDisabled);
    }

    public static void ThrowIfDirectorySupportCrippled(this IIdentityConfiguration configuration)
    {
      // Disabled is checked first so it gets its own message. Trial throws a second message, and
      // any other status passes.
      configuration.ThrowIfDirectorySupportDisabled();
      if (configuration.DirectorySupportStatus == DirectorySupportStatus.Trial)
        throw new IdentityOperationException(BeltaTor_Resources.DirectorySupportTrial);
    }

    /// <summary>
    /// The user slots left under the configuration's user limit.
    /// </summary>
    public static int RemainingUserSlots(this IIdentityConfiguration configuration)
    {
      return IdentityModel.RemainingUserSlots(configuration);
    }
  }
}
