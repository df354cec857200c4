/*
 * Concrete, lazily loaded ActiveRecord entity whose members all come from ArchiveSettingsBase.
 */
using System;

namespace BelriZo.Business.Data
{
    [Castle.ActiveRecord.ActiveRecordAttribute(Lazy = true)]
    public class ArchiveSettings : ArchiveSettingsBase
    {
    }
}
