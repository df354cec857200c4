using System;

namespace MelveTec
{
	/// <summary>
	/// Flags of a record of the older models (stored as a number, 0 by default): a hidden record is
	/// left out of lists, an immutable one is not to be edited.
	/// </summary>
	[Flags]
	public enum RecordState
	{
		Normal = 0,
		Hidden = 1,
		Immutable = 2,
	}
}
