/*
 * Holds the values a notification email is built from: who acted, on which entry or folder, what
 * action, the recipient, the subject and a usage comment.
 */
using System;

namespace BelriZo.Business.Templates
{
    public class NotificationMessageData : ISecureMessageData
    {
        /// <summary>
        /// Not stored: each read returns the current local time, so the value shows when it was
        /// read, not when the action happened.
        /// </summary>
        public DateTimeOffset TriggerTime => DateTimeOffset.Now;
        
        public string TriggeringUser
        {
            get;
            set;
        }

        public NamedData TriggeringCredentialObject
        {
            get;
            set;
        }

        public string TriggerAction
        {
            get;
            set;
        }

        public string RecipientEmail
        {
            get;
            set;
        }

        public string Subject
        {
            get;
            set;
        }
        
        public string UsageComment 
        {
            get;
            set;
        }
    }
}
