/*
 * Registers the same custom query functions on the SQL Server 2005, PostgreSQL 8.2 and SQLite
 * dialects, each written as SQL for that database, so one query can run on any of the three. In
 * each template ?1 and ?2 stand for the first and second arguments, and dayofweek yields 0 for
 * Sunday through 6 for Saturday on all three.
 */
using NHibernate;
using NHibernate.Dialect;
using NHibernate.Dialect.Function;

namespace MelveTec.Dialects
{
	public class MsSql2005Dialect : NHibernate.Dialect.MsSql2005Dialect
	{
		public MsSql2005Dialect()
		{
			RegisterFunction("adddays", new SQLFunctionTemplate(NHibernateUtil.DateTime, "dateadd(day, ?2, ?1)"));

			// SQL Server has no IS NOT DISTINCT FROM, so the test is spelled out: two nulls give
			// true, and one null gives false rather than unknown.
			RegisterFunction("nullsafeequals", new SQLFunctionTemplate(NHibernateUtil.Boolean, "(((?1) is null and (?2) is null) or ((?1) is not null and (?2) is not null and (?1) = (?2)))"));

			RegisterFunction("addhours", new SQLFunctionTemplate(NHibernateUtil.DateTime, "dateadd(hour, ?2, ?1)"));

			// Counts whole years since base date 0 and adds them back to it, which drops months
			// and time; the same pattern truncates to quarter, month and day.
			RegisterFunction("startofyear", new SQLFunctionTemplate(NHibernateUtil.DateTime, "dateadd(yyyy, datediff(yyyy, 0, ?1), 0)"));
			RegisterFunction("startofquarter", new SQLFunctionTemplate(NHibernateUtil.DateTime, "dateadd(q, datediff(q, 0, ?1), 0)"));
			RegisterFunction("startofmonth", new SQLFunctionTemplate(NHibernateUtil.DateTime, "dateadd(month, datediff(month, 0, ?1), 0)"));
			// Day 0 is a Monday and week counts step at each Sunday, so this gives the Monday
			// after the latest Sunday, and one day back is that Sunday.
			RegisterFunction("startofweeksunday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "dateadd(day, -1, dateadd(week, datediff(week, 0, ?1), 0))"));
			// Shifting back a day first keeps a Sunday in the week that began on the Monday before
			// it.
			RegisterFunction("startofweekmonday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "dateadd(week, datediff(week, 0, dateadd(day, -1, ?1)), 0)"));
			RegisterFunction("startofday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "dateadd(day, datediff(day, 0, ?1), 0)"));

			// Day 0 is a Monday, so a Monday gives (0+1)%7 = 1 and a Sunday gives (6+1)%7 = 0.
			RegisterFunction("dayofweek", new SQLFunctionTemplate(NHibernateUtil.Int32, "((datediff(day, 0, ?1) + 1) % 7)"));
		}
	}

	public class PostgreSQL82Dialect : NHibernate.Dialect.PostgreSQL82Dialect
	{
		public PostgreSQL82Dialect()
		{
			RegisterFunction("adddays", new SQLFunctionTemplate(NHibernateUtil.DateTime, "(?1 + (?2) * '1 day'::interval)"));

			RegisterFunction("nullsafeequals", new SQLFunctionTemplate(NHibernateUtil.Boolean, "((?1) IS NOT DISTINCT FROM (?2))"));

			RegisterFunction("addhours", new SQLFunctionTemplate(NHibernateUtil.DateTime, "(?1 + (?2) * '1 hour'::interval)"));

			RegisterFunction("startofyear", new SQLFunctionTemplate(NHibernateUtil.DateTime, "date_trunc('year', ?1)"));
			RegisterFunction("startofquarter", new SQLFunctionTemplate(NHibernateUtil.DateTime, "date_trunc('quarter', ?1)"));
			RegisterFunction("startofmonth", new SQLFunctionTemplate(NHibernateUtil.DateTime, "date_trunc('month', ?1)"));
			// Adding a day moves a Sunday into the next Monday-based week, and that week's Monday
			// minus a day is the Sunday itself.
			RegisterFunction("startofweeksunday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "(date_trunc('week', (?1 + interval '1 day')) - interval '1 day')"));
			RegisterFunction("startofweekmonday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "date_trunc('week', ?1)"));
			RegisterFunction("startofday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "date_trunc('day', ?1)"));

			RegisterFunction("dayofweek", new SQLFunctionTemplate(NHibernateUtil.Int32, "date_part('dow', ?1)"));
		}

		/// <summary>
		/// With false, NHibernate fetches generated identities with a separate select rather than
		/// in the insert statement.
		/// </summary>
		public override bool SupportsInsertSelectIdentity
		{
			get
			{
				return false;
			}
		}
	}

	public class SQLiteDialect : NHibernate.Dialect.SQLiteDialect
	{
		public SQLiteDialect()
		{
			RegisterFunction("adddays", new SQLFunctionTemplate(NHibernateUtil.DateTime, "datetime(?1, (?2) || ' days')"));

			RegisterFunction("nullsafeequals", new SQLFunctionTemplate(NHibernateUtil.Boolean, "(((?1) is null and (?2) is null) or ((?1) is not null and (?2) is not null and (?1) = (?2)))"));

			RegisterFunction("addhours", new SQLFunctionTemplate(NHibernateUtil.DateTime, "datetime(?1, (?2) || ' hours')"));

			RegisterFunction("startofyear", new SQLFunctionTemplate(NHibernateUtil.DateTime, "datetime(?1, 'start of year')"));
			RegisterFunction("startofmonth", new SQLFunctionTemplate(NHibernateUtil.DateTime, "datetime(?1, 'start of month')"));
			// Integer division finds the quarter's first month: month 8 gives (8-1)/3*3 = 6, so
			// six months past the start of the year.
			RegisterFunction("startofquarter", new SQLFunctionTemplate(NHibernateUtil.DateTime, "datetime(?1, 'start of year', ((cast(strftime('%m', ?1) as integer) - 1) / 3 * 3) || ' months')"));
			// 'weekday N' moves forward to that weekday unless already on it, so stepping back six
			// days first yields the latest such day on or before the input.
			RegisterFunction("startofweeksunday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "datetime(?1, 'start of day', '-6 days', 'weekday 0')"));
			RegisterFunction("startofweekmonday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "datetime(?1, 'start of day', '-6 days', 'weekday 1')"));
			RegisterFunction("startofday", new SQLFunctionTemplate(NHibernateUtil.DateTime, "datetime(?1, 'start of day')"));

			RegisterFunction("dayofweek", new SQLFunctionTemplate(NHibernateUtil.Int32, "cast(strftime('%w', ?1) as integer)"));
		}
	}
}
