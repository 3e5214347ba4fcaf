using System;
using System.Windows.Forms;

namespace mcat
{
	static class Program
	{
		[STAThread]
		static void Main ()
		{
			Application.Run (new MainForm ());
		}
	}
}
