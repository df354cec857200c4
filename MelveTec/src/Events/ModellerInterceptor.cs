/*
 * NHibernate interceptor that stamps modification and creation times on IModellerRecordBase
 * entities when they are saved or flushed. It also forwards save, dirty-flush and delete callbacks
 * to any entity that implements the matching interceptor interface. OnSave and OnFlushDirty
 * combine the results of the timestamp step and the entity's own hook, so NHibernate is told the
 * state changed if either step changed it. Changes are written straight into the state array
 * NHibernate passes in.
 */
using System;

using NHibernate;
using NHibernate.Type;

using Pleasant.Extensions;
using Pleasant.Core;

namespace MelveTec.Events
{
    public class ModellerInterceptor : EmptyInterceptor
    {
        private const string RecordModifiedAtProperty = "RecordModifiedAt";
        private const string RecordCreatedAtProperty = "RecordCreatedAt";

        public override bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState,
            string[] propertyNames, IType[] types)
        {
            // The result of the timestamp step is combined with |= rather than ||, so the entity's
            // own hook always runs.
            bool ret = UpdateTimestamp(entity, currentState, propertyNames);

            ret |= ObjectFlush(entity, id, currentState, previousState, propertyNames, types);

            return ret;
        }

        public override bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types)
        {
            bool ret = UpdateTimestamp(entity, state, propertyNames);

            ret |= ObjectSave(entity, id, state, propertyNames, types);

            return ret;
        }

        /// <summary>
        /// Delete has no return value, so the entity's hook can only act on the state and cannot
        /// report a change through it.
        /// </summary>
        public override void OnDelete(object entity, object id, object[] state, string[] propertyNames, IType[] types)
        {
            var deleteInterceptor = entity as IDeleteInterceptor;
            if (deleteInterceptor != null)
            {
                deleteInterceptor.OnDelete(entity, id, state, propertyNames, types);
            }
        }

        private static bool ObjectFlush(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames,
            IType[] types)
        {
            var flushInterceptor = entity as IFlushDirtyInterceptor;
            if (flushInterceptor == null)
            {
                return false;
            }

            return flushInterceptor.OnFlushDirty(entity, id, currentState, previousState, propertyNames, types);
        }
        
        private static bool ObjectSave(object entity, object id, object[] state, string[] propertyNames, IType[] types)
        {
            var saveInterceptor = entity as ISaveInterceptor;
            if (saveInterceptor == null)
            {
                return false;
            }

            return saveInterceptor.OnSave(entity, id, state, propertyNames, types);
        }

        private static bool UpdateTimestamp(object entity, object[] state, string[] propertyNames)
        {
            var recordBase = entity as IModellerRecordBase;
            if (recordBase == null)
            {
                return false;
            }

            // Both timestamps use the same value, cut down to the start of the second.
            var now = Dtz.NowAndHere.StartOfSecond.DTO;
            // Assumes every IModellerRecordBase entity maps both timestamp properties.
            var idx = propertyNames.IndexOf(RecordModifiedAtProperty);
            state[idx] = now;

            idx = propertyNames.IndexOf(RecordCreatedAtProperty);
            // The creation time is only filled in while it is null, so it is kept on later
            // flushes.
            if (state[idx] == null)
            {
                state[idx] = now;
            }

            // Returns true whenever a timestamp was written, so NHibernate uses the changed state.
            return true;
        }
    }
}
