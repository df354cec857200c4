/*
 * Describes the database schema by its fixed version numbers and the set of mapped types, which it
 * takes from KeywordBuilderModelHelper.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections;
using MelveTec;

namespace KeywordBuilder.Data
{
	public class KeywordBuilderDatabaseStructure : DatabaseStructure
	{
		public override long Version
		{
			get { return 4; }
		}

		public override long MinCompatibleVersion
		{
			get { return 3; }
		}

		public override IEnumerable<Type> GetTypes()
		{
			return KeywordBuilderModelHelper.GetTypes();
		}
	}
}
