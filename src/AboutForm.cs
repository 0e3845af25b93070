/*
 * A modal dialog that shows a short description of the utility and a contact link. MainForm
 * creates it, shows it with ShowDialog and disposes it. Clicking the link starts a mail message,
 * and OK closes the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MySql_Schema
{
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbAbout;
		private System.Windows.Forms.Label     lblPurposeDescription;
		private System.Windows.Forms.Label     lblPurpose;
		private System.Windows.Forms.Label     lblAuthor;
		public  System.Windows.Forms.LinkLabel lnkEmail;
		private System.Windows.Forms.Button    btnOK;

		private System.ComponentModel.Container components = null;

		public AboutForm()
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
			this.gbAbout = new System.Windows.Forms.GroupBox();
			this.lblPurposeDescription = new System.Windows.Forms.Label();
			this.lblPurpose = new System.Windows.Forms.Label();
			this.lblAuthor = new System.Windows.Forms.Label();
			this.lnkEmail = new System.Windows.Forms.LinkLabel();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbAbout.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbAbout
			// 
			this.gbAbout.Controls.Add(this.lblPurposeDescription);
			this.gbAbout.Controls.Add(this.lblPurpose);
			this.gbAbout.Controls.Add(this.lblAuthor);
			this.gbAbout.Controls.Add(this.lnkEmail);
			this.gbAbout.Location = new System.Drawing.Point(0, 0);
			this.gbAbout.Name = "gbAbout";
			this.gbAbout.Size = new System.Drawing.Size(256, 88);
			this.gbAbout.TabIndex = 2;
			this.gbAbout.TabStop = false;
			// 
			// lblPurposeDescription
			// 
			this.lblPurposeDescription.Location = new System.Drawing.Point(56, 24);
			this.lblPurposeDescription.Name = "lblPurposeDescription";
			this.lblPurposeDescription.Size = new System.Drawing.Size(192, 40);
			this.lblPurposeDescription.TabIndex = 3;
			this.lblPurposeDescription.Text = "This is a simple utility to talk to, and generate schema for MySql via ODBC DSN.";
			// 
			// lblPurpose
			// 
			this.lblPurpose.Location = new System.Drawing.Point(8, 24);
			this.lblPurpose.Name = "lblPurpose";
			this.lblPurpose.Size = new System.Drawing.Size(56, 16);
			this.lblPurpose.TabIndex = 2;
			this.lblPurpose.Text = "Purpose:";
			// 
			// lblAuthor
			// 
			this.lblAuthor.Location = new System.Drawing.Point(8, 64);
			this.lblAuthor.Name = "lblAuthor";
			this.lblAuthor.Size = new System.Drawing.Size(48, 16);
			this.lblAuthor.TabIndex = 1;
			this.lblAuthor.Text = "Author:";
			// 
			// lnkEmail
			// 
			this.lnkEmail.Location = new System.Drawing.Point(56, 64);
			this.lnkEmail.Name = "lnkEmail";
			this.lnkEmail.Size = new System.Drawing.Size(112, 16);
			this.lnkEmail.TabIndex = 0;
			this.lnkEmail.TabStop = true;
			this.lnkEmail.Text = "author@mail.example";
			this.lnkEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEmail_LinkClicked);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(80, 96);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(70, 20);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// AboutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(256, 117);
			this.Controls.Add(this.gbAbout);
			this.Controls.Add(this.btnOK);
			this.Name = "AboutForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AboutForm";
			this.gbAbout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Closing a form shown with ShowDialog only hides it, so the caller still has to
			// dispose it.
			this.Close();
		}

		private void lnkEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Process.Start hands the mailto URI to the shell, which opens whatever program is
			// registered for that scheme. The recipient is the link's own text, so changing the
			// label text changes the address.
			System.Diagnostics.Process.Start("mailto:" + this.lnkEmail.Text);
			// Draws the link in the visited colour from now on.
			this.lnkEmail.LinkVisited = true;
		}
	}
}
