// Stand-in for SecureBlackbox (not served here): the simple SSH client that 019's Unix password changer drives,
// handed on to SSH.NET. Open connects with the password (also answering keyboard-interactive prompts with it),
// asks the caller to validate the server key by its SHA-1 fingerprint, then runs the commands one after another,
// each in its own exec channel of the account's shell (no login banner, no history); what each prints, its output
// then its errors, is read with CanReceive and ReceiveText.
using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renci.SshNet;
using Renci.SshNet.Common;
using SBSSHCommon;
using SBSSHKeyStorage;
using SBUtils;

namespace SBUtils
{
	public class ESecureBlackboxError : Exception
	{
		public ESecureBlackboxError(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public static class __Global
	{
		/// <summary>The library's own licence key; nothing here is licensed, so it is only kept.</summary>
		public static void SetLicenseKey(string key)
		{
			LicenseKey = key;
		}

		internal static string LicenseKey { get; private set; }
	}
}

namespace SBSSHKeyStorage
{
	/// <summary>A server's public key, as the key validation event shows it.</summary>
	public class TElSSHKey
	{
		public TElSSHKey(byte[] keyData)
		{
			using (var sha1 = SHA1.Create())
			{
				FingerprintSHA1 = sha1.ComputeHash(keyData);
			}
		}

		public byte[] FingerprintSHA1 { get; private set; }
	}
}

namespace SBSSHCommon
{
	public enum TSBSSHCertAuthMode { Default }

	public enum TSBSSHAuthOrder { Default }

	public delegate void TSSHKeyValidateEvent(object Sender, TElSSHKey ServerKey, ref bool Validate);

	public delegate void TSSHAuthenticationFailedEvent(object Sender, int AuthenticationType);
}

namespace SBSimpleSSH
{
	public class TElSimpleSSHClient : IDisposable
	{
		private SshClient _ssh;
		private SshClient _destroyed;
		private Task _running;
		private readonly StringBuilder _received = new StringBuilder();

		public event TSSHKeyValidateEvent OnKeyValidate;
		public event TSSHAuthenticationFailedEvent OnAuthenticationFailed;

		public string Address { get; set; }
		public int Port { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		/// <summary>Run once the client is open, one after another.</summary>
		public IList Commands { get; } = new ArrayList();
		/// <summary>Milliseconds to wait for the connection.</summary>
		public int SocketTimeout { get; set; }
		public bool UseUTF8 { get; set; }
		public string SoftwareName { get; set; }

		// Settings the callers set to their defaults; SSH.NET picks these itself. It runs a command without a
		// terminal, so RequestTerminal is only kept.
		public bool RequestTerminal { get; set; }
		public int AuthAttempts { get; set; }
		public int AuthenticationTypes { get; set; }
		public bool AutoAdjustCiphers { get; set; }
		public TSBSSHCertAuthMode CertAuthMode { get; set; }
		public string ClientHostname { get; set; }
		public string ClientUsername { get; set; }
		public string Command { get; set; }
		public int CompressionLevel { get; set; }
		public object CryptoProviderManager { get; set; }
		public int DefaultWindowSize { get; set; }
		public bool ForceCompression { get; set; }
		public bool GSSDelegateCredentials { get; set; }
		public string GSSHostName { get; set; }
		public object GSSMechanism { get; set; }
		public int IncomingSpeedLimit { get; set; }
		public object KeyStorage { get; set; }
		public string LocalAddress { get; set; }
		public int LocalPort { get; set; }
		public int MinWindowSize { get; set; }
		public int OutgoingSpeedLimit { get; set; }
		public bool RequestPasswordChange { get; set; }
		public int SocksAuthentication { get; set; }
		public string SocksPassword { get; set; }
		public int SocksPort { get; set; }
		public bool SocksResolveAddress { get; set; }
		public string SocksServer { get; set; }
		public bool SocksUseIPv6 { get; set; }
		public string SocksUserCode { get; set; }
		public int SocksVersion { get; set; }
		public TSBSSHAuthOrder SSHAuthOrder { get; set; }
		public string Subsystem { get; set; }
		public object Tag { get; set; }
		public object TerminalInfo { get; set; }
		public object TrustedKeys { get; set; }
		public bool UseInternalSocket { get; set; }
		public bool UseIPv6 { get; set; }
		public bool UseSocks { get; set; }
		public bool UseWebTunneling { get; set; }
		public string WebTunnelAddress { get; set; }
		public int WebTunnelAuthentication { get; set; }
		public string WebTunnelPassword { get; set; }
		public int WebTunnelPort { get; set; }
		public string WebTunnelUserId { get; set; }
		public int Versions { get; set; }

		public bool Active { get { return _running != null && _ssh != null && _ssh.IsConnected; } }

		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Connects, authenticates and starts the commands. A handler of OnKeyValidate or OnAuthenticationFailed may
		/// Destroy the client; Open then stops on the destroyed client.
		/// </summary>
		public void Open()
		{
			var keyboard = new KeyboardInteractiveAuthenticationMethod(Username);
			keyboard.AuthenticationPrompt += (sender, e) => { foreach (var prompt in e.Prompts) prompt.Response = Password; };
			var info = new ConnectionInfo(Address, Port, Username, new PasswordAuthenticationMethod(Username, Password ?? ""), keyboard);
			if (SocketTimeout > 0)
			{
				info.Timeout = TimeSpan.FromMilliseconds(SocketTimeout);
			}
			_ssh = new SshClient(info);
			_ssh.HostKeyReceived += (sender, e) =>
			{
				var validate = false;
				OnKeyValidate?.Invoke(this, new TElSSHKey(e.HostKey), ref validate);
				e.CanTrust = validate;
			};
			try
			{
				_ssh.Connect();
			}
			catch (SshAuthenticationException)
			{
				OnAuthenticationFailed?.Invoke(this, AuthenticationTypes);
			}
			catch (Exception e)
			{
				if (_destroyed == null)
				{
					throw new ESecureBlackboxError(e.Message, e);
				}
			}
			finally
			{
				_destroyed?.Dispose();
			}
			var commands = Commands.Cast<string>().Select(text => _ssh.CreateCommand(text)).ToList();
			_running = Task.Run(() =>
			{
				foreach (var command in commands)
				{
					using (command)
					{
						command.Execute();
						lock (_received)
						{
							_received.Append(command.Result).Append(command.Error);
						}
					}
				}
			});
		}

		/// <summary>True once output is there to read, waiting up to the timeout (milliseconds) for it.</summary>
		public bool CanReceive(int timeout)
		{
			var until = DateTime.UtcNow.AddMilliseconds(timeout);
			while (Received == 0 && !_running.IsCompleted && DateTime.UtcNow < until)
			{
				Thread.Sleep(20);
			}
			return Received > 0;
		}

		/// <summary>What the commands have printed since the last call.</summary>
		public string ReceiveText()
		{
			lock (_received)
			{
				var text = _received.ToString();
				_received.Clear();
				return text;
			}
		}

		private int Received
		{
			get { lock (_received) return _received.Length; }
		}

		public void Close()
		{
			Close(false);
		}

		/// <summary>Ends the connection and with it a command still running (at once or not, the same here).</summary>
		public void Close(bool forced)
		{
			if (_ssh != null && _ssh.IsConnected && _destroyed == null)
			{
				_ssh.Disconnect();
			}
		}

		/// <summary>Lets go of the connection; the client is of no more use. Safe inside the client's own events.</summary>
		public void Destroy()
		{
			_destroyed = _ssh;
			_ssh = null;
		}

		public void Dispose()
		{
			Close(true);
			(_ssh ?? _destroyed)?.Dispose();
			IsDisposed = true;
		}
	}
}

namespace SBSSHClient { internal static class NamespaceMarker { } }
namespace SBSSHTerm { internal static class NamespaceMarker { } }
namespace SBCryptoProv { internal static class NamespaceMarker { } }
namespace SBGSSAPI { internal static class NamespaceMarker { } }
