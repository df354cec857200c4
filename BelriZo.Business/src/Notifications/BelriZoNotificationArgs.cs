/*
 * Carries the data for one notification event: the ids of the objects that triggered it, an
 * expression choosing which notification triggers apply, an action string and, for move events,
 * the old parent of each object. Instances come only from the two Create factories. Both test the
 * selector by running it against a sample trigger with MoveEntries and MoveFolders set, and a true
 * result counts as a move. The single-object factory then demands an old parent, and the list
 * factory rejects move selectors, so move args always hold exactly one object and its old parent.
 */
namespace BelriZo.Business.Notifications
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using Pleasant.Extensions;
    using Data;
    using SelviTia.Support;
    using LinqKit;

    public class BelriZoNotificationArgs : IBelriZoNotificationArgs
    {
        private List<Guid> _triggerObjectsIds { get; set; }

        public List<Guid> TriggerObjectsIds
        {
            get { return _triggerObjectsIds; }
        }

        private Expression<Func<INotificationTrigger, bool>> _triggerSelector { get; set; }

        public Expression<Func<INotificationTrigger, bool>> TriggerSelector
        {
            get { return _triggerSelector; }
        }

        private string _action { get; set; }

        public string Action
        {
            get { return _action; }
        }

        private Dictionary<Guid, Guid> _oldParentsIds { get; set; }

        public Dictionary<Guid, Guid> OldParentsIds
        {
            // Returns null unless the selector counts as a move, even when a non-move Create call
            // was given an old parent.
            get { return IsMoveAction ? _oldParentsIds : null; }
        }

        /// <summary>
        /// Returns Guid.Empty when there is no map or the id was not recorded; unlike
        /// OldParentsIds, it does not check whether the action is a move.
        /// </summary>
        public Guid OldParentId(Guid triggerObjectId)
        {
            if (_oldParentsIds == null || !_oldParentsIds.ContainsKey(triggerObjectId))
                return Guid.Empty;

            return _oldParentsIds[triggerObjectId];
        }

        private BelriZoNotificationArgs()
        {

        }

        public static IBelriZoNotificationArgs Create(ICredentialObject triggerObject, Expression<Func<INotificationTrigger, bool>> triggerSelector, string action, ICredentialObject oldParent = null)
        {
            // For example, n => n.MoveFolders is true on the sample trigger, so it needs an
            // oldParent here.
            if (ActionIsMoveAction(triggerSelector) && oldParent == null)
                throw new ArgumentException("Parameter: 'oldParent' cannot be null for a triggerSelector of 'MoveEntries' or 'MoveFolders'");

            return new BelriZoNotificationArgs
            {
                _triggerObjectsIds = new List<Guid> { triggerObject.Id },
                _triggerSelector = triggerSelector,
                _action = action,
                _oldParentsIds = oldParent != null ? new Dictionary<Guid,Guid>{{ triggerObject.Id,oldParent.Id }} : null,
            };
        }

        public static IBelriZoNotificationArgs Create(List<Guid> triggerObjectsIds, Expression<Func<INotificationTrigger, bool>> triggerSelector, string action)
        {
            // A list of objects has no per-object old parent, so move selectors are refused here.
            if (ActionIsMoveAction(triggerSelector))
                throw new ArgumentException("Parameter: 'triggerSelector' cannot true for Move based actions in with this initializer");

            return new BelriZoNotificationArgs
            {
                _triggerObjectsIds = triggerObjectsIds,
                _triggerSelector = triggerSelector,
                _action = action,
                _oldParentsIds = null,
            };
        }

        private bool IsMoveAction
        {
            get { return ActionIsMoveAction(_triggerSelector); }
        }

        /// <summary>
        /// Any selector that is true for the sample trigger is treated as a move, including one
        /// that is true for every trigger.
        /// </summary>
        private static bool ActionIsMoveAction(Expression<Func<INotificationTrigger, bool>> action)
        {
            bool result = action.Invoke(MoveTrigger);

            return result;
        }

        /// <summary>
        /// A new entity is built on each read, so no state carries over between checks.
        /// </summary>
        private static INotificationTrigger MoveTrigger
        {
            get
            {
                var trig = EntityFactory.Create<INotificationTrigger>();
                trig.MoveEntries = true;
                trig.MoveFolders = true;

                return trig;
            }
        }
    }
}
