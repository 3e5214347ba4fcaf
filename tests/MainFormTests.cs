using System.Windows.Forms;
using Xunit;

namespace mcat.Tests
{
	public class MainFormTests : ProgramTest
	{
		[Fact]
		public void ClosingKeepsTheLayoutAndStartRestoresItWithTheLastCatalog ()
		{
			string catalog = NewCatalog ();
			MainForm form = OpenMainForm (catalog);
			form.SetBounds (120, 80, 720, 560);
			Get<SplitContainer> (form, "splitMedia").SplitterDistance = 180;
			form.Close ();

			MainForm again = new MainForm ();
			again.Show ();
			Assert.Equal (new System.Drawing.Rectangle (120, 80, 720, 560), again.Bounds);
			Assert.Equal (180, Get<SplitContainer> (again, "splitMedia").SplitterDistance);
			Assert.Equal (catalog, again.Database);
			Assert.Equal (catalog, Get<ToolStripMenuItem> (again, "mnuCatalogRecent").DropDownItems [0].Text);
			again.Close ();
		}
	}
}
