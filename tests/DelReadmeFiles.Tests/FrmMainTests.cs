/*
 * Exercises FrmMain's search, selection and delete behaviour on a fresh temporary folder that each
 * test instance creates and removes. Private fields and click handlers are reached through
 * reflection, so the tests depend on their exact names. Each test builds files and folders under
 * the root, invokes the search handler, and compares the listed paths after ordinal sorting on
 * both sides, so list order is never asserted.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DelReadmeFiles.Tests
{
	/// <summary>
	/// Drives FrmMain as Program creates it, on a temporary folder bound as its only drive.
	/// </summary>
	public class FrmMainTests : IDisposable
	{
		/// <summary>
		/// The GUID in "N" form makes the folder name unique, so tests never see each other's
		/// files.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "DelReadmeFilesTests" + Guid.NewGuid().ToString("N"));
		readonly FrmMain form = new FrmMain();

		public FrmMainTests()
		{
			Directory.CreateDirectory(root);
			// As FrmMain_Shown binds the drives, which then ends in a modal MessageBox.
			Field<ComboBox>("cbxDrives").DataSource = new string[] { root };
		}

		public void Dispose()
		{
			form.Dispose();
			// Recursive delete clears whatever a test left under the root, including folders it
			// created.
			Directory.Delete(root, true);
		}

		T Field<T>(string name)
		{
			// GetField yields null for an unknown name, so a renamed field fails here with
			// NullReferenceException.
			return (T)typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		void Click(string handler)
		{
			// Handlers take sender and EventArgs, so the form itself is passed as sender.
			typeof(FrmMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
		}

		string MakeFile(string relativePath)
		{
			string path = Path.Combine(root, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Content is empty because only the path is matched.
			File.WriteAllText(path, "");
			return path;
		}

		string MakeFolder(string relativePath)
		{
			return Directory.CreateDirectory(Path.Combine(root, relativePath)).FullName;
		}

		string[] Search()
		{
			Click("btnSearch_Click");
			return Sorted(Field<CheckedListBox>("cblFiles").Items.Cast<string>().ToArray());
		}

		static string[] Sorted(params string[] paths)
		{
			// Ordinal ordering keeps the comparison independent of culture.
			return paths.OrderBy(s => s, StringComparer.Ordinal).ToArray();
		}

		[Fact]
		public void SearchListsReadmeFilesAndFoldersUnchecked()
		{
			string[] expected = Sorted(MakeFile("a/readme.txt"), MakeFile("b/README"), MakeFolder("ReadMe"), MakeFolder("c/Read-Me"));
			// These two paths exist but must stay unlisted, which keeps the title count at the
			// four expected paths.
			MakeFile("c/readme.md");
			MakeFile("Backups/d/readme.txt");

			Assert.Equal(expected, Search());
			Assert.Empty(Field<CheckedListBox>("cblFiles").CheckedItems);
			Assert.Equal("DelReadmeFiles - Found 4 possible files.", form.Text);
		}

		[Fact]
		public void IncludeLicenseFilesListsLicenceFilesOnlyWhileChecked()
		{
			string readme = MakeFile("readme.txt");
			string[] licences = { MakeFile("eula.txt"), MakeFile("a/licensenotice.doc"), MakeFile("a/pt_license.txt") };
			ToolStripMenuItem item = Field<ToolStripMenuItem>("miIncludeLicenseFiles");

			// The first click turns the option on, shown by "(x)"; the second turns it back off.
			item.PerformClick();
			Assert.Equal("(x) Include license files", item.Text);
			Assert.Equal(Sorted(licences.Concat(new[] { readme }).ToArray()), Search());

			item.PerformClick();
			Assert.Equal("( ) Include license files", item.Text);
			Assert.Equal(new[] { readme }, Search());
		}

		[Fact]
		public void SelectAllAndUnselectAllCheckEveryItem()
		{
			MakeFile("readme.txt");
			MakeFile("a/readme.htm");
			CheckedListBox list = Field<CheckedListBox>("cblFiles");
			Search();

			Click("btnSelectAll_Click");
			Assert.Equal(2, list.CheckedItems.Count);

			Click("btnUnselectAll_Click");
			Assert.Empty(list.CheckedItems);
		}

		[Fact]
		public void DeleteToTrashMovesFilesAndFoldersAway()
		{
			string file = MakeFile("a/readme.txt");
			string folder = MakeFolder("ReadMe");
			Assert.Equal(Sorted(file, folder), Search());

			// As btnDelete_Click sends each checked path, which then ends in a modal MessageBox.
			FrmMain.Recycle.DeleteFileOperation(file);
			FrmMain.DeleteDirectory(folder);

			Assert.False(File.Exists(file));
			Assert.False(Directory.Exists(folder));
			// With both paths gone, a fresh search finds nothing.
			Assert.Empty(Search());
		}
	}
}
