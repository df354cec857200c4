using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using DependencyService = Pleasant.DependencyInjection.Service;

namespace Pleasant.Wpf.Components
{
    public partial class AboutBox
    {
        public AboutBox(string applicationName, string applicationWebsite) : this(applicationName, applicationWebsite, false)
        {
        }

        public AboutBox(string applicationName, string applicationWebsite, bool hideProductLink)
        {
            // Must run first, because the named controls used below are created by it.
            InitializeComponent();            

            EnvironmentInfo.IVersionInfoProvider versionInfoProvider = DependencyService.Get<EnvironmentInfo.IVersionInfoProvider>();

            // app name
            vProductNameTextBox.Text = applicationName;

            // version
            vVersionTextBox.Text = "Version " + versionInfoProvider.Version;

            // copyright
            vBottomTextBox.Document = new FlowDocument();
            Paragraph copyrightParagraph = new Paragraph();
            // If BuildDate is null, the ?. yields null, which string concatenation treats as
            // empty, so no year appears.
            copyrightParagraph.Inlines.Add("Copyright © " + versionInfoProvider.BuildDate?.Year + ", Example Software");
            vBottomTextBox.Document.Blocks.Add(copyrightParagraph);

            if (!hideProductLink)
            {
                // product website                
                Paragraph productSiteParagraph = new Paragraph(new Run("Product Website:"));
                productSiteParagraph.Inlines.Add(new LineBreak());
                // The Uri constructor throws on a null or malformed address, so applicationWebsite
                // must be a valid absolute URI whenever the link is shown.
                HyperlinkExternal link = new HyperlinkExternal() {NavigateUri = new Uri(applicationWebsite)};
                link.Inlines.Add("Click here to visit the product website.");
                productSiteParagraph.Inlines.Add(link);
                vBottomTextBox.Document.Blocks.Add(productSiteParagraph);
            }

            // company website
            Paragraph pleasantSiteParagraph = new Paragraph(new Run("Custom Software and Consulting:"));
            pleasantSiteParagraph.Inlines.Add(new LineBreak());
            HyperlinkExternal pleasantLink = new HyperlinkExternal() {NavigateUri = new Uri("http://www.examplesoftware.example")};
            pleasantLink.Inlines.Add("http://www.examplesoftware.example");
            pleasantSiteParagraph.Inlines.Add(pleasantLink);
            vBottomTextBox.Document.Blocks.Add(pleasantSiteParagraph);
        }

        #region General Events
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking the event handled stops it from routing further before the window closes.
            e.Handled = true;
            Close();
        }

        private void Window_MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            Close();
        }
        #endregion
    }
}
