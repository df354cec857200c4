/*
 * Lets NHibernate store IpFilteringAction values as their enum name strings.
 */
using NHibernate.Type;

namespace BelriZo.Business.Data
{
	public class BelriZoModelEnumStringUserTypeIpFilteringAction : EnumStringType<IpFilteringAction>
	{
	}
}
