/*
 * Hyperlink that opens its NavigateUri by starting it as an external process instead of navigating
 * in-app; every constructor attaches the handler.
 */
using System;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Pleasant.Wpf.Components
{
    public class HyperlinkExternal : Hyperlink
    {
        public HyperlinkExternal()
        {
            RequestNavigate += new RequestNavigateEventHandler(ExternalHyperlink_RequestNavigate);
        }

        public HyperlinkExternal(TextPointer start, TextPointer end) : base(start, end)
        {
            RequestNavigate += new RequestNavigateEventHandler(ExternalHyperlink_RequestNavigate);
        }

        public HyperlinkExternal(TextRange textRange) : this(textRange.Start, textRange.End)
        {
        }

        void ExternalHyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if(NavigateUri != null)
            {
                if(!NavigateUri.IsAbsoluteUri)
                {
                    // Thrown inside the navigation event, so a relative URI fails only when the
                    // link is clicked.
                    throw new InvalidOperationException("HyperlinkExternal: An absolute Uri is required.");
                }
                try
                {
                    // Launch failures are swallowed, and the event is still marked handled; a null
                    // NavigateUri leaves the event unhandled.
                    Process.Start(NavigateUri.ToString());
                }
                catch
                {
                }
                e.Handled = true;
            }
        }
    }
}
