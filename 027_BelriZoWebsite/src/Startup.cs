using Microsoft.Owin;
using Owin;
using BeltaTor.Owin;
using BelriZo.Website;

namespace BelriZo.Website
{
	public class Startup
	{
	}
}
