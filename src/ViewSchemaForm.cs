using System.Data.Odbc;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MySql_Schema
{
	/// <summary>
	/// view schema form
	/// </summary>
	public class ViewSchemaForm : Form
	{
		private RichTextBox rchtxtSchema;
		private GroupBox grpbxSchema;
		private GroupBox grpbxBottom;
		private Button btnClose;
		private string strDSN;

		/// <summary>
		/// set a container for components
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// constructor for schema form
		/// </summary>
		public ViewSchemaForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// clean up any necessary resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// set up the controls of the form
		/// </summary>
		private void InitializeComponent()
		{
			this.rchtxtSchema = new RichTextBox();
			this.grpbxSchema = new GroupBox();
			this.grpbxBottom = new GroupBox();
			this.btnClose = new Button();
			this.grpbxBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// rchtxtSchema
			// 
			this.rchtxtSchema.Location = new Point(8, 16);
			this.rchtxtSchema.Name = "rchtxtSchema";
			this.rchtxtSchema.Size = new Size(368, 248);
			this.rchtxtSchema.TabIndex = 0;
			this.rchtxtSchema.Text = "";
			// 
			// grpbxSchema
			// 
			this.grpbxSchema.Location = new Point(0, 0);
			this.grpbxSchema.Name = "grpbxSchema";
			this.grpbxSchema.Size = new Size(384, 272);
			this.grpbxSchema.TabIndex = 1;
			this.grpbxSchema.TabStop = false;
			// 
			// grpbxBottom
			// 
			this.grpbxBottom.Controls.Add(this.btnClose);
			this.grpbxBottom.Location = new Point(0, 272);
			this.grpbxBottom.Name = "grpbxBottom";
			this.grpbxBottom.Size = new Size(384, 35);
			this.grpbxBottom.TabIndex = 2;
			this.grpbxBottom.TabStop = false;
			// 
			// btnClose
			// 
			this.btnClose.Location = new Point(136, 9);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			// 
			// ViewSchemaForm
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(384, 309);
			this.Controls.Add(this.grpbxBottom);
			this.Controls.Add(this.rchtxtSchema);
			this.Controls.Add(this.grpbxSchema);
			this.Name = "ViewSchemaForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Schema";
			this.grpbxBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// close the schema window
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// set the dsn to read the schema from
		/// </summary>
		public void setDSN(string strValue)
		{
			// Call this before PrepareSchema, since that method builds its connection string from
			// this value.
			strDSN = strValue;
		}

		/// <summary>
		/// set up the schema window
		/// </summary>
		public void PrepareSchema()
		{
			//connect to the dsn for the schema
			OdbcConnection mySQLConn = new OdbcConnection("DSN=" + strDSN);

			//connect to the dsn for the schema
			OdbcConnection myOtherMySQLConn = new OdbcConnection("DSN=" + strDSN);
	
			//open the connecction
			mySQLConn.Open();
			// The column queries run on this second connection because the first one stays busy
			// with the open table reader until the loop ends.
			myOtherMySQLConn.Open();
	
			//set up the query
			OdbcCommand myCommand = new OdbcCommand("SHOW TABLES", mySQLConn);

			//variables for the command and a reader for the data
			OdbcCommand myOtherCommand;
			// The script is appended to the existing text, so calling PrepareSchema twice repeats
			// the whole script.
			OdbcDataReader myReader = myCommand.ExecuteReader();

			//create the database command
			rchtxtSchema.Text += "CREATE DATABASE ";
			// The database name is whatever the data source connects to, so the script recreates
			// that database.
			rchtxtSchema.Text += mySQLConn.Database;
			rchtxtSchema.Text += ";\r\n\r\n";
			rchtxtSchema.Text += "USE ";
			rchtxtSchema.Text += mySQLConn.Database;
			rchtxtSchema.Text += ";\r\n\r\n";

			//collection for schema data
			OdbcDataReader myOtherReader;
			string strTablename         = "";
			string strColumnName        = "";
			string strMySQLDataType     = "";
			string strIsNullable        = "";
			string strIsKey             = "";
			string strColumnDefault     = "";
			
			//loop through tables, get schema building command for each table
			while(myReader.Read()) 
			{
				strTablename = myReader.GetString(0);
				rchtxtSchema.Text += "CREATE TABLE ";
				rchtxtSchema.Text += strTablename;
				rchtxtSchema.Text += "\r\n(\r\n";

				// Backticks inside the name are doubled so the whole name stays one quoted
				// identifier.
				myOtherCommand = new OdbcCommand("SHOW COLUMNS IN `" + strTablename.Replace("`", "``") + "`", myOtherMySQLConn);
				myOtherReader = myOtherCommand.ExecuteReader();
				while(myOtherReader.Read())
				{
					strColumnName = myOtherReader.GetString(0);
					strMySQLDataType = myOtherReader.GetString(1);

					strIsNullable = myOtherReader.GetString(2);
					strIsKey = myOtherReader.GetString(3);
					strColumnDefault = myOtherReader.GetString(5);

					// Any value other than exactly "YES" is treated as a required column and gets
					// NOT NULL.
					if(!strIsNullable.Equals("YES"))
					{
						strIsNullable = " NOT NULL ";
					}
					else
					{
						strIsNullable = "";
					}

					// Only "PRI" is written, as PRIMARY KEY; other key kinds (indexes) are left out.
					if(strIsKey.Equals("PRI"))
					{
						strIsKey = " PRIMARY KEY ";
					}
					else
					{
						strIsKey = "";
					}

					rchtxtSchema.Text += "\t";
					rchtxtSchema.Text += strColumnName;
					rchtxtSchema.Text += "\t";
					rchtxtSchema.Text += strMySQLDataType;
					rchtxtSchema.Text += strIsKey;
					rchtxtSchema.Text += strIsNullable;
					rchtxtSchema.Text += ",";
					rchtxtSchema.Text += "\r\n";
				}
				// Cuts at the last comma, the one after the final column, with the line end behind it
				// ("\r\n", or "\n" where the box folds it), so the column list ends without a comma.
				rchtxtSchema.Text = rchtxtSchema.Text.Substring(0, rchtxtSchema.Text.LastIndexOf(','));			
				rchtxtSchema.Text += "\r\n);\r\n\r\n";
				myOtherReader.Close();
			}
			
			// always close the reader
			myReader.Close();
			mySQLConn.Close();
			myOtherMySQLConn.Close();
		}

		/// <summary>
		/// get the sql schema...
		/// </summary>
		public string GetSchema()
		{
			// Returns the shown text, including any edits the user made in the box.
			return this.rchtxtSchema.Text;
		}
	}
}
