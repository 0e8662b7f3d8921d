/*
 * A modal dialog that edits one pin through its tree node. The constructor copies the pin's label,
 * note and coordinates into text boxes. OK writes them back only when both coordinates parse, then
 * renames the node and sets DialogResult to OK, which closes the dialog. Cancel closes it through
 * its own DialogResult and writes nothing. The node is changed in place, so the caller sees the
 * edits through its own reference.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PinEditor.Properties;

namespace PinEditor
{
	public class frmEditPin : Form
	{
		#region Form      = = = = = = = = = = = = = = = = = = = = = = = = = = =

		/// <summary>
		/// Редактируемый узел.
		/// </summary>
		private readonly PinNode node;

		/// <summary>
		/// Конструктор. Заполнение полей из метки.
		/// </summary>
		public frmEditPin(PinNode node)
		{
			InitializeComponent();
			this.node = node;
			txtLabel.Text = node.Pin.label;
			txtNote.Text = node.Pin.note;
			// The "R" format gives text that parses back to the same double, so pressing OK
			// without edits does not shift a coordinate such as 28.1234567.
			txtLon.Text = node.Pin.lon.ToString("R");
			txtLat.Text = node.Pin.lat.ToString("R");
		}

		/// <summary>
		/// Запись полей в метку.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Coordinates are read in the current culture, as ReadKMLPlacemark reads them. A value
			// that is not a number keeps the dialog open and the pin unchanged.
			double lon, lat;
			if (!double.TryParse(txtLon.Text, out lon) || !double.TryParse(txtLat.Text, out lat))
			{
				lblError.Text = Resources.coordError;
				return;
			}
			node.Pin.label = txtLabel.Text;
			node.Pin.note = txtNote.Text;
			node.Pin.lon = lon;
			node.Pin.lat = lat;
			// The node takes its text from the label only when it is built, so without this line
			// the tree would keep showing the old name.
			node.Text = txtLabel.Text;
			DialogResult = DialogResult.OK;
		}

		#endregion Form    = = = = = = = = = = = = = = = = = = = = = = = = = = =

		#region Designer   = = = = = = = = = = = = = = = = = = = = = = = = = =

		private Label lblLabel;
		private TextBox txtLabel;
		private Label lblNote;
		private TextBox txtNote;
		private Label lblLon;
		private TextBox txtLon;
		private Label lblLat;
		private TextBox txtLat;
		private Label lblError;
		private Button cmdOK;
		private Button cmdCancel;

		private void InitializeComponent()
		{
			this.lblLabel = new Label();
			this.txtLabel = new TextBox();
			this.lblNote = new Label();
			this.txtNote = new TextBox();
			this.lblLon = new Label();
			this.txtLon = new TextBox();
			this.lblLat = new Label();
			this.txtLat = new TextBox();
			this.lblError = new Label();
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.SuspendLayout();
			// 
			// lblLabel
			// 
			this.lblLabel.Location = new Point(12, 15);
			this.lblLabel.Size = new Size(72, 17);
			this.lblLabel.Text = "Name:";
			// 
			// txtLabel
			// 
			this.txtLabel.Location = new Point(90, 12);
			this.txtLabel.Size = new Size(242, 20);
			this.txtLabel.TabIndex = 0;
			// 
			// lblNote
			// 
			this.lblNote.Location = new Point(12, 41);
			this.lblNote.Size = new Size(72, 17);
			this.lblNote.Text = "Note:";
			// 
			// txtNote
			// 
			this.txtNote.Location = new Point(90, 38);
			this.txtNote.Size = new Size(242, 20);
			this.txtNote.TabIndex = 1;
			// 
			// lblLon
			// 
			this.lblLon.Location = new Point(12, 67);
			this.lblLon.Size = new Size(72, 17);
			this.lblLon.Text = "Longitude:";
			// 
			// txtLon
			// 
			this.txtLon.Location = new Point(90, 64);
			this.txtLon.Size = new Size(150, 20);
			this.txtLon.TabIndex = 2;
			// 
			// lblLat
			// 
			this.lblLat.Location = new Point(12, 93);
			this.lblLat.Size = new Size(72, 17);
			this.lblLat.Text = "Latitude:";
			// 
			// txtLat
			// 
			this.txtLat.Location = new Point(90, 90);
			this.txtLat.Size = new Size(150, 20);
			this.txtLat.TabIndex = 3;
			// 
			// lblError
			// 
			this.lblError.ForeColor = Color.Red;
			this.lblError.Location = new Point(12, 119);
			this.lblError.Size = new Size(320, 17);
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new Point(176, 143);
			this.cmdOK.Size = new Size(75, 23);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Location = new Point(257, 143);
			this.cmdCancel.Size = new Size(75, 23);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "Cancel";
			// 
			// frmEditPin
			// 
			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new Size(344, 178);
			this.Controls.AddRange(new Control[] { this.lblLabel, this.txtLabel, this.lblNote, this.txtNote, this.lblLon, this.txtLon, this.lblLat, this.txtLat, this.lblError, this.cmdOK, this.cmdCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Pin";
			this.ResumeLayout(false);
		}

		#endregion Designer = = = = = = = = = = = = = = = = = = = = = = = = = =
	}
}
