/*
 * Empty concrete class that inherits everything from AssignedIdRecordBaseBase and adds no members.
 */
using MelveTec;
using SelviTia.Support;

namespace BelriZo.Data
{
	public class AssignedIdRecordBase : AssignedIdRecordBaseBase
	{
	}
}
