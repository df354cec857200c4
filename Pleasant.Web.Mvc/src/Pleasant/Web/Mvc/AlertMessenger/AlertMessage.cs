namespace Pleasant.Web.Mvc.AlertMessenger
{
    /// <summary>
    /// One alert for the page: its text, an optional title, its kind, and how the page shows it
    /// (dismissed by itself, kept, written as HTML).
    /// </summary>
    public class AlertMessage
    {
        public AlertMessage(string message, string title = null, AlertMessageType type = AlertMessageType.Error,
            bool autoDismiss = false, bool preserve = false, bool enableHtml = false)
        {
            Message = message;
            Title = title;
            Type = type;
            AutoDismiss = autoDismiss;
            Preserve = preserve;
            EnableHtml = enableHtml;
        }

        public string Message { get; private set; }

        public string Title { get; private set; }

        public AlertMessageType Type { get; private set; }

        public bool AutoDismiss { get; private set; }

        public bool Preserve { get; private set; }

        public bool EnableHtml { get; private set; }
    }
}
