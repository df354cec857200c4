/*
 * Carries a message and an optional caption as event data, both set only by the constructors.
 */
using System;

namespace MelveTec
{
    public class NewMessageEventArgs : EventArgs
    {
        public NewMessageEventArgs(string message, string caption)
        {
            Message = message;
            Caption = caption;
        }

        /// <summary>
        /// Passes null as the caption, so handlers must allow for a missing Caption.
        /// </summary>
        public NewMessageEventArgs(string message) : this(message, null)
        {

        }

        public string Message { get; private set; }

        public string Caption { get; private set; }
    }
}
