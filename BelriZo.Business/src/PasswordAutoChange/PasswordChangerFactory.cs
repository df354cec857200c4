/*
 * Picks the password changer for a credential from its host type. Unix hosts get the SSH changer
 * and OpenLDAP or Active Directory hosts get the directory changer. Each changer receives user
 * settings taken from the credential and host settings deserialized from the host's ConfigJson.
 */
using Newtonsoft.Json;

namespace BelriZo.Business.PasswordAutoChange {
    public class PasswordChangerFactory {
        public static IPasswordChanger Create(Data.ICredential credential, Data.ICredentialHost host) {
            if (host.HostType == CredentialHostType.Unix) {
                PasswordChangerUnixUserConfig userConfig = new PasswordChangerUnixUserConfig() { Username = credential.Username, Password = credential.PlainTextPassword };
                PasswordChangerUnixHostConfig hostConfig = JsonConvert.DeserializeObject<PasswordChangerUnixHostConfig>(host.ConfigJson);
                return new PasswordChangerUnix(hostConfig, userConfig);
            }
            // The Unix branch returns, so any host type other than Unix, OpenLDAP or
            // ActiveDirectory reaches the else and throws an invalid-argument fault.
            if (host.HostType == CredentialHostType.OpenLDAP || host.HostType == CredentialHostType.ActiveDirectory) {
                PasswordChangerDirectoryUserConfig userConfig = new PasswordChangerDirectoryUserConfig() { DistinguishedName = credential.DirectoryDistinguishedName, Username = credential.Username, Password = credential.PlainTextPassword };
                PasswordChangerDirectoryHostConfig hostConfig = JsonConvert.DeserializeObject<PasswordChangerDirectoryHostConfig>(host.ConfigJson);
                return new PasswordChangerDirectory(hostConfig, userConfig);
            }
            else {
                throw new BLFaultExceptionInvalidArgument("this CredentialHostType is not implemented.");
            }
        }
    }
}
