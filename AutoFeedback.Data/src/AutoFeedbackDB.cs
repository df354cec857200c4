/*
 * Connects the feedback entity model to a database engine. Initialize builds one engine for the
 * connection named AutoFeedbackService, with this structure and the model types, and Shutdown
 * stops that engine.
 */
using System;
using System.Collections.Generic;
using MelveTec;
#pragma warning disable 1591

namespace AutoFeedback.Data
{
	public class AutoFeedbackDB : DatabaseStructure
    {
        /// <summary>
        /// Initialize and Shutdown share this field. It is assigned only in Initialize, so Shutdown
        /// has to run after Initialize.
        /// </summary>
        private static DatabaseEngine _Engine;
		
        /// <summary>
        /// This associates and initializes the current strongly typed DatabaseStructure with the DatabaseEngine.
        /// </summary>
        public static void Initialize()
        {
            AutoFeedbackDB um = new AutoFeedbackDB();
            _Engine = new DatabaseEngine(c => c.ConnectTo("AutoFeedbackService").WithStructure(um)
                .WithModel(new SelviTia.Support.ModelInformation(AutoFeedbackModelHelper.GetTypes(), new Type[0], AutoFeedbackModelHelper.GetConcreteTypeMap(), new SelviTia.Support.RelationInfo[0]))
                .ApplyStructureToAll());
            _Engine.Initialize();
        }

        public static void Shutdown()
        {
            _Engine.Shutdown();
        }
		
        public override long Version
        {
            get
            {
                return 1;
            }
        }

        public override long MinCompatibleVersion
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns the same type list the engine model gets, so the structure and the model cover
        /// the same entity classes.
        /// </summary>
        public override IEnumerable<Type> GetTypes()
        {
			return AutoFeedbackModelHelper.GetTypes();
        }
    }
}
