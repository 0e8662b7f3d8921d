/*
 * Tests for the KML side of the main window. Each test writes text to a temp .kml file, opens it
 * through OpenKMLFile and inspects the KML tree, whose first node is the document folder. They
 * cover reading folders, placemarks and coordinates, rejecting bad files, saving and reopening,
 * and drags within the KML tree and between the two trees. They also cover deletion, new folders
 * and in-place renames. Nodes are found by position, so the assertions depend on the sample's
 * order.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace PinEditor.Tests
{
	public class KmlTests
	{
		/// <summary>
		/// Pskov's address is expected to come back as its note. The last placemark, with neither
		/// name nor point, is expected as a pin with an empty label and zero longitude.
		/// </summary>
		const string Sample = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<kml xmlns=""http://www.opengis.net/kml/2.2""><Document><name>Trip</name>
<Folder><name>Towns</name>
	<Placemark><name>Pskov</name><address>old town</address><Point><coordinates>28.3349,57.8194,0</coordinates></Point></Placemark>
	<Folder><name>Inner</name>
		<Placemark><name>Izborsk</name><Point><coordinates>27.8614,57.7089,0</coordinates></Point></Placemark>
	</Folder>
</Folder>
<Placemark><description>none</description></Placemark>
</Document></kml>";

		static frmMain Open(string text)
		{
			string file = Private.TempFile(".kml");
			File.WriteAllText(file, text);
			frmMain form = new frmMain();
			// Opening also records the file as current, which the save test reads back to reopen
			// it.
			Private.Call(form, "OpenKMLFile", file);
			return form;
		}

		static FolderNode Root(frmMain form)
		{
			// The document folder is expected to be the only top-level node.
			return (FolderNode)Private.Get<TreeView>(form, "treeKML").Nodes[0];
		}

		static Pin PinAt(TreeNode folder, int index)
		{
			return ((PinNode)folder.Nodes[index]).Pin;
		}

		[Fact]
		public void OpenReadsFoldersPlacemarksAndCoordinates()
		{
			using (frmMain form = Open(Sample))
			{
				FolderNode root = Root(form);
				Assert.Equal("Trip", root.Text);
				Assert.Equal(2, root.Nodes.Count);
				FolderNode towns = (FolderNode)root.Nodes[0];
				Assert.Equal("Towns", towns.Text);
				Assert.Equal("Pskov", towns.Nodes[0].Text);
				Assert.Equal("old town", PinAt(towns, 0).note);
				Assert.Equal(28.3349, PinAt(towns, 0).lon);
				Assert.Equal(57.8194, PinAt(towns, 0).lat);
				Assert.Equal("Inner", towns.Nodes[1].Text);
				Assert.Equal("Izborsk", PinAt(towns.Nodes[1], 0).label);
				Assert.Equal("", PinAt(towns.Nodes[1], 0).note);
				Pin bare = PinAt(root, 1);
				Assert.Equal("", bare.label);
				Assert.Equal(0, bare.lon);
				Assert.True(Private.Get<TreeView>(form, "treeKML").Enabled);
			}
		}

		[Fact]
		public void MalformedFileThrowsAndLeavesTheTree()
		{
			using (frmMain form = Open(Sample))
			{
				string notKml = Private.TempFile(".kml");
				File.WriteAllText(notKml, "<gpx><wpt><name>x</name></wpt></gpx>");
				// Well-formed XML without a kml root raises the form's own KMLFormatException.
				Assert.Throws<frmMain.KMLFormatException>(() => Private.Call(form, "ReadKMLFile", notKml));
				string truncated = Private.TempFile(".kml");
				// The text is cut before Inner, so the XML is left unclosed and any exception is
				// accepted.
				File.WriteAllText(truncated, Sample.Substring(0, Sample.IndexOf("<Folder><name>Inner")));
				Assert.ThrowsAny<Exception>(() => Private.Call(form, "ReadKMLFile", truncated));
				// A failed read does not replace the tree already loaded.
				Assert.Equal("Trip", Root(form).Text);
			}
		}

		[Fact]
		public void SavedFileOpensAgainWithTheSameTree()
		{
			string file;
			using (frmMain form = Open(Sample))
			{
				file = Private.Get<string>(form, "currentKMLFile");
				// Seven decimals check that the save writes enough digits to read the same double
				// back.
				PinAt(Root(form).Nodes[0], 0).lon = 28.1234567;
				Private.Call(form, "cmdSaveKML_Click", form, EventArgs.Empty);
				Assert.False(Private.Get<bool>(form, "kmlChanged"));
			}
			using (frmMain form = new frmMain())
			{
				Private.Call(form, "OpenKMLFile", file);
				FolderNode towns = (FolderNode)Root(form).Nodes[0];
				Assert.Equal("Trip", Root(form).Text);
				Assert.Equal(new[] { "Pskov", "Inner" }, new[] { towns.Nodes[0].Text, towns.Nodes[1].Text });
				Assert.Equal("old town", PinAt(towns, 0).note);
				Assert.Equal(28.1234567, PinAt(towns, 0).lon);
				Assert.Equal(57.7089, PinAt(towns.Nodes[1], 0).lat);
				// The nameless placemark is written and read back too, so the root keeps two
				// children.
				Assert.Equal(2, Root(form).Nodes.Count);

				// The file can no longer be written: Yes at the save prompt keeps the changes and cancels.
				File.Delete(file);
				// A directory under the file's name makes the save fail.
				Directory.CreateDirectory(file);
				TreeView treeKML = Private.Get<TreeView>(form, "treeKML");
				treeKML.SelectedNode = towns.Nodes[0];
				// The delete gives the form something to save.
				Private.Call(form, "tree_KeyDown", treeKML, new KeyEventArgs(Keys.Delete));
				using (Private.OnModal(box => box.DialogResult = DialogResult.Yes))
					Assert.True((bool)Private.Call(form, "SaveAskKML", form, EventArgs.Empty));
				Assert.True(Private.Get<bool>(form, "kmlChanged"));
			}
		}

		[Fact]
		public void FolderDroppedOnEmptyDatabaseSpaceBecomesCategoryOfCopies()
		{
			using (frmMain form = Open(Sample))
			{
				form.Show();
				TreeView treeKML = Private.Get<TreeView>(form, "treeKML");
				TreeView treeDroyd = Private.Get<TreeView>(form, "treeDroyd");
				FolderNode towns = (FolderNode)Root(form).Nodes[0];
				// Five pixels above the bottom of the empty database tree is a point with no node,
				// so the folder becomes a new top-level category.
				Private.Call(form, "treeDroyd_DragDrop", treeDroyd, Private.Drop(towns, treeKML, treeDroyd, new Point(5, treeDroyd.Height - 5)));
				FolderNode category = (FolderNode)treeDroyd.Nodes[0];
				Assert.Equal("Towns", category.Text);
				Assert.Equal(new[] { "Pskov", "Izborsk" }, new[] { category.Nodes[0].Text, category.Nodes[1].Text });
				Assert.NotSame(PinAt(towns, 0), PinAt(category, 0));
				Assert.Equal(28.3349, PinAt(category, 0).lon);
				// The source folder keeps both of its children and stays in place.
				Assert.Equal(2, towns.Nodes.Count);
				Assert.Same(towns, Root(form).Nodes[0]);
				Assert.True(Private.Get<bool>(form, "droydChanged"));
			}
		}

		[Fact]
		public void KmlTreeMovesItsOwnNodesAndCopiesDatabaseNodes()
		{
			using (frmMain form = Open(Sample))
			{
				form.Show();
				TreeView treeKML = Private.Get<TreeView>(form, "treeKML");
				TreeView treeDroyd = Private.Get<TreeView>(form, "treeDroyd");
				FolderNode root = Root(form);
				TreeNode pskov = root.Nodes[0].Nodes[0];
				// Dropped on the root folder, Pskov is expected to move there as its last child.
				Private.Call(form, "treeKML_DragDrop", treeKML, Private.Drop(pskov, treeKML, treeKML, new Point(root.Bounds.X + 2, root.Bounds.Y + 2)));
				Assert.Same(pskov, root.LastNode);
				// Its old place is vacated, so Inner moves up to index 0.
				Assert.Equal("Inner", root.Nodes[0].Nodes[0].Text);

				FolderNode category = new FolderNode("Food");
				category.Nodes.Add(new PinNode(new Pin { label = "Cafe" }));
				treeDroyd.Nodes.Add(category);
				// The drop lands on Pskov, now the root's last child, and the copy is expected
				// just before it, hence Count - 2.
				Private.Call(form, "treeKML_DragDrop", treeKML, Private.Drop(category, treeDroyd, treeKML, new Point(pskov.Bounds.X + 2, pskov.Bounds.Y + 2)));
				FolderNode copy = (FolderNode)root.Nodes[root.Nodes.Count - 2];
				Assert.Equal("Cafe", copy.Nodes[0].Text);
				Assert.NotSame(category.Nodes[0], copy.Nodes[0]);
				// A drop from the database tree copies, so the category keeps its pin.
				Assert.Single(category.Nodes);
			}
		}

		[Fact]
		public void DeleteRemovesPinsAndFoldersButNotTheDocument()
		{
			using (frmMain form = Open(Sample))
			{
				TreeView treeKML = Private.Get<TreeView>(form, "treeKML");
				FolderNode towns = (FolderNode)Root(form).Nodes[0];
				treeKML.SelectedNode = towns.Nodes[0];
				Private.Call(form, "tree_KeyDown", treeKML, new KeyEventArgs(Keys.Delete));
				Assert.Equal("Inner", towns.Nodes[0].Text);
				Assert.True(Private.Get<bool>(form, "kmlChanged"));
				treeKML.SelectedNode = towns.Nodes[0];
				Private.Call(form, "tree_KeyDown", treeKML, new KeyEventArgs(Keys.Delete));
				Assert.Empty(towns.Nodes);
				treeKML.SelectedNode = Root(form);
				// The document folder is not removed, and the single top node stays.
				Private.Call(form, "tree_KeyDown", treeKML, new KeyEventArgs(Keys.Delete));
				Assert.Single(treeKML.Nodes);
			}
		}

		[Fact]
		public void NewFolderAndRenameInPlace()
		{
			using (frmMain form = Open(Sample))
			{
				TreeView treeKML = Private.Get<TreeView>(form, "treeKML");
				FolderNode towns = (FolderNode)Root(form).Nodes[0];
				treeKML.SelectedNode = towns;
				Private.Call(form, "cmdKMLNewFolder_Click", form, EventArgs.Empty);
				// The new folder goes into the selected folder after Pskov and Inner, at index 2.
				Assert.IsType<FolderNode>(towns.Nodes[2]);
				Assert.True(Private.Get<bool>(form, "kmlChanged"));

				PinNode pin = (PinNode)towns.Nodes[0];
				Private.Call(form, "tree_AfterLabelEdit", treeKML, new NodeLabelEditEventArgs(pin, "Pleskau"));
				Assert.Equal("Pleskau", pin.Pin.label);
				// An empty name cancels the edit and leaves the label as it was.
				NodeLabelEditEventArgs empty = new NodeLabelEditEventArgs(pin, "");
				Private.Call(form, "tree_AfterLabelEdit", treeKML, empty);
				Assert.True(empty.CancelEdit);
				Assert.Equal("Pleskau", pin.Pin.label);
			}
		}
	}
}
