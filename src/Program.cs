/*
 * Starts the program by showing the main form.
 */
using System;
using System.Windows.Forms;

namespace PinEditor
{
	static class Program
	{
		/// <summary>
		/// Точка входа.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Returns only after the main form closes.
			Application.Run(new frmMain());
		}
	}
}
