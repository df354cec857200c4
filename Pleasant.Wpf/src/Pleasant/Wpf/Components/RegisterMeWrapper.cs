/*
 * A content control whose template may hold a Hyperlink named PART_Link. When the template is
 * applied, the link's navigation is sent to Process.Start with the link's URI text, and is marked
 * handled. IsRegistered and RegisterUrl are dependency properties for the template to bind to;
 * this class only stores them.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Pleasant.Wpf.Components
{
    public class RegisterMeWrapper : ContentControl
    {
        public static readonly DependencyProperty IsRegisteredProperty;
        public static readonly DependencyProperty RegisterUrlProperty;

        static RegisterMeWrapper()
        {
            // IsRegistered starts as false, and RegisterUrl has no default, so it is null until
            // set.
            IsRegisteredProperty = DependencyProperty.Register("IsRegistered", typeof(Boolean), typeof(RegisterMeWrapper), new PropertyMetadata(false));
            RegisterUrlProperty =
                DependencyProperty.Register("RegisterUrl", typeof(Uri), typeof(RegisterMeWrapper));
            // Makes WPF look up the default style keyed by this type, which supplies the template
            // and PART_Link.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RegisterMeWrapper), new FrameworkPropertyMetadata(typeof(RegisterMeWrapper)));
        }

        public bool IsRegistered
        {
            get { return (bool)GetValue(IsRegisteredProperty); }
            set { SetValue(IsRegisteredProperty, value); }
        }

        public Uri RegisterUrl
        {
            get { return (Uri)GetValue(RegisterUrlProperty); }
            set { SetValue(RegisterUrlProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template has no PART_Link, or the part is not a Hyperlink, no handler is
            // attached and the link does nothing here.
            var registerLink = GetTemplateChild("PART_Link") as Hyperlink;
            if (registerLink != null)
                registerLink.RequestNavigate += RegisterLink_RequestNavigate;
        }

        private static void RegisterLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // OriginalString passes the URI text exactly as it was written, not a normalised form.
            var psi =
                new ProcessStartInfo(e.Uri.OriginalString);
            Process.Start(psi);
            // Marking the event handled stops WPF from also trying to navigate a hosting frame.
            e.Handled = true;
        }
    }
}
