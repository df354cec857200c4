/*
 * Holds one proxy credential's name, username, password, URL, placeholder and credential id as
 * plain settable properties, with no behaviour of its own.
 */
using System;

namespace BelriZo.Business
{
    public class ProxyCredentialData
    {
        public string Name
        {
            get; 
            set;
        }

        public string Username
        {
            get; 
            set;
        }

        public string Password
        {
            get; 
            set;
        }

        public Placeholder ProxyPlaceholder
        {
            get;
            set;
        }

        public string Url 
        { 
            get; 
            set; 
        }

        public Guid CredentialId
        {
            get; 
            set;
        }
    }
}
