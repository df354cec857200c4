/*
 * Initialize builds and starts an engine on "PrimaryDatabase", using the structure below and model
 * types from BelriZoModelHelper, and applies that structure to all.
 */
using System;
using System.Collections.Generic;
using MelveTec;

namespace BelriZo.Data
{
	public class BelriZoDatabase
	{
		public static void Initialize()
		{
			var engine = new DatabaseEngine(c => c.ConnectTo("PrimaryDatabase").WithStructure(new BelriZoDatabaseStructure())
				.WithModel(new SelviTia.Support.ModelInformation(BelriZoModelHelper.GetTypes(), new Type[0], BelriZoModelHelper.GetConcreteTypeMap(), new SelviTia.Support.RelationInfo[0]))
				.ApplyStructureToAll());

			engine.Initialize();
		}
	}

	public class BelriZoDatabaseStructure : DatabaseStructure
	{
		public override long Version
		{
			get { return 3; }
		}

		public override long MinCompatibleVersion
		{
			get { return 3; }
		}

		/// <summary>
		/// Same list the model in Initialize receives, so structure and model cover identical
		/// types.
		/// </summary>
		public override IEnumerable<Type> GetTypes()
		{
			return BelriZoModelHelper.GetTypes();
		}
	}
}
