/*
 * Runs a list of shell commands on an SSH server and reports how the connection went. ExecuteCmd
 * resets the failure flags, builds a new client in Init, copies address, port, credentials and
 * commands onto it, and opens it. Two event handlers set flags during Open, and the catch blocks
 * use those flags to choose the returned Status. The key handler stores the server's SHA-1
 * fingerprint per lower-cased address:port on first contact and rejects a different fingerprint
 * later. After a successful open, callers poll GetOutput for the command text.
 */
using SBCryptoProv;
using SBGSSAPI;
using SBSimpleSSH;
using SBSSHClient;
using SBSSHCommon;
using SBSSHKeyStorage;
using SBSSHTerm;
using SBUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Business.PasswordAutoChange {
    public class UnixSshExecuteCmdConfig {
        public string Address { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Only the reference is read-only; callers fill the list after construction.
        /// </summary>
        public IList<string> Commands { get; private set; }

        public UnixSshExecuteCmdConfig() {
            Commands = new List<string>();
        }
    }

    public class UnixSshExecuteCmd : IDisposable {
        /// <summary>
        /// ConnectionSuccessful only means Open returned without an exception, not that the
        /// commands produced output.
        /// </summary>
        public enum Status {
            ConnectionFailed = 0,
            AccessDenied = 1,
            ConnectionSuccessful = 2,
            KeyValidationFailed = 3
        }

        private TElSimpleSSHClient _Client;
        private UnixSshExecuteCmdConfig _Config;
        /// <summary>
        /// Set by the handlers during Open and read in its catch blocks to pick the status;
        /// ExecuteCmd resets both at the start of every call.
        /// </summary>
        private bool _AuthenticationFailed;
        private bool _KeyValidationFailed = false;

        public UnixSshExecuteCmd() {
            BlackboxRegistration.Register();
        }

        /// <summary>
        /// Replaces _Client with a newly configured client each time; ExecuteCmd then overwrites
        /// the address, port, username and password set here.
        /// </summary>
        public void Init() {
            _Client = new TElSimpleSSHClient();
            _Client.Address = "";
            _Client.AuthAttempts = 1;
            _Client.AuthenticationTypes = 20;
            _Client.AutoAdjustCiphers = true;
            _Client.CertAuthMode = default(TSBSSHCertAuthMode);
            _Client.ClientHostname = "";
            _Client.ClientUsername = "";
            _Client.Command = "";
            _Client.CompressionLevel = 6;
            _Client.CryptoProviderManager = null;
            _Client.DefaultWindowSize = 2048000;
            _Client.ForceCompression = false;
            _Client.GSSDelegateCredentials = false;
            _Client.GSSHostName = null;
            _Client.GSSMechanism = null;
            _Client.IncomingSpeedLimit = 0;
            _Client.KeyStorage = null;
            _Client.LocalAddress = null;
            _Client.LocalPort = 0;
            _Client.MinWindowSize = 2048;
            _Client.OutgoingSpeedLimit = 0;
            _Client.Password = "";
            _Client.Port = 22;
            _Client.RequestPasswordChange = false;
            _Client.RequestTerminal = true;
            _Client.SocketTimeout = 60000;
            _Client.SocksAuthentication = 0;
            _Client.SocksPassword = null;
            _Client.SocksPort = 0;
            _Client.SocksResolveAddress = false;
            _Client.SocksServer = null;
            _Client.SocksUseIPv6 = false;
            _Client.SocksUserCode = null;
            _Client.SocksVersion = 0;
            _Client.SoftwareName = "Password Server";
            _Client.SSHAuthOrder = default(TSBSSHAuthOrder);
            _Client.Subsystem = null;
            _Client.Tag = null;
            _Client.TerminalInfo = null;
            _Client.TrustedKeys = null;
            _Client.UseInternalSocket = true;
            _Client.UseIPv6 = false;
            _Client.Username = "";
            _Client.UseSocks = false;
            _Client.UseUTF8 = false;
            _Client.UseWebTunneling = false;
            _Client.WebTunnelAddress = null;
            _Client.WebTunnelAuthentication = 0;
            _Client.WebTunnelPassword = null;
            _Client.WebTunnelPort = 0;
            _Client.WebTunnelUserId = null;
            _Client.Versions = 0;
            _Client.Versions += 1;
            _Client.Versions += 2;
            // Handlers are attached to every new client, so the failure flags and key pinning
            // apply to each run.
            _Client.OnKeyValidate += new TSSHKeyValidateEvent(client_OnKeyValidate);
            _Client.OnAuthenticationFailed += new TSSHAuthenticationFailedEvent(client_OnAuthenticationFailed);
        }

        public Status ExecuteCmd(UnixSshExecuteCmdConfig config) {
            _AuthenticationFailed = false;
            _KeyValidationFailed = false;
            // Init runs after the flags are reset and before the config is copied, so each call
            // starts from a fresh client.
            Init();
            _Config = config;
            _Client.Address = _Config.Address;
            _Client.Port = _Config.Port;
            _Client.Username = _Config.Username;
            _Client.Password = _Config.Password;
            ((System.Collections.ArrayList)_Client.Commands).AddRange(new List<string>(config.Commands));

            try {
                _Client.Open();
            }
            catch (NullReferenceException) { //this exception is thrown after key validation...
                // Authentication failure is checked before a key mismatch. With neither flag set,
                // the exception counts as a plain connection failure.
                if (_AuthenticationFailed) {
                    return Status.AccessDenied;
                }
                else if (_KeyValidationFailed) {
                    return Status.KeyValidationFailed;
                }
                else {
                    return Status.ConnectionFailed;
                }
            }
            catch (Exception) {
                // Any other exception maps to ConnectionFailed, whatever the flags hold.
                return Status.ConnectionFailed;
            }
            return Status.ConnectionSuccessful;
        }

        void client_OnAuthenticationFailed(object Sender, int AuthenticationType) {
            // The handler closes, destroys and clears the client, leaving _Client null for the
            // rest of Open.
            _AuthenticationFailed = true;
            _Client.Close();
            _Client.Destroy();
            _Client = null;
        }

        public string GetOutput() {
            try {
                // Waits up to 1000 ms for data. It returns an empty string when the client is
                // inactive or nothing arrived, and null on a library error. Callers appending with
                // + treat null like an empty string.
                if (_Client.Active && _Client.CanReceive(1000)) {
                    return _Client.ReceiveText() ?? "";
                }
                else {
                    return "";
                }
            }
            catch (ESecureBlackboxError) {
                return null;
            }
        }

        public void Close() {
            try {
                if (_Client != null && !_Client.IsDisposed) {
                    _Client.Close(true);
                }
            }
            catch (Exception) {
                //silently ignore
            }
        }

        void client_OnKeyValidate(object Sender, TElSSHKey ServerKey, ref bool Validate) {
			if (_Client != null) {
				// Fingerprints are stored per lower-cased address:port, e.g. Server01:22 becomes
				// server01:22, so another port on the same host gets its own entry.
				string serverName = string.Format("{0}:{1}", _Client.Address, _Client.Port).ToLowerInvariant();
				// The SHA-1 fingerprint of the server key, Base64-encoded and compared with the
				// stored value as a string.
				string fingerprint = System.Convert.ToBase64String(ServerKey.FingerprintSHA1);
				
				using (var d = new TransactionDataScope()) {
					ISshServerKeyHash sshServerKeyHash = d.Repository.Linq<ISshServerKeyHash>().SingleOrDefault(m => m.ServerName == serverName);
					// On first contact the fingerprint is stored and the key accepted; later
					// connections accept only an equal fingerprint.
					if(sshServerKeyHash == null) {
						sshServerKeyHash = d.Repository.New<ISshServerKeyHash>();
						sshServerKeyHash.ServerName = serverName;
						sshServerKeyHash.ServerKeyHash = fingerprint;
						d.Repository.SaveAndFlush(sshServerKeyHash);
						Validate = true;
					}
					else if(sshServerKeyHash.ServerKeyHash.Equals(fingerprint)) {
						Validate = true;
					}
					else {
						// A mismatch sets the flag that ExecuteCmd turns into KeyValidationFailed,
						// then tears down the client.
						Validate = false;
						_KeyValidationFailed = true;
						_Client.Close(true);
						_Client.Destroy();
						_Client = null;
					}
					// Completes the transaction in every branch of the lookup, so a newly stored
					// fingerprint is kept.
					d.Complete();
				}
			}
			else {
                Validate = false;
                _Client.Close(true);
            }
        }

        public void Dispose() {
            _Client.Dispose();
        }
    }
}
