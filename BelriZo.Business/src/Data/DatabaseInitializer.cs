/*
 * Seeds and repairs the database at startup. Initialize first sets up the admin user and role, the
 * Users role and the user options. It then installs a temporary ambient data context and runs a
 * fixed sequence of setup steps, and it clears that context in a finally block. Most steps check
 * for existing rows by a well-known id, by name or by an empty table, and insert defaults only
 * when something is missing. The scheduled-processor and email-trigger steps rewrite their rows on
 * every run. Later steps depend on earlier ones: the root folder needs the Full + Grant + Block
 * permission set, and the placeholder step needs exactly one root folder. The Restrict methods
 * delete permission sets and email templates when a registered install lacks the matching feature
 * flag. A group of sample-data helpers builds users, folders, credentials and access rows,
 * matching each by name.
 */
namespace BelriZo.Business.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelriZo.Business.BackupRestore;
    using Pleasant.Authorization;
    using MelveTec;
    using Pleasant.DependencyInjection;
    using Pleasant.EnvironmentInfo;
    using BeltaTor;
    using BeltaTor.Model;
    using Pleasant.Processing;
    using Pleasant.Processing.Triggers;
    using Pleasant.Templating;

    using SelviTia.Support;


    using SyslogNet.Client;

    /// <summary>
    /// The database initializer.
    /// </summary>
    public class DatabaseInitializer
    {
        #region Constants

        /// <summary>
        /// Default permission set to fully permission a role.
        /// </summary>
        public static readonly Guid DefaultPermSetFull = new Guid("9337DA40-8860-4037-B738-83EDDDEBD7DC");

        /// <summary>
        /// "None" permission set assigned to all roles by default.
        /// </summary>
        public static readonly Guid DefaultPermSetNone = new Guid("49F1B01B-F224-4F45-BBDC-D8CE8CFCD04F");

        /// <summary>
        /// Permission set that allows for reading a folders, entries, and entry contents.
        /// </summary>
        public static readonly Guid DefaultPermSetRead = new Guid("C58AD37E-88A2-4FE2-ABC8-6E01D9342CBA");

        /// <summary>
        /// Default admin permission preset.
        /// </summary>
        public static readonly Guid DefaultPermSetAdminFull = new Guid("622212E0-446A-40FB-A109-6049A8B08727"); // Full + grant

        /// <summary>
        /// Default admin permission preset.
        /// </summary>
        public static readonly Guid DefaultPermSetAdminFullBlock = new Guid("6FE3319C-21F0-48B0-A274-22FCCA660DE3"); // Full + grant + block

        /// <summary>
        /// Well-known id for the private credential group.
        /// </summary>
        public static readonly Guid PrivateCredentialGroup = new Guid("1762DE3C-B4A3-4929-A63A-B77CCEA131A1");

        /// <summary>
        /// The users role.
        /// </summary>
        public static readonly Guid UsersRole = new Guid("49019EC3-7A84-445E-83B0-BF411EFE466B");

        /// <summary>
        /// The notification trigger.
        /// </summary>
        public static readonly Guid NotificationTrigger = new Guid("A54A19BF-C20E-4B56-A4EF-3A9ACADAA95F");

        /// <summary>
        /// Default SMTP config.
        /// </summary>
        public static readonly Guid DefaultSmtpConfig = new Guid("EF36A542-901B-454F-9B71-74989DB7D4D7");

        /// <summary>
        /// The notification trigger.
        /// </summary>
        public static readonly Guid PasswordUseNotificationTrigger = new Guid("B7537F22-BFF2-4965-A5E8-B2D707D05179");

        /// <summary>
        /// Default password to use for a placeholder user.
        /// </summary>
        public static readonly string DefaultPlaceholderUsername = "placeholduser%";

        /// <summary>
        /// Default password to use for a placeholder password.
        /// </summary>
        public static readonly string DefaultPlaceholderPassword = "placeholdpass%";

        /// <summary>
        /// Default name for the Root folder.
        /// </summary>
        public static readonly string DefaultRootFolderName = "Root";

        /// <summary>
        /// Lock object for the users configuration.
        /// </summary>
        private static object _usersConfigLock = new object();

        #endregion

        #region Static methods

        /// <summary>
        /// Setup the default notification triggers
        /// </summary>
        static void SetupDefaultNotificationTriggers()
        {
            // Defaults are added only when the notification trigger table is completely empty. An
            // install that already holds any trigger, including one a user made, receives neither
            // default. Inside that branch, each default is still checked by its well-known id
            // before it is inserted.
            using (var uow = new DataScope())
            {
                // Count how many notification triggers we have
                int count = uow.Repository.Count<INotificationTrigger>();

                if (!uow.Repository.Any<INotificationTrigger>())
                {
                    if (!uow.Repository.Linq<INotificationTrigger>().Any(nt => nt.Id == NotificationTrigger))
                    {
                        // The "Full Changes - No View" trigger turns on every add, delete, modify
                        // and move flag, leaves every view flag off, and turns on every grant
                        // flag.
                        var nt = uow.Repository.New<INotificationTrigger>();
                        
                        nt.Id = new Guid("AABED89F-E955-4E5B-99B2-B70418C885A6");
                        nt.Name = "Full Changes - No View";
                        nt.AddEntries = true;
                        nt.AddFolders = true;
                        nt.DeleteEntries = true;
                        nt.DeleteFolders = true;
                        nt.ModifyEntries = true;
                        nt.ModifyProxySettings = true;
                        nt.ModifyFolderNames = true;
                        nt.ModifyNotificationSettings = true;
                        nt.ModifyCommentSettings = true;
                        nt.ModifyPasswordAutoChangeSettings = true;
                        nt.MoveEntries = true;
                        nt.MoveFolders = true;
                        nt.ViewEntryContents = false;
                        nt.ViewEntryHistory = false;
                        nt.ViewEntryPassword = false;
                        nt.ViewEntryNames = false;
                        nt.ViewFolders = false;
                        nt.UseViaProxy = true;
                        nt.SetBlockInheritance = true;
                        nt.GrantPermissions = true;
                        nt.GrantAddEntries = true;
                        nt.GrantAddFolders = true;
                        nt.GrantDeleteEntries = true;
                        nt.GrantDeleteFolders = true;
                        nt.GrantModifyEntries = true;
                        nt.GrantModifyFolderNames = true;
                        nt.GrantModifyProxySettings = true;
                        nt.GrantModifyNotificationSettings = true;
                        nt.GrantModifyCommentSettings = true;
                        nt.GrantModifyPasswordAutoChangeSettings = true;
                        nt.GrantMoveEntries = true;
                        nt.GrantMoveFolders = true;
                        nt.GrantSetBlockInheritance = true;
                        nt.GrantUseViaProxy = true;
                        nt.GrantViewEntryContents = true;
                        nt.GrantViewEntryHistory = true;
                        nt.GrantViewEntryNames = true;
                        nt.GrantViewEntryPassword = true;
                        nt.GrantViewFolders = true;

                        // NotificationTrigger is passed as the id here. That is the id the
                        // existence check above looks for, so a later run will find this row and
                        // skip it.
                        uow.Repository.CreateAndFlush(nt, NotificationTrigger);
                    }

                    if (!uow.Repository.Linq<INotificationTrigger>().Any(nt => nt.Id == PasswordUseNotificationTrigger))
                    {
                        // The "Password Use" trigger turns on only ViewEntryPassword and
                        // UseViaProxy among the action flags. GrantPermissions is off, while every
                        // other grant flag is on.
                        var nt = uow.Repository.New<INotificationTrigger>();

                        nt.Id = Guid.NewGuid();
                        nt.Name = "Password Use";
                        nt.AddEntries = false;
                        nt.AddFolders = false;
                        nt.DeleteEntries = false;
                        nt.DeleteFolders = false;
                        nt.ModifyEntries = false;
                        nt.ModifyProxySettings = false;
                        nt.ModifyFolderNames = false;
                        nt.ModifyNotificationSettings = false;
                        nt.ModifyCommentSettings = false;
                        nt.ModifyPasswordAutoChangeSettings = false;
                        nt.MoveEntries = false;
                        nt.MoveFolders = false;
                        nt.ViewEntryContents = false;
                        nt.ViewEntryHistory = false;
                        nt.ViewEntryPassword = true;
                        nt.ViewEntryNames = false;
                        nt.ViewFolders = false;
                        nt.UseViaProxy = true;
                        nt.SetBlockInheritance = false;
                        nt.GrantPermissions = false;
                        nt.GrantAddEntries = true;
                        nt.GrantAddFolders = true;
                        nt.GrantDeleteEntries = true;
                        nt.GrantDeleteFolders = true;
                        nt.GrantModifyEntries = true;
                        nt.GrantModifyFolderNames = true;
                        nt.GrantModifyProxySettings = true;
                        nt.GrantModifyNotificationSettings = true;
                        nt.GrantModifyCommentSettings = true;
                        nt.GrantModifyPasswordAutoChangeSettings = true;
                        nt.GrantMoveEntries = true;
                        nt.GrantMoveFolders = true;
                        nt.GrantSetBlockInheritance = true;
                        nt.GrantUseViaProxy = true;
                        nt.GrantViewEntryContents = true;
                        nt.GrantViewEntryHistory = true;
                        nt.GrantViewEntryNames = true;
                        nt.GrantViewEntryPassword = true;
                        nt.GrantViewFolders = true;

                        // PasswordUseNotificationTrigger is passed here so the id check above
                        // matches this row on later runs.
                        uow.Repository.CreateAndFlush(nt, PasswordUseNotificationTrigger);
                    }
                }

                // Statement for no reason apart from verifying that we found what we thought:
                var querta = uow.Repository.Linq<INotificationTrigger>().Where(ps => true);
            }
        }

        /// <summary>
        /// Setup the default smtp config
        /// </summary>
        private static void SetupDefaultStmpConfig()
        {
            // A single SMTP configuration with placeholder host, account and password values is
            // seeded only when no SMTP configuration exists. It is created disabled. Port 587 is
            // the standard mail submission port.
            using (var uow = new DataScope())
            {
                if (!uow.Repository.Any<ISmtpConfig>())
                {
                    if (!uow.Repository.Linq<ISmtpConfig>().Any(sc => sc.Id == DefaultSmtpConfig))
                    {
                        var sc = uow.Repository.New<ISmtpConfig>();
                        sc.Host = "smtp.gmail.com";
                        sc.Username = "changeme@example.com";
                        sc.Port = 587;
                        sc.Password = "yourpassword";
                        sc.Enabled = false;

                        uow.Repository.CreateAndFlush(sc, DefaultSmtpConfig);
                    }
                }
            }
        }

        /// <summary>
        /// Setup default syslog properties.
        /// </summary>
        private static void SetupDefaultSysLogConfig()
        {
            // No id is passed to CreateAndFlush, so the only guard is whether any syslog row
            // exists. The default has an empty host, the standard syslog port 514, the kernel
            // facility and IsEnabled false.
            using (var uow = new DataScope())
            {
                if (!uow.Repository.Any<ISysLog>())
                {
                    var sc = uow.Repository.New<ISysLog>();
                    sc.Host = string.Empty;
                    sc.Port = 514;
                    sc.Facility = Facility.KernelMessages;
                    sc.IsEnabled = false;

                    uow.Repository.CreateAndFlush(sc);
                }
            }
        }

        /// <summary>
        /// Setup the default permission sets if none are on the system.
        /// </summary>
        static void SetupDefaultPermissionSets(bool isEnterprise, bool isRegistered)
        {
            // There are three outcomes. An empty table gets the seeded sets. A registered
            // non-enterprise install that already has sets gets GrantViewSecurity switched on for
            // both admin sets. Any other install with existing sets is left unchanged.
            using (var uow = new DataScope())
            {
                int count = uow.Repository.Count<IPermissionSet>();
                
                // Every insert below lives inside this branch, so an install that already has any
                // permission set never gets missing defaults added. The per-id checks only guard
                // individual inserts while the table is being seeded.
                if (!uow.Repository.Any<IPermissionSet>())
                {
                    if (!uow.Repository.Linq<IPermissionSet>().Any(ps => ps.Id == DefaultPermSetFull))
                    {
                        // The "Full" set allows every view, add, delete, modify and move action,
                        // plus offline and proxy use. It leaves out notification, comment and
                        // auto-change settings, recorded sessions and block inheritance, and it
                        // sets no grant flags.
                        var ps = uow.Repository.New<IPermissionSet>();

                        // Everything is allowed here, but you cannot grant this permission set to others
                        ps.ViewEntryContents = true;
                        ps.ViewEntryHistory = true;
                        ps.ViewSecurity = true;
                        ps.ViewEntryPassword = true;
                        ps.ViewEntryNames = true;
                        ps.ViewFolders = true;
                        ps.AddEntries = true;
                        ps.AddFolders = true;
                        ps.DeleteEntries = true;
                        ps.DeleteFolders = true;
                        ps.ModifyEntries = true;
                        ps.ModifyProxySettings = true;
                        ps.ModifyFolderNames = true;
                        ps.ModifyNotificationSettings = false;
                        ps.ModifyCommentSettings = false;
                        ps.ModifyPasswordAutoChangeSettings = false;
                        ps.MoveEntries = true;
                        ps.MoveFolders = true;
                        ps.UseViaProxy = true;
                        ps.ViewOffline = true;
                        ps.ViewRecordedSessions = false; // Not part of the "Full" package (must be turned on explicitly)
                        ps.SetBlockInheritance = false; // Do not allow setting block inheritance unless it is granted, to avoid accidental lockout
                        ps.Name = "Full";
                        

                        uow.Repository.CreateAndFlush(ps, DefaultPermSetFull);
                    }

                    // The Read-only set is skipped only for a registered non-enterprise install.
                    // For example, registered with isEnterprise false skips it, while unregistered
                    // or enterprise creates it. The skipped case is the same case in which
                    // RestrictAccessLevels deletes every non-admin set besides Full.
                    if (isEnterprise || !isRegistered)
                    {
                        if (!uow.Repository.Linq<IPermissionSet>().Any(ps => ps.Id == DefaultPermSetRead))
                        {
                            // The Read-only set allows viewing folders, entry names, contents,
                            // passwords and history, plus proxy and offline use. Every add,
                            // delete, modify and move flag is off.
                            var ps = uow.Repository.New<IPermissionSet>();

                            ps.ViewEntryContents = true;
                            ps.ViewEntryPassword = true;
                            ps.ViewEntryNames = true;
                            ps.ViewFolders = true;
                            ps.ViewEntryHistory = true;
                            ps.AddEntries = false;
                            ps.AddFolders = false;
                            ps.DeleteEntries = false;
                            ps.DeleteFolders = false;
                            ps.ModifyEntries = false;
                            ps.ModifyProxySettings = false;
                            ps.ModifyFolderNames = false;
                            ps.ModifyNotificationSettings = false;
                            ps.ModifyCommentSettings = false;
                            ps.ModifyPasswordAutoChangeSettings = false;
                            ps.MoveEntries = false;
                            ps.MoveFolders = false;
                            ps.UseViaProxy = true;
                            ps.ViewRecordedSessions = false;
                            ps.ViewOffline = true;
                            ps.SetBlockInheritance = false;
                            ps.Name = "Read-only";

                            uow.Repository.CreateAndFlush(ps, DefaultPermSetRead);
                        }
                    }

                    if (!uow.Repository.Linq<IPermissionSet>().Any(ps => ps.Id == DefaultPermSetAdminFull))
                    {
                        // The "Full + Grant" set allows every action except SetBlockInheritance.
                        // It can grant every permission except block inheritance, so holders can
                        // hand out access but not block it.
                        var ps = uow.Repository.New<IPermissionSet>();

                        ps.ViewEntryContents = true;
                        ps.ViewEntryPassword = true;
                        ps.ViewEntryNames = true;
                        ps.ViewFolders = true;
                        ps.ViewEntryHistory = true;
                        ps.ViewSecurity = true;
                        ps.AddEntries = true;
                        ps.AddFolders = true;
                        ps.DeleteEntries = true;
                        ps.DeleteFolders = true;
                        ps.ModifyEntries = true;
                        ps.ModifyProxySettings = true;
                        ps.ModifyFolderNames = true;
                        ps.ModifyNotificationSettings = true;
                        ps.ModifyCommentSettings = true;
                        ps.ModifyPasswordAutoChangeSettings = true;
                        ps.MoveEntries = true;
                        ps.MoveFolders = true;
                        ps.ViewOffline = true;
                        ps.SetBlockInheritance = false; // Do not allow setting block inheritance unless it is granted, to avoid accidental lockout
                        ps.UseViaProxy = true;
                        ps.ViewRecordedSessions = true;
                        ps.GrantViewEntryContents = true;
                        ps.GrantViewEntryPassword = true;
                        ps.GrantViewEntryNames = true;
                        ps.GrantViewFolders = true;
                        ps.GrantViewEntryHistory = true;
                        ps.GrantAddEntries = true;
                        ps.GrantAddFolders = true;
                        ps.GrantDeleteEntries = true;
                        ps.GrantDeleteFolders = true;
                        ps.GrantModifyEntries = true;
                        ps.GrantModifyProxySettings = true;
                        ps.GrantModifyFolderNames = true;
                        ps.GrantModifyNotificationSettings = true;
                        ps.GrantModifyCommentSettings = true;
                        ps.GrantModifyPasswordAutoChangeSettings = true;
                        ps.GrantMoveEntries = true;
                        ps.GrantMoveFolders = true;
                        ps.GrantUseViaProxy = true;
                        ps.GrantViewRecordedSessions = true;
                        ps.GrantPermissions = true;
                        ps.GrantViewOffline = true;
                        ps.GrantViewSecurity = true;
                        ps.GrantSetBlockInheritance = false;

                        ps.Name = "Full + Grant";

                        uow.Repository.CreateAndFlush(ps, DefaultPermSetAdminFull);
                    }
                    
                    if (!uow.Repository.Linq<IPermissionSet>().Any(ps => ps.Id == DefaultPermSetAdminFullBlock))
                    {
                        // Among the seeded sets, "Full + Grant + Block" is the only one with every
                        // action and every grant flag on, including SetBlockInheritance and
                        // GrantSetBlockInheritance. SetupRootFolder assigns this set to the root.
                        var ps = uow.Repository.New<IPermissionSet>();

                        ps.ViewEntryContents = true;
                        ps.ViewEntryPassword = true;
                        ps.ViewEntryNames = true;
                        ps.ViewFolders = true;
                        ps.ViewEntryHistory = true;
                        ps.ViewSecurity = true;
                        ps.ViewOffline = true;
                        ps.AddEntries = true;
                        ps.AddFolders = true;
                        ps.DeleteEntries = true;
                        ps.DeleteFolders = true;
                        ps.ModifyEntries = true;
                        ps.ModifyProxySettings = true;
                        ps.ModifyFolderNames = true;
                        ps.ModifyNotificationSettings = true;
                        ps.ModifyCommentSettings = true;
                        ps.ModifyPasswordAutoChangeSettings = true;
                        ps.MoveEntries = true;
                        ps.MoveFolders = true;
                        ps.SetBlockInheritance = true;
                        ps.UseViaProxy = true;
                        ps.ViewRecordedSessions = true;
                        ps.GrantViewEntryContents = true;
                        ps.GrantViewEntryPassword = true;
                        ps.GrantViewEntryNames = true;
                        ps.GrantViewFolders = true;
                        ps.GrantViewEntryHistory = true;
                        ps.GrantAddEntries = true;
                        ps.GrantAddFolders = true;
                        ps.GrantDeleteEntries = true;
                        ps.GrantDeleteFolders = true;
                        ps.GrantModifyEntries = true;
                        ps.GrantModifyProxySettings = true;
                        ps.GrantModifyFolderNames = true;
                        ps.GrantMoveEntries = true;
                        ps.GrantMoveFolders = true;
                        ps.GrantUseViaProxy = true;
                        ps.GrantViewRecordedSessions = true;
                        ps.GrantPermissions = true;
                        ps.GrantViewOffline = true;
                        ps.GrantSetBlockInheritance = true;
                        ps.GrantModifyNotificationSettings = true;
                        ps.GrantModifyCommentSettings = true;
                        ps.GrantModifyPasswordAutoChangeSettings = true;
                        ps.GrantViewSecurity = true;
                        ps.Name = "Full + Grant + Block";

                        uow.Repository.CreateAndFlush(ps, DefaultPermSetAdminFullBlock);
                    }
                    
                    // Statement for no reason apart from verifying that we found what we thought:
                    var queryta = uow.Repository.Linq<IPermissionSet>().Where(ps => true);
                }
                else if (isRegistered && !isEnterprise)
                {
                    // This branch runs when sets already exist and the install is registered but
                    // not enterprise. It re-applies GrantViewSecurity on every startup and saves
                    // and flushes each admin set separately. Both sets are looked up by their
                    // fixed ids.
                    var fullBlockPermSet = uow.Repository.Single<IPermissionSet>((object)DefaultPermSetAdminFullBlock);
                    fullBlockPermSet.GrantViewSecurity = true;
                    uow.Repository.SaveAndFlush(fullBlockPermSet);

                    var fullPermSet = uow.Repository.Single<IPermissionSet>((object)DefaultPermSetAdminFull);
                    fullPermSet.GrantViewSecurity = true;
                    uow.Repository.SaveAndFlush(fullPermSet);
                }
            }
        }

        /// <summary>
        /// Setup the root folder if no folder exists.
        /// </summary>
        private static void SetupRootFolder()
        {
            // The root is created only when there are no credential groups at all, so a database
            // that already has any folder keeps its own tree untouched.
            using (var uow = new DataScope())
            {
                if (uow.Repository.Count<ICredentialGroup>() == 0)
                {
                    var root = uow.Repository.New<ICredentialGroup>();
                    root.Name = DefaultRootFolderName;
                    root.Created = DateTimeOffset.Now;
                    root.Modified = DateTimeOffset.Now;

                    uow.Repository.SaveAndFlush(root);

                    // SingleOrDefault yields null when no role is named "Administration". In that
                    // case the access row is built with no role.
                    var administratorsRole = uow.Repository.Linq<IRole>().SingleOrDefault(r => r.Name == "Administration");
                    // Single throws when this set is missing. That is why Initialize runs
                    // SetupDefaultPermissionSets before this step.
                    var fullPerms = uow.Repository.Linq<IPermissionSet>().Single(p => p.Id == DefaultPermSetAdminFullBlock);
                    var accRow = uow.Repository.New<IAccessRow>();
                    accRow.Role = administratorsRole;
                    accRow.CredentialObject = root;
                    accRow.PermissionSet = fullPerms;

                    uow.Repository.SaveAndFlush(root);
                    // The access row is saved after the root, so the row refers to a folder that
                    // has already been persisted.
                    uow.Repository.SaveAndFlush(accRow);
                }
            }
        }

        /// <summary>
        /// Setup default placeholder username and password if the root credential group does not already have them.
        /// </summary>
        private static void SetupDefaultPlaceholders()
        {
            using (var uow = new DataScope())
            {
                // Single requires exactly one folder without a parent and throws otherwise.
                // SetupRootFolder runs first in Initialize so that an empty database has one.
                var root = uow.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null);

                // If either value is blank, both are replaced with the defaults. For example, a
                // custom username paired with a whitespace password ends up with both values
                // reset.
                if (string.IsNullOrWhiteSpace(root.ProxyPlaceholderUsername) ||
                    string.IsNullOrWhiteSpace(root.ProxyPlaceholderPassword))
                {
                    root.ProxyPlaceholderUsername = DefaultPlaceholderUsername;
                    root.ProxyPlaceholderPassword = DefaultPlaceholderPassword;

                    uow.Repository.UpdateAndFlush(root);
                }
            }
        }

        /// <summary>
        /// Setup default security questions.
        /// </summary>
        private static void SetupDefaultQuestions()
        {
            using (var uow = new DataScope())
            {
                // Seeding is all or nothing: a single existing question, even a custom one, skips
                // all eight defaults.
                if (uow.Repository.Count<IQuestion>() > 0)
                {
                    return;
                }

                // The first five questions are text questions. Each is created and flushed on its
                // own.
                var question = uow.Repository.New<IQuestion>();
                question.QuestionTitle = "First Kiss";
                question.QuestionText = "Who was the first person you kissed?";
                question.QuestionType = QuestionTypeEnum.Text;

                uow.Repository.CreateAndFlush(question);

                question = uow.Repository.New<IQuestion>();
                question.QuestionTitle = "Pet Name";
                question.QuestionText = "What is the name of your first pet?";
                question.QuestionType = QuestionTypeEnum.Text;

                uow.Repository.CreateAndFlush(question);

                question = uow.Repository.New<IQuestion>();
                question.QuestionTitle = "Mother's Maiden Name";
                question.QuestionText = "What was your mother's maiden name?";
                question.QuestionType = QuestionTypeEnum.Text;

                uow.Repository.CreateAndFlush(question);

                question = uow.Repository.New<IQuestion>();
                question.QuestionTitle = "Favourite Child";
                question.QuestionText = "Which of your children is secretly your favourite?";
                question.QuestionType = QuestionTypeEnum.Text;

                uow.Repository.CreateAndFlush(question);

                question = uow.Repository.New<IQuestion>();
                question.QuestionTitle = "Favourite Ice Cream";
                question.QuestionText = "What flavour of ice cream is your favourite?";
                question.QuestionType = QuestionTypeEnum.Text;

                uow.Repository.CreateAndFlush(question);

                question = uow.Repository.New<IQuestion>();
                question.QuestionTitle = "Favourite Robot";
                question.QuestionText = "Choose the robot you like best.";

                // Each image question gets one IAnswerMedia per image, added in the order the
                // image collection yields them. Its type is set to Image only after the answers
                // are attached.
                var robotImages = DefaultImageData.RobotImages;

                foreach (var robotImage in robotImages)
                {
                    var answerMedia = uow.Repository.New<IAnswerMedia>();
                    answerMedia.MediaContent = robotImage;

                    question.AnswerMedias.Add(answerMedia);
                }

                question.QuestionType = QuestionTypeEnum.Image;

                uow.Repository.CreateAndFlush(question);

                question = uow.Repository.New<IQuestion>();
                question.QuestionTitle = "Best Padlock";
                question.QuestionText = "Choose the padlock that looks the most secure.";

                var padlockImages = DefaultImageData.PadlockImages;

                foreach (var padlockImage in padlockImages)
                {
                    var answerMedia = uow.Repository.New<IAnswerMedia>();
                    answerMedia.MediaContent = padlockImage;

                    question.AnswerMedias.Add(answerMedia);
                }

                question.QuestionType = QuestionTypeEnum.Image;

                uow.Repository.CreateAndFlush(question);

                question = uow.Repository.New<IQuestion>();
                question.QuestionTitle = "Most Trustworthy Doctor";
                question.QuestionText = "Choose the doctor who seems most trustworthy.";

                var doctorImages = DefaultImageData.DoctorImages;

                foreach (var doctorImage in doctorImages)
                {
                    var answerMedia = uow.Repository.New<IAnswerMedia>();
                    answerMedia.MediaContent = doctorImage;

                    question.AnswerMedias.Add(answerMedia);
                }

                question.QuestionType = QuestionTypeEnum.Image;


                uow.Repository.CreateAndFlush(question);
            }
        }

        /// <summary>
        /// Setup the audit subsystem.
        /// </summary>
        private static void SetupAuditEventTypes()
        {
            // The available event types are passed first and the immutable ones second. Each list
            // goes through its own UpdateEventTypes call.
            AssignedAuditEventTypeBase.UpdateEventTypes(AuditEventTypeCatalog.AvailableEventTypes);
            AssignedAuditEventTypeBase.UpdateEventTypes(AuditEventTypeCatalog.ImmutableEventTypes);
        }

        /// <summary>
        /// Setup the required processors, or those that we are combining with naked quartz jobs.
        /// </summary>
        private static void SetupProcessors()
        {
            // Both processors use the Quartz-style cron "0 0/5 * 1/1 * ? *", which fires at second
            // 0 of every fifth minute, every day. The fixed ids let later runs find and overwrite
            // these triggers instead of adding duplicates.
            SetupScheduledProcess<BelriZo.Business.TimedAccessClass>(
                "C9BCB4C6-7962-4336-AE65-14E43F548A29", 
                "TimedAccess",
                "0 0/5 * 1/1 * ? * ");

            SetupScheduledProcess<PasswordExpiryProcessor>(
                "E5BB9032-B648-40A6-ABFF-984E2508E917", 
                "ExpiryPassword",
                "0 0/5 * 1/1 * ? * ");
        }

        /// <summary>
        /// Setup triggers.
        /// </summary>
        private static void SetupTriggers()
        {
            // Each email trigger pairs a trigger type with a template layout and a template data
            // type. The trigger name comes from nameof, so renaming the class also renames the
            // stored trigger.
            SetupEmailProcess<EmailProcessTrigger>(
                "E098A3BB-4467-48DD-A466-21E72D9F204D",
                nameof(EmailProcessTrigger),
                TemplateParameters<EmailTemplateLayout, Templates.NotificationMessageTemplateData>());

            SetupEmailProcess<PasswordExpiryEmailTrigger>(
                "320C50EB-F136-4F46-B3EF-B6C03E62D3CC",
                nameof(PasswordExpiryEmailTrigger),
                TemplateParameters<EmailTemplateLayout, Templates.PasswordExpiryTemplateData>());

            SetupEmailProcess<SelfServePasswordReset.Emails.ResetEmailProcessTrigger>(
                "B2092864-276F-4EE9-9BEB-1E1C4CD2AB58",
                nameof(SelfServePasswordReset.Emails.ResetEmailProcessTrigger),
                TemplateParameters<EmailTemplateLayout, Templates.PasswordResetTemplateData>());

            SetupEmailProcess<SelfServePasswordReset.Emails.EnrollmentEmailProcessTrigger>(
                "C62A7277-EB2F-407D-A8E1-1CF4D4978287",
                nameof(SelfServePasswordReset.Emails.EnrollmentEmailProcessTrigger),
                TemplateParameters<EmailTemplateLayout, Templates.EnrollmentReminderTemplateData>());
        }

        /// <summary>
        /// Create template parameters for use by the processor. Template processor parameters must contain a TemplateLayoutType and a TemplateDataType.
        /// </summary>
        /// <typeparam name="T1">
        /// The type to use as the template layout.
        /// </typeparam>
        /// <typeparam name="T2">
        /// The type of the data to populate the template with.
        /// </typeparam>
        /// <returns>
        /// The <see cref="TemplateProcessorParameters"/>.
        /// </returns>
        private static TemplateProcessorParameters TemplateParameters<T1, T2>()
        {
            // Only the two Type objects are captured: the layout first, then the data type.
            // Neither generic argument has a constraint.
            return new TemplateProcessorParameters(
                typeof(T1),
                typeof(T2));
        }

        /// <summary>
        /// Setup a trigger/processor pair.
        /// </summary>
        private static void SetupScheduledProcess<T>(string id, string name, string cron) where T : IProcessor
        {
            // The trigger is loaded by its fixed id or created new. Because name, enabled state
            // and cron are assigned unconditionally, any edit made to these triggers is reverted
            // on the next Initialize.
            using (var uow = new DataScope())
            {
                var staticId = new Guid(id);
                var scheduledTrigger = uow.Repository.SingleOrDefault<IScheduledTrigger>(staticId) ??
                                       uow.Repository.New<IScheduledTrigger>();

                scheduledTrigger.Name = name;
                scheduledTrigger.Enabled = true;
                scheduledTrigger.CronExpression = cron;

                // A fresh processor instance is made on every run. Clearing the collection before
                // adding it leaves the trigger with exactly one processor of type T.
                var processor = uow.Repository.New<IProcessorInstance>();
                processor.ActualProcessorType = typeof(T);
                
                scheduledTrigger.Processors.Clear();
                scheduledTrigger.Processors.Add(processor);
                
                // A new entity still has Guid.Empty as its id, which is how new triggers are told
                // apart from loaded ones. Only new triggers go through Create with the fixed id,
                // and the Flush below writes the scope's pending changes.
                if (scheduledTrigger.Id == Guid.Empty)
                {
                    uow.Repository.Create(scheduledTrigger, staticId);
                }

                uow.Repository.Flush();
            }
        }

        /// <summary>
        /// Setup a trigger/processor pair for email.
        /// </summary>
        private static void SetupEmailProcess<T>(string id, string name, TemplateProcessorParameters parameterObject) where T : Pleasant.Processing.Triggers.ITrigger
        {
            // This follows the same load-or-create and overwrite pattern as SetupScheduledProcess,
            // but with a manual trigger. T chooses only the trigger type, because the processor is
            // always SecureEmailTemplateProcesssor carrying the given template parameters.
            using (var uow = new DataScope())
            {
                var staticId = new Guid(id);
                var emailProcess = uow.Repository.SingleOrDefault<IManualTrigger>(staticId) ?? uow.Repository.New<IManualTrigger>();

                emailProcess.Name = name;
                emailProcess.Enabled = true;
                emailProcess.ActualTriggerType = typeof(T);

                var processor = uow.Repository.New<IProcessorInstance>();
                processor.ActualProcessorType = typeof(Templates.SecureEmailTemplateProcesssor);
                processor.ParameterObject = parameterObject;
                
                emailProcess.Processors.Clear();
                emailProcess.Processors.Add(processor);

                if (emailProcess.Id == Guid.Empty)
                {
                    uow.Repository.Create(emailProcess, staticId);
                }

                uow.Repository.Flush();
            }
        }

        /// <summary>
        /// Setup backup processors
        /// </summary>
        private static void SetupBackupProcessors()
        {
            using (var us = new DataScope())
            {
                // If the data folder provider is missing, an ArgumentNullException is thrown
                // before any trigger or processor is touched.
                IDataFolderProvider config = Service.Get<IDataFolderProvider>();
                if (config == null)
                {
                    throw new ArgumentNullException("dataFolderProvider");
                }

                DbBackupParameters parameterObject = null;

                var scheduledTrigger = us.Repository.SingleOrDefault<IScheduledTrigger>(DbBackupRestoreService.SchedTriggerId)
                                       ?? us.Repository.New<IScheduledTrigger>();

                // Defaults are applied only to a newly created trigger: disabled, at 23:00 every
                // Saturday. Unlike SetupScheduledProcess, an existing schedule and enabled flag
                // are kept as the user left them.
                if (scheduledTrigger.Id == Guid.Empty)
                {
                    scheduledTrigger.Name = "SchedBackupProcessTrigger";
                    scheduledTrigger.Enabled = false;
                    scheduledTrigger.CronExpression = "0 0 23 ? * SAT *";
                }

                // The backup processor is found by its fixed id among this trigger's processors.
                // LINQ SingleOrDefault throws if more than one matches.
                var processor = scheduledTrigger.Processors.SingleOrDefault(p => p.Id == DbBackupRestoreService.SchedProcessorId);

                if (processor == null)
                {
                    // With no processor, fresh DbBackupParameters are created, the processor is
                    // created under its fixed id, and the trigger's processor list is replaced
                    // with just this one.
                    parameterObject = new DbBackupParameters();

                    processor = us.Repository.New<IProcessorInstance>();
                    processor.ActualProcessorType = typeof(DbBackupProcessor);
                    processor.ParameterObject = parameterObject;

                    us.Repository.Create(processor, DbBackupRestoreService.SchedProcessorId);

                    scheduledTrigger.Processors.Clear();
                    scheduledTrigger.Processors.Add(processor);
                }
                else
                {
                    // Existing parameters are cast back to DbBackupParameters and repaired in
                    // place. Each fix saves the processor again.
                    parameterObject = (DbBackupParameters)processor.ParameterObject;
                    string folder = parameterObject.Folder;

                    // If for some reason the key is longer than 32 characters, truncate it
                    if (parameterObject.Key != null && parameterObject.Key.Length > 32)
                    {
                        parameterObject.Key = parameterObject.Key.Substring(0, 32);
                        processor.ParameterObject = parameterObject;
                        us.Repository.Save(processor);
                    }

                    // A relative folder is made absolute under the data folder. For example,
                    // "Backups" becomes Path.Combine(DataFolder, "Backups"), while an already
                    // rooted path is left unchanged.
                    if (!System.IO.Path.IsPathRooted(folder))
                    {
                        parameterObject.Folder = System.IO.Path.Combine(config.DataFolder, folder);
                        processor.ParameterObject = parameterObject;
                        us.Repository.Save(processor);
                    }
                }

                if (scheduledTrigger.Id == Guid.Empty)
                { 
                    us.Repository.Create(scheduledTrigger, DbBackupRestoreService.SchedTriggerId);
                }

                // The manual trigger gets defaults only when newly created: enabled, with
                // DbBackupProcesrTrigger as its trigger type.
                var manualTrigger = us.Repository.SingleOrDefault<IManualTrigger>(DbBackupRestoreService.ManualTriggerId)
                                    ?? us.Repository.New<IManualTrigger>();

                if (manualTrigger.Id == Guid.Empty)
                {
                    manualTrigger.Name = "ManualBackupProcessTrigger";
                    manualTrigger.Enabled = true;
                    manualTrigger.ActualTriggerType = typeof(DbBackupProcesrTrigger);
                }

                // The manual backup processor is located by its own fixed id within the manual
                // trigger.
                processor = manualTrigger.Processors.SingleOrDefault(p => p.Id == DbBackupRestoreService.ManualProcessorId);

                if (processor == null)
                {
                    processor = us.Repository.New<IProcessorInstance>();
                    processor.ActualProcessorType = typeof(DbBackupProcessor);
                    // The manual processor gets the same parameter object as the scheduled one, so
                    // both back up to the same folder with the same key.
                    processor.ParameterObject = parameterObject;

                    us.Repository.Create(processor, DbBackupRestoreService.ManualProcessorId);

                    manualTrigger.Processors.Clear();
                    manualTrigger.Processors.Add(processor);
                }
                else
                {
                    // An existing manual processor has its parameters replaced with the scheduled
                    // processor's, so the folder and key fixes above reach it as well.
                    processor.ParameterObject = parameterObject;
                    us.Repository.Save(processor);
                }

                if (manualTrigger.Id == Guid.Empty)
                {
                    us.Repository.Create(manualTrigger, DbBackupRestoreService.ManualTriggerId);
                }

                // New processors and triggers were registered with Create above, and this single
                // flush writes them together with the saved changes.
                us.Repository.Flush();
            }
        }

        /// <summary>
        /// Setup the default config rule
        /// </summary>
        private static void SetUpDefaultConfigRule()
        {
            using (var uow = new DataScope())
            {
                // The global rule is the one with neither a role nor a user. FirstOrDefault means
                // any additional global rules are ignored.
                var rule = uow.Repository.Linq<IConfigRule>().FirstOrDefault(r => r.Role == null && r.User == null);

                if (rule == null)
                {
                    rule = uow.Repository.New<IConfigRule>();
                    // A missing global rule is created with DaysTillOfflineExpiry set to 0.
                    rule.DaysTillOfflineExpiry = 0;
                    uow.Repository.CreateAndFlush(rule);
                }            
            }
        }

        /// <summary>
        /// Populate the database with sample users and credential groups.
        /// </summary>
        private static void PopulateSampleData()
        {
            // Build some users:
            NewFakeUser("Brian", "Bennett", "password", null);
            // The sample users all use the password "password" and get no role. NewFakeUser skips
            // any name that already exists, ignoring case.
            NewFakeUser("Donald", "Drysdale", "password", null);
            NewFakeUser("Sally", "Smith", "password", null);
            NewFakeUser("Jamie", "Johnson", "password", null);
            NewFakeUser("Victor", "Vandebrant", "password", null);

            // Build some credential groups:
            NewFakeCredGroup("Office Security Systems", null);
            // A null parent makes NewFakeCredGroup place the group under the single root folder.
            // The returned Partners group is kept so that Accounting nests under it.
            ICredentialGroup partnersGroup = NewFakeCredGroup("Partners", null);

            // Nested credential group:
            NewFakeCredGroup("Accounting", partnersGroup);
        }

        /// <summary>
        /// Simple helper to create a fake cred in the DB if needed:
        /// </summary>
        private static ICredential NewFakeCred(string Name, ICredentialGroup parent, string userName = null, string password = null)
        {
            // Load or create fake cred
            ICredential cred = null;

            // The credential is matched by name alone. An existing one is returned as is, and the
            // username, password and parent arguments are then ignored.
            using (var uow = new DataScope())
            {
                if (uow.Repository.Linq<ICredential>().Any(c => c.Name == Name))
                {
                    cred = uow.Repository.Linq<ICredential>().First(c => c.Name == Name);
                }
                else
                {
                    cred = uow.Repository.New<ICredential>();
                    cred.Name = Name;
                    // When no username or password is given, both are derived from the name. For
                    // example, "cred_2_3_1" gets "Username_cred_2_3_1" and "Password_cred_2_3_1".
                    cred.Username = userName ?? "Username_" + Name;
                    cred.PlainTextPassword = password ?? "Password_" + Name;
                    // Unlike NewFakeCredGroup, a null parent is not replaced by the root here, so
                    // the credential's group stays null.
                    cred.CredentialGroup = parent;

                    uow.Repository.SaveAndFlush(cred);
                }
            }

            return cred;
        }

        /// <summary>
        /// Creates a fake credential group
        /// </summary>
        private static ICredentialGroup NewFakeCredGroup(string name, ICredentialGroup parent)
        {
            // Load or create fake cred group
            ICredentialGroup credGroup = null;

            using (var uow = new DataScope())
            {
                // The group is matched by name anywhere in the tree. An existing group is returned
                // even when its parent differs from the one requested.
                if (uow.Repository.Linq<ICredentialGroup>().Any(c => c.Name == name))
                {
                    credGroup = uow.Repository.Linq<ICredentialGroup>().First(c => c.Name == name);
                }
                else
                {
                    if (parent == null)
                    {
                        // A null parent means the single root folder. Single throws if there is
                        // not exactly one group without a parent.
                        parent = uow.Repository.Linq<ICredentialGroup>().Single(cg => cg.Parent == null);
                    }

                    credGroup = uow.Repository.New<ICredentialGroup>();
                    credGroup.Name = name;
                    credGroup.Parent = parent;

                    uow.Repository.SaveAndFlush(credGroup);
                }
            }

            return credGroup;
        }

        /// <summary>
        /// Creates a fake user, optionally in the given role.
        /// </summary>
        private static IUser NewFakeUser(string Name, string LastName = "K. Johnson", string Password = "c", IRole role = null)
        {
            // Load or create fake user
            IUser fakeUser = null;

            using (var uow = new DataScope())
            {
                // The username match ignores case, so "USER_3" and "user_3" count as the same user
                // and no duplicate is made.
                if (uow.Repository.Linq<IUser>().Any(u => u.UserName.ToLowerInvariant() == Name.ToLowerInvariant()))
                {
                    fakeUser = uow.Repository.Linq<IUser>().First(u => u.UserName.ToLowerInvariant() == Name.ToLowerInvariant());
                }
                else
                {
                    fakeUser = uow.Repository.New<IUser>();

                    // The display name joins the first and last names. For example, "user_7" with
                    // the default last name becomes "user_7 K. Johnson".
                    fakeUser.DisplayName = string.Format("{0} {1}", Name, LastName);
                    fakeUser.SetLocalPassword(Password);
                    fakeUser.UserName = Name;

                    // The role is added only when one is given. BloatDatabase passes the Users
                    // role, which may be null if no such role exists.
                    if (role != null)
                    {
                        fakeUser.DirectRoles.Add(role);
                    }

                    uow.Repository.SaveAndFlush(fakeUser);
                }
            }

            return fakeUser;
        }

        /// <summary>
        /// Simple helper to create an access row to link a user to a cred obj in the database:
        /// </summary>
        private static void LinkUserToCredObj(ICredentialHolder credHolder, ICredentialObject cred)
        {
            using (var uow = new DataScope())
            {
                // The new row is made before the duplicate check. If a matching row already
                // exists, the method returns without saving it.
                IAccessRow accessRow = uow.Repository.New<IAccessRow>();

                if (credHolder is IUser)
                {
                    // Make sure we don't have an AccessRow already to link this user to this cred object:
                    IUser user = credHolder as IUser;
                    // For a user, an existing row linking the same user to the same object ends
                    // the method, so repeated calls add no duplicate. LINQ SingleOrDefault throws
                    // if more than one such row exists.
                    var existingAccessRow =
                        uow.Repository.Linq<IAccessRow>()
                            .SingleOrDefault(r => r.User.Id == user.Id && r.CredentialObject.Id == cred.Id);
                    if (existingAccessRow != null)
                    {
                        return;
                    }

                    accessRow.User = user;
                }
                else if (credHolder is IRole)
                {
                    // Role holders get no duplicate check, so each call with a role adds another
                    // row.
                    accessRow.Role = credHolder as IRole;
                }

                accessRow.CredentialObject = cred;
                // Every link uses the Full permission set. SingleOrDefault yields null when that
                // set is missing.
                accessRow.PermissionSet = uow.Repository.Linq<IPermissionSet>().SingleOrDefault(ps => ps.Id == 
DefaultPermSetFull);

                uow.Repository.SaveAndFlush(accessRow);
            }
        }

        /// <summary>
        /// Add a ton of entries to the DB so that we can test what a deep, full db looks like and walk the tree.
        /// </summary>
        private static void BloatDatabase()
        {
            // The whole build runs inside a TransactionDataScope. Complete at the end is reached
            // only if every step before it succeeds.
            using (var uow = new TransactionDataScope())
            {
                // Create a bunch of users.
                // Find users role:
                IRole usersRole =
                    uow.Repository.Linq<IRole>().SingleOrDefault(m => m.Name == "Users");

                // Create 250 users
                for (int i = 0; i < 250; i++)
                {
                    string name = "user_" + i;
                    // The loop creates users user_0 through user_249, each with password "c" and
                    // the Users role.
                    NewFakeUser(name, "K. Johnson", "c", usersRole);
                }

                // Index of the next user to link a credential to
                int index = 0;

                // Create 13 top-level cred groups in a tree:
                for (int i = 0; i < 13; i++)
                {
                    // The parent is reset to the root on each pass, so every top-level folder
                    // starts directly under it.
                    ICredentialGroup parentGroup =
                        uow.Repository.Linq<ICredentialGroup>().
                        FirstOrDefault(cg => cg.Parent == null);

                    // Create a nested tree of folders 
                    for (int j = 0; j < 1; j++)
                    {
                        // The inner loop runs once per pass, which yields folders Folder_0_0
                        // through Folder_12_0, each directly under the root.
                        string credGroupName = "Folder_" + i + "_" + j;
                        parentGroup = NewFakeCredGroup(credGroupName, parentGroup);
                    }

                    // Create 3 credentials in each folder:
                    for (int k = 0; k < 3; k++)
                    {
                        // Each folder gets three credentials. For example, i = 2 and k = 1 gives
                        // "cred_2_3_1", which is the credential with index 7 and is linked to
                        // user_7.
                        string credName = "cred_" + i + "_3_" + k;

                        ICredential cred = NewFakeCred(credName, parentGroup);
                        IUser user = uow.Repository.Linq<IUser>().Single(u =>
                                                                         u.UserName.ToLower() == ("user_" + (index % 250)));
                        index ++;

                        LinkUserToCredObj(user, cred);
                    }
                }

                // create a tree of 8 deepnested folders
                var rootfolder = uow.Repository.Linq<ICredentialGroup>().Single(cg => cg.Parent == null);

                // Each new folder becomes the parent of the next, giving a chain eight levels
                // deep, with one DeepCred per level. These credentials are not linked to any user.
                for (int h = 0; h < 8; h++)
                {
                    string credGroupName = "DeeplyNested_" + h;
                    rootfolder = NewFakeCredGroup(credGroupName, rootfolder);

                    string credName = "DeepCred_" + h;
                    NewFakeCred(credName, rootfolder);
                }

                // Create a sub folder with 6 credentials in it, assigned to different users
                rootfolder = uow.Repository.Linq<ICredentialGroup>().Single(cg => cg.Parent == null);
                // The giant subfolder is created directly under the root, because the root is
                // looked up again after the deep chain.
                rootfolder = NewFakeCredGroup("giant_subfolder", rootfolder);

                for (int i = 0; i < 6; i++)
                {
                    string credName = "giant_" + i;

                    ICredential cred = NewFakeCred(credName, rootfolder);
                    // The six giant credentials continue the same index, so giant_0 through
                    // giant_5 are linked to user_39 through user_44.
                    IUser user = uow.Repository.Linq<IUser>().Single(u =>
                                                               u.UserName.ToLower() == ("user_" + (index % 250)));
                    index++;

                    LinkUserToCredObj(user, cred);
                }

                uow.Repository.Flush();

           
                uow.Complete();
            }
        }

        /// <summary>
        /// accessLevelsEnabled decides both whether Read-only is seeded and whether extra
        /// permission sets are deleted. emailTemplatesEnabled and isRegistered gate template
        /// deletion. isResetEdition is passed only to GlobalSettings.Initialize.
        /// </summary>
        public static void Initialize(bool accessLevelsEnabled, bool emailTemplatesEnabled, bool isRegistered, bool isResetEdition = false)
        {
            // The admin setup receives every permission from all registered IPermissionList
            // services, flattened into one sequence.
            IdentityModel.InitializeAdminUserAndRole(
                Service
                    .GetAll<IPermissionList>()
                    .SelectMany(x => x)
                    );

            // These two steps run before the ambient context is installed, so they run without the
            // initializer's context.
            SetupDefaultUserRole();
            SetupDefaultUserOptions();

            // The context uses fixed placeholder values with an empty id and the Internal session
            // type, so writes made during setup are attributed to the initializer.
            var fakeAmbientDataContext = new BelriZoDataContext(
                Guid.Empty,
                "Database Initializer",
                "0.0.0.0",
                "INIT_SESSION",
                AuditSessionType.Internal);

            // Register a fake context for our own use temporarily.
            var ambientProvider = Service.Get<AmbientBelriZoDataContextProvider>();
            // The finally block clears the context even when a step throws. Steps after a failing
            // one do not run.
            try
            {
                ambientProvider.SetContext(fakeAmbientDataContext);

                GlobalSettings.Initialize(isResetEdition);

                // The order matters. Permission sets must exist before the root folder, which
                // needs Full + Grant + Block. The root must exist before the placeholder step,
                // which needs exactly one root. The restrict steps run after the sets have been
                // seeded.
                SetupDefaultPermissionSets(accessLevelsEnabled, isRegistered);
                SetupRootFolder();
                SetupDefaultPlaceholders();
                SetupAuditEventTypes();
                SetupTriggers();
                SetupBackupProcessors();
                SetupProcessors();
                SetupDefaultNotificationTriggers();
                SetupDefaultStmpConfig();
                RestrictAccessLevels(accessLevelsEnabled, isRegistered);
                RestrictEmailTemplates(emailTemplatesEnabled, isRegistered);
                SetupDefaultSysLogConfig();
                SetupDefaultQuestions();
                SetUpDefaultConfigRule();
            }
            finally
            {
                ambientProvider.SetContext(null);
            }
        }

        /// <summary>
        /// Setup the default user role:
        /// </summary>
        private static void SetupDefaultUserRole()
        {
            using (var uow = new DataScope())
            {
                // The check is by id only, so a role named "Users" under a different id does not
                // stop this role from being created.
                if (!uow.Repository.Linq<IRole>().Any(r => r.Id == UsersRole))
                {
                    // The new role is named "Users" and starts with the single permission added
                    // below.
                    var users = uow.Repository.New<IRole>();
                    users.Name = "Users";
                    users.AddPermission(new KeePassDownloadPermission());

                    uow.Repository.CreateAndFlush(users, UsersRole);
                }
            }
        }

        /// <summary>
        /// Ensures that a default reset policy exists
        /// </summary>
        private static void InitializeDefaultResetPolicy()
        {
            using (var ds = new DataScope())
            {
                // If a reset policy is already set, nothing changes. Otherwise DefaultPolicy is
                // assigned to it, and if DefaultPolicy is null the reset policy stays null and
                // this step repeats on the next run.
                var options = UserOptions.GetInstance();
                if (options.DefaultResetPolicy != null)
                {
                    // Already exists
                    return;
                }

                options.DefaultResetPolicy = options.DefaultPolicy;
                ds.Repository.SaveAndFlush(options);
            }
        }

        /// <summary>
        /// Setup the default user options
        /// </summary>
        private static void SetupDefaultUserOptions()
        {
            // The options are built in memory with one role named "Users" in InitialRoles and
            // handed to IdentityModel.InitializeDefaultOptions. The reset policy is checked after
            // that.
            var options = EntityFactory.Create<IUserOptions>();

            var newUserRole = EntityFactory.Create<IRole>();
            newUserRole.Name = "Users";

            options.InitialRoles.Add(newUserRole);

            IdentityModel.InitializeDefaultOptions(options);

            InitializeDefaultResetPolicy();
        }

        /// <summary>
        /// Restrict access levels. Must be be called after the default permission sets are correctly established.
        /// </summary>
        /// <param name="accessLevelsEnabled"></param>
        /// <param name="isRegistered"></param>
        internal static void RestrictAccessLevels(bool accessLevelsEnabled, bool isRegistered)
        {
            using (var uow = new DataScope())
            {
                // Only a registered install with access levels disabled goes on. For example,
                // unregistered, or registered with access levels enabled, returns here.
                if (!isRegistered || accessLevelsEnabled)
                {
                    // Not registered version or access levels are enabled
                    // Stop restricting here.
                    return;
                }

                var permissionSetCount = uow.Repository.Linq<IPermissionSet>().Count();
                // When exactly two permission sets exist, the method returns without deleting
                // anything.
                if (permissionSetCount == 2)
                {
                    return;
                }

                // Delete the other permission sets:
                var permSets = uow.Repository.Linq<IPermissionSet>()
                    .Where(
                        ps => ps.Id != DefaultPermSetFull &&
                              ps.Id != DefaultPermSetAdminFull &&
                              ps.Id != DefaultPermSetAdminFullBlock)
                    .ToList();

                // Every set other than Full, Full + Grant and Full + Grant + Block is deleted. For
                // example, with those three plus Read-only present, the count is 4, and Read-only
                // is removed together with its access rows.
                foreach (var ps in permSets)
                {
                    // Remove the access rows that use this permission set before deleting it.
                    var accessRows = ps.AccessRows.ToList();
                    // Access rows are deleted before their set, so no row is left pointing at a
                    // deleted permission set.
                    foreach (var accessRow in accessRows)
                    {
                        uow.Repository.DeleteAndFlush(accessRow);
                    }

                    uow.Repository.DeleteAndFlush(ps);
                }
            }
        }

        /// <summary>
        /// Applies the non-enterprise restrictions again when the registration changes while the server runs (an
        /// install that loses its enterprise registration keeps only the default access levels).
        /// </summary>
        internal static void RestrictNonEnterpriseInstall(bool isEnterprise, bool isRegistered)
        {
            // isEnterprise is forwarded as accessLevelsEnabled. When this runs during operation, a
            // registered install that is not enterprise loses every set except the three admin and
            // Full sets.
            RestrictAccessLevels(isEnterprise, isRegistered);
        }

        internal static void RestrictEmailTemplates(bool emailTemplatesEnabled, bool isRegistered)
        {
            // Templates are deleted only when the install is registered and email templates are
            // disabled. An unregistered install keeps its templates.
            if (!isRegistered || emailTemplatesEnabled)
            {
                // Not registered version or email templates are enabled.
                // Stop restricting here.
                return;
            }

            //If custom email templates are disabled, delete any that exist.
            using (var uow = new DataScope())
            {
                // Every stored template is listed and then deleted, with a flush after each
                // deletion.
                var templates = uow.Repository.List<ITemplate>();

                foreach (var temp in templates)
                {
                    uow.Repository.DeleteAndFlush(temp);
                }

            }


        }

        /// <summary>
        /// Set Hide tabs settings in GUI database
        /// </summary>
        /// <param name="isResetEdition">Boolean value to determine if tabs should be hidden</param>
        internal static void SetHideTabSettings(bool isResetEdition)
        {
            // This does nothing unless the install is the reset edition.
            if (!isResetEdition)
            {
                return;
            }

            // The reset settings are cleared first, so GlobalSettings.Initialize rebuilds them
            // from scratch instead of keeping earlier values.
            GlobalSettings.ClearResetSettings();
            GlobalSettings.Initialize(isResetEdition);
        }

        #endregion
    }
}
