/*
 * Shows the rows of every table in the DSN's database in a DataGrid. setDSN must be called before
 * PrepareSchema, and PrepareSchema before ShowDialog. PrepareSchema lists the tables on one
 * connection and loads each table through a second connection into a single DataSet bound to the
 * grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;

namespace MySql_Schema
{
	public class ViewDbGridForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.DataGrid dataGrid;
		private System.Windows.Forms.GroupBox gbMain;
		private string strDSN;

		private System.ComponentModel.Container components = null;

		public ViewDbGridForm()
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
			this.btnOK = new System.Windows.Forms.Button();
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.gbMain = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(168, 240);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// dataGrid
			// 
			this.dataGrid.DataMember = "";
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Location = new System.Drawing.Point(8, 8);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(418, 226);
			this.dataGrid.TabIndex = 3;
			// 
			// gbMain
			// 
			this.gbMain.Location = new System.Drawing.Point(0, 0);
			this.gbMain.Name = "gbMain";
			this.gbMain.Size = new System.Drawing.Size(432, 268);
			this.gbMain.TabIndex = 5;
			this.gbMain.TabStop = false;
			// 
			// ViewDbGridForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 269);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.gbMain);
			this.Name = "ViewDbGridForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "View of DB";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		public void setDSN(String strValue)
		{
			this.strDSN = strValue;
		}

		public void PrepareSchema()
		{
			OdbcConnection db_conn = new OdbcConnection("DSN=" + this.strDSN);
			// A second connection is needed because db_conn is busy with the open table reader.
			// The data adapter opens and closes this connection itself around each Fill.
			OdbcConnection cmd_conn = new OdbcConnection("DSN=" + this.strDSN);
			db_conn.Open();
			OdbcDataReader tables = new OdbcCommand("SHOW TABLES", db_conn).ExecuteReader();

			string cur_table = "";
			this.dataGrid.CaptionText = "Database: " + db_conn.Database;
			System.Data.DataSet dataSet = new DataSet();			

			while (tables.Read())
			{
				cur_table = tables.GetString(0);
				// The name is quoted in backticks, with embedded backticks doubled, so a table
				// named a`b becomes `a``b`.
				OdbcDataAdapter adapter = new OdbcDataAdapter("SELECT * FROM `" + cur_table.Replace("`", "``") + "`", cmd_conn);
				// Fill the DataSet.
				dataSet.Tables.Add(cur_table);
				adapter.Fill(dataSet, cur_table);
			}

			// Binding to DefaultViewManager lets the grid list the tables and navigate into each
			// one.
			this.dataGrid.DataSource = dataSet.DefaultViewManager;

			tables.Close();
			// Only db_conn was opened explicitly here.
			db_conn.Close();
		}
	}
}
