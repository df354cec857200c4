/*
 * Lists, loads, saves and resets email templates through an ITemplateRepository, and records audit
 * events for saves and for resets that delete something. Each public method runs its private Do
 * counterpart through BusinessWrapper.DoBusinessWork with the flag true. Templates are named by a
 * type-name string, which is resolved with Type.GetType and paired with the EmailTemplateLayout
 * type when loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using Pleasant.Reflection;
using Pleasant.Conversion;
using System.Net.Mail;
using Pleasant.Configuration;
using BelriZo;
using NHibernate.Criterion;
using Pleasant.Templating;
using MelveTec;
using ITemplate = Pleasant.Templating.ITemplate;

namespace BelriZo.Business
{
    public class EmailTemplateBusinessLayer : IEmailTemplateBusinessLayer
    {
        private readonly ITemplateRepository _templateRepository;
        private BusinessWrapper _businessWrapper;
        private IAuditService _auditService;

        public EmailTemplateBusinessLayer(ITemplateRepository templateRepository)
        {
            _templateRepository = templateRepository;
            _businessWrapper = new BusinessWrapper();
            _auditService = new AuditService();
        }

        public string[] ListTemplates(BelriZoDataContext context)
        {
            return _businessWrapper.DoBusinessWork(() => DoListTemplates(context), true);
        }

        private string[] DoListTemplates(BelriZoDataContext context)
        {
            // Inactive templates are left out, and only their DataTypeString values are returned.
            return _templateRepository.List().Where(t => t.Active).Select(t => t.DataTypeString).ToArray();
        }

        public ITemplate LoadTemplate(BelriZoDataContext context, string dataType)
        {
            return _businessWrapper.DoBusinessWork(() => DoLoadTemplate(context, dataType), true);
        }

        private ITemplate DoLoadTemplate(BelriZoDataContext context, string dateType)
        {
            Type layout = typeof(EmailTemplateLayout);
            // Type.GetType returns null for a name it cannot resolve, so a blank or unknown name
            // yields null rather than reaching the repository.
            Type type = string.IsNullOrWhiteSpace(dateType) ? null : Type.GetType(dateType);
            if (type == null)
            {
                return null;
            }

            return _templateRepository.Load(layout, type);
        }

        public void SaveTemplate(BelriZoDataContext context, ITemplate template)
        {
            _businessWrapper.DoBusinessWork(() => DoSaveTemplate(context, template), true);
        }

        private void DoSaveTemplate(BelriZoDataContext context, ITemplate template)
        {
            _templateRepository.Save(template);

            // The audit entry is written only after Save returns, so a save that throws leaves no
            // success record.
            _auditService.Success(context, AuditEventBase.EmailTemplateUpdated,
            new AuditObjects(emailTemplate: template.Name));
        }

        public bool ResetTemplate(BelriZoDataContext context, string dataType)
        {
            return _businessWrapper.DoBusinessWork(() => DoResetTemplate(context, dataType), true);
        }

        private bool DoResetTemplate(BelriZoDataContext context, string dataType)
        {
            using (DataScope ts = new DataScope())
            {
                DataRepository rep = ts.Repository;
                // This goes through the public LoadTemplate, so the load runs inside a second
                // DoBusinessWork call within this DataScope.
                ITemplate template = LoadTemplate(context, dataType);
                if (template == null)
                {
                    return false;
                }

                // An empty Id skips the deletion and the audit entry but still returns true; only
                // a template that fails to load yields false.
                if (template.Id != Guid.Empty)
                {
                    // The delete goes through the DataScope's repository, not through
                    // _templateRepository.
                    rep.Delete(template);

                    _auditService.Success(context, AuditEventBase.EmailTemplateReset,
                        new AuditObjects(emailTemplate: template.Name));
                }

                return true;
            }
        }
    }
}
