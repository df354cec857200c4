/*
 * Sends notification emails by letting the base class's Send run only when an activation feature
 * is on, and by handing message batches to a processing engine. Send catches and logs any
 * exception from the base send, so callers never see a delivery failure. Each SendMessages
 * overload queues work that, when it runs, fires an email trigger for a non-empty batch. The
 * engine is taken from its Lazy only at that point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pleasant.Logging;
using Pleasant.Processing;
using Pleasant.Templating;
using BelriZo.Business.Data;
using BelriZo.Business.Templates;
using Pleasant.Collections;
using Pleasant.Extensions;

namespace BelriZo.Business.Notifications
{
  public class BelriZoNotificationService : BelriZoNotificationServiceBase
  {
    private static readonly ILog Log = LogManager.GetLogger("NotificationLogger");

    protected readonly Lazy<IProcessingEngine> _engine;

    public BelriZoNotificationService(Lazy<IProcessingEngine> engine)
    {
      // The null check fails at construction, rather than later inside queued work where the
      // engine is first used.
      if (engine == null) throw new ArgumentNullException("engine");
      _engine = engine;
    }

    public static readonly TemplateProcessorParameters DefaultTemplateProcessorParameter = new TemplateProcessorParameters
    {
      TemplateLayoutType = typeof(EmailTemplateLayout).SimpleAssemblyQualifiedName(),
      TemplateDataType = typeof(NotificationMessageTemplateData).SimpleAssemblyQualifiedName()
    };

    public override void Send(BelriZoDataContext dataContext, IBelriZoNotificationArgs args, string usageComment = null)
    {
      // When the EmailNotifications feature is absent, Send returns without sending or logging
      // anything.
      if(PasswordServerActivation.HasFeature(PasswordServerActivation.EmailNotifications))
      {
        try
        {
          base.Send(dataContext, args, usageComment);
        }
        catch (Exception ex)
        {
          // The exception is logged and not rethrown, so Send completes normally even when the
          // base send fails.
          Log.Error("Error sending notification", ex);
        }
      }
     
    }

    [SuppressMessage("Microsoft.Usage", "CA2204:Literals should be spelled correctly", MessageId = "parameterNotificationMessageDatas")]
    public override void SendMessages(IEnumerable<NotificationMessageData> messages)
    {
      new BusinessWrapper().QueueBusinessWork(() =>
      {
        // An empty batch fires no trigger and logs nothing, and leaves the engine's Lazy
        // unresolved.
        if (messages.Any())
        {
          Log.InfoFormat("Notification triggered {0} message(s) being sent", messages.Count());
          _engine.Value.FireTrigger<EmailProcessTrigger>(new SimpleEnumerableDataSourceFactory<NotificationMessageData>(messages));
        }
      }, true);
    }

    public override void SendMessages(IEnumerable<PasswordExpiryMessageData> messages)
    {
      new BusinessWrapper().QueueBusinessWork(() =>
      {
        if (messages.Any())
        {
          Log.InfoFormat("Password Expiry Notification triggered {0} message(s) being sent", messages.Count());
          // This follows the same flow as the other overload, but uses the password-expiry trigger
          // and message type.
          _engine.Value.FireTrigger<PasswordExpiryEmailTrigger>(new SimpleEnumerableDataSourceFactory<PasswordExpiryMessageData>(messages));
        }
      }, true);
    }
  }
}
