/*
 * Tests for the pin dialog. One test opens it by a double-click on the selected pin in the KML
 * tree and fills it from a timer while it is modal. The other calls its OK handler directly with a
 * bad coordinate and checks that nothing on the pin changed.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace PinEditor.Tests
{
	public class EditPinTests
	{
		static PinNode NewPin()
		{
			return new PinNode(new Pin { label = "Cafe", note = "coffee", lon = 30.5, lat = 59.9 });
		}

		[Fact]
		public void OkChangesThePinAndMarksTheTreeChanged()
		{
			using (frmMain form = new frmMain())
			{
				TreeView treeKML = Private.Get<TreeView>(form, "treeKML");
				PinNode node = NewPin();
				FolderNode root = new FolderNode("Trip");
				root.Nodes.Add(node);
				treeKML.Nodes.Add(root);
				treeKML.SelectedNode = node;
				// The dialog is modal: it is filled in and OK is pressed while it is shown.
				using (Private.OnModal(open =>
				{
					Private.Get<TextBox>(open, "txtLabel").Text = "Bakery";
					Private.Get<TextBox>(open, "txtNote").Text = "bread";
					// ToString uses the current culture, as the dialog's TryParse does, so the
					// dialog reads these back as exactly 31.25 and 60.125.
					Private.Get<TextBox>(open, "txtLon").Text = (31.25).ToString();
					Private.Get<TextBox>(open, "txtLat").Text = (60.125).ToString();
					Private.Get<Button>(open, "cmdOK").PerformClick();
				}))
					Private.Call(form, "tree_DoubleClick", treeKML, EventArgs.Empty);
				Assert.Equal("Bakery", node.Text);
				Assert.Equal("bread", node.Pin.note);
				Assert.Equal(31.25, node.Pin.lon);
				Assert.Equal(60.125, node.Pin.lat);
				// Editing a pin marks the KML side changed and enables its save button.
				Assert.True(Private.Get<bool>(form, "kmlChanged"));
				Assert.True(Private.Get<Button>(form, "cmdSaveKML").Enabled);
			}
		}

		[Fact]
		public void CoordinateThatIsNotANumberIsRefused()
		{
			PinNode node = NewPin();
			using (frmEditPin dialog = new frmEditPin(node))
			{
				Private.Get<TextBox>(dialog, "txtLabel").Text = "Bakery";
				Private.Get<TextBox>(dialog, "txtLat").Text = "north";
				Private.Call(dialog, "cmdOK_Click", dialog, EventArgs.Empty);
				// DialogResult stays at its default, so the dialog would stay open.
				Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
				Assert.Equal("Cafe", node.Text);
				Assert.Equal("Cafe", node.Pin.label);
				Assert.Equal(59.9, node.Pin.lat);
			}
		}
	}
}
