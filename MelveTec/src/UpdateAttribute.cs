using System;
using Pleasant;

namespace MelveTec
{
    /// <summary>
    /// Sets the order in which the columns of a record will be updated when AutoUpdatePendingChanges
    /// is called.
    /// </summary>
    public class UpdateAttribute : System.Attribute
    {
        /// <summary>
        /// Orders updates first by group, then by position within that group.
        /// </summary>
        public UpdateAttribute(UpdateGroup updateGroup, int positionWithinGroup)
        {
            PositionWithinGroup = positionWithinGroup;
            UpdateGroup = updateGroup;
        }

        /// <summary>
        /// Gets the PositionWithinGroup property.
        /// </summary>
        public int PositionWithinGroup { get; protected set; }

        /// <summary>
        /// Gets the UpdateGroup property.
        /// </summary>
        public UpdateGroup UpdateGroup { get; protected set; }
    }

}
