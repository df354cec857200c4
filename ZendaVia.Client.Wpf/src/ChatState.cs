/*
 * Lists the three chat states: invisible, feed and realtime.
 */
namespace ZendaVia.Client.Wpf
{
	using SelviTia.Support.Wpf;

	public enum ChatState
	{
		Invisible,
		Feed,
		Realtime
	}
}
