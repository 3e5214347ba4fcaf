using System;
using System.Windows.Forms;

namespace mcat
{
	static class Program
	{
		[STAThread]
		static void Main ()
		{
			// Visual styles let the details list show its groups (Mono draws groups only with them).
			Application.EnableVisualStyles ();
			Application.Run (new MainForm ());
		}
	}
}
