/*
 * Business-layer operations for proxy single sign-on, global settings, file attachments, server
 * details, SMTP configuration and scheduled report triggers. Most methods open their own
 * DataScope, load or change entities through its Repository, and dispose it before returning.
 * Results are recorded through _auditService with the caller's BelriZoDataContext. The SSO read
 * path checks the UseViaProxy permission and fills in proxy placeholders by walking up the
 * credential-group hierarchy. The MSSQL path first authenticates a login, then builds a fresh data
 * context for the credential lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using Microsoft.Win32;
using NHibernate;
using NHibernate.Envers;
using NHibernate.SqlCommand;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Business.Notifications;
using Pleasant;
using Pleasant.Activation;
using MelveTec;
using BeltaTor;
using BeltaTor.Model;
using Pleasant.Net.Mail;
using Pleasant.Processing;
using Pleasant.VirtualFileSystem;
using SelviTia.Support.Wpf;
using IUser = BelriZo.Business.Data.IUser;
using IProcessorInstance = BelriZo.Business.Data.IProcessorInstance;
using IScheduledTrigger = BelriZo.Business.Data.IScheduledTrigger;

namespace BelriZo.Business
{
   public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
   {
      /// <summary>
      /// Handles ids in list order; an empty list gives an empty result. The first missing or
      /// unpermitted id throws, so no list is returned, but credentials handled before it have
      /// already been audited and notified. Each result holds the plain-text password and the
      /// resolved placeholder.
      /// </summary>
      private List<ProxyCredentialData> DoReadCredentialsForSsoUse(BelriZoDataContext dataContext, List<Guid> credentialIds)
      {
         // Debug.Assert only runs in debug builds; release builds go on even with a null context.
         Debug.Assert(dataContext != null);

         using(DataScope dataScope = new DataScope())
         {
            var results = new List<ProxyCredentialData>();
            foreach(var credentialId in credentialIds)
            {
               // SingleOrDefault gives null for an unknown id, which becomes an invalid-argument
               // fault rather than an entity exception.
               ICredential credential = dataScope.Repository.SingleOrDefault<ICredential>(credentialId);
               if (credential == null)
               {
                  throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialNotFound);
               }

               // The denial is audited before the throw, so refused reads are recorded even though
               // the caller only sees the exception.
               if(!_accessVerifier.UserHasPermissionOnObject(dataContext.CurrentUser, credential.Id, p => p.UseViaProxy))
               {
                  _auditService.Denied(dataContext, AuditEventBase.SsoCredentialFetched, new AuditObjects(credentialObject: credential));

                  var exception = new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName + "\" does not have permission to read entry \"" + credential.Name + "\".");
                  throw exception;
               }

               // ReadCredentialPlaceholder opens a second DataScope and reloads the credential by
               // id for every entry.
               results.Add(new ProxyCredentialData
               {
                  Name = credential.Name,
                  Username = credential.Username,
                  Password = credential.PlainTextPassword,
                  ProxyPlaceholder = ReadCredentialPlaceholder(credential.Id),
                  Url = credential.Url,
                  CredentialId = credential.Id
               });
               // Success audit and notification are sent per credential, right after it is added,
               // not once for the whole batch.
               _auditService.Success(dataContext, AuditEventBase.SsoCredentialFetched, new AuditObjects(credentialObject: credential));
               var notificationArgs = BelriZoNotificationArgs.Create(credential,
                  x => x.UseViaProxy,
                  "Viewed Entry Via Proxy");

               _notificationService.Send(dataContext, notificationArgs);
            }

            return results;
         }
      }

      /// <summary>
      /// Takes the credential's own placeholder username and password, then fills each still-null
      /// half from the nearest ancestor group that has it. Example: credential has username "a" and
      /// no password; its group G1 has no password and G1's parent G2 has "b", so the loop visits
      /// G1 then G2 and returns ("a","b"). Returns null if the root is passed with either half
      /// still missing. Single throws for an unknown id.
      /// </summary>
      private Placeholder ReadCredentialPlaceholder(Guid id)
      {
         using(var ctx = new DataScope())
         {
            var cred = ctx.Repository.Single<ICredential>(id);
            string u = cred.ProxyPlaceholderUsername;
            string p = cred.ProxyPlaceholderPassword;
            ICredentialGroup group = null;
            while (u == null || p == null)
            {
               // The first pass starts at the credential's own group; later passes climb through
               // Parent.
               group = group == null ? cred.CredentialGroup : group.Parent;
               if (group == null)
               {
                  return null;
               }
               // ?? keeps any value already found, so a level nearer the credential always beats
               // one further up.
               u = u ?? group.ProxyPlaceholderUsername;
               p = p ?? group.ProxyPlaceholderPassword;
            }
            return new Placeholder(u, p);
         }
      }

      /// <summary>
      /// Same upward walk as ReadCredentialPlaceholder, but it starts from the group's own values
      /// and returns null once the top group is passed with a half still missing.
      /// </summary>
      private Placeholder ReadCredentialGroupPlaceholder(Guid id)
      {
         using (var ctx = new DataScope())
         {
            var group = ctx.Repository.Single<ICredentialGroup>(id);
            string u = group.ProxyPlaceholderUsername;
            string p = group.ProxyPlaceholderPassword;
            while (u == null || p == null)
            {
               // Only the local variable moves up the tree; no entity is changed by the walk.
               group = group.Parent;
               if (group == null)
               {
                  return null;
               }
               u = u ?? group.ProxyPlaceholderUsername;
               p = p ?? group.ProxyPlaceholderPassword;
            }
            return new Placeholder(u, p);
         }
      }

      /// <summary>
      /// Audits an SSO HTTP replacement together with its URL. SingleOrDefault means an unknown id
      /// does not throw; the audit is written with a null credential object.
      /// </summary>
      private void DoLogSsoHttpReplacement(BelriZoDataContext dataContext, Guid credentialId, string url)
      {
         using(DataScope dataScope = new DataScope())
         {
            ICredential credential = dataScope.Repository.SingleOrDefault<ICredential>(credentialId);
            _auditService.Success(dataContext,
                                  AuditEventBase.SsoHttpReplacement,
                                  new AuditObjects(status: null, auditData: new AuditData { { "url", url } }, credentialObject: credential));    
         }
      }

      /// <summary>
      /// Deletes every proxy root certificate row and then flushes once. The data context is not
      /// used.
      /// </summary>
      private void DoDeleteProxyRootCertificate(BelriZoDataContext dataContext)
      {
         using (DataScope dataScope = new DataScope())
         {
            foreach(var proxyRootCertificate in dataScope.Repository.Linq<IProxyRootCertificate>())
            {
               dataScope.Repository.Delete(proxyRootCertificate);
            }
            dataScope.Repository.Flush();
         }
      }

      /// <summary>
      /// Splits a SQL Server address of the form "host,port" at its last comma, with 1433 as the
      /// default port. Examples: "db01,1500" gives ("db01",1500); "db01" gives ("db01",1433);
      /// ",1500" gives (null,1500); "db01," gives ("db01",1433); "db01,abc" gives ("db01",1433)
      /// because TryParse fails.
      /// </summary>
      private static Tuple<string,int> GetMssqlUrlParts(string url)
      {
         var commaIndex = url.LastIndexOf(',');
         if(commaIndex == -1)
         {
            return new Tuple<string, int>(url, 1433);
         }
         // output is the same array as defaultParts; a new array is built on every call, so
         // changing it in place only affects this call.
         var defaultParts = new[] { null, 1433.ToString() };
         var output = defaultParts;
         // A leading comma leaves the host entry null.
         if (commaIndex != 0)
         {
            output[0] = url.Substring(0, commaIndex);
         }
         // A trailing comma leaves the default "1433" in place of the port text.
         if (commaIndex != (url.Length - 1))
         {
            output[1] = url.Substring(commaIndex + 1, url.Length - commaIndex - 1);
         }
         int port;
         if(!int.TryParse(output[1], out port))
         {
            port = 1433;
         }
         return new Tuple<string, int>(output[0], port);
      }
      /// <summary>
      /// Authenticates the login first, then reads the credential named by uniqueId under that
      /// user's identity, and returns its username, password, server and port. An unknown user, a
      /// wrong local password and a failed directory check all throw the same message.
      /// </summary>
      private MssqlCredInfo DoGetMssqlSsoCredInfo(string loginUsername, string loginPassword, string ipAddress, string uniqueId)
      {
         using(var dataScope = new DataScope())
         {
            var userLocator = new UserLocator<IUser>();

            var loginUser = userLocator.FindByName(dataScope.Repository, loginUsername);
            if(loginUser == null)
            {
               throw new Exception("Invalid username or password");
            }

            // Verify the password for the user if they are a local BelriZo user.
            // For directory users, we will verify the password after evaluating the directory settings for the user.
            if(loginUser.Directory == null && !loginUser.VerifyLocalPassword(loginPassword))
            {
               throw new Exception("Invalid username or password");
            }

            // Directory users are checked only here; the local-password branch above is skipped
            // for them.
            if(loginUser.Directory != null)
            {
               var passwordReaderManager = new VerifyPasswordDirectoryManager();
               bool secretUpgraded;
               if(!passwordReaderManager.VerifyDirectoryPassword(loginUser, loginPassword, out secretUpgraded))
               {
                  throw new Exception("Invalid username or password");
               }
               // The directory check can report that the stored secret was upgraded; the flush
               // writes that change to the loaded user.
               if(secretUpgraded)
               {
                  dataScope.Repository.Flush();
               }
            }

            // Every call gets a new GUID string as its session id and is tagged with the
            // MsSqlProxy session type.
            var dataContext = new BelriZoDataContext(loginUser.Id, loginUser.DirectoryQualifiedName(), ipAddress,
                                                     Guid.NewGuid().ToString(), AuditSessionType.MsSqlProxy);

            var credData = DoReadUniqueCredentialForSso(dataContext, uniqueId);

            // A null URL becomes "", which has no comma, so the result is ("",1433).
            var userUrlParts = GetMssqlUrlParts(credData.Url ?? "");

            return new MssqlCredInfo
                       {
                          Username = credData.Username,
                          Password = credData.Password,
                          Server = userUrlParts.Item1,
                          Port = userUrlParts.Item2
                       };
         }
      }

      /// <summary>
      /// Returns the stored value for the key, or null when there is no row. SingleOrDefault throws
      /// if more than one row has the same key.
      /// </summary>
      public string ReadSetting(string key)
      {
         using (var dataScope = new DataScope())
         {
            var dbSetting = dataScope.Repository.Linq<ISetting>().SingleOrDefault(s => s.Key == key);
            return dbSetting != null ? dbSetting.Value : null;
         }
      }

      /// <summary>
      /// Upserts a setting by key. It audits GlobalSettingsChanged only when the value changed or
      /// the row is new, and only when a context with a current user exists; a null dataContext
      /// still saves. With restrictLogging, both values in the audit are replaced by fixed mask
      /// strings.
      /// </summary>
      void DoSaveOrUpdateSetting(BelriZoDataContext dataContext, string key, string newValue, bool restrictLogging)
      {
         Debug.Assert(key != null);

         using (var dataScope = new DataScope())
         {
            IUser theUser = null;
            if (dataContext != null)
               theUser = dataContext.CurrentUser;

            bool flagCreate;
            string oldValue;

            var dbSetting = dataScope.Repository.Linq<ISetting>().SingleOrDefault(s => s.Key == key);
            if (dbSetting == null)
            {
               flagCreate = true;
               oldValue = null;
               dbSetting = dataScope.Repository.New<ISetting>();
               dbSetting.Key = key;
            }
            else
            {
               flagCreate = false;
               oldValue = dbSetting.Value;
            }
            dbSetting.Value = newValue;
            // The row is saved and flushed even when the value is unchanged; only the audit
            // depends on the change check.
            dataScope.Repository.SaveAndFlush(dbSetting);

            // String != compares by value. flagCreate makes a new row audited even when its value
            // is null and so equals oldValue.
            if ((oldValue != newValue) || (flagCreate))
            {
                if (theUser != null)
                {
                    var auditData = new AuditData();
                    auditData["setting"] = key;
                    if (restrictLogging)
                    {
                        auditData["oldValue"] = "***Old Value***";
                        auditData["newValue"] = "***New Value***";
                    }
                    else
                    {
                        auditData["oldValue"] = oldValue;
                        auditData["newValue"] = newValue;
                    }

                    _auditService.Success(dataContext,
                                          AuditEventBase.GlobalSettingsChanged,
                                          new AuditObjects(auditData: auditData));
                }

            }

         }
      }

      /// <summary>
      /// Fails with an invalid-argument fault for an unknown user. Otherwise creation is handed to
      /// PrivateCredentialFolderHelper, along with a GlobalSettings built over this layer.
      /// </summary>
      private void DoCreatePrivateCredentialGroup(BelriZoDataContext dataContext, Guid userid)
      {
         Debug.Assert(dataContext != null);

         using(DataScope dataScope = new DataScope())
         {
            var user = dataScope.Repository.SingleOrDefault<IUser>(userid);
            if(user == null)
            {
               throw new BLFaultExceptionInvalidArgument(ErrorMessageUserNotFound);
            }
            PrivateCredentialFolderHelper.CreatePrivateCredentialGroup(user, dataContext, new GlobalSettings(this), _auditService);
         }
      }

      /// <summary>
      /// The entity is converted while the scope is still open, so FromDataModel reads it before
      /// disposal.
      /// </summary>
      private FileAttachment DoLoadAttachmentData(BelriZoDataContext dataContext, Guid attachmentId)
      {
         using(DataScope dataScope = new DataScope())
         {
            IFileAttachment attachment = dataScope.Repository.SingleOrDefault<IFileAttachment>(attachmentId);
            if(attachment == null)
            {
               throw new BLFaultExceptionInvalidArgument(ErrorMessageAttachmentNotFound);
            }

            var returnAttachment = FileAttachment.FromDataModel(attachment);
            return returnAttachment;
         }
      }

      /// <summary>
      /// Stores the bytes in a separate IFileAttachmentData row linked to the new attachment. File
      /// names must be unique per credential object, compared by exact string equality, so "A.txt"
      /// and "a.txt" can both be added. Returns true on success; every failure throws.
      /// </summary>
      private bool DoCreateAttachment(BelriZoDataContext dataContext, FileAttachment attachment)
      {
         using (DataScope dataScope = new DataScope())
         {
            var credentialObject = dataScope.Repository.SingleOrDefault<ICredentialObject>(attachment.CredentialObjectId);

            if (credentialObject == null)
            {
               throw new BLFaultExceptionInvalidArgument(ErrorMessageCredentialObjectNotFound);
            }

            if (credentialObject.FileAttachments.Any(f => f.FileName == attachment.FileName))
            {
               throw new BLFaultException("An file with that name is already attached to this credential object.", null);
            }

            var dbAttachment = dataScope.Repository.New<IFileAttachment>();
            var attachmentData = dataScope.Repository.New<IFileAttachmentData>();
            attachmentData.FileData = attachment.FileData;
            dbAttachment.FileAttachmentData = attachmentData;
            dbAttachment.CredentialObject = credentialObject;
            dbAttachment.FileName = attachment.FileName;

            dataScope.Repository.SaveAndFlush(dbAttachment);
            // Only plain credentials get the CredentialUpdated audit; other credential objects are
            // attached without one.
            if (credentialObject is ICredential)
            {
               DoLogAttachmentModify(dataContext, credentialObject, attachment.FileName, false);    
            }
         }
         return true;
      }

      /// <summary>
      /// Removes the attachment from the owner's collection and saves the owner, not the
      /// attachment. Single throws if either id is unknown. The removed attachment object still
      /// holds its FileName for the audit.
      /// </summary>
      private void DoDeleteAttachment(BelriZoDataContext dataContext, Guid credentialId, Guid modelId)
      {
         using (var dataScope = new DataScope())
         {
            var cred = dataScope.Repository.Single<ICredentialObject>(credentialId);
            var attachment = dataScope.Repository.Linq<IFileAttachment>().Single(a => a.Id == modelId);

            cred.FileAttachments.Remove(attachment);
            dataScope.Repository.SaveAndFlush(cred);
            DoLogAttachmentModify(dataContext, cred, attachment.FileName, true);
         }
      }

      /// <summary>
      /// Builds the audit keys from deleteFile: true writes attachmentDeleted/deletedFileName,
      /// false writes attachmentCreated/createdFileName. Both are logged as CredentialUpdated.
      /// </summary>
      void DoLogAttachmentModify(BelriZoDataContext dataContext, ICredentialObject credentialObject, string fileName, bool deleteFile)
      {
         var auditData = new AuditData();
         if (deleteFile)
         {
            auditData["attachmentDeleted"] = "true";
            auditData["deletedFileName"] = fileName;
         }
         else
         {
            auditData["attachmentCreated"] = "true";
            auditData["createdFileName"] = fileName;
         }

         _auditService.Success(dataContext,
                               AuditEventBase.CredentialUpdated,
                               new AuditObjects(auditData: auditData,
                               credentialObject: credentialObject));
      }

      /// <summary>
      /// Gathers the runtime and OS versions, the server version from the DI container, per-adapter
      /// DNS settings and the primary port. DnsInformation starts empty and gets one block per
      /// adapter, each block beginning with a newline.
      /// </summary>
      private AboutServer DoGetServerInfo(BelriZoDataContext dataContext)
      {
         var serverInfo = new AboutServer();
         serverInfo.NetVersion = Environment.Version.ToString();
         serverInfo.OsVersion = Environment.OSVersion.ToString();
         var serverVersion = Pleasant.DependencyInjection.Service.Get<Pleasant.EnvironmentInfo.IVersionInfoProvider>();
         serverInfo.ServerVersion = serverVersion.Version.ToString();

         var networkAdapters = NetworkInterface.GetAllNetworkInterfaces();
         serverInfo.DnsInformation = "";
         var newLine = Environment.NewLine;
         foreach (var adapter in networkAdapters)
         {
            var properties = adapter.GetIPProperties();
            IPAddressCollection dnsAddresses = properties.DnsAddresses;

            serverInfo.DnsInformation += newLine + "Adapter: " + adapter.Description + newLine +
                                              "    Suffix: " + properties.DnsSuffix + newLine +
                                              "    Enabled: " + properties.IsDnsEnabled + newLine +
                                              "    Dynamically Configured: " + properties.IsDynamicDnsEnabled + newLine +
                                              "    IpAddresses: " + newLine;
            // Each DNS server address goes on its own indented line under its adapter.
            foreach (var dns in dnsAddresses)
            {
               serverInfo.DnsInformation += "      " + dns + newLine;
            }
         }

         serverInfo.PortSettings = _primaryPortProvider.Port.ToString();

         return serverInfo;
      }

      /// <summary>
      /// Compares only public string and int properties taken from val1's runtime type, and returns
      /// one Variance per differing property. Example: {Name="a",Port=25} vs {Name="a",Port=587}
      /// gives a single Variance with Prop "Port", ValA 25, ValB 587. Equals compares the boxed
      /// ints by value. A null val1 throws.
      /// </summary>
      public List<Variance> DetailedCompare<T>(T val1, T val2)
      {
          var pis = val1.GetType().GetProperties().Where(x => x.PropertyType == typeof(string) || x.PropertyType == typeof(int));
          return pis.Select(f => new Variance
          {
              Prop = f.Name,
              ValA = f.GetValue(val1),
              ValB = f.GetValue(val2)
          }).Where(v => !Equals(v.ValA, v.ValB)).ToList();
      }

      /// <summary>
      /// More than one SMTP row throws MultipleMatchesException. With zero rows, FirstOrDefault
      /// gives null, which is passed to FromDataModel as is.
      /// </summary>
      private SmtpConfig DoReadSmtpConfig(BelriZoDataContext dataContext)
      {
         using (DataScope dataScope = new DataScope())
         {
            if (dataScope.Repository.Count<ISmtpConfig>() > 1)
            {
               throw new MultipleMatchesException();
            }

            var dbSmtpConfig = dataScope.Repository.FirstOrDefault<ISmtpConfig>();

            var smtpConfig = SmtpConfig.FromDataModel(dbSmtpConfig);
            return smtpConfig;
         }
      }

      /// <summary>
      /// Requires GlobalSettingsPermission and an existing row. Each field is compared against the
      /// stored entity and each difference is recorded in the audit data. Only when at least one
      /// field differs is the audit written and the source copied onto the entity and saved.
      /// </summary>
      private void DoUpdateSmtpConfig(BelriZoDataContext dataContext, SmtpConfig sourceSmtpConfig)
      {
         using(DataScope dataScope = new DataScope())
         {
            var user = dataContext.CurrentUser;

            if (!user.HasPermission(new GlobalSettingsPermission()))
            {
               throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName + "\" does not have permission to edit SMTP Settings via Global Settings.");
            }

            var smtpConfig = dataScope.Repository.FirstOrDefault<ISmtpConfig>();

            if (smtpConfig == null)
            {
               throw new BLFaultExceptionInvalidArgument(ErrorMessageSmtpConfigNotFound);
            }

            var flagNeedsUpdate = false;
            AuditData auditData = new AuditData();
            if (smtpConfig.Enabled != sourceSmtpConfig.Enabled)
            {
               auditData["enabled"] = sourceSmtpConfig.Enabled.ToString().ToLower();
               flagNeedsUpdate = true;
            }
            if (smtpConfig.EnableSsl != sourceSmtpConfig.EnableSsl)
            {
               auditData["enableSsl"] = sourceSmtpConfig.EnableSsl.ToString().ToLower();
               flagNeedsUpdate = true;
            }
            if(smtpConfig.From != sourceSmtpConfig.From)
            {
               auditData["from"] = sourceSmtpConfig.From;
               flagNeedsUpdate = true;
            }
            if(smtpConfig.Host != sourceSmtpConfig.Host)
            {
               auditData["host"] = sourceSmtpConfig.Host;
               flagNeedsUpdate = true;
            }
            // The password itself never goes into the audit; only a mask string shows that it
            // changed.
            if(smtpConfig.Password != sourceSmtpConfig.Password)
            {
               auditData["password"] = "***New Value***";
               flagNeedsUpdate = true;
            }
            if(smtpConfig.Port != sourceSmtpConfig.Port)
            {
               auditData["port"] = sourceSmtpConfig.Port.ToString();
               flagNeedsUpdate = true;
            }
            if(smtpConfig.Username != sourceSmtpConfig.Username)
            {
               auditData["username"] = sourceSmtpConfig.Username;
               flagNeedsUpdate = true;
            }

            if (flagNeedsUpdate)
            {
                // The audit is written before the save, so a failing save still leaves the change
                // audited.
                _auditService.Success(dataContext,
                                      AuditEventBase.SmtpConfigChanged,
                                      new AuditObjects(auditData: auditData));

                sourceSmtpConfig.CopyToDataModel(dataScope, smtpConfig);
                dataScope.Repository.SaveAndFlush(smtpConfig);
            }
         }
      }

      /// <summary>
      /// Creates an enabled trigger named after the report type plus a new GUID, for example
      /// "Weekly" + guid. Enum.GetName gives null for an undefined value, which leaves just the
      /// GUID. A ReportEmailProcessor instance holding the parameters is attached, the trigger is
      /// saved and flushed, and only then passed to engine.Register.
      /// </summary>
      public void DoCreateReportTrigger(BelriZoDataContext dataContext, ReportEmailParameters parameters, string cronExpression, IProcessingEngine engine)
      {
         using(DataScope dataScope = new DataScope())
         {
            var newTrigger = dataScope.Repository.New<IScheduledTrigger>();
            newTrigger.Name = System.Enum.GetName(typeof(ReportType), parameters.Type)+Guid.NewGuid();
            newTrigger.Enabled = true;
            newTrigger.CronExpression = cronExpression;
            dataScope.Repository.Create(newTrigger);
            var newProcessor = dataScope.Repository.New<IProcessorInstance>();
            newProcessor.ActualProcessorType = typeof(ReportEmailProcessor);
            dataScope.Repository.Create(newProcessor);
            // The processor is added to the trigger's collection before its parameters are set;
            // both are written by the final SaveAndFlush.
            newTrigger.Processors.Add(newProcessor);
            newProcessor.ParameterObject = parameters;
            dataScope.Repository.Create(newProcessor);
            dataScope.Repository.SaveAndFlush(newTrigger);
            engine.Register(newTrigger);
         }
      }

      /// <summary>
      /// Both the stored and the new parameters must name the current user, which stops a user from
      /// editing another user's report or reassigning their own to someone else. The cast throws if
      /// the stored parameter object is not ReportEmailParameters. The trigger is then re-enabled,
      /// given the new cron expression, saved and registered again.
      /// </summary>
      public void DoUpdateReportTrigger(BelriZoDataContext dataContext, Guid processorId, ReportEmailParameters parameters, string cronExpression, IProcessingEngine engine)
      {
         using(DataScope dataScope = new DataScope())
         {
            var dataProcessor = dataScope.Repository.Single<IProcessorInstance>(processorId);
            var dataTrigger = dataScope.Repository.Single<IScheduledTrigger>(dataProcessor.Trigger.Id);
            var prevParameters = (ReportEmailParameters) dataProcessor.ParameterObject;

            var currentUserId = dataContext.CurrentUser.Id;
            if (prevParameters.CurrentUserId != currentUserId || parameters.CurrentUserId != currentUserId)
            {
               throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName + "\" cannot edit a scheduled report created by another user.");
            }
            dataTrigger.Enabled = true;
            dataTrigger.CronExpression = cronExpression;
            // Clear followed by Add leaves this processor as the trigger's only one.
            dataTrigger.Processors.Clear();
            dataTrigger.Processors.Add(dataProcessor);
            dataProcessor.ParameterObject = parameters;
            // The processor is the object saved; the trigger's changes are written by the same
            // flush.
            dataScope.Repository.SaveAndFlush(dataProcessor);
            engine.Register(dataTrigger);
         }
      }
   }
}
