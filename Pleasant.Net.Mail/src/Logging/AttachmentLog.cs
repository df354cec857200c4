/*
 * Lazily loaded ActiveRecord entity whose members come from AttachmentLogBase.
 */
using System;
using Castle.ActiveRecord;

namespace Pleasant.Net.Mail.Logging
{
    [ActiveRecord(Lazy = true)]
    public class AttachmentLog : AttachmentLogBase
    {
    }
}
