/*
 * Describes the mail logging persistence model for MelveTec's ModelInformation. GetModelInfo
 * bundles four static lists into one object: the two entity classes, an empty audit table list,
 * the interface-to-class map and the single relation tying AttachmentLog to MailMessageLog. Each
 * call builds fresh arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework.Config;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.Tool.hbm2ddl;
using SelviTia.Support;
using MelveTec;


namespace Pleasant.Net.Mail.Logging
{
  public class MailLoggingModelHelper
  {
    #region Types
    public static Type[] GetTypes()
    {
      var types = new[]
                    {
                      typeof (AttachmentLog),
                      typeof (MailMessageLog)
                    };
      return types;
    }
    #endregion

    #region Concrete Types
    /// <summary>
    /// Pairs each record interface with its concrete class; keep it in step with GetTypes when
    /// adding entities.
    /// </summary>
    public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
    {
      var types = new[]
                    {
                      new KeyValuePair<Type, Type>(typeof (IAttachmentLog), typeof (AttachmentLog)),
                      new KeyValuePair<Type, Type>(typeof (IMailMessageLog), typeof (MailMessageLog))
                    };
      return types;
    }
    #endregion

    #region Audit Tables
    /// <summary>
    /// Private and empty, reaching callers only through GetModelInfo.
    /// </summary>
    private static Type[] GetAuditTables()
    {
      var types = new Type[]
                    {
                    };
      return types;
    }
    #endregion

    #region Audit Relations
    /// <summary>
    /// AttachmentLog is listed as the independent child; the two strings equal the property names
    /// IAttachmentLog.Message and IMailMessageLog.AttachmentLogs.
    /// </summary>
    public static IEnumerable<RelationInfo> GetAuditRelationInfo()
    {
      var relations = new RelationInfo[]
                        {
                          new RelationInfo(typeof (AttachmentLog),typeof (MailMessageLog) ,RelationTypeEnum.IndependentChild, "Message", "AttachmentLogs", false)
                        };
      return relations;
    }
    #endregion

    #region ModelInformation
    public static ModelInformation GetModelInfo()
    {
      var modelInfo = new ModelInformation(GetTypes(), GetAuditTables(), GetConcreteTypeMap(), GetAuditRelationInfo());
      return modelInfo;
    }
    #endregion
  }
}
