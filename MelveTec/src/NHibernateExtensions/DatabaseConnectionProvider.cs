using System.Data;
using System.Linq;
using static Pleasant.Special.PumpedEvent;


namespace MelveTec.NHibernateExtensions
{
	public class DatabaseConnectionProvider : NHibernate.Connection.DriverConnectionProvider
	{
		public override System.Data.Common.DbConnection GetConnection()
		{
			//NOTE: this is a little odd, since this code isn't using a new database connection
			//		its just that the NHibernate code that creates a 'main thread' sheduler derives
			//		from the connection
			using (new DangerZone())
			{
				return base.GetConnection();
			}
		}
	}
}
