/*
 * Changes a Unix account's password over SSH. PasswordChangerUnix copies the host address and
 * port, plus the account's current username and password, into a command config. It runs that
 * config through its UnixSshExecuteCmd, turns the returned status into exceptions, then polls the
 * output for up to 30 seconds. TestConnection logs in and requires the shell name to contain bash.
 * ChangePassword pipes the old password and the new one twice into passwd and watches for known
 * success or failure words.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using MelveTec;
using Pleasant.Logging;
using BelriZo.Localization;
using Pleasant.Configuration;

namespace BelriZo.Business.PasswordAutoChange {
    public class PasswordChangerUnixHostConfig {
        [Required(),
        Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Address")]
        public string Address { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Port")]
        public int Port { get; set; }

        /// <summary>
        /// Returns HTML markup for display. Address is HTML-encoded before insertion.
        /// </summary>
        public override string ToString() {
            return "<b>Url: </b>" + System.Net.WebUtility.HtmlEncode(this.Address) + "<br/><b>SSH Port: </b>" + this.Port;
        }
    }
	
    public class PasswordChangerUnixUserConfig {
        public string Username;
        public string Password;
    }

    public class PasswordChangerUnix : IPasswordChanger, IDisposable {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Polling limit in milliseconds, shared by the output loops of TestConnection and
        /// ChangePassword.
        /// </summary>
        private const int _ReadOutputTimeout = 30000;   //30 seconds
        private PasswordChangerUnixHostConfig _hostConfig;
        private PasswordChangerUnixUserConfig _userConfig;
        /// <summary>
        /// Each ExecuteCmd on this helper builds a new client, and Dispose releases whichever
        /// client it holds.
        /// </summary>
        UnixSshExecuteCmd _ssh = new UnixSshExecuteCmd();
        
        public PasswordChangerUnix(PasswordChangerUnixHostConfig hostConfig, PasswordChangerUnixUserConfig userConfig) {
            this._hostConfig = hostConfig;
            this._userConfig = userConfig;
        }

        /// <summary>
        /// Binding only tests the connection, so it fails with the same exceptions as
        /// TestConnection.
        /// </summary>
        public void Bind() {
            this.TestConnection();
        }

        public void TestConnection() {
            UnixSshExecuteCmdConfig config = new UnixSshExecuteCmdConfig {
                Address = _hostConfig.Address, 
                Port = _hostConfig.Port,
                Username = _userConfig.Username,
                Password = _userConfig.Password
            };
            // echo $0 prints the name of the login shell, which the loop below checks for bash.
            config.Commands.Add("echo $0");
            try {
                UnixSshExecuteCmd.Status status = _ssh.ExecuteCmd(config);
                if (status == UnixSshExecuteCmd.Status.ConnectionFailed) {
                    throw new PasswordAutoChangeExceptionConnectionFailed("Connecting to Unix server was unsuccessful.");
                }
                else if (status == UnixSshExecuteCmd.Status.AccessDenied) {
                    throw new PasswordAutoChangeExceptionConnectionFailed("Password and/or Username are invalid.");
                }
                else if (status == UnixSshExecuteCmd.Status.KeyValidationFailed) {
                    throw new PasswordAutoChangeExceptionConnectionFailed("Server key does not match.");
                }
                else if (status == UnixSshExecuteCmd.Status.ConnectionSuccessful) {
                    Stopwatch sw = new Stopwatch();
                    string output = "";
                    sw.Start();
                    // Output accumulates across passes, and the loop stops at the first non-empty
                    // text. For example, "-bash" breaks out, while "-sh" throws the shell
                    // exception.
                    while (sw.ElapsedMilliseconds < _ReadOutputTimeout) {//wait for command to complete 
                        output = output + _ssh.GetOutput();
                        Log.Trace(output);
                        if (output != string.Empty) {
                            if (!output.Contains("bash")) {//Passwords.NET requires the Unix logon shell to be bash
                                throw new PasswordAutoChangeException("Password AutoChange requires the default login shell of the account to bash.");
                            }
                            else {
                                break;
                            }
                        }
                    }
                    // Reaching here with empty output means nothing arrived in 30 seconds, so the
                    // message's output part always reads None.
                    if (output == string.Empty) {
                        throw new PasswordAutoChangeExceptionConnectionFailed("echo command output is not received (Timeout=" + _ReadOutputTimeout + "). Unix Message:" + Environment.NewLine + (output == "" ? "None" : output));
                    }
                }
                else {//it shouldn't be able to reach this, but just in case, do not let it pass silently.
                    throw new PasswordAutoChangeExceptionConnectionFailed ("The returned status from UnixPasswordChange.ExecuteCmd is not handled.");
				}
            }
            catch (PasswordAutoChangeException) {
                // Rethrowing keeps the specific exceptions above from being wrapped by the
                // catch-all below, which turns any other error into a generic connection failure.
                throw;
            }
            catch (Exception exception) {
                throw new PasswordAutoChangeException("An unexpected error occurred while trying to connect to the SSH Server. Make sure that the server can be reached from the Password Server with the given address.", exception);
            }
        }
        
        public void ChangePassword(string newPassword) {
			UnixSshExecuteCmdConfig config = new UnixSshExecuteCmdConfig {
                Address = _hostConfig.Address,
                Port = _hostConfig.Port,
                Username = _userConfig.Username,
                Password = _userConfig.Password
            };
            // printf writes the current password, then the new one twice, each on its own line, as
            // answers to passwd's prompts. For example, new password a'b is quoted as 'a'\''b', so
            // the shell passes it as one literal word.
            config.Commands.Add(string.Format("printf '%s\\n%s\\n%s\\n' {0} {1} {1} | passwd", QuoteForShell(_userConfig.Password), QuoteForShell(newPassword)));
            UnixSshExecuteCmd.Status status = _ssh.ExecuteCmd(config);
            // Unlike TestConnection there is no KeyValidationFailed branch, so a key mismatch ends
            // in the final else as a set-failed exception.
            if (status == UnixSshExecuteCmd.Status.ConnectionFailed) {
                throw new PasswordAutoChangeExceptionConnectionFailed("Connecting to Unix server was unsuccessful.");
            }
            else if (status == UnixSshExecuteCmd.Status.AccessDenied) {
                throw new PasswordAutoChangeExceptionConnectionFailed("Password and/or Username are invalid.");
            }
            else if (status == UnixSshExecuteCmd.Status.ConnectionSuccessful) {
                Stopwatch sw = new Stopwatch();
                string output = "";
                sw.Start();
                while (sw.ElapsedMilliseconds < _ReadOutputTimeout) {//wait for command to complete 
                    output = output + _ssh.GetOutput();
                    // Success is tested before the failure words on the accumulated text, so
                    // output holding both counts as success.
                    if (output.Contains("successfully")) { //Successful password change
                        return;
                    }
                    else if (output.Contains("Bad") || output.Contains("error") || output.Contains("palindrome") || output.Contains("longer password") || output.Contains("unchanged")) {
                        throw new PasswordAutoChangeExceptionPasswordSetFailed("New password is NOT set. Unix message:" + Environment.NewLine + (output == "" ? "None" : output));
                    }
                }
                // Reached only when neither the success word nor any failure word appeared within
                // the timeout.
                throw new PasswordAutoChangeExceptionPasswordSetFailed("Password change timed out (Timeout=" + _ReadOutputTimeout + "). Unix Message:" + Environment.NewLine + (output == "" ? "None" : output));
            }
            else {//it shouldn't be able to reach this, but just in case, do not let it pass silently.
                throw new PasswordAutoChangeExceptionPasswordSetFailed ("The returned status from UnixPasswordChange.ExecuteCmd is not handled.");
            }
        }

        /// <summary>
        /// Wraps the value in single quotes and turns each embedded quote into '\'' (close, escaped
        /// quote, reopen); null becomes ''.
        /// </summary>
        private static string QuoteForShell(string value) {
            return "'" + (value ?? "").Replace("'", "'\\''") + "'";
        }

        public void Dispose() {
            try {
                _ssh.Dispose();
            }
            catch (Exception) {
                //silently ignore all errors
            }
        }
    }
}
