/*
 * Tests for the database side of the main window. Each test builds a SQLite file from the pin.sql
 * schema next to the test binaries, adds two categories and four pins, and puts its path into the
 * form's path box, which loads it into the database tree. The tests check where pins land under
 * categories, that renames, drops, deletes and new categories set the changed flag and survive a
 * save and reload, and that a failed save leaves the changes pending. Form members are reached by
 * reflection through Private.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PinEditor.Tests
{
	public class DroydTests
	{
		/// <summary>
		/// A pin.sqlite made from stubs/pin.sql: two categories, and pins whose cat is 1-based.
		/// </summary>
		static string MakeDatabase()
		{
			string file = Private.TempFile(".sqlite");
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
			{
				conn.Open();
				new SQLiteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "pin.sql")), conn).ExecuteNonQuery();
				Exec(conn, "INSERT INTO category (name) VALUES (?), (?);", "Food", "Sights");
				Exec(conn, "INSERT INTO pin (label, note, cat, lon, lat) VALUES (?, ?, ?, ?, ?);", "Cafe", "coffee", 1, 30.3158, 59.9391);
				Exec(conn, "INSERT INTO pin (label, note, cat, lon, lat) VALUES (?, ?, ?, ?, ?);", "Museum", "art", 2, 30.3141, 59.9398);
				// Null label and note: the first test expects both to come back as empty strings.
				Exec(conn, "INSERT INTO pin (label, note, cat, lon, lat) VALUES (?, ?, ?, ?, ?);", DBNull.Value, DBNull.Value, 2, 37.6173, 55.7558);
				// The empty note and a cat with no category row exercise the fallback case.
				Exec(conn, "INSERT INTO pin (label, note, cat, lon, lat) VALUES (?, ?, ?, ?, ?);", "Lost", "", 7, 10.5, 20.25);
			}
			return file;
		}

		static void Exec(SQLiteConnection conn, string sql, params object[] values)
		{
			SQLiteCommand cmd = new SQLiteCommand(sql, conn);
			// Each value becomes an unnamed parameter matched to the ? marks in order, so the
			// count of values must equal the count of marks.
			foreach (object value in values) cmd.Parameters.Add(new SQLiteParameter { Value = value });
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Reads one level only, in display order, so Assert.Equal checks both the names and their
		/// order.
		/// </summary>
		static string[] Texts(TreeNodeCollection nodes)
		{
			string[] result = new string[nodes.Count];
			for (int i = 0; i < nodes.Count; i++) result[i] = nodes[i].Text;
			return result;
		}

		[Fact]
		public void TypedPathLoadsCategoriesAndPins()
		{
			using (frmMain form = new frmMain())
			{
				Private.Get<ComboBox>(form, "cboDroydPath").Text = MakeDatabase();
				TreeView tree = Private.Get<TreeView>(form, "treeDroyd");
				Assert.Equal(new[] { "Food", "Sights" }, Texts(tree.Nodes));
				// cat 7 is past the last category: the pin goes to the first one.
				Assert.Equal(new[] { "Cafe", "Lost" }, Texts(tree.Nodes[0].Nodes));
				Assert.Equal(new[] { "Museum", "" }, Texts(tree.Nodes[1].Nodes));
				Pin unnamed = ((PinNode)tree.Nodes[1].Nodes[1]).Pin;
				Assert.Equal("", unnamed.note);
				Assert.Equal(37.6173, unnamed.lon);
				Assert.Equal(55.7558, unnamed.lat);
				Assert.True(tree.Enabled);
				// A category rename through label edit marks the database as changed.
				Private.Call(form, "tree_AfterLabelEdit", tree, new NodeLabelEditEventArgs(tree.Nodes[0], "Cafes"));
				Assert.True(Private.Get<bool>(form, "droydChanged"));
			}
		}

		[Fact]
		public void SavedChangesLoadAgain()
		{
			string file = MakeDatabase();
			using (frmMain form = new frmMain())
			{
				// The form is shown so that node bounds are laid out, because the drop points
				// below are computed from them.
				form.Show();
				Private.Get<ComboBox>(form, "cboDroydPath").Text = file;
				TreeView tree = Private.Get<TreeView>(form, "treeDroyd");
				// Museum is dropped on Cafe, then the emptier Sights category is deleted.
				TreeNode cafe = tree.Nodes[0].Nodes[0];
				// The point is two pixels inside Cafe's row, so the drop lands on Cafe; after
				// reload Museum is expected just before it.
				Private.Call(form, "treeDroyd_DragDrop", tree, Private.Drop(tree.Nodes[1].Nodes[0], tree, tree, new Point(cafe.Bounds.X + 2, cafe.Bounds.Y + 2)));
				tree.SelectedNode = tree.Nodes[1];
				// Sights still holds the unnamed pin, and after reload neither the category nor
				// that pin appears.
				Private.Call(form, "tree_KeyDown", tree, new KeyEventArgs(Keys.Delete));
				// Adds a category that reloads as "New folder", after Food.
				Private.Call(form, "cmdDroydNewCategory_Click", form, EventArgs.Empty);
				// A path half typed into the box does not change where the loaded database is saved.
				Private.Get<ComboBox>(form, "cboDroydPath").Text = file + "-";
				Private.Call(form, "cmdSaveDroyd_Click", form, EventArgs.Empty);
				// A successful save clears the changed flag.
				Assert.False(Private.Get<bool>(form, "droydChanged"));
			}
			using (frmMain form = new frmMain())
			{
				Private.Get<ComboBox>(form, "cboDroydPath").Text = file;
				TreeView tree = Private.Get<TreeView>(form, "treeDroyd");
				Assert.Equal(new[] { "Food", "New folder" }, Texts(tree.Nodes));
				Assert.Equal(new[] { "Museum", "Cafe", "Lost" }, Texts(tree.Nodes[0].Nodes));
				Assert.Equal(30.3141, ((PinNode)tree.Nodes[0].Nodes[0]).Pin.lon);
			}
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
			{
				conn.Open();
				// Food's pins are written with cat 1, so the stored numbering stays 1-based after
				// the save.
				Assert.Equal(1L, new SQLiteCommand("SELECT MIN(cat) FROM pin;", conn).ExecuteScalar());
			}
			// The database can no longer be written: Yes at the save prompt keeps the changes and cancels.
			using (frmMain form = new frmMain())
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
			{
				Private.Get<ComboBox>(form, "cboDroydPath").Text = file;
				conn.Open();
				// Dropping the pin table makes the next save fail while the file still opens.
				new SQLiteCommand("DROP TABLE pin;", conn).ExecuteNonQuery();
				Private.Call(form, "cmdDroydNewCategory_Click", form, EventArgs.Empty);
				// The timer answers the modal prompt with Yes while SaveAskDroyd is blocked in it.
				using (Private.OnModal(box => box.DialogResult = DialogResult.Yes))
					Assert.True((bool)Private.Call(form, "SaveAskDroyd", form, EventArgs.Empty));
				Assert.True(Private.Get<bool>(form, "droydChanged"));
			}
		}

		[Fact]
		public void PathThatNamesNoFileLoadsNothing()
		{
			using (frmMain form = new frmMain())
			{
				// A fresh temp name that was never created.
				Private.Get<ComboBox>(form, "cboDroydPath").Text = Private.TempFile(".sqlite");
				Assert.Empty(Private.Get<TreeView>(form, "treeDroyd").Nodes);
				// With nothing loaded, the new-category button stays disabled.
				Assert.False(Private.Get<Button>(form, "cmdDroydNewCategory").Enabled);
			}
		}
	}
}
