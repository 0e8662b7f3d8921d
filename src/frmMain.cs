/*
 * A two-pane pin editor: the left tree shows a KML file as nested folders and placemarks, and the
 * right tree shows a SQLite pin database as a flat list of category folders holding pins. Each
 * side is read fully into FolderNode and PinNode trees, edited in place through keys, label edits,
 * a pin dialog and drag-and-drop, and written back as a whole on save. Pins dragged between the
 * two trees are cloned, while drags within one tree move the nodes. Each side keeps the path it
 * was loaded from and a changed flag that always toggles together with its Save button. Any action
 * that would replace a tree, and closing the form, first calls SaveAskKML or SaveAskDroyd, and
 * stops if that returns true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using PinEditor.Properties;
using System.Drawing;

namespace PinEditor
{
	public class frmMain : Form
	{
		#region Form      = = = = = = = = = = = = = = = = = = = = = = = = = = =

		/// <summary>
		/// Конструктор. Инициализация.
		/// </summary>
		public frmMain()
		{
			InitializeComponent();
			// Each logical drive root is checked for the two fixed relative database paths, and
			// every file found becomes a combo item.
			foreach (var drive in Environment.GetLogicalDrives())
			{
				if (File.Exists(drive + "NavDroyd\\pin.sqlite")) cboDroydPath.Items.Add(drive + "NavDroyd\\pin.sqlite");
				if (File.Exists(drive + "MapDroyd\\pin.sqlite")) cboDroydPath.Items.Add(drive + "MapDroyd\\pin.sqlite");
			}
			if (cboDroydPath.Items.Count > 0)
			{
				// Setting SelectedIndex also sets the combo's Text, which raises
				// cboDroydPath_TextChanged and loads the first database found at startup.
				// InitializeComponent has already attached that handler.
				cboDroydPath.SelectedIndex = 0;
			}
		}
		
		/// <summary>
		/// Проверка несохраненных изменений при закрытие формы.
		/// </summary>
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The || short-circuits, so the Droyd prompt is skipped once the KML prompt cancels.
			// Either true result keeps the form open.
			if (SaveAskKML(sender, e) || SaveAskDroyd(sender, e)) e.Cancel = true;
		}

		/// <summary>
		/// Проверка на сохранение изменений в KML.
		/// </summary>
		/// <returns>Возвращает true в случае отмены операции.</returns>
		private bool SaveAskKML(object sender, EventArgs e)
		{
			// A true result tells the caller to abort its own action. Without unsaved changes no
			// prompt is shown.
			if (!kmlChanged) return false;
			var dres = MessageBox.Show(Resources.saveKMLMsg, Resources.saveMsgTitle,MessageBoxButtons.YesNoCancel);
			if (dres == DialogResult.Yes)
			{
				// A failed save leaves the flag set and cancels the action, so the edits are kept.
				cmdSaveKML_Click(sender, e);
				return kmlChanged;
			}
			if (dres == DialogResult.No)
			{
				// Choosing No discards only the flag. The tree still shows the edited data, but no
				// later action will ask about it again.
				cmdSaveKML.Enabled = kmlChanged = false;
				return false;
			}
			// Cancel, or closing the message box, aborts the caller's action.
			return true;
		}

		/// <summary>
		/// Проверка на сохранение изменений в Droyd.
		/// </summary>
		/// <returns>Возвращает true в случае отмены операции.</returns>
		private bool SaveAskDroyd(object sender, EventArgs e)
		{
			if (!droydChanged) return false;
			var dres = MessageBox.Show(Resources.saveDroydMsg, Resources.saveMsgTitle,MessageBoxButtons.YesNoCancel);
			if (dres == DialogResult.Yes)
			{
				// The loaded database must still exist because the save writes into its existing
				// tables. If it is missing the caller's action is aborted, so the unsaved tree is
				// kept.
				if (!File.Exists(currentDroydFile))
				{
					MessageBox.Show(Resources.droydFileError);
					return true;
				}
				cmdSaveDroyd_Click(sender, e);
				// cmdSaveDroyd_Click clears the flag only on success, so a failed save aborts the
				// caller's action.
				return droydChanged;
			}
			if (dres == DialogResult.No)
			{
				cmdSaveDroyd.Enabled = droydChanged = false;
				return false;
			}
			return true;
		}

		#endregion Форма     = = = = = = = = = = = = = = = = = = = = = = = = = = =

        #region    Сервис   = = = = = = = = = = = = = = = = = = = = = = = = = = =

		/// <summary>
		/// Read once at construction. KML always uses a dot, so parsing swaps the dot for this
		/// separator and writing swaps it back. For example, under a comma culture "37.5" is parsed
		/// as "37,5".
		/// </summary>
		readonly string decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
		/// <summary>
		/// Thrown by the KML readers for structure they cannot follow. OpenKMLFile shows its
		/// resource message like any other load error.
		/// </summary>
		public class KMLFormatException : Exception
		{
			public KMLFormatException() : base(Resources.kmlException) { }
		}
		/// <summary>
		/// Временное хранилище для драг-н-дропа.
		/// </summary>
		private class DragDropInfo
		{
			/// <summary>
			/// The dragged node itself. A move re-parents this very object, and a copy clones it.
			/// </summary>
			public TreeNode data;
			/// <summary>
			/// The tree the drag started in. The drop handlers compare it with treeKML or treeDroyd
			/// to choose between move and copy.
			/// </summary>
			public TreeView source;
            
			public DragDropInfo(TreeNode data, TreeView source)
			{
				this.data = data;
				this.source = source;
			}
		}
        
		#endregion Сервис    = = = = = = = = = = = = = = = = = = = = = = = = = = =

        #region    KML      = = = = = = = = = = = = = = = = = = = = = = = = = = =

		/// <summary>
		/// Открытие KML-файла для редактирования.
		/// </summary>
		private void cmdOpenKML_Click(object sender, EventArgs e)
		{
			// The prompt comes before the dialog, so cancelling it leaves the current tree and
			// file untouched.
			if (SaveAskKML(sender, e)) return;
			OpenFileDialog dlg = new OpenFileDialog
			                     	{
			                     		AddExtension = true,
			                     		CheckFileExists = true,
			                     		CheckPathExists = true,
			                     		DefaultExt = ".kml",
			                     		DereferenceLinks = true,
			                     		Filter = Resources.kmlFilter,
			                     		Title = Resources.kmlOpenTitle,
			                     	};
			if (dlg.ShowDialog() != DialogResult.OK) return;
			OpenKMLFile(dlg.FileName);
		}

		/// <summary>
		/// Загрузка данных из KML-файла.
		/// </summary>
		private void OpenKMLFile(string file)
		{
			try
			{
				// The whole file is parsed before the tree is cleared, so a parse error leaves the
				// old tree and currentKMLFile as they were.
				FolderNode root = ReadKMLFile(file);
				treeKML.Nodes.Clear();
				treeKML.Nodes.Add(root);
				treeKML.ExpandAll();
				lblKMLSource.Text = string.Format(Resources.kmlLabel, Path.GetFileName(file));
				// Save As becomes usable at once. Save stays disabled until an edit sets
				// kmlChanged.
				cmdSaveKMLAs.Enabled = treeKML.Enabled = true;
				currentKMLFile = file;
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(Resources.fileLoadError, ex.Message));
			}
		}

		/// <summary>
		/// Чтение дерева из KML-файла.
		/// </summary>
		/// <exception cref="KMLFormatException">Когда неправильно сформирован файл.</exception>
		private FolderNode ReadKMLFile(string file)
		{
			using (XmlTextReader reader = new XmlTextReader(file))
			{
				// With no resolver, external DTDs and entities referenced by the file are not
				// fetched.
				reader.XmlResolver = null;
				// Everything before the first kml element is skipped. A file without one is
				// rejected.
				if (!reader.ReadToFollowing("kml")) throw new KMLFormatException();
				FolderNode result = ReadKMLFolder(reader);
				reader.Close();
				return result;
			}
		}

		/// <summary>
		/// Рекурсивное чтение значимых папок KML (рекурсия нужна для поддержки формата Google).
		/// </summary>
		/// <exception cref="KMLFormatException">Когда неправильно сформирован файл.</exception>
		private FolderNode ReadKMLFolder(XmlTextReader reader)
		{
			// Whichever name element comes next becomes this folder's title. For the root this is
			// the Document's name, which WriteKMLFile writes in that position. The loop then
			// recurses on each Folder start and reads each Placemark, and returns at this folder's
			// end tag or at the kml end tag. For example, for kml/Document(name A)/Folder(name
			// B)/Placemark, the result is A containing B, which contains the pin. Running out of
			// input throws.
			if (!reader.ReadToFollowing("name")) throw new KMLFormatException();
			FolderNode result = new FolderNode(reader.ReadString());
			while (reader.Read())
			{
				if (reader.Name == "Folder")
				{
					// Name matches both start and end tags. An end tag closes the folder being
					// read and returns it to the caller's loop, which then continues.
					if (reader.NodeType == XmlNodeType.EndElement) return result;
					result.Nodes.Add(ReadKMLFolder(reader));
				}
				else if (reader.Name == "Placemark")
				{
					result.Nodes.Add(ReadKMLPlacemark(reader));
				}
				else if (reader.Name == "kml" && reader.NodeType == XmlNodeType.EndElement)
				{
					return result;
				}
			}
			throw new KMLFormatException();
		}

		/// <summary>
		/// Чтение меток из KML.
		/// </summary>
		/// <exception cref="KMLFormatException">Когда неправильно сформирован файл.</exception>
		private PinNode ReadKMLPlacemark(XmlTextReader reader)
		{
			// Fields that never appear keep the Pin's defaults. Elements are read until the
			// Placemark end tag. Only start tags are checked, because Name is also set on end
			// tags.
			Pin pin = new Pin();
			while (reader.Read())
			{
				if (reader.Name == "Placemark" && reader.NodeType == XmlNodeType.EndElement)
				{
					return new PinNode(pin);
				}
				else if (reader.Name == "name" && reader.NodeType == XmlNodeType.Element)
				{
					pin.label = reader.ReadString();
				}
				else if (reader.Name == "address" && reader.NodeType == XmlNodeType.Element)
				{
					pin.note = reader.ReadString();
				}
				else if (reader.Name == "coordinates" && reader.NodeType == XmlNodeType.Element)
				{
					// KML coordinates are "lon,lat[,alt]". For example, "30.5,50.4,0" gives lon
					// 30.5 and lat 50.4, and the altitude is ignored.
					String[] coords = reader.ReadString().Split(',');
					pin.lon = Double.Parse(coords[0].Replace(".", decimalSeparator));
					pin.lat = Double.Parse(coords[1].Replace(".", decimalSeparator));
				}
			}
			// Input ended inside a Placemark.
			throw new KMLFormatException();
		}
		private void WriteKMLFile(string file, FolderNode node)
		{
			// Any existing file is removed so the new document starts empty. File.Delete does
			// nothing when the file is absent.
			File.Delete(file);
			using (XmlTextWriter writer = new XmlTextWriter(file, System.Text.Encoding.UTF8))
			{
				// The root folder's text becomes the Document name, which ReadKMLFolder reads back
				// as the root title.
				writer.WriteStartDocument();
				writer.WriteStartElement("kml");
				writer.WriteAttributeString("xmlns", "http://www.opengis.net/kml/2.2");
				writer.WriteAttributeString("xmlns:atom", "http://www.w3.org/2005/Atom");
				writer.WriteAttributeString("xmlns:kml", "http://www.opengis.net/kml/2.2");
				writer.WriteStartElement("Document");
				writer.WriteStartElement("name");
				writer.WriteString(node.Text);
				writer.WriteEndElement();
				WriteKMLFolderContents(writer, node);
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();

			}
		}
		/// <summary>
		/// This mirrors ReadKMLFolder. Each FolderNode becomes a Folder with its name followed by
		/// its contents, written recursively, and each PinNode becomes a Placemark. Other node
		/// types are skipped.
		/// </summary>
		private void WriteKMLFolderContents(XmlTextWriter writer, FolderNode folder)
		{
			foreach (TreeNode node in folder.Nodes)
			{
				if (node is FolderNode)
				{
					writer.WriteStartElement("Folder");
					writer.WriteStartElement("name");
					writer.WriteString(node.Text);
					writer.WriteEndElement();
					WriteKMLFolderContents(writer, (FolderNode) node);
					writer.WriteEndElement();
				}
				else if (node is PinNode)
				{
					WriteKMLPlacemark(writer, ((PinNode) node).Pin);
				}
			}
		}
		private void WriteKMLPlacemark(XmlTextWriter writer, Pin pin)
		{
			writer.WriteStartElement("Placemark");
			writer.WriteStartElement("name");
			writer.WriteString(pin.label);
			writer.WriteEndElement();
			writer.WriteStartElement("address");
			writer.WriteString(pin.note);
			writer.WriteEndElement();
			writer.WriteStartElement("Point");
			writer.WriteStartElement("coordinates");
			// Sixteen fixed decimals are written with the separator forced back to a dot, and
			// altitude is always 0. For example, lon 30.5 becomes "30.5000000000000000".
			writer.WriteString(pin.lon.ToString("F16").Replace(decimalSeparator,".") + "," + pin.lat.ToString("F16").Replace(decimalSeparator,".") + ",0");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		/// <summary>
		/// Вызов сохранения файла KML.
		/// </summary>
		private void cmdSaveKML_Click(object sender, EventArgs e)
		{
			try
			{
				// Nodes[0] is the single root folder that the KML tree always holds once loaded.
				// tree_KeyDown refuses to delete it.
				WriteKMLFile(currentKMLFile, (FolderNode) treeKML.Nodes[0]);
				// The flag is cleared only when the write succeeds, which SaveAskKML relies on to
				// detect a failed save.
				cmdSaveKML.Enabled = kmlChanged = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(Resources.fileSaveError, ex.Message));
			}
		}
		
		/* Путь и имя текущего файла, чтобы иметь возможность делать автоматически Save (а не SaveAs). */
		private string currentKMLFile;
		/* Путь к загруженной базе Droyd: в поле пути может быть уже набран другой файл. */
		private string currentDroydFile;
		/// <summary>
		/// Set together with cmdSaveKML.Enabled by every KML edit. It is cleared only by a
		/// successful save or by answering No in SaveAskKML.
		/// </summary>
		private bool kmlChanged;
		/// <summary>
		/// Set together with cmdSaveDroyd.Enabled by every Droyd edit. It is cleared only by a
		/// successful save or by answering No in SaveAskDroyd.
		/// </summary>
		private bool droydChanged;

		/// <summary>
		/// Вызов сохранения файла KML под новым именем.
		/// </summary>
		private void cmdSaveKMLAs_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog
			                     	{
			                     		AddExtension = true,
			                     		CheckPathExists = true,
			                     		DefaultExt = ".kml",
			                     		Filter = Resources.kmlFilter,
			                     		InitialDirectory = Path.GetDirectoryName(currentKMLFile),
			                     		OverwritePrompt = true,
			                     		Title = Resources.kmlSaveTitle
			                     	};
			if (dlg.ShowDialog() != DialogResult.OK) return;
			try
			{
				// The new path is assigned before writing, so later plain Saves go to it even if
				// this write throws.
				WriteKMLFile(currentKMLFile = dlg.FileName, (FolderNode) treeKML.Nodes[0]);
				cmdSaveKML.Enabled = kmlChanged = false;
				lblKMLSource.Text = string.Format(Resources.kmlLabel, Path.GetFileName(dlg.FileName));
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(Resources.fileSaveError, ex.Message));
			}
		}

		/// <summary>
		/// Вызов создания папки в KML.
		/// </summary>
		private void cmdKMLNewFolder_Click(object sender, EventArgs e)
		{
			// New folders can only be nested under a folder. treeKML_AfterSelect keeps the
			// button's state in step with this check.
			if (!(treeKML.SelectedNode is FolderNode)) return;
			FolderNode newFolder = new FolderNode(Resources.newFolderLabel);
			treeKML.SelectedNode.Nodes.Add(newFolder);
			// Starts an in-place rename. tree_AfterLabelEdit rejects an empty name, which keeps
			// the default label.
			newFolder.BeginEdit();
			cmdSaveKML.Enabled = kmlChanged = true;
		}

		/// <summary>
		/// Событие при изменении выделения в дереве KML.
		/// </summary>
		private void treeKML_AfterSelect(object sender, TreeViewEventArgs e)
		{
			cmdKMLNewFolder.Enabled = treeKML.SelectedNode is FolderNode;
		}

		#endregion KML    = = = = = = = = = = = = = = = = = = = = = = = = = = =

		#region  Droyd     = = = = = = = = = = = = = = = = = = = = = = = = = = =

		/// <summary>
		/// Чтение базы SQLite.
		/// </summary>
		private List<FolderNode> ReadDroydFile(string file)
		{
			// Category rows become folders in the order SQLite returns them. A pin's cat value is
			// a 1-based position in that list.
			List<FolderNode> result = new List<FolderNode>();
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file + "; Version=3; New=False; Compress=False;"))
			{
				conn.Open();
				SQLiteCommand cmd = new SQLiteCommand("SELECT name FROM category;", conn);
				SQLiteDataReader reader = cmd.ExecuteReader();
				foreach (DbDataRecord record in reader)
				{
					result.Add(new FolderNode(record.GetString(0)));
				}
				reader.Close();
				cmd.Dispose();
				// Without any category the pins would have nowhere to go, so a single fallback
				// folder holds them all.
				if (result.Count == 0) result.Add(new FolderNode("default"));

				cmd = new SQLiteCommand("SELECT label, note, cat, lon, lat FROM pin;", conn);
				reader = cmd.ExecuteReader();
				foreach (DbDataRecord record in reader)
				{
					Pin p = new Pin();
					// NULL labels and notes become empty strings, so later KML writing and label
					// editing see text.
					p.label = record.IsDBNull(0) ? "" : record.GetString(0);
					p.note = record.IsDBNull(1) ? "" : record.GetString(1);
					p.lon = record.GetDouble(3);
					p.lat = record.GetDouble(4);
					// For example, cat 2 goes to result[1]. Cat 0, a negative value or one past
					// the folder count falls back to the first folder.
					int catnum = (int) record.GetInt64(2) - 1;
					if (catnum < 0 || catnum >= result.Count) catnum = 0;
					result[catnum].Nodes.Add(new PinNode(p));
				}
				reader.Close();
				cmd.Dispose();
				conn.Close();
			}
			return result;
		}

		/// <summary>
		/// Запись базы SQLite.
		/// </summary>
		private void WriteDroydFile(string file, TreeNodeCollection nodes)
		{
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file + "; Version=3; New=False; Compress=False;"))
			{
				conn.Open();
				// Both tables are emptied and refilled inside one transaction, so an exception
				// before Commit leaves nothing committed.
				SQLiteTransaction trans = conn.BeginTransaction();
				new SQLiteCommand("DELETE FROM category;", conn, trans).ExecuteNonQuery();
				new SQLiteCommand("DELETE FROM pin;", conn, trans).ExecuteNonQuery();
				// Counts written top-level folders so the n-th folder's pins get cat n. This is
				// the same 1-based position that ReadDroydFile maps back. Non-folder nodes are
				// skipped without counting.
				int i = 0;
				foreach (TreeNode node in nodes)
				{
					FolderNode fnode = node as FolderNode;
					if (fnode == null) continue;
					SQLiteCommand cmd = new SQLiteCommand("INSERT INTO category (name) VALUES (@name);", conn, trans);
					cmd.Parameters.Add(new SQLiteParameter("name", fnode.Text));
					cmd.ExecuteNonQuery();
					i++;
					// Only direct PinNode children of a category are written. The Droyd tree is
					// one folder level deep.
					foreach (TreeNode item in fnode.Nodes)
					{
						if (item is PinNode)
						{
							Pin pin = ((PinNode)item).Pin;
							cmd = new SQLiteCommand("INSERT INTO pin (label, note, cat, lon, lat, scale) VALUES (@label, @note, @cat, @lon, @lat, @scale);", conn, trans);
							cmd.Parameters.Add(new SQLiteParameter("label", pin.label));
							cmd.Parameters.Add(new SQLiteParameter("note", pin.note));
							cmd.Parameters.Add(new SQLiteParameter("lon", pin.lon));
							cmd.Parameters.Add(new SQLiteParameter("lat", pin.lat));
							cmd.Parameters.Add(new SQLiteParameter("cat", i));
							cmd.Parameters.Add(new SQLiteParameter("scale", DbType.AnsiString));
							cmd.ExecuteNonQuery();
						}
					}
					
				}
				trans.Commit();
				trans.Dispose();
				conn.Close();
			}
			
		}

		/// <summary>
		/// Создание новой папки в Droyd.
		/// </summary>
		private void cmdDroydNewCategory_Click(object sender, EventArgs e)
		{
			// Categories are always top-level nodes, matching the flat layout WriteDroydFile
			// expects.
			FolderNode newFolder = new FolderNode(Resources.newFolderLabel);
			treeDroyd.Nodes.Add(newFolder);
			newFolder.BeginEdit();
			cmdSaveDroyd.Enabled = droydChanged = true;
		}

		/// <summary>
		/// Вызов сохранения Droyd.
		/// </summary>
		private void cmdSaveDroyd_Click(object sender, EventArgs e)
		{
			// The target is the file that was loaded, not whatever path is currently typed in the
			// combo.
			if (!File.Exists(currentDroydFile))
			{
				MessageBox.Show(Resources.droydFileError);
				return;
			}
			try
			{
				WriteDroydFile(currentDroydFile, treeDroyd.Nodes);
				cmdSaveDroyd.Enabled = droydChanged = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(Resources.fileSaveError, ex.Message));
			}
		}
        
		/// <summary>
		/// Вызов загрузки при изменении пути к Droyd-базе.
		/// </summary>
		private void cboDroydPath_TextChanged(object sender, EventArgs e)
		{
			// This fires on every keystroke, so partial paths are ignored until the text names an
			// existing file.
			if (!File.Exists(cboDroydPath.Text)) return;
			if (SaveAskDroyd(sender, e)) return;
			
			try
			{
				// The database is read completely before the tree is cleared, so a failure leaves
				// the previous nodes shown.
				List<FolderNode> nodes = ReadDroydFile(cboDroydPath.Text);
				treeDroyd.Nodes.Clear();
				foreach (FolderNode tnode in nodes)
					treeDroyd.Nodes.Add(tnode);
				treeDroyd.ExpandAll();
				cmdDroydNewCategory.Enabled = treeDroyd.Enabled = true;
				currentDroydFile = cboDroydPath.Text;
			}
			catch (Exception ex)
			{
				// On failure, editing is disabled, but currentDroydFile still names the previously
				// loaded database.
				cmdDroydNewCategory.Enabled = treeDroyd.Enabled = false;
				MessageBox.Show(string.Format(Resources.fileLoadError, ex.Message));
			}
		}
		
		/// <summary>
		/// Выбор файла SQLite для открытия.
		/// </summary>
		private void cmdOpenDroyd_Click(object sender, EventArgs e)
		{
			if (SaveAskDroyd(sender, e)) return;
			
			OpenFileDialog dlg = new OpenFileDialog
			                     	{
			                     		AddExtension = true,
			                     		CheckFileExists = true,
			                     		CheckPathExists = true,
			                     		DefaultExt = ".sqlite",
			                     		DereferenceLinks = true,
			                     		Filter = Resources.sqliteFilter,
			                     		Title = Resources.droydOpenTitle,
			                     	};
			if (dlg.ShowDialog() != DialogResult.OK) return;
			// Setting Text triggers cboDroydPath_TextChanged, which loads the file. Its own
			// SaveAskDroyd finds the flag already cleared by the prompt above, so the user is
			// asked only once.
			cboDroydPath.Text = dlg.FileName;
		}
		
		#endregion Droyd   = = = = = = = = = = = = = = = = = = = = = = = = = = =
        
		#region   Tree      = = = = = = = = = = = = = = = = = = = = = = = = = =
		
		/// <summary>
		/// Общее событие для кнопки Delete в обоих деревьях.
		/// </summary>
		private void tree_KeyDown(object sender, KeyEventArgs e)
		{
			// One handler serves both trees, which are told apart only at the points where a
			// changed flag must be set.
			TreeView tree = (TreeView)sender;
			TreeNode tnode = tree.SelectedNode;
			if (tnode == null) return;
			
			if (e.KeyCode == Keys.Delete)
			{
				if (tnode is PinNode)
				{
					// Pins always sit inside a folder in both trees, so Parent is never null here.
					tnode.Parent.Nodes.Remove(tnode);
					if (tree == treeKML)
					{
						cmdSaveKML.Enabled = kmlChanged = true;
					}
					else if (tree == treeDroyd)
					{
						cmdSaveDroyd.Enabled = droydChanged = true;
					}
					else throw new ApplicationException();
				}
				else if (tnode is FolderNode)
				{
					// The KML root must stay because saving writes Nodes[0]. Droyd categories sit
					// at level 0 and may be deleted.
					if (tree == treeKML && tnode.Level == 0) return;
					// Confirmation is asked only when a folder has more than one child. Empty and
					// single-child folders go at once.
					if (tnode.Nodes.Count > 1 && MessageBox.Show(Resources.folderDeleteMsg, Resources.sureMsgTitle, MessageBoxButtons.YesNo) != DialogResult.Yes) return;
					// Level-0 nodes have no Parent and are held directly in tree.Nodes.
					if (tnode.Level == 0) tree.Nodes.Remove(tnode);
					else tnode.Parent.Nodes.Remove(tnode);
					if (tree == treeKML)
					{
						cmdSaveKML.Enabled = kmlChanged = true;
					}
					else if (tree == treeDroyd)
					{
						cmdSaveDroyd.Enabled = droydChanged = true;
					}
					else throw new ApplicationException();
				}
			}
			else if (e.KeyCode == Keys.F2)
			{
				tnode.BeginEdit();
			}
			else if (e.KeyCode == Keys.Return)
			{
				// Enter behaves like a double-click and opens the pin editor for a selected pin.
				tree_DoubleClick(sender, e);
			}
		}
		
		/// <summary>
		/// Общее событие для открытия метки для редактирования.
		/// </summary>
		private void tree_DoubleClick(object sender, EventArgs e)
		{
			TreeView tree = (TreeView)sender;
			if (tree.SelectedNode == null) return;
			// The tree is marked changed only when the dialog returns OK. Folders are ignored
			// here.
			if (tree.SelectedNode is PinNode && new frmEditPin((PinNode)tree.SelectedNode).ShowDialog() == DialogResult.OK)
				if (tree == treeKML)
				{
					cmdSaveKML.Enabled = kmlChanged = true;
				}
				else if (tree == treeDroyd)
				{
					cmdSaveDroyd.Enabled = droydChanged = true;
				}
		}
		
		/// <summary>
		/// Общее событие для начала драг-н-дропа.
		/// </summary>
		private void tree_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// The drag is always started on treeKML. The real source is carried in DragDropInfo,
			// and each target's DragOver picks Copy or Move from it.
			treeKML.DoDragDrop(new DragDropInfo((TreeNode)e.Item, (TreeView)sender), DragDropEffects.Copy | DragDropEffects.Move);
		}
		
		#region   KML-Tree       = = = = = = = = = = = = = = = = = = = = = = = = =

		/// <summary>
		/// Драг-овер для KML.
		/// </summary>
		private void treeKML_DragOver(object sender, DragEventArgs e)
		{
			// Data that is not DragDropInfo comes from outside. A file drop is shown as Link when
			// any dropped file ends in .kml, and anything else keeps the default effect.
			if (!e.Data.GetDataPresent(typeof(DragDropInfo)))
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
					foreach (var file in files)
						if (Path.GetExtension(file).ToLower() == ".kml")
						{
							e.Effect = DragDropEffects.Link;
							break;
						}
				}
				return;
			}
			// The effect stays None unless a rule below allows the drop. DragDrop is not raised
			// for a None effect, so these rules also guard treeKML_DragDrop.
			e.Effect = DragDropEffects.None;
			DragDropInfo info = (DragDropInfo)e.Data.GetData(typeof(DragDropInfo));
			// Drag events give screen coordinates, so they are converted before hit-testing.
			TreeNode t = treeKML.GetNodeAt(treeKML.PointToClient(new Point(e.X, e.Y)));
			if (t == null) return;
			// Hovering a pin targets its parent folder and clears the selection. Hovering a folder
			// selects it as a highlight.
			if (t is PinNode)
			{
				t = t.Parent;
				treeKML.SelectedNode = null;
			}
			else treeKML.SelectedNode = t;
			// For example, dragging Root\A over Root\AB is allowed, because "Root\AB\" does not
			// start with "Root\A\". Without the added separators the prefix test would refuse it.
			if (info.source == treeKML)
			{
				// A move within the KML tree is refused onto the node itself, into its own subtree
				// (its FullPath and a separator begin the target's), and for a folder, onto its
				// current parent, where nothing would change.
				if (t is FolderNode && t != info.data && !(t.FullPath + treeKML.PathSeparator).StartsWith(info.data.FullPath + treeKML.PathSeparator, StringComparison.Ordinal) && !(info.data is FolderNode && info.data.Parent == t))
					e.Effect = DragDropEffects.Move;
			}
			else
			{
				// From the Droyd tree, any folder accepts a copy.
				if (t is FolderNode) e.Effect = DragDropEffects.Copy;
			}
		}
		
		/// <summary>
		/// Драг-дроп для KML.
		/// </summary>
		private void treeKML_DragDrop(object sender, DragEventArgs e)
		{
			// For a file drop only the first .kml file is opened, after the usual save prompt.
			if (!e.Data.GetDataPresent(typeof(DragDropInfo)))
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
					foreach (var file in files)
						if (Path.GetExtension(file).ToLower() == ".kml")
						{
							if (SaveAskKML(sender, e)) break;
							OpenKMLFile(file);
							break;
						}
				}
				return;
			}
			
			DragDropInfo info = (DragDropInfo)e.Data.GetData(typeof(DragDropInfo));
			TreeNode t = treeKML.GetNodeAt(treeKML.PointToClient(new Point(e.X, e.Y)));
			if (t == null) return;
			TreeNode dest;
			if (t is PinNode)
			{
				dest = t.Parent;
			}
			else
			{
				dest = t;
			}
			// A drop on the dragged node itself does nothing.
			if (!(dest is FolderNode) || t == info.data) return;
			
			cmdSaveKML.Enabled = kmlChanged = true;
			
			// Dropping on a folder appends to it. Dropping on a pin inserts before that pin in its
			// parent folder.
			if (t == dest)
				if (info.source == treeKML)
				{
					// The node is detached first because a TreeNode can belong to only one
					// collection.
					info.data.Parent.Nodes.Remove(info.data);
					dest.Nodes.Add(info.data);
				}
				else if (info.data is PinNode)
				{
					// Items from the Droyd tree are cloned, so the database tree keeps its nodes.
					dest.Nodes.Add(((PinNode)info.data).CloneNode());
				}
				else if (info.data is FolderNode)
				{
					dest.Nodes.Add(((FolderNode)info.data).CloneFolder());
				}
				else return;
			else
			{
				int pos = dest.Nodes.IndexOf(t);
				if (info.source == treeKML)
				{
					info.data.Parent.Nodes.Remove(info.data);
					dest.Nodes.Insert(pos, info.data);
				}
				else if (info.data is PinNode)
				{
					dest.Nodes.Insert(pos, ((PinNode)info.data).CloneNode());
				}
				else if (info.data is FolderNode)
				{
					dest.Nodes.Insert(pos, ((FolderNode)info.data).CloneFolder());
				}
				else return;
			}
		}

		#endregion KML-Tree   = = = = = = = = = = = = = = = = = = = = = = = = =

		#region Droyd-Tree    = = = = = = = = = = = = = = = = = = = = = = = = =

		/// <summary>
		/// Драг-овер для Droyd.
		/// </summary>
		private void treeDroyd_DragOver(object sender, DragEventArgs e)
		{
			// The Droyd tree accepts only nodes dragged from the trees, not files.
			if (!e.Data.GetDataPresent(typeof(DragDropInfo))) return;
			e.Effect = DragDropEffects.None;
			DragDropInfo info = (DragDropInfo)e.Data.GetData(typeof(DragDropInfo));
			TreeNode t = treeDroyd.GetNodeAt(treeDroyd.PointToClient(new Point(e.X, e.Y)));
			
			// Пустота - создание нового из KML
			if (t == null)
			{
				// Empty space accepts only a KML folder, which becomes a new category.
				if (info.source != treeDroyd && info.data is FolderNode) e.Effect = DragDropEffects.Copy;
				return;
			}

			// Метка - рассматриваем папку, пометка драг-овер
			if (t is PinNode)
			{
				t = t.Parent;
				treeDroyd.SelectedNode = null;
			}
			else
			{
				treeDroyd.SelectedNode = t;
			}
			
			// Droyd, уже имеем папку-цель - переносим
			if (info.source == treeDroyd)
			{
				// Within Droyd, every target is a category. Dropping one category on another
				// merges its pins there, as treeDroyd_DragDrop does.
				if (t is FolderNode && t != info.data)
				{
					e.Effect = DragDropEffects.Move;
				}
			}
			
			// KML - допускаем только папки, т.к. папки обязательно нужны в Droyd
			else
			{
				// From KML, any folder target accepts a copy.
				if (t is FolderNode) e.Effect = DragDropEffects.Copy;
			}
		}
		
		/// <summary>
		/// Драг-дроп для Droyd.
		/// </summary>
		private void treeDroyd_DragDrop(object sender, DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(DragDropInfo)))
				return;
			DragDropInfo info = (DragDropInfo)e.Data.GetData(typeof(DragDropInfo));
			TreeNode t = treeDroyd.GetNodeAt(treeDroyd.PointToClient(new Point(e.X, e.Y)));
			if (t == null)
			{
				if (info.source != treeDroyd && info.data is FolderNode)		// создание нового
				{
					FolderNode newFolder = new FolderNode(info.data.Text);
					// The new category receives clones of the pins GetPinList returns for the KML
					// folder. The folder's own structure is not copied.
					foreach (var pin in ((FolderNode)info.data).GetPinList()) newFolder.Nodes.Add(pin.CloneNode());
					treeDroyd.Nodes.Add(newFolder);
					cmdSaveDroyd.Enabled = droydChanged = true;
				}
				return;
			}
			TreeNode dest;
			if (t is PinNode)
			{
				dest = t.Parent;
			}
			else
			{
				dest = t;
			}
			if (dest is FolderNode && t != info.data)
			{
				cmdSaveDroyd.Enabled = droydChanged = true;
				if (info.data is FolderNode)				// перетаскивание папок
				{
					if (info.source == treeDroyd)			// внутри Droyd : переносим метки в папку-цель
					{
						// The pins are gathered first, because the collection cannot be changed
						// while it is being enumerated. Clear then detaches them so they can be
						// added to another folder. The emptied source category stays in place.
						List<TreeNode> pins = new List<TreeNode>();
						foreach (var pin in info.data.Nodes) pins.Add((TreeNode)pin);
						info.data.Nodes.Clear();
						foreach (var pin in pins) dest.Nodes.Add(pin);
					}
					else									// из KML : перетаскиваем содержимое папки
					{
						foreach (var pin in ((FolderNode)info.data).GetPinList()) dest.Nodes.Add(pin.CloneNode());
					}
				}
				else										// перетаскивание меток
				{
					if (t == dest) 							// Перетаскиваем в папку
					{
						if (info.source == treeDroyd)		// перемещаем внутри базы
						{
							info.data.Parent.Nodes.Remove(info.data);
							dest.Nodes.Add(info.data);
						}
						else							 	// добавляем из KML
						{
							dest.Nodes.Add(((PinNode)info.data).CloneNode());		// не перемещаем из KML
						}
					}
					else // t - метка
					{
						// The new pin goes before the pin it was dropped on.
						int pos = dest.Nodes.IndexOf(t);
						if (info.source == treeDroyd)		// перемещаем внутри базы
						{
							info.data.Parent.Nodes.Remove(info.data);
							dest.Nodes.Insert(pos, info.data);
						}
						else							 	// добавляем из KML
						{
							dest.Nodes.Insert(pos, ((PinNode)info.data).CloneNode());		// не перемещаем из KML
						}
					}
				}
			}
		}

		#endregion Droyd-Tree = = = = = = = = = = = = = = = = = = = = = = = = =

		/// <summary>
		/// Общее событие для раскрытия папки.
		/// </summary>
		private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// Index 2 is the opened-folder image in img. Both indexes are set so a selected node
			// shows the same icon.
			e.Node.SelectedImageIndex = e.Node.ImageIndex = 2;
		}

		/// <summary>
		/// Общее событие для сворачивания папки.
		/// </summary>
		private void tree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			// Index 1 is the closed-folder image in img.
			e.Node.SelectedImageIndex = e.Node.ImageIndex = 1;
		}

		/// <summary>
		/// Общее событие для завершения переименования.
		/// </summary>
		private void tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Label is null when the edit ended without a change. Cancelling also rejects an empty
			// name and keeps the old text.
			if (e.Label == null || e.Label == "") { e.CancelEdit = true; return; }
			// For pins, the label lives in Pin and is copied there. Folder names are read from
			// Text when saving. Both renames set the changed flags.
			if (e.Node is PinNode)
			{
				((PinNode)e.Node).Pin.label = e.Label;
			}
			// The sender tells which changed flag to set.
			if (sender == treeKML)
			{
				cmdSaveKML.Enabled = kmlChanged = true;
			}
			else if (sender == treeDroyd)
			{
				cmdSaveDroyd.Enabled = droydChanged = true;
			}
		}

		#endregion Tree    = = = = = = = = = = = = = = = = = = = = = =

		#region Designer   = = = = = = = = = = = = = = = = = = = = = = = = = =

		private IContainer components;
		private SplitContainer split;
		private Button cmdOpenKML;
		private Label lblKMLSource;
		private GroupBox grpKML;
		private TreeView treeKML;
		private ImageList img;
		private GroupBox grpDroyd;
		private Label label1;
		private ComboBox cboDroydPath;
		private TreeView treeDroyd;
		private Button cmdSaveKMLAs;
		private Button cmdSaveKML;
		private Button cmdSaveDroyd;
		private Button cmdKMLNewFolder;
		private Button cmdDroydNewCategory;
		private Label label2;
		private Button cmdOpenDroyd;

		/// <summary>
		/// Освобождение ресурсов.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which owns the image list.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both trees share the KeyDown, DoubleClick, ItemDrag, label-edit and expand/collapse
		/// handlers. For each tree, DragEnter and DragOver go to the same method, so the drop
		/// effect is set as soon as a drag enters. The image keys are set in order so that indexes
		/// 0, 1 and 2 match the pin, folder and opened-folder images used by the tree handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
			this.split = new SplitContainer();
			this.grpKML = new GroupBox();
			this.cmdKMLNewFolder = new Button();
			this.cmdSaveKMLAs = new Button();
			this.cmdSaveKML = new Button();
			this.treeKML = new TreeView();
			this.img = new ImageList(this.components);
			this.lblKMLSource = new Label();
			this.cmdOpenKML = new Button();
			this.grpDroyd = new GroupBox();
			this.cmdOpenDroyd = new Button();
			this.label2 = new Label();
			this.cmdDroydNewCategory = new Button();
			this.cmdSaveDroyd = new Button();
			this.treeDroyd = new TreeView();
			this.cboDroydPath = new ComboBox();
			this.label1 = new Label();
			this.split.Panel1.SuspendLayout();
			this.split.Panel2.SuspendLayout();
			this.split.SuspendLayout();
			this.grpKML.SuspendLayout();
			this.grpDroyd.SuspendLayout();
			this.SuspendLayout();
			// 
			// split
			// 
			resources.ApplyResources(this.split, "split");
			this.split.Name = "split";
			resources.ApplyResources(this.split.Panel1, "split.Panel1");
			this.split.Panel1.Controls.Add(this.grpKML);
			resources.ApplyResources(this.split.Panel2, "split.Panel2");
			this.split.Panel2.Controls.Add(this.grpDroyd);
			// 
			// grpKML
			// 
			resources.ApplyResources(this.grpKML, "grpKML");
			this.grpKML.Controls.Add(this.cmdKMLNewFolder);
			this.grpKML.Controls.Add(this.cmdSaveKMLAs);
			this.grpKML.Controls.Add(this.cmdSaveKML);
			this.grpKML.Controls.Add(this.treeKML);
			this.grpKML.Controls.Add(this.lblKMLSource);
			this.grpKML.Controls.Add(this.cmdOpenKML);
			this.grpKML.Name = "grpKML";
			this.grpKML.TabStop = false;
			// 
			// cmdKMLNewFolder
			// 
			resources.ApplyResources(this.cmdKMLNewFolder, "cmdKMLNewFolder");
			this.cmdKMLNewFolder.Name = "cmdKMLNewFolder";
			this.cmdKMLNewFolder.UseVisualStyleBackColor = true;
			this.cmdKMLNewFolder.Click += new EventHandler(this.cmdKMLNewFolder_Click);
			// 
			// cmdSaveKMLAs
			// 
			resources.ApplyResources(this.cmdSaveKMLAs, "cmdSaveKMLAs");
			this.cmdSaveKMLAs.Name = "cmdSaveKMLAs";
			this.cmdSaveKMLAs.UseVisualStyleBackColor = true;
			this.cmdSaveKMLAs.Click += new EventHandler(this.cmdSaveKMLAs_Click);
			// 
			// cmdSaveKML
			// 
			resources.ApplyResources(this.cmdSaveKML, "cmdSaveKML");
			this.cmdSaveKML.Name = "cmdSaveKML";
			this.cmdSaveKML.UseVisualStyleBackColor = true;
			this.cmdSaveKML.Click += new EventHandler(this.cmdSaveKML_Click);
			// 
			// treeKML
			// 
			this.treeKML.AllowDrop = true;
			resources.ApplyResources(this.treeKML, "treeKML");
			this.treeKML.HideSelection = false;
			this.treeKML.ImageList = this.img;
			this.treeKML.LabelEdit = true;
			this.treeKML.Name = "treeKML";
			this.treeKML.ShowRootLines = false;
			this.treeKML.AfterLabelEdit += new NodeLabelEditEventHandler(this.tree_AfterLabelEdit);
			this.treeKML.BeforeExpand += new TreeViewCancelEventHandler(this.tree_BeforeExpand);
			this.treeKML.DoubleClick += new EventHandler(this.tree_DoubleClick);
			this.treeKML.BeforeCollapse += new TreeViewCancelEventHandler(this.tree_BeforeCollapse);
			this.treeKML.DragDrop += new DragEventHandler(this.treeKML_DragDrop);
			this.treeKML.AfterSelect += new TreeViewEventHandler(this.treeKML_AfterSelect);
			this.treeKML.DragEnter += new DragEventHandler(this.treeKML_DragOver);
			this.treeKML.KeyDown += new KeyEventHandler(this.tree_KeyDown);
			this.treeKML.ItemDrag += new ItemDragEventHandler(this.tree_ItemDrag);
			this.treeKML.DragOver += new DragEventHandler(this.treeKML_DragOver);
			// 
			// img
			// 
			this.img.ImageStream = (ImageListStreamer)resources.GetObject("img.ImageStream");
			this.img.TransparentColor = Color.Transparent;
			this.img.Images.SetKeyName(0, "marker_rounded_light_blue.png");
			this.img.Images.SetKeyName(1, "folder_classic.png");
			this.img.Images.SetKeyName(2, "folder_classic_opened.png");
			// 
			// lblKMLSource
			// 
			resources.ApplyResources(this.lblKMLSource, "lblKMLSource");
			this.lblKMLSource.Name = "lblKMLSource";
			// 
			// cmdOpenKML
			// 
			resources.ApplyResources(this.cmdOpenKML, "cmdOpenKML");
			this.cmdOpenKML.Name = "cmdOpenKML";
			this.cmdOpenKML.UseVisualStyleBackColor = true;
			this.cmdOpenKML.Click += new EventHandler(this.cmdOpenKML_Click);
			// 
			// grpDroyd
			// 
			resources.ApplyResources(this.grpDroyd, "grpDroyd");
			this.grpDroyd.Controls.Add(this.cmdOpenDroyd);
			this.grpDroyd.Controls.Add(this.label2);
			this.grpDroyd.Controls.Add(this.cmdDroydNewCategory);
			this.grpDroyd.Controls.Add(this.cmdSaveDroyd);
			this.grpDroyd.Controls.Add(this.treeDroyd);
			this.grpDroyd.Controls.Add(this.cboDroydPath);
			this.grpDroyd.Controls.Add(this.label1);
			this.grpDroyd.Name = "grpDroyd";
			this.grpDroyd.TabStop = false;
			// 
			// cmdOpenDroyd
			// 
			resources.ApplyResources(this.cmdOpenDroyd, "cmdOpenDroyd");
			this.cmdOpenDroyd.Name = "cmdOpenDroyd";
			this.cmdOpenDroyd.UseVisualStyleBackColor = true;
			this.cmdOpenDroyd.Click += new EventHandler(this.cmdOpenDroyd_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cmdDroydNewCategory
			// 
			resources.ApplyResources(this.cmdDroydNewCategory, "cmdDroydNewCategory");
			this.cmdDroydNewCategory.Name = "cmdDroydNewCategory";
			this.cmdDroydNewCategory.UseVisualStyleBackColor = true;
			this.cmdDroydNewCategory.Click += new EventHandler(this.cmdDroydNewCategory_Click);
			// 
			// cmdSaveDroyd
			// 
			resources.ApplyResources(this.cmdSaveDroyd, "cmdSaveDroyd");
			this.cmdSaveDroyd.Name = "cmdSaveDroyd";
			this.cmdSaveDroyd.UseVisualStyleBackColor = true;
			this.cmdSaveDroyd.Click += new EventHandler(this.cmdSaveDroyd_Click);
			// 
			// treeDroyd
			// 
			this.treeDroyd.AllowDrop = true;
			resources.ApplyResources(this.treeDroyd, "treeDroyd");
			this.treeDroyd.HideSelection = false;
			this.treeDroyd.ImageList = this.img;
			this.treeDroyd.LabelEdit = true;
			this.treeDroyd.Name = "treeDroyd";
			this.treeDroyd.AfterLabelEdit += new NodeLabelEditEventHandler(this.tree_AfterLabelEdit);
			this.treeDroyd.BeforeExpand += new TreeViewCancelEventHandler(this.tree_BeforeExpand);
			this.treeDroyd.DoubleClick += new EventHandler(this.tree_DoubleClick);
			this.treeDroyd.BeforeCollapse += new TreeViewCancelEventHandler(this.tree_BeforeCollapse);
			this.treeDroyd.DragDrop += new DragEventHandler(this.treeDroyd_DragDrop);
			this.treeDroyd.DragEnter += new DragEventHandler(this.treeDroyd_DragOver);
			this.treeDroyd.KeyDown += new KeyEventHandler(this.tree_KeyDown);
			this.treeDroyd.ItemDrag += new ItemDragEventHandler(this.tree_ItemDrag);
			this.treeDroyd.DragOver += new DragEventHandler(this.treeDroyd_DragOver);
			// 
			// cboDroydPath
			// 
			resources.ApplyResources(this.cboDroydPath, "cboDroydPath");
			this.cboDroydPath.FormattingEnabled = true;
			this.cboDroydPath.Name = "cboDroydPath";
			this.cboDroydPath.TextChanged += new EventHandler(this.cboDroydPath_TextChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// frmMain
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.split);
			this.Name = "frmMain";
			this.FormClosing += new FormClosingEventHandler(this.frmMain_FormClosing);
			this.split.Panel1.ResumeLayout(false);
			this.split.Panel2.ResumeLayout(false);
			this.split.ResumeLayout(false);
			this.grpKML.ResumeLayout(false);
			this.grpKML.PerformLayout();
			this.grpDroyd.ResumeLayout(false);
			this.grpDroyd.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion Designer = = = = = = = = = = = = = = = = = = = = = = = = = =

	}
}
