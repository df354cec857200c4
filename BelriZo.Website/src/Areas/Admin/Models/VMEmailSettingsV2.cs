/*
 * View model for e-mail settings, loaded from IEmailSettings through VMBase maps plus a custom
 * load step. That step copies two flags and builds the recipient view models, padding the list to
 * at least three entries. BaseUrl and ResponseMessage have no model map, so this load does not
 * fill them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Extensions;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using System.Linq.Expressions;
using System.ComponentModel;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMEmailSettingsV2 : VMBase<VMEmailSettingsV2, IEmailSettings>
    {
        private ModelMap IdMap = ModelMap((IEmailSettings m) => m.Id);
        
        [ReadOnly(true)]
        public string BaseUrl { get; set; }
        public string ResponseMessage { get; set; }

        private ModelMap SavedToLicenseServerMap = ModelMap((IEmailSettings m) => m.SavedToServer);
        public bool SavedToLicenseServer { get; set; } = false;
        
        private ModelMap UpgradedRecentlyMap = ModelMap((IEmailSettings m) => m.UpgradedRecently);
        public bool UpgradedRecently { get; set; } = false;
        
        public List<VMEmailDetails> EmailDetailsList { get; set; } = new List<VMEmailDetails>();

        public VMEmailSettingsV2() : base(true) { }

        protected override void DoSpecialLoadFromModel(IEmailSettings model, bool displayFieldsOnly)
        {
            SavedToLicenseServer = model.SavedToServer;
            UpgradedRecently = model.UpgradedRecently;
            // Restores an empty list if the list was set to null before loading.
            if(EmailDetailsList == null)
            {
                EmailDetailsList = new List<VMEmailDetails>();
            }
            // Loaded entries are appended to whatever the list already holds. The loop below then
            // pads with default entries, so one stored recipient gives one loaded entry plus two
            // blank ones.
            model.EmailDetails.ForEach(x => EmailDetailsList.Add(VMEmailDetails.FromModel(x)));
            while (EmailDetailsList.Count < 3){
                EmailDetailsList.Add(new VMEmailDetails());
            }
        }
    }
}
