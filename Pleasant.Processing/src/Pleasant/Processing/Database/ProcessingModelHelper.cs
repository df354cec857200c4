/*
 * Builds the persistence model description for the four task entity types. It covers the mapped
 * classes, an empty list of audit tables, the map from each entity interface to its class, and the
 * many-to-one links from actions, locks and logs to their task configuration. GetModelInfo
 * combines the four static builders into one ModelInformation. Each call rebuilds every array, so
 * callers never share an instance.
 */
using System;
using System.Collections.Generic;
using SelviTia.Support;

namespace Pleasant.Processing.Database
{
        public class ProcessingModelHelper
    {
        /// <summary>
        /// Returns an empty array, so no type in this model is registered as an audit table.
        /// </summary>
        private static global::System.Type[] GetAuditTables()
        {
            return new global::System.Type[]
            {
            };
        }

        public static global::System.Type[] GetTypes()
        {
            return new global::System.Type[]
            {
				typeof(TaskActionConfiguration),
				typeof(TaskConfiguration),
				typeof(TaskExecutionLock),
				typeof(TaskExecutionLog),
            };
        }

        /// <summary>
        /// Pairs each entity interface with the class that implements it, in the same order as
        /// GetTypes.
        /// </summary>
        public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
        {
            return new KeyValuePair<Type, Type>[]
            {
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.Database.ITaskActionConfiguration), typeof(Pleasant.Processing.Database.TaskActionConfiguration))
                , new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.Database.ITaskConfiguration), typeof(Pleasant.Processing.Database.TaskConfiguration))
                , new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.Database.ITaskExecutionLock), typeof(Pleasant.Processing.Database.TaskExecutionLock))
                , new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.Database.ITaskExecutionLog), typeof(Pleasant.Processing.Database.TaskExecutionLog))
            };
        }

        public static IEnumerable<RelationInfo> GetAuditRelationInfo()
        {
            // Each entry names the child class, the parent TaskConfiguration, the child-side
            // property Task and the parent-side collection. These match the Actions, Locks and
            // ExecutionLogs collections declared on TaskConfigurationBase.
            return new RelationInfo[]
            {
                new RelationInfo(typeof(Pleasant.Processing.Database.TaskActionConfiguration), typeof(Pleasant.Processing.Database.TaskConfiguration), RelationTypeEnum.ManyToOne, "Task", "Actions", false),
                new RelationInfo(typeof(Pleasant.Processing.Database.TaskExecutionLock), typeof(Pleasant.Processing.Database.TaskConfiguration), RelationTypeEnum.ManyToOne, "Task", "Locks", false),
                new RelationInfo(typeof(Pleasant.Processing.Database.TaskExecutionLog), typeof(Pleasant.Processing.Database.TaskConfiguration), RelationTypeEnum.ManyToOne, "Task", "ExecutionLogs", false),
            };
        }
        
        public static ModelInformation GetModelInfo()
        {
            // Argument order follows the ModelInformation constructor: types, audit tables,
            // concrete type map, relations.
            return new ModelInformation(
                GetTypes(),
                GetAuditTables(),
                GetConcreteTypeMap(),
                GetAuditRelationInfo()
            );
        }

    }
}
