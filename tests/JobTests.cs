/*
 * Tests that drive the program's MainForm in process against the shop database and check what its
 * jobs write, show and say. The constructor shows a fresh MainForm set to the ShopDSN source and a
 * temporary output file. Each test clicks buttons on it and passes Answer one step for each dialog
 * those clicks open. Answer runs each step on the next new form that comes on top, and Record
 * reads a message box's text and closes it. Parallel runs are turned off because every test uses
 * the same output file and the application's list of open forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MySql_Schema.Tests
{
	/// <summary>
	/// The program's jobs, run through MainForm against the test database (tests/shop.sql) through
	/// the DSNs that .ci/run registers.
	/// </summary>
	public class JobTests : IDisposable
	{
		/// <summary>
		/// Expected text of the saved and viewed schema, checked exactly: CRLF line ends, a tab on
		/// each side of the column name, two spaces before NOT NULL after PRIMARY KEY, and a space
		/// before each table's closing line.
		/// </summary>
		const string Script =
			"CREATE DATABASE shop;\r\n\r\nUSE shop;\r\n\r\n" +
			"CREATE TABLE customer\r\n(\r\n" +
			"\tid\tint(11) PRIMARY KEY  NOT NULL ,\r\n" +
			"\tname\tvarchar(40) NOT NULL ,\r\n" +
			"\temail\tvarchar(60),\r\n" +
			"\tcity\tvarchar(30) NOT NULL \r\n);\r\n\r\n" +
			"CREATE TABLE product\r\n(\r\n" +
			"\tcode\tchar(4) PRIMARY KEY  NOT NULL ,\r\n" +
			"\tprice\tdecimal(8,2) NOT NULL \r\n);\r\n\r\n";

		readonly MainForm main = new MainForm();
		/// <summary>
		/// Every test uses this same path, so a file left by one test would be seen by the next
		/// without the delete in the constructor.
		/// </summary>
		readonly string output = Path.Combine(Path.GetTempPath(), "shop-schema.txt");

		public JobTests()
		{
			// The form is already open when Answer takes its snapshot, so Answer never treats it
			// as a dialog to answer.
			main.Show();
			main.txtDSN.Text = "ShopDSN";
			main.txtSchema.Text = output;
			File.Delete(output);
		}

		public void Dispose()
		{
			main.Dispose();
		}

		[Fact]
		public void MainOpensTheMainWindow()
		{
			var shown = new List<object>();
			// The entry point takes no arguments here. The window it opens is new, so it gets this
			// step, which reads its starting state and closes it so that the call can return.
			Answer(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null), f =>
			{
				shown.Add(f.Text);
				shown.Add(((CheckBox)Find(f, "chkbxSaveSchema")).Checked);
				shown.Add(((RadioButton)Find(f, "rbtnView")).Checked);
				shown.Add(((RadioButton)Find(f, "rbtnGrid")).Checked);
				Click(f, "btnClose");
			});

			Assert.Equal(new object[] { "MySql Utility", true, false, false }, shown);
		}

		[Fact]
		public void SaveSchemaFileAsPutsThePathInTheBox()
		{
			main.txtSchema.Text = "";
			var types = new List<string>();
			Answer(() => Click(main, "btnSaveTxt"), f =>
			{
				// Mono's save dialog: the file type box, the file name box and its Save button.
				var boxes = new List<ComboBox>();
				foreach (Control c in f.Controls)
					if (c.GetType() == typeof(ComboBox)) boxes.Add((ComboBox)c);
				types.Add(boxes[0].Text);
				boxes[1].Text = output;
				foreach (Control c in f.Controls)
					if (c is Button && c.Text == "Save") ((Button)c).PerformClick();
			});

			// One entry means the save dialog was answered exactly once.
			Assert.Equal(new[] { "Text files (*.txt)" }, types);
			Assert.Equal(output, main.txtSchema.Text);
		}

		[Fact]
		public void SaveSchemaWritesTheScript()
		{
			var said = new List<string>();
			main.txtSchema.Text = "";
			// With no path, Run only shows a message and writes nothing. The second run, with the
			// path set, writes the file and says so.
			Answer(() => Click(main, "btnRun"), Record(said));
			main.txtSchema.Text = output;
			Answer(() => Click(main, "btnRun"), Record(said));

			Assert.Equal(Script, File.ReadAllText(output));
			Assert.Equal(new[] { "You have not chosen an output file", "Done writing: " + output }, said);
		}

		[Fact]
		public void ViewSchemaShowsTheSavedScript()
		{
			Check(main, "rbtnView");
			string shown = null;
			// Save is still checked, so Run first shows a message box, which is answered and
			// ignored. The view form comes on top after it.
			Answer(() => Click(main, "btnRun"),
				Record(new List<string>()),
				f => { shown = ((ViewSchemaForm)f).GetSchema(); Click(f, "btnClose"); });

			Assert.Equal(Script, shown);
			Assert.Equal(shown, File.ReadAllText(output));
		}

		[Fact]
		public void GridShowsEveryTableWithItsRows()
		{
			((CheckBox)Find(main, "chkbxSaveSchema")).Checked = false;
			// Save is unchecked, so the grid job alone must run and the final assertion expects no
			// file.
			Check(main, "rbtnGrid");
			DataGrid grid = null;
			Answer(() => Click(main, "btnRun"), f => { grid = (DataGrid)Find(f, "dataGrid"); Click(f, "btnOK"); });

			Assert.Equal("Database: shop", grid.CaptionText);
			DataTableCollection tables = ((DataViewManager)grid.DataSource).DataSet.Tables;
			// The counts 3 and 2 and the values below are rows of the test database.
			Assert.Equal(new[] { 3, 2 }, new[] { tables["customer"].Rows.Count, tables["product"].Rows.Count });
			Assert.Equal(DBNull.Value, tables["customer"].Rows[1]["email"]);
			Assert.Equal("A100", tables["product"].Rows[0]["code"]);
			Assert.False(File.Exists(output));
		}

		[Fact]
		public void SelectTheTargetDatabase()
		{
			main.txtDSN.Text = "";
			string[] listed = null;
			var said = new List<string>();
			// The DSN form gets the first step. Choosing the "User DSN" heading brings up a
			// message box. When the DSN form comes back on top it gets the last step, which picks
			// a real DSN.
			Answer(() => Click(main, "btnInputDB"),
				f =>
				{
					ListBox list = ((DSNForm)f).lstDSN;
					listed = new string[list.Items.Count];
					list.Items.CopyTo(listed, 0);
					list.SelectedItem = "User DSN";
					Click(f, "btnSelectDatabase");
				},
				Record(said),
				f => { ((DSNForm)f).lstDSN.SelectedItem = "ShopDSN"; Click(f, "btnSelectDatabase"); });

			// Headings and entries in the list are separated by lines of 63 dashes.
			string line = new string('-', 63);
			Assert.Equal(new[] { line, "System DSN", line, "ShopSystemDSN", line, "User DSN", line, "ShopDSN" }, listed);
			Assert.Equal(new[] { "Please select one of the DSN" }, said);
			Assert.Equal("ShopDSN", main.txtDSN.Text);
		}

		[Fact]
		public void RunWithNoTaskSaysSoAndViewExcludesGrid()
		{
			((CheckBox)Find(main, "chkbxSaveSchema")).Checked = false;
			var said = new List<string>();
			Answer(() => Click(main, "btnRun"), Record(said));
			Assert.Equal(new[] { "You have not chosen any task" }, said);

			var view = (RadioButton)Find(main, "rbtnView");
			var grid = (RadioButton)Find(main, "rbtnGrid");
			// The two radio buttons exclude each other: checking one clears the other.
			view.Checked = true;
			grid.Checked = true;
			Assert.False(view.Checked);
			view.Checked = true;
			Assert.False(grid.Checked);
		}

		[Fact]
		public void AboutEmailLinkOpensTheMailClient()
		{
			bool visited = false;
			Answer(() => Click(main, "btnAbout"), f =>
			{
				LinkLabel link = ((AboutForm)f).lnkEmail;
				// OnLinkClicked is not public, so it is called through reflection to raise
				// LinkClicked as a user's click would. The test then checks that the handler
				// marked the link visited.
				typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
				visited = link.LinkVisited;
				Click(f, "btnOK");
			});

			Assert.True(visited);
		}

		static Control Find(Control form, string name)
		{
			// Searches nested controls as well and takes the first match. It throws if no control
			// has the name.
			return form.Controls.Find(name, true)[0];
		}

		static void Click(Control form, string name)
		{
			((Button)Find(form, name)).PerformClick();
		}

		static void Check(Control form, string name)
		{
			((RadioButton)Find(form, name)).Checked = true;
		}

		/// <summary>The text that a message box shows (Mono's MessageBoxForm keeps it in msgbox_text).</summary>
		static string MessageText(Form box)
		{
			// GetField returns null if the field is absent, which makes this throw.
			return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
		}

		/// <summary>
		/// Runs act and answers the forms it opens, one step for each form that comes on top,
		/// in order, as a user would; a step closes its form or opens the next one. A form that no
		/// step is left for, or that comes after a failed step, is closed and fails the test.
		/// </summary>
		static void Answer(Action act, params Action<Form>[] steps)
		{
			var queue = new Queue<Action<Form>>(steps);
			var before = new List<Form>();
			// Forms open before act, such as the main window, are never given a step.
			foreach (Form f in Application.OpenForms) before.Add(f);
			Form last = null;
			Exception failed = null;
			// A Windows Forms timer ticks on the UI thread, so it keeps ticking inside the modal
			// loop of any dialog that act opens.
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				Form top = Application.OpenForms[Application.OpenForms.Count - 1];
				// Each appearance on top gets one step. A form that comes back on top after
				// another form gets the next step.
				if (top == last || before.Contains(top))
					return;
				last = top;
				// After a failure, or once the steps run out, new forms are closed so that act can
				// return. Only the first error is kept.
				if (failed != null || queue.Count == 0)
				{
					failed = failed ?? new Exception("unexpected " + top.GetType().Name);
					top.Close();
					return;
				}
				Action<Form> step = queue.Dequeue();
				// Runs after the tick, so that a dialog that the step opens leaves the timer free.
				top.BeginInvoke((Action)(() =>
				{
					try { step(top); }
					catch (Exception x) { failed = failed ?? x; top.Close(); }
				}));
			};
			timer.Start();
			try { act(); }
			finally { timer.Stop(); }
			// Thrown after act returns so that every dialog is already closed.
			if (failed != null) throw new TargetInvocationException(failed);
			// Fails if the code under test opened fewer forms than there were steps.
			Assert.Empty(queue);
		}

		/// <summary>A step that records what a message box says and presses its OK.</summary>
		static Action<Form> Record(List<string> said)
		{
			// Closing the box has the same effect as pressing OK for the caller waiting on it.
			return f => { said.Add(MessageText(f)); f.Close(); };
		}
	}
}
