using System.Windows;
using System.Windows.Controls;

namespace KeywordBuilder
{
	/// <summary>
	/// Interaction logic for GroupControl.xaml
	/// </summary>
	public partial class GroupControl : UserControl
	{
		/// <summary>
		/// Loads the markup from GroupControl.xaml and must run before the control is used.
		/// </summary>
		public GroupControl()
		{
			this.InitializeComponent();
		}
	}
}
