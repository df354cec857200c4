/*
 * A report row describing one credential and how long it has kept its password, filled from an
 * ICredential in the constructor. DataContract serialization sends its members in a fixed Order
 * from 1 to 10.
 */
using System;
using System.Runtime.Serialization;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.PasswordReports
{
    [DataContract(Namespace = "urn:http://password_manager_pro.vendor.example/bltypes")]
    // This class is used to store information about passwords and their age.
    public class PasswordAgeReportInfo
    {
        #region Constructor
        public PasswordAgeReportInfo(ICredential credential)
        {
            Id = credential.Id;
            // A credential without a group gets Guid.Empty as its ParentId instead of a null
            // reference.
            ParentId = (credential.CredentialGroup == null) ? (Guid.Empty) : (credential.CredentialGroup.Id);
            Name = credential.Name;
            Username = credential.Username;
            Url = credential.Url;
            // RecordCreatedAt is read with .Value, so a credential whose RecordCreatedAt has no
            // value makes the constructor throw InvalidOperationException.
            SamePasswordSince = credential.RecordCreatedAt.Value;
            ExpireDate = credential.Expires;
        }
        #endregion

        #region Properties
        [DataMember(Order = 1)]
        public Guid Id { get; set; }
        [DataMember(Order = 2)]
        public Guid ParentId { get; set; }
        [DataMember(Order = 3)]
        public string Name { get; set; }
        [DataMember(Order = 4)]
        public string Username { get; set; }
        [DataMember(Order = 5)]
        public string Url { get; set; }
        /// <summary>
        /// The constructor does not set Path, DaysOld or Expired, so they stay null, 0 and false
        /// until other code assigns them.
        /// </summary>
        [DataMember(Order = 6)]
        public string Path { get; set; }
        [DataMember(Order = 7)]
        public DateTimeOffset SamePasswordSince { get; set; }
        [DataMember(Order = 8)]
        public int DaysOld { get; set; }
        [DataMember(Order = 9)]
        public DateTimeOffset? ExpireDate { get; set; }
        [DataMember(Order = 10)]
        public bool Expired { get; set; }
        #endregion
    }
}
