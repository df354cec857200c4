/*
 * Dependencies shared by session factories: the database factory and the query visitors. Both are
 * required, though an empty sequence of visitors is accepted.
 */
using System;
using System.Collections.Generic;

namespace MelveTec.Typed
{
	public sealed class TypedSessionFactoryServices
	{
		internal IDatabaseFactory DatabaseFactory { get; private set; }
		internal IEnumerable<IPleasantQueryVisitor> QueryVisitors { get; private set; }

		public TypedSessionFactoryServices(IDatabaseFactory databaseFactory, IEnumerable<IPleasantQueryVisitor> queryVisitors)
		{
			if (databaseFactory == null)
			{
				throw new ArgumentNullException("databaseFactory");
			}
			if (queryVisitors == null)
			{
				throw new ArgumentNullException("queryVisitors");
			}

			DatabaseFactory = databaseFactory;
			QueryVisitors = queryVisitors;
		}
	}
}
