/*
 * These tests check the main window as built, before any file is loaded: its client size, the
 * docked split layout, three images in its image list and a disabled KML tree. They also check
 * that closing with nothing changed is not cancelled.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace PinEditor.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowOpensWithItsLayoutAndIcons()
		{
			using (frmMain form = new frmMain())
			{
				Assert.Equal(new Size(784, 561), form.ClientSize);
				Assert.Equal(DockStyle.Fill, Private.Get<SplitContainer>(form, "split").Dock);
				Assert.Equal(3, Private.Get<ImageList>(form, "img").Images.Count);
				Assert.False(Private.Get<TreeView>(form, "treeKML").Enabled);
			}
		}

		[Fact]
		public void ClosingWithNothingChangedAsksNothing()
		{
			using (frmMain form = new frmMain())
			{
				FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
				Private.Call(form, "frmMain_FormClosing", form, closing);
				Assert.False(closing.Cancel);
			}
		}
	}
}
