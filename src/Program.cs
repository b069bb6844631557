using System;
using System.Windows.Forms;

namespace DelReadmeFiles
{
	/// <summary>
	/// Class with program entry point.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Program entry point.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Blocks until the main form closes or Application.Exit ends the message loop.
			Application.Run(new FrmMain());
		}
	}
}
