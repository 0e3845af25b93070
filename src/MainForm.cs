/*
 * This is the main window and the entry point. The user picks a DSN through DSNForm, which writes
 * into txtDSN, picks an output path and chooses operations. Run then builds a ViewSchemaForm to
 * save and/or view the schema, or a ViewDbGridForm to browse the data. Each dialog is created per
 * click and disposed after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data.Odbc;

namespace MySql_Schema
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAbout;
		private System.Windows.Forms.Button btnInputDB;
		public  System.Windows.Forms.TextBox txtDSN;
		private System.Windows.Forms.GroupBox grpbxDB;
		private System.Windows.Forms.GroupBox grpbxFile;
		private System.Windows.Forms.Button btnSaveTxt;
		public  System.Windows.Forms.TextBox txtSchema;
		private System.Windows.Forms.Button btnRun;
		private System.Windows.Forms.GroupBox grpbxOperation;
		private System.Windows.Forms.CheckBox chkbxSaveSchema;
		private System.Windows.Forms.RadioButton rbtnView;
		private System.Windows.Forms.RadioButton rbtnGrid;
		private System.Windows.Forms.GroupBox grpbxBtns;
		private System.Windows.Forms.StatusBar stsbrMain;
		private System.Windows.Forms.Button btnClose;

		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpbxDB = new System.Windows.Forms.GroupBox();
			this.txtDSN = new System.Windows.Forms.TextBox();
			this.btnInputDB = new System.Windows.Forms.Button();
			this.btnAbout = new System.Windows.Forms.Button();
			this.grpbxFile = new System.Windows.Forms.GroupBox();
			this.txtSchema = new System.Windows.Forms.TextBox();
			this.btnSaveTxt = new System.Windows.Forms.Button();
			this.btnRun = new System.Windows.Forms.Button();
			this.grpbxOperation = new System.Windows.Forms.GroupBox();
			this.rbtnGrid = new System.Windows.Forms.RadioButton();
			this.rbtnView = new System.Windows.Forms.RadioButton();
			this.chkbxSaveSchema = new System.Windows.Forms.CheckBox();
			this.grpbxBtns = new System.Windows.Forms.GroupBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.stsbrMain = new System.Windows.Forms.StatusBar();
			this.grpbxDB.SuspendLayout();
			this.grpbxFile.SuspendLayout();
			this.grpbxOperation.SuspendLayout();
			this.grpbxBtns.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpbxDB
			// 
			this.grpbxDB.Controls.Add(this.txtDSN);
			this.grpbxDB.Controls.Add(this.btnInputDB);
			this.grpbxDB.Location = new System.Drawing.Point(0, 8);
			this.grpbxDB.Name = "grpbxDB";
			this.grpbxDB.Size = new System.Drawing.Size(352, 64);
			this.grpbxDB.TabIndex = 0;
			this.grpbxDB.TabStop = false;
			this.grpbxDB.Text = "Target Database";
			// 
			// txtDSN
			// 
			this.txtDSN.Enabled = false;
			this.txtDSN.Location = new System.Drawing.Point(8, 24);
			this.txtDSN.Name = "txtDSN";
			this.txtDSN.Size = new System.Drawing.Size(176, 20);
			this.txtDSN.TabIndex = 8;
			this.txtDSN.Text = "";
			// 
			// btnInputDB
			// 
			this.btnInputDB.Location = new System.Drawing.Point(192, 24);
			this.btnInputDB.Name = "btnInputDB";
			this.btnInputDB.Size = new System.Drawing.Size(152, 24);
			this.btnInputDB.TabIndex = 9;
			this.btnInputDB.Text = "Select the Target Database";
			this.btnInputDB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnInputDB.Click += new System.EventHandler(this.btnInputDB_Click);
			// 
			// btnAbout
			// 
			this.btnAbout.Location = new System.Drawing.Point(137, 16);
			this.btnAbout.Name = "btnAbout";
			this.btnAbout.TabIndex = 1;
			this.btnAbout.Text = "About";
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// grpbxFile
			// 
			this.grpbxFile.Controls.Add(this.txtSchema);
			this.grpbxFile.Controls.Add(this.btnSaveTxt);
			this.grpbxFile.Location = new System.Drawing.Point(0, 72);
			this.grpbxFile.Name = "grpbxFile";
			this.grpbxFile.Size = new System.Drawing.Size(352, 64);
			this.grpbxFile.TabIndex = 2;
			this.grpbxFile.TabStop = false;
			this.grpbxFile.Text = "Output File";
			// 
			// txtSchema
			// 
			this.txtSchema.Location = new System.Drawing.Point(8, 24);
			this.txtSchema.Name = "txtSchema";
			this.txtSchema.Size = new System.Drawing.Size(176, 20);
			this.txtSchema.TabIndex = 8;
			this.txtSchema.Text = "";
			// 
			// btnSaveTxt
			// 
			this.btnSaveTxt.Location = new System.Drawing.Point(192, 24);
			this.btnSaveTxt.Name = "btnSaveTxt";
			this.btnSaveTxt.Size = new System.Drawing.Size(152, 24);
			this.btnSaveTxt.TabIndex = 10;
			this.btnSaveTxt.Text = "Save Schema File As";
			this.btnSaveTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSaveTxt.Click += new System.EventHandler(this.btnSaveTxt_Click);
			// 
			// btnRun
			// 
			this.btnRun.Location = new System.Drawing.Point(256, 208);
			this.btnRun.Name = "btnRun";
			this.btnRun.TabIndex = 11;
			this.btnRun.Text = "Run";
			this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
			// 
			// grpbxOperation
			// 
			this.grpbxOperation.Controls.Add(this.rbtnGrid);
			this.grpbxOperation.Controls.Add(this.rbtnView);
			this.grpbxOperation.Controls.Add(this.chkbxSaveSchema);
			this.grpbxOperation.Location = new System.Drawing.Point(0, 136);
			this.grpbxOperation.Name = "grpbxOperation";
			this.grpbxOperation.Size = new System.Drawing.Size(352, 56);
			this.grpbxOperation.TabIndex = 12;
			this.grpbxOperation.TabStop = false;
			this.grpbxOperation.Text = "Operations to Run";
			// 
			// rbtnGrid
			// 
			this.rbtnGrid.Location = new System.Drawing.Point(208, 24);
			this.rbtnGrid.Name = "rbtnGrid";
			this.rbtnGrid.Size = new System.Drawing.Size(136, 16);
			this.rbtnGrid.TabIndex = 14;
			this.rbtnGrid.Text = "View Database In Grid";
			this.rbtnGrid.CheckedChanged += new System.EventHandler(this.rbtnGrid_CheckedChanged);
			// 
			// rbtnView
			// 
			this.rbtnView.Location = new System.Drawing.Point(112, 24);
			this.rbtnView.Name = "rbtnView";
			this.rbtnView.Size = new System.Drawing.Size(96, 16);
			this.rbtnView.TabIndex = 13;
			this.rbtnView.Text = "View Schema";
			this.rbtnView.CheckedChanged += new System.EventHandler(this.rbtnView_CheckedChanged);
			// 
			// chkbxSaveSchema
			// 
			this.chkbxSaveSchema.Checked = true;
			this.chkbxSaveSchema.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkbxSaveSchema.Location = new System.Drawing.Point(8, 24);
			this.chkbxSaveSchema.Name = "chkbxSaveSchema";
			this.chkbxSaveSchema.Size = new System.Drawing.Size(96, 16);
			this.chkbxSaveSchema.TabIndex = 12;
			this.chkbxSaveSchema.Text = "Save Schema";
			// 
			// grpbxBtns
			// 
			this.grpbxBtns.Controls.Add(this.btnClose);
			this.grpbxBtns.Controls.Add(this.btnAbout);
			this.grpbxBtns.Location = new System.Drawing.Point(0, 192);
			this.grpbxBtns.Name = "grpbxBtns";
			this.grpbxBtns.Size = new System.Drawing.Size(352, 48);
			this.grpbxBtns.TabIndex = 13;
			this.grpbxBtns.TabStop = false;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(24, 16);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// stsbrMain
			// 
			this.stsbrMain.Location = new System.Drawing.Point(0, 247);
			this.stsbrMain.Name = "stsbrMain";
			this.stsbrMain.Size = new System.Drawing.Size(352, 22);
			this.stsbrMain.TabIndex = 14;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 269);
			this.Controls.Add(this.stsbrMain);
			this.Controls.Add(this.grpbxOperation);
			this.Controls.Add(this.btnRun);
			this.Controls.Add(this.grpbxFile);
			this.Controls.Add(this.grpbxDB);
			this.Controls.Add(this.grpbxBtns);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "MySql Utility";
			this.grpbxDB.ResumeLayout(false);
			this.grpbxFile.ResumeLayout(false);
			this.grpbxOperation.ResumeLayout(false);
			this.grpbxBtns.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			AboutForm frmAbout = new AboutForm();
			frmAbout.ShowDialog(this);
			// Dispose is called explicitly because closing a modal form does not dispose it.
			frmAbout.Dispose();
		}

		private void btnInputDB_Click(object sender, System.EventArgs e)
		{
			DSNForm frmDSN = new DSNForm();
			// DSNForm writes the chosen name straight into this text box; on Cancel the box keeps
			// its previous text.
			frmDSN.SetTxtDsn(this.txtDSN);
			frmDSN.ShowDialog(this);
			frmDSN.Dispose();
		}

		private void btnSaveTxt_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlgSaveSchema = new SaveFileDialog();
			dlgSaveSchema.Filter = "Text files (*.txt)|*.txt";
			// Only the chosen path is stored here; the file itself is written later, in
			// btnRun_Click.
			if(dlgSaveSchema.ShowDialog() == DialogResult.OK) 
			{
				this.txtSchema.Text = dlgSaveSchema.FileName;
			}
			dlgSaveSchema.Dispose();
		}

		private void btnRun_Click(object sender, System.EventArgs e)
		{
			// File.Open throws on an empty path, so saving waits until an output file is chosen.
			if (chkbxSaveSchema.Checked && this.txtSchema.Text == "")
			{
				MessageBox.Show(this, "You have not chosen an output file");
				return;
			}
			// One ViewSchemaForm serves both saving and viewing, so PrepareSchema runs once even
			// when both are chosen.
			if (chkbxSaveSchema.Checked || rbtnView.Checked)
			{
				ViewSchemaForm frmViewSchema = new ViewSchemaForm();
				frmViewSchema.setDSN(this.txtDSN.Text);
				frmViewSchema.PrepareSchema();
				if (chkbxSaveSchema.Checked)
				{
					// FileMode.Create truncates an existing file, and FileShare.Read lets other
					// programs read it while it is being written.
					FileStream fs = File.Open(this.txtSchema.Text, FileMode.Create, FileAccess.Write, FileShare.Read);
					// Encoding.ASCII replaces any character outside ASCII with '?', so such
					// characters in the schema text are not kept.
					byte[] btsStatement = System.Text.Encoding.ASCII.GetBytes(frmViewSchema.GetSchema());
					fs.Write(btsStatement, 0, btsStatement.Length);
					fs.Close();
					MessageBox.Show(this, "Done writing: " + this.txtSchema.Text);
				}
				if (rbtnView.Checked)
				{
					frmViewSchema.ShowDialog(this);
				}
				frmViewSchema.Dispose();
			}
			// The grid view runs independently of saving. For example, with Save Schema checked
			// and the grid option selected, the file is written first and the grid is shown
			// afterwards.
			if (rbtnGrid.Checked)
			{
				ViewDbGridForm frmViewDbGrid = new ViewDbGridForm();
				frmViewDbGrid.setDSN(this.txtDSN.Text);
				frmViewDbGrid.PrepareSchema();
				frmViewDbGrid.ShowDialog(this);
				frmViewDbGrid.Dispose();
			}
			// This message appears only when no option at all is set.
			if (rbtnGrid.Checked == false && chkbxSaveSchema.Checked == false && rbtnView.Checked == false)
			{
				MessageBox.Show(this, "You have not chosen any task");
			}
		}

		/// <summary>
		/// Clearing the other option keeps at most one view choice set. Neither starts checked, so
		/// by default Run only saves.
		/// </summary>
		private void rbtnView_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.rbtnView.Checked == true)
			{
				this.rbtnGrid.Checked = false;
			}
		}

		private void rbtnGrid_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.rbtnGrid.Checked == true)
			{
				this.rbtnView.Checked = false;
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
