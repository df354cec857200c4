/*
 * The lazy-loaded ActiveRecord root of the joined-table trigger hierarchy; it adds nothing to
 * TriggerInstanceBase.
 */
using System;
using SelviTia.Support;
using Pleasant.Watchers;

namespace Pleasant.Processing
{
    [Castle.ActiveRecord.ActiveRecord(Lazy = true)]
    [Castle.ActiveRecord.JoinedBase()]
    public abstract class TriggerInstance : TriggerInstanceBase
    {
    }
}
