/*
 * Drives the main window through show and close. A second MainForm, shown without opening any
 * catalog, must come back at the bounds and splitter position the first one closed with. It must
 * also reopen that catalog and list it first under recent catalogs. The About command must show a
 * form whose control texts include the assembly version.
 */
using System;
using System.Linq;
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

		[Fact]
		public void AboutShowsTheProgramVersion ()
		{
			MainForm form = new MainForm ();
			form.Show ();
			string shown = null;
			WhenShown<AboutForm> (f => true, f => {
				// Joins every control's text so the version may appear in any label of the form.
				shown = string.Join ("|", f.Controls.Cast<Control> ().Select (c => c.Text));
				f.Close ();
			});
			Call (form, "cmdHelpAbout", null, EventArgs.Empty);
			Assert.Contains ("Version " + typeof (MainForm).Assembly.GetName ().Version, shown);
			form.Close ();
		}
	}
}
