/*
 * Lets the user pick an ODBC data source name from those registered for the machine and for the
 * current user. Load fills the list with heading rows followed by the names. The select button
 * rejects heading rows, keeps the chosen name and writes it into the caller's text box. SetTxtDsn
 * must be called before the select button is used, because txtDSN is not created here.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace MySql_Schema
{
	public class DSNForm : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ListBox lstDSN;
		public System.Windows.Forms.TextBox txtDSN;
		private System.Windows.Forms.Button btnSelectDatabase;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Holds the chosen name after a valid selection; Cancel leaves it null.
		/// </summary>
		public  string strDSN;

		private System.ComponentModel.Container components = null;

		public DSNForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The form keeps a reference to the caller's box rather than a copy, so setting its Text
		/// updates the caller's form directly.
		/// </summary>
		public void SetTxtDsn(TextBox txtRes)
		{
			txtDSN = txtRes;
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
			this.lstDSN = new System.Windows.Forms.ListBox();
			this.btnSelectDatabase = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstDSN
			// 
			this.lstDSN.Location = new System.Drawing.Point(6, 8);
			this.lstDSN.Name = "lstDSN";
			this.lstDSN.Size = new System.Drawing.Size(280, 160);
			this.lstDSN.TabIndex = 6;
			// 
			// btnSelectDatabase
			// 
			this.btnSelectDatabase.Location = new System.Drawing.Point(174, 176);
			this.btnSelectDatabase.Name = "btnSelectDatabase";
			this.btnSelectDatabase.Size = new System.Drawing.Size(112, 23);
			this.btnSelectDatabase.TabIndex = 5;
			this.btnSelectDatabase.Text = "Use This Database";
			this.btnSelectDatabase.Click += new System.EventHandler(this.btnSelectDatabase_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(6, 176);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// DSNForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 205);
			this.Controls.Add(this.lstDSN);
			this.Controls.Add(this.btnSelectDatabase);
			this.Controls.Add(this.btnCancel);
			this.Name = "DSNForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select target Database";
			this.Load += new System.EventHandler(this.DSNForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void DSNForm_Load(object sender, System.EventArgs e)
		{
			Microsoft.Win32.RegistryKey mykey;
			ArrayList arrDSN = new ArrayList();
			
			// The value names under this key are the DSN names. OpenSubKey returns null when the
			// key is absent, and then only the heading is listed.
			mykey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\ODBC\\ODBC.INI\\ODBC Data Sources");
			// These three rows form a visual heading; btnSelectDatabase_Click recognises them by
			// their text prefixes.
			arrDSN.Add("---------------------------------------------------------------");
			arrDSN.Add("System DSN");
			arrDSN.Add("---------------------------------------------------------------");
			if (mykey != null)
			{
				foreach (string strName in mykey.GetValueNames())
				{
					arrDSN.Add(strName);
				}
				mykey.Close();
			}

			// The same layout is repeated for DSNs registered for the current user.
			mykey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\ODBC\\ODBC.INI\\ODBC Data Sources");
			arrDSN.Add("---------------------------------------------------------------");
			arrDSN.Add("User DSN");
			arrDSN.Add("---------------------------------------------------------------");
			if (mykey != null)
			{
				foreach (string strName in mykey.GetValueNames())
				{
					arrDSN.Add(strName);
				}
				mykey.Close();
			}

			object[] tdarrDSN = arrDSN.ToArray();
			// Inserting at index i in ascending order is the same as appending. For example, with
			// two system DSNs the user heading begins at index 5.
			for (int i=0; i<tdarrDSN.Length; i++)
			{
				this.lstDSN.Items.Insert(i, tdarrDSN[i]);
			}
		}

		private void btnSelectDatabase_Click(object sender, System.EventArgs e)
		{
			// Rejects an empty selection and any heading row, matched by prefix, and keeps the
			// form open.
			if (lstDSN.SelectedItem == null ||
				lstDSN.SelectedItem.ToString().StartsWith("-----") || 
				lstDSN.SelectedItem.ToString().StartsWith("System DSN") ||
				lstDSN.SelectedItem.ToString().StartsWith("User DSN"))
			{
				MessageBox.Show(this, "Please select one of the DSN");
				return;
			}

			this.strDSN = lstDSN.SelectedItem.ToString();
			this.txtDSN.Text = this.strDSN;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
