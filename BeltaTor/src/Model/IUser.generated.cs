/*
 * Declares the contracts for a user record and the records around it: the directory it belongs to,
 * the policy that governs it, an info object with its stamps, lockout counters and confirmation
 * flags, and site-wide user options. A user reaches its directory, direct policy and info through
 * properties, a directory lists its users and roles, and the options record holds a default policy
 * and initial roles. Every contract here except the info one shares an Id, nullable created and
 * modified times and a version number. Those contracts also share two record base interfaces and
 * property change notification, so code can handle any of them through those common members.
 */
using Pleasant;
using Pleasant.Authorization;
using MelveTec;
using BeltaTor;
using BeltaTor.TwoFactor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Claims;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BeltaTor.Model
{
    /// <summary>
    /// The user record itself. It offers methods for passwords, stamps, email and phone
    /// confirmation, extra claims, external logins, two-factor settings and permissions, and it
    /// links to IUserDirectory, IUserPolicy and IUserInfo below.
    /// </summary>
    public interface IUser : IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        System.Guid Id 
        {
            get;
            set;
        }
        /// <summary>
        /// Both record times are nullable, so readers must handle a record that has no creation or
        /// modification time.
        /// </summary>
        System.Nullable<System.DateTimeOffset> RecordCreatedAt 
        {
            get;
            set;
        }
        System.Nullable<System.DateTimeOffset> RecordModifiedAt 
        {
            get;
            set;
        }
        int RecordVersion 
        {
            get;
            set;
        }
        string DisplayName 
        {
            get;
            set;
        }
        string Email 
        {
            get;
            set;
        }
        string Phone 
        {
            get;
            set;
        }
        string UserName 
        {
            get;
            set;
        }
        /// <summary>
        /// Directory and DirectPolicy each have a plain setter and a matching Set method that also
        /// takes SetOptions; callers that need to pass options must use the method form.
        /// </summary>
        IUserDirectory Directory 
        {
            get;
            set;
        }
        IUserPolicy DirectPolicy 
        {
            get;
            set;
        }
        /// <summary>
        /// Get-only, so callers change a user's roles by editing this list in place and cannot
        /// assign a new one.
        /// </summary>
        SelviTia.Support.Wpf.IObservableList<IRole> DirectRoles
        {
            get;
        }
        IUserInfo Info 
        {
            get;
            set;
        }
        void SetDirectory(IUserDirectory value, SelviTia.Support.SetOptions options);
        void SetDirectPolicy(IUserPolicy value, SelviTia.Support.SetOptions options);
        string DirectoryQualifiedName();
        /// <summary>
        /// The new address and its confirmation state arrive in one call; IUserInfo keeps the
        /// EmailConfirmed and PhoneConfirmed flags as separate settable state.
        /// </summary>
        void SetEmail(string email, bool isConfirmed);
        void SetPhoneNumber(string phoneNumber, bool isConfirmed);
        /// <summary>
        /// These checks take no arguments, whereas GetCurrentStatus takes an
        /// IIdentityConfiguration, so its result can depend on configuration as well as on the
        /// record.
        /// </summary>
        bool HasLocalPassword();
        bool IsLockedOut();
        bool IsDisconnected();
        /// <summary>
        /// Both take the password as a plain string; IUserInfo exposes a separate PasswordHash
        /// string.
        /// </summary>
        void SetLocalPassword(string password);
        bool VerifyLocalPassword(string password);
        bool VerifySecurityStamp(string stamp);
        bool VerifyAccessStamp(string stamp);
        UserStatus GetCurrentStatus(IIdentityConfiguration configuration);
        System.Collections.Generic.IEnumerable<BeltaTor.TwoFactor.TwoFactorConfiguration> GetTwoFactorConfigurations();
        /// <summary>
        /// The provider string picks the configuration, and TConfig fixes the returned type, which
        /// must derive from TwoFactorConfiguration; the setter takes only the configuration object,
        /// with no provider string.
        /// </summary>
        TConfig GetTwoFactorConfiguration<TConfig>(string provider) where TConfig : BeltaTor.TwoFactor.TwoFactorConfiguration;
        void SetTwoFactorConfiguration<TConfig>(TConfig config) where TConfig : BeltaTor.TwoFactor.TwoFactorConfiguration;
        System.Collections.Generic.IEnumerable<System.Security.Claims.Claim> GetAdditionalClaims();
        void AddAdditionalClaim(System.Security.Claims.Claim claim);
        /// <summary>
        /// Removal has four forms: a Claim object, a Claim with an allIssuers flag, a type alone,
        /// or a type with an issuer. HasAdditionalClaim likewise has a form with an issuer and one
        /// without.
        /// </summary>
        void RemoveAdditionalClaim(System.Security.Claims.Claim claim);
        void RemoveAdditionalClaim(System.Security.Claims.Claim claim, bool allIssuers);
        void RemoveAdditionalClaim(string type);
        void RemoveAdditionalClaim(string type, string issuer);
        bool HasAdditionalClaim(string type, string value);
        bool HasAdditionalClaim(string type, string value, string issuer);
        /// <summary>
        /// Logins are added as a whole ExternalLoginInfo but removed by provider string alone.
        /// </summary>
        System.Collections.Generic.IEnumerable<ExternalLoginInfo> GetExternalLogins();
        void AddLogin(ExternalLoginInfo login);
        void RemoveLogin(string provider);
        bool HasPermission(Permission permission);
    }
    /// <summary>
    /// A directory record holds connection settings (host, port, SSL flag, auth and connection
    /// type, user name and password), sync settings, and get-only lists of its roles and users.
    /// </summary>
    public interface IUserDirectory : IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        System.Guid Id 
        {
            get;
            set;
        }
        System.Nullable<System.DateTimeOffset> RecordCreatedAt 
        {
            get;
            set;
        }
        System.Nullable<System.DateTimeOffset> RecordModifiedAt 
        {
            get;
            set;
        }
        int RecordVersion 
        {
            get;
            set;
        }
        string Alias 
        {
            get;
            set;
        }
        bool AllowDefaultCredentials 
        {
            get;
            set;
        }
        bool AllowPasswordChanges 
        {
            get;
            set;
        }
        BeltaTor.DirectoryServices.DirectoryAuthType AuthType 
        {
            get;
            set;
        }
        bool AutoImport 
        {
            get;
            set;
        }
        string ConnectionType 
        {
            get;
            set;
        }
        string Host 
        {
            get;
            set;
        }
        string Name 
        {
            get;
            set;
        }
        /// <summary>
        /// The password is held here as bytes, while PlainTextPassword below exposes a string; this
        /// interface does not define how the two relate.
        /// </summary>
        byte[] Password 
        {
            get;
            set;
        }
        int Port 
        {
            get;
            set;
        }
        string Schema 
        {
            get;
            set;
        }
        /// <summary>
        /// SyncFields and SyncGroups share the DirectorySyncStatus type, so each can carry its own
        /// status separately.
        /// </summary>
        BeltaTor.DirectoryServices.DirectorySyncStatus SyncFields 
        {
            get;
            set;
        }
        BeltaTor.DirectoryServices.DirectorySyncStatus SyncGroups 
        {
            get;
            set;
        }
        string Username 
        {
            get;
            set;
        }
        bool UseSSL 
        {
            get;
            set;
        }
        SelviTia.Support.Wpf.IObservableList<IRole> Roles
        {
            get;
        }
        SelviTia.Support.Wpf.IObservableList<IUser> Users
        {
            get;
        }
        string PlainTextPassword
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Unlike the other contracts, this one extends only INotifyPropertyChanged and has no Id or
    /// version, so it is reached through IUser.Info rather than as a record of its own.
    /// </summary>
    public interface IUserInfo : INotifyPropertyChanged
    {
        string AccessStamp 
        {
            get;
            set;
        }
        string AdditionalClaimsData 
        {
            get;
            set;
        }
        bool Disabled 
        {
            get;
            set;
        }
        bool EmailConfirmed 
        {
            get;
            set;
        }
        string ExternalLoginData 
        {
            get;
            set;
        }
        /// <summary>
        /// The lockout end is nullable, and the failure count sits beside it; ResetLockout is
        /// declared with them on this contract, while the limits live on IUserPolicy.
        /// </summary>
        System.Nullable<System.DateTimeOffset> LockoutEndDate 
        {
            get;
            set;
        }
        int LockoutFailureCount 
        {
            get;
            set;
        }
        string PasswordHash 
        {
            get;
            set;
        }
        bool PhoneConfirmed 
        {
            get;
            set;
        }
        bool RegistrationConfirmed 
        {
            get;
            set;
        }
        bool RequiresPasswordChange 
        {
            get;
            set;
        }
        string SecurityStamp 
        {
            get;
            set;
        }
        string TwoFactorConfigurationData 
        {
            get;
            set;
        }
        string TwoFactorDefaultProvider 
        {
            get;
            set;
        }
        string UniqueDirectoryId 
        {
            get;
            set;
        }
        /// <summary>
        /// These are the only methods here; everything else on this contract is plain get/set
        /// state.
        /// </summary>
        void ResetLockout();
        void UpdateSecurityStamp();
        void UpdateAccessStamp();
    }
    /// <summary>
    /// Site-wide user options, holding confirmation requirements, a default policy with a
    /// SetOptions-taking setter, and a get-only list of initial roles.
    /// </summary>
    public interface IUserOptions : IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        System.Guid Id 
        {
            get;
            set;
        }
        System.Nullable<System.DateTimeOffset> RecordCreatedAt 
        {
            get;
            set;
        }
        System.Nullable<System.DateTimeOffset> RecordModifiedAt 
        {
            get;
            set;
        }
        int RecordVersion 
        {
            get;
            set;
        }
        bool AllowRememberMe 
        {
            get;
            set;
        }
        bool EmailConfirmationRequired 
        {
            get;
            set;
        }
        bool ManualConfirmationRequired 
        {
            get;
            set;
        }
        SelviTia.Support.Wpf.IObservableList<IRole> InitialRoles
        {
            get;
        }
        IUserPolicy DefaultPolicy 
        {
            get;
            set;
        }
        void SetDefaultPolicy(IUserPolicy value, SelviTia.Support.SetOptions options);
    }
    /// <summary>
    /// A policy record grouping edit permissions, lockout settings, timeouts, password rules and
    /// two-factor settings.
    /// </summary>
    public interface IUserPolicy : IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        System.Guid Id 
        {
            get;
            set;
        }
        System.Nullable<System.DateTimeOffset> RecordCreatedAt 
        {
            get;
            set;
        }
        System.Nullable<System.DateTimeOffset> RecordModifiedAt 
        {
            get;
            set;
        }
        int RecordVersion 
        {
            get;
            set;
        }
        bool CanModifyDisplayName 
        {
            get;
            set;
        }
        bool CanModifyEmailAddress 
        {
            get;
            set;
        }
        bool CanModifyPhone 
        {
            get;
            set;
        }
        bool LockoutAlertEnabled 
        {
            get;
            set;
        }
        /// <summary>
        /// The lockout duration is nullable, while LoginTimeout and OAuthTokenTimeout are plain
        /// TimeSpans that always hold a value.
        /// </summary>
        System.Nullable<System.TimeSpan> LockoutDuration 
        {
            get;
            set;
        }
        bool LockoutEnabled 
        {
            get;
            set;
        }
        int LockoutMaxFailures 
        {
            get;
            set;
        }
        System.TimeSpan LoginTimeout 
        {
            get;
            set;
        }
        string Name 
        {
            get;
            set;
        }
        System.TimeSpan OAuthTokenTimeout 
        {
            get;
            set;
        }
        /// <summary>
        /// The maximum length is nullable while every minimum is a plain int, so code that reads
        /// the maximum must handle null.
        /// </summary>
        System.Nullable<int> PasswordMaxLength 
        {
            get;
            set;
        }
        int PasswordMinDigits 
        {
            get;
            set;
        }
        int PasswordMinLength 
        {
            get;
            set;
        }
        int PasswordMinLower 
        {
            get;
            set;
        }
        int PasswordMinSpecial 
        {
            get;
            set;
        }
        int PasswordMinUpper 
        {
            get;
            set;
        }
        int PasswordMinVariety 
        {
            get;
            set;
        }
        bool TwoFactorAllowRemember 
        {
            get;
            set;
        }
        string TwoFactorConfigurationData 
        {
            get;
            set;
        }
        bool TwoFactorRequired 
        {
            get;
            set;
        }
        /// <summary>
        /// The constraint here is TwoFactorPolicyConfiguration, not the TwoFactorConfiguration used
        /// by IUser's matching methods.
        /// </summary>
        System.Collections.Generic.IEnumerable<BeltaTor.TwoFactor.TwoFactorPolicyConfiguration> GetTwoFactorConfigurations();
        TConfig GetTwoFactorConfiguration<TConfig>(string provider) where TConfig : BeltaTor.TwoFactor.TwoFactorPolicyConfiguration;
        void SetTwoFactorConfiguration<TConfig>(TConfig config) where TConfig : BeltaTor.TwoFactor.TwoFactorPolicyConfiguration;
    }
}
