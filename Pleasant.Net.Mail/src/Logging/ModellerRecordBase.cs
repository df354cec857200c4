using System.Net.Mail;
using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Watchers;
using SelviTia.Support;

namespace Pleasant.Net.Mail.Logging
{
    /// <summary>
    /// Complete base class for Model classes. Provided here to allow partial classes to provide functionilty
    /// spanning multiple properities across regenerations of the model without changing generated code.
    /// </summary>
    public class ModellerRecordBase : ModellerRecordBaseBase
    {
        /// <summary>
        /// Non-generated layer over the generated base; add shared cross-property behaviour here so
        /// regeneration does not overwrite it.
        /// </summary>
        public ModellerRecordBase()
        {

        }
    }
}
