using MelveTec.Typed;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class holds various configuration options for sessions, readers and writers on the AutoNumberModel data model.  Use this class to
	/// change how generic behavior like how this data model validates entities before saving them to the database.
	/// </summary>
	/// <seealso cref="MelveTec.Typed.TypedSessionFactoryConfiguration" />
	///
	public sealed class AutoNumberModelSessionFactoryConfiguration : TypedSessionFactoryConfiguration { }
}
