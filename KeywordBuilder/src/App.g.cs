#pragma warning disable 1591

namespace KeywordBuilder {
    
    
    /// <summary>
    /// App
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class App : System.Windows.Application {
        private bool _contentLoaded;
        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            Pleasant.Autofac.PleasantAutofac.Initialize(new Pleasant.DependencyInjection.NullModuleLevel(), new Pleasant.DependencyInjection.DefaultModuleLevel(), new Pleasant.DependencyInjection.ApplicationModuleLevel());
            Pleasant.Wpf.PleasantWpfApplication.Initialize(this);
            Pleasant.Security.Wpf.RegistrationHandler.Initialize(new Pleasant.Registration.TrialTimed("KeywordBuilderTrial", "TimeFile.txt", new System.TimeSpan(5, 0, 0, 0)), new Pleasant.Registration.Registration("KeywordBuilder", "KeyFile.txt", "<RSAKeyValue><Modulus>oW2EhA10bjpmIcTvENfrnpHTfpNAFDgvOQJljAe+RpD50dnehg3y8soa592UhcMG0yLzbqghEe0wNad1qUd+HSLUoVFqSAljDNFzlcbL+lB1qX3R6BNBRY/xG1kvCx/5mIe5Oo00rkuKIrt4XNuENtcWzTu/G04o5LBKhItr/A7yM0cMAZbitfoJ7KKdDwo89wnZ3C5yo14ithNYci6NpGHSVLnV3H3fZuQam7zYqxIKD8Nn67teQehqnczBtDcC8f5OkgW5bbKbhKXvtadRdeCkgezUGjUg+43ANZbXrC78gDwYbTIr/459lMP02/GiI/2IJ0mpHPXCoTDaQO4mOw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"), false, "Pleasant KeywordBuilder", global::KeywordBuilder.Properties.AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Main));
            Pleasant.Security.Wpf.RegistrationHandler.Instance.StatusChanged += new System.EventHandler(RegistrationHandler_StatusChanged);
            ZendaVia.Client.Wpf.ZendaViaManager.Instance.Start(Pleasant.Security.Wpf.RegistrationHandler.Instance.RegistrationInfo, Pleasant.Security.Wpf.RegistrationHandler.Instance.RegistrationKeyHash);

            var engine = new MelveTec.DatabaseEngine(c => c.ConnectTo(MelveTec.DatabaseSQLite.DatabaseTypeName, MelveTec.DatabaseSQLite.BuildConnectionString(MelveTec.DatabaseSQLite.MakePath("KeywordBuilder"))).WithStructure(new Data.KeywordBuilderDatabaseStructure())
                .WithModel(new SelviTia.Support.ModelInformation(Data.KeywordBuilderModelHelper.GetTypes(), new System.Type[0], Data.KeywordBuilderModelHelper.GetConcreteTypeMap(), new SelviTia.Support.RelationInfo[0])));
            engine.Initialize();

            base.OnStartup(e);
            if (Pleasant.Security.Wpf.RegistrationHandler.Instance.IsTrialOrRegistered)
            {
                if (Pleasant.Security.Wpf.RegistrationHandler.Instance.IsTrial)
                {
                    Pleasant.Wpf.Components.InfoDialog.DisplayMessage("In trial mode you will only be able to use the first 20 phrases created.  This number also applies to Specific Inclusions.");
                }
                MainWindow = new MainWindow();
                MainWindow.Show();
            }
            else
            {
                Shutdown();
            }
        }
        void RegistrationHandler_StatusChanged(object sender, System.EventArgs e)
        {
            if (!Pleasant.Security.Wpf.RegistrationHandler.Instance.IsTrialOrRegistered)
            {
                MainWindow.Close();
            }
            ZendaVia.Client.Wpf.ZendaViaManager.Instance.UserInfo.RegistrationInfo = Pleasant.Security.Wpf.RegistrationHandler.Instance.RegistrationInfo;
            ZendaVia.Client.Wpf.ZendaViaManager.Instance.UserInfo.RegistrationKeyHash = Pleasant.Security.Wpf.RegistrationHandler.Instance.RegistrationKeyHash;
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/KeywordBuilder;component/app.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\App.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.STAThreadAttribute()]
        public static void Main() {
            System.Windows.SplashScreen splashScreen = new System.Windows.SplashScreen("graphics/splash_logo.png");
            splashScreen.Show(true);

            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}

#pragma warning restore 1591
