using System.Linq;
using System.Windows.Forms;
using DalleRex.Host;
using DalleRex.PrimeCalc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalleRex.PrimeCalc.Tests
{
	public class JobTests
	{
		[Fact]
		public void MenuItemOpensTheWindowWithThreeTabs()
		{
			HostForm host = new HostForm("/tmp/ttt/Database");
			host.Menu.MenuItems[0].MenuItems[0].PerformClick();
			frmPrimeCalc form = Application.OpenForms.OfType<frmPrimeCalc>().Single();
			Assert.Equal(3, form.Controls[0].Controls.Count);
			form.Close();
			host.Close();
		}
	}
}
