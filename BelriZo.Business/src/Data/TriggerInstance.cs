/*
 * Abstract trigger root; JoinedBase keeps each subclass's columns in a separate table joined by
 * key.
 */
using System;
using Castle.ActiveRecord;
using Pleasant.Processing.Triggers;
using Pleasant.Processing;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true)]
    [JoinedBase]
    public abstract class TriggerInstance : TriggerInstanceBase
    {
        protected TriggerInstance() 
        {
        }
	}
} // BelriZo.Business.Data
