/*
 * Scans a chosen drive for folders and files whose names exactly match fixed readme lists and,
 * optionally, license lists. It shows their full paths in a checked list and sends the checked
 * ones to the recycle bin. A search runs generateList, which clears the shared alResults list,
 * walks the tree from the selected drive root through scanForReadmeFilesRecursively, then copies
 * every collected path into cblFiles unchecked. Deleting walks the checked entries, recycles each
 * through the shell via the nested Recycle class, reports how many failed, then runs a fresh
 * search so the list shows what is left. The drive box is filled only once the form is shown, so a
 * search depends on that having happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DelReadmeFiles
{
	public class FrmMain : Form
	{
		/// <summary>
		/// Folder names compared, ignoring case, against each subfolder's own name; a matched
		/// folder is listed as a whole, and its contents are still scanned and listed too.
		/// </summary>
		string[] dirsToDelete = new string[] { "ReadMe", "Read-Me" };

		/// <summary>
		/// Whole file names, extension included, compared ignoring case; consulted only when the
		/// license menu item is checked at search time. An entry with no extension such as "eula"
		/// matches only a file named exactly that.
		/// </summary>
		string[] licenseFilesToDelete = new string[] { "license", "license.txt", "license.doc",
			"license.rtf", "license.pdf", "license.htm", "license.html", "licensenotice",
			"licensenotice.txt", "licensenotice.doc", "licensenotice.rtf", "licensenotice.htm",
			"licensenotice.html", "lic","lic.txt","lic.doc","lic.rtf","lic.htm","lic.html","lic.pdf",
			"eula", "eula.txt", "eula.doc", "eula.rtf", "eula.htm", "eula.html", "eula.pdf",
			"licenseCHS.txt","licenseCHT.txt","licenseCSY.txt","licenseDAN.txt","licenseDEU.txt","licenseENU.txt",
			"licenseESP.txt","licenseFIN.txt","licenseFRA.txt","licenseITA.txt","licenseJPN.txt","licenseKOR.txt",
			"licenseNLD.txt","licenseNOR.txt","licensePLK.txt","licensePTB.txt","licenseSVE.txt","licenseTHA.txt",
			"ar_license.txt","bg_license.txt","cs_license.txt","da_license.txt","el_license.txt","et_license.txt",
			"fi_license.txt","fr_license.txt","he_license.txt","hr_license.txt","hu_license.txt","ja_license.txt",
			"ko_license.txt","lt_license.txt","lv_license.txt","nb_license.txt","nl_license.txt","pl_license.txt",
			"pt_license.txt","ro_license.txt","ru_license.txt","sk_license.txt","sl_license.txt",
			"sv_license.txt","th_license.txt","tr_license.txt","uk_license.txt","zh_license.txt",
			"ar_license.rtf","bg_license.rtf","cs_license.rtf","da_license.rtf","el_license.rtf","et_license.rtf",
			"fi_license.rtf","fr_license.rtf","he_license.rtf","hr_license.rtf","hu_license.rtf","ja_license.rtf",
			"ko_license.rtf","lt_license.rtf","lv_license.rtf","nb_license.rtf","nl_license.rtf","pl_license.rtf",
			"pt_license.rtf","ro_license.rtf","ru_license.rtf","sk_license.rtf","sl_license.rtf",
			"sv_license.rtf","th_license.rtf","tr_license.rtf","uk_license.rtf","zh_license.rtf"
		};

		/// <summary>
		/// Readme names matched on every search; matching is on the whole name, so
		/// "readme_Dutch.txt" matches but "readme_Dutch.md" does not.
		/// </summary>
		string[] filesToDelete = new string[] {
			"readme","readme.txt","readme.doc","readme.rtf","readme.htm","readme.html","readme.pdf",
			"readme_Afrikaans.txt","readme_Albanian.txt","readme_Arabic.txt","readme_Armenian.txt","readme_Basque.txt",
			"readme_Belarusian.txt","readme_Bulgarian.txt","readme_Catalan.txt","readme_ChineseSimplified.txt",
			"readme_ChineseTraditional.txt","readme_Croatian.txt","readme_Czech.txt","readme_Danish.txt",
			"readme_Dutch.txt","readme_Estonian.txt","readme_Farsi.txt","readme_Filipino.txt","readme_Finnish.txt",
			"readme_Galician.txt","readme_Greek.txt","readme_Hebrew.txt","readme_Hungarian.txt","readme_Indonesian.txt",
			"readme_Irish.txt","readme_Korean.txt","readme_Latvian.txt","readme_Lithuanian.txt","readme_Luxembourgish.txt",
			"readme_Macedonian.txt","readme_Malay.txt","readme_Norwegian.txt","readme_Polish.txt","readme_Portuguese.txt",
			"readme_PortugueseBrazilian.txt","readme_Romanian.txt","readme_Russian.txt","readme_Serbian.txt",
			"readme_SerbianLatin.txt","readme_Slovak.txt","readme_Slovenian.txt","readme_Sundanese.txt","readme_Swedish.txt",
			"readme_Tamil.txt","readme_Thai.txt","readme_Turkish.txt","readme_Ukrainian.txt","readme_Vietnamese.txt",
			"readme_Afrikaans.htm","readme_Albanian.htm","readme_Arabic.htm","readme_Armenian.htm","readme_Basque.htm",
			"readme_Belarusian.htm","readme_Bulgarian.htm","readme_Catalan.htm","readme_ChineseSimplified.htm",
			"readme_ChineseTraditional.htm","readme_Croatian.htm","readme_Czech.htm","readme_Danish.htm",
			"readme_Dutch.htm","readme_Estonian.htm","readme_Farsi.htm","readme_Filipino.htm","readme_Finnish.htm",
			"readme_Galician.htm","readme_Greek.htm","readme_Hebrew.htm","readme_Hungarian.htm","readme_Indonesian.htm",
			"readme_Irish.htm","readme_Korean.htm","readme_Latvian.htm","readme_Lithuanian.htm","readme_Luxembourgish.htm",
			"readme_Macedonian.htm","readme_Malay.htm","readme_Norwegian.htm","readme_Polish.htm","readme_Portuguese.htm",
			"readme_PortugueseBrazilian.htm","readme_Romanian.htm","readme_Russian.htm","readme_Serbian.htm",
			"readme_SerbianLatin.htm","readme_Slovak.htm","readme_Slovenian.htm","readme_Sundanese.htm","readme_Swedish.htm",
			"readme_Tamil.htm","readme_Thai.htm","readme_Turkish.htm","readme_Ukrainian.htm","readme_Vietnamese.htm"
		};

		/// <summary>
		/// Path strings collected by the latest scan; cleared at the start of each search and
		/// copied into cblFiles afterwards.
		/// </summary>
		ArrayList alResults;
		/// <summary>
		/// Holds at most one entry, the index selected last, used as the anchor for shift-click
		/// range checking.
		/// </summary>
		List<int> cblFiles_selectionhistory = new List<int>();

		/// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		/// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed only on an explicit dispose, not from a finalizer.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// This method is required for Windows Forms designer support. Do not change the method contents inside the source code editor.
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnUnselectAll = new System.Windows.Forms.Button();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.cblFiles = new System.Windows.Forms.CheckedListBox();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.miIncludeLicenseFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.cbxDrives = new System.Windows.Forms.ComboBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			//
			// btnDelete
			//
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelete.Location = new System.Drawing.Point(469, 412);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(220, 23);
			this.btnDelete.TabIndex = 0;
			this.btnDelete.Tag = "Deletes the selected files.";
			this.btnDelete.Text = "&Delete to Trash";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			//
			// btnUnselectAll
			//
			this.btnUnselectAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnUnselectAll.Location = new System.Drawing.Point(322, 412);
			this.btnUnselectAll.Name = "btnUnselectAll";
			this.btnUnselectAll.Size = new System.Drawing.Size(120, 23);
			this.btnUnselectAll.TabIndex = 1;
			this.btnUnselectAll.Text = "&Unselect All";
			this.btnUnselectAll.UseVisualStyleBackColor = true;
			this.btnUnselectAll.Click += new System.EventHandler(this.btnUnselectAll_Click);
			//
			// btnSelectAll
			//
			this.btnSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnSelectAll.Location = new System.Drawing.Point(193, 412);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(123, 23);
			this.btnSelectAll.TabIndex = 2;
			this.btnSelectAll.Text = "Select &All";
			this.btnSelectAll.UseVisualStyleBackColor = true;
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			//
			// cblFiles
			//
			this.cblFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cblFiles.CheckOnClick = true;
			this.cblFiles.FormattingEnabled = true;
			this.cblFiles.Location = new System.Drawing.Point(0, 28);
			this.cblFiles.Name = "cblFiles";
			this.cblFiles.Size = new System.Drawing.Size(689, 379);
			this.cblFiles.TabIndex = 3;
			this.cblFiles.ThreeDCheckBoxes = true;
			this.cblFiles.SelectedIndexChanged += new System.EventHandler(this.cblFiles_SelectedIndexChanged);
			//
			// menuStrip1
			//
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.exitToolStripMenuItem,
					this.miIncludeLicenseFiles,
					this.aboutToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(689, 24);
			this.menuStrip1.TabIndex = 4;
			this.menuStrip1.Text = "menuStrip1";
			//
			// exitToolStripMenuItem
			//
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			//
			// aboutToolStripMenuItem
			//
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
			this.aboutToolStripMenuItem.Text = "A&bout";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			//
			// miIncludeLicenseFiles
			//
			this.miIncludeLicenseFiles.CheckOnClick = true;
			this.miIncludeLicenseFiles.Name = "miIncludeLicenseFiles";
			this.miIncludeLicenseFiles.Size = new System.Drawing.Size(121, 20);
			this.miIncludeLicenseFiles.Text = "Include License files";
			this.miIncludeLicenseFiles.Click += new System.EventHandler(this.miIncludeLicenseFilesToolStripMenuItem_Click);
			//
			// cbxDrives
			//
			this.cbxDrives.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbxDrives.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDrives.FormattingEnabled = true;
			this.cbxDrives.ItemHeight = 13;
			this.cbxDrives.Location = new System.Drawing.Point(0, 413);
			this.cbxDrives.MaxDropDownItems = 26;
			this.cbxDrives.Name = "cbxDrives";
			this.cbxDrives.Size = new System.Drawing.Size(61, 21);
			this.cbxDrives.TabIndex = 5;
			//
			// btnSearch
			//
			this.btnSearch.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnSearch.Location = new System.Drawing.Point(67, 412);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(98, 23);
			this.btnSearch.TabIndex = 6;
			this.btnSearch.Text = "&Search";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			//
			// FrmMain
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(689, 437);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.cbxDrives);
			this.Controls.Add(this.cblFiles);
			this.Controls.Add(this.btnSelectAll);
			this.Controls.Add(this.btnUnselectAll);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "FrmMain";
			this.Text = "DelReadmeFiles";
			this.Shown += new System.EventHandler(this.FrmMain_Shown);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnUnselectAll;
		private System.Windows.Forms.Button btnSelectAll;
		/// <summary>
		/// Each item is a full path string, added in the same order as alResults.
		/// </summary>
		private System.Windows.Forms.CheckedListBox cblFiles;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		/// <summary>
		/// Bound to Environment.GetLogicalDrives() in FrmMain_Shown; its selected string is the
		/// scan root.
		/// </summary>
		private System.Windows.Forms.ComboBox cbxDrives;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ToolStripMenuItem miIncludeLicenseFiles;

		public FrmMain()
		{
			InitializeComponent();

			alResults = new ArrayList();
		}

		private void scanForReadmeFilesBegin()
		{
			// With a string array as DataSource and no ValueMember, SelectedValue is the selected
			// drive root string itself, for example "C:\".
			DirectoryInfo diTop = new DirectoryInfo(cbxDrives.SelectedValue.ToString());

			// The lists and results go by reference, but the scan only reads the lists and appends
			// to alResults. The license flag is read here, so toggling the menu item affects only
			// the next search.
			FrmMain.scanForReadmeFilesRecursively(diTop, ref dirsToDelete, ref filesToDelete, ref licenseFilesToDelete, ref alResults, miIncludeLicenseFiles.Checked);
		}

		/// <summary>
		/// Depth-first walk: a directory's subfolders are matched and descended into before its own
		/// files, so for C:\App the results run C:\App\ReadMe, then whatever lies under it, then
		/// C:\App\readme.txt.
		/// </summary>
		private static void scanForReadmeFilesRecursively(DirectoryInfo di,
			ref string[] dirsToDelete,
			ref string[] filesToDelete,
			ref string[] licenseFilesToDelete,
			ref ArrayList alResults,
			bool includeLicenseFiles)
		{
			if(di == null){
				return;
			}

			string tmpPath = di.FullName;

			if(!(Directory.Exists(tmpPath))){
				return;
			}

			// Each exclusion is a case-insensitive substring test on the full path, so it drops
			// every folder beneath a match and any path that merely contains the text;
			// "C:\Tools\Autocrat" is skipped by the "ocr" test below.
			if(tmpPath.IndexOf("Documents and Settings",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("$Recycle.Bin",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("ProgramData",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("Backups",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("Users\\All Users",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("Users\\Default",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("Users\\Default User",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("Users\\Public",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("History",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("Temporary Internet Files",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf("Cookies",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			// With its trailing space this matches folders such as "My Music" anywhere in the
			// path.
			if(tmpPath.IndexOf("My ",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf(@"windows\boot",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf(@"ocr",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf(@"projects",StringComparison.CurrentCultureIgnoreCase)>-1){
				return;
			}

			if(tmpPath.IndexOf(@"Bluetooth", StringComparison.CurrentCultureIgnoreCase) > -1)
			{
				return;
			}

			////////////////////////////////////////////////////////////////////////
			string[] dirs;
			// Access and I/O errors end the scan of this directory quietly; when listing
			// subfolders fails, the file pass below is skipped as well.
			try{
				dirs = Directory.GetDirectories(tmpPath);

				if(dirs.Length > 0){
					DirectoryInfo tmpdi;

					foreach(string str in dirs){
						if(Directory.Exists(str)){
							tmpdi = new DirectoryInfo(str);

							foreach(string dirStr in dirsToDelete){
								if(String.Compare(tmpdi.Name,dirStr,StringComparison.CurrentCultureIgnoreCase)==0){
									alResults.Add(str);
								}
							}

							// Recursion happens for every existing subfolder, matched or not.
							FrmMain.scanForReadmeFilesRecursively(tmpdi, ref dirsToDelete, ref filesToDelete, ref licenseFilesToDelete, ref alResults, includeLicenseFiles);
						}
					}
				}
			} catch(IOException) {
				return;
			} catch(UnauthorizedAccessException) {
				return;
			} catch(Exception e) {
				// Any other error shows a box and is rethrown; since each recursive call sits
				// inside its parent's try, every ancestor level catches it, shows its own box with
				// its own path and rethrows, until it leaves the scan.
				MessageBox.Show("di:" + di.FullName + "\r\n" + e, "DelReadmeFiles Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw;
			}

			////////////////////////////////////////////////////////////////////////

			string[] files;

			try{
				files = Directory.GetFiles(tmpPath, "*.*");

				if(files.Length > 0){
					FileInfo fi;

					foreach(string str in files){
						fi = new FileInfo(str);

						foreach(string fileStr in filesToDelete){
							// Passing true makes the comparison ignore case under the current
							// culture.
							if(String.Compare(fi.Name,fileStr,true)==0){
								alResults.Add(str);
							}
						}
					}

					// A second pass over the same file array, run only when license files are
					// included.
					if(includeLicenseFiles){
						foreach(string str in files){
							fi = new FileInfo(str);

							foreach(string fileStr in licenseFilesToDelete){
								if(String.Compare(fi.Name,fileStr,true)==0){
									alResults.Add(str);
								}
							}
						}
					}
				}
			} catch(IOException) {
				return;
			} catch(UnauthorizedAccessException) {
				return;
			} catch(Exception e) {
				MessageBox.Show("di:" + di.FullName + "\r\n" + e, "DelReadmeFiles Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw;
			}
		}

		private void FrmMain_Shown(object sender, EventArgs e)
		{
			// Drives are bound here, so cbxDrives stays empty until the form is first shown.
			cbxDrives.DataSource = Environment.GetLogicalDrives();

			showAbout();
		}

		private void showAbout()
		{
			MessageBox.Show("Caution: Use at your own risk! Author is not responsible for any damage. v" + Application.ProductVersion, "DelReadmeFiles");
		}

		private void generateList()
		{
			Cursor = Cursors.WaitCursor;

			Text = "DelReadmeFiles - Searching...";

			// Both the collected paths and the visible list are cleared before scanning, so
			// repeated searches never pile up entries.
			alResults.Clear();
			cblFiles.Items.Clear();

			scanForReadmeFilesBegin();

			Text = "DelReadmeFiles - Listing...";

			foreach(string str in alResults){
				cblFiles.Items.Add(str);
				// Every new entry starts unchecked, so nothing is recycled unless the user picks
				// it.
				cblFiles.SetItemChecked(cblFiles.Items.Count - 1, false);
			}

			Text = "DelReadmeFiles - Found " + cblFiles.Items.Count + " possible files.";
			Cursor = Cursors.Default;
		}

		void btnUnselectAll_Click(object sender, EventArgs e)
		{
			for(var count = 0; count <= cblFiles.Items.Count - 1; count++)
			{
				cblFiles.SetItemChecked(count, false);
			}
		}

		void btnSelectAll_Click(object sender, EventArgs e)
		{
			for(var count = 0; count <= cblFiles.Items.Count - 1; count++)
			{
				cblFiles.SetItemChecked(count, true);
			}
		}

		void btnDelete_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			string tmpStr = "";
			// Counts items whose recycle call throws, one per item whether file or folder.
			int failed = 0;

			for(int x = 0; x < cblFiles.Items.Count; x++)
			{
				if(cblFiles.GetItemChecked(x))
				{
					// Progress shows the position among checked items: with checked indices 1, 4
					// and 7, item 4 gives "2/3".
					Text = "DelReadmeFiles - Deleteing #/" + cblFiles.CheckedItems.Count + " files.";
					Text = Text.Replace("#", (cblFiles.CheckedIndices.IndexOf(x) + 1).ToString());

					try
					{
						tmpStr = cblFiles.Items[x].ToString();

						// A folder recycled earlier in this loop takes its listed children with
						// it, so those paths are gone and are passed over.
						if(Directory.Exists(tmpStr)){
							DeleteDirectory(tmpStr);
						} else if(File.Exists(tmpStr)) {
							Recycle.DeleteFileOperation(tmpStr);
						}
					}
					catch(Exception) { failed++; }
				}
			}

			if(failed > 0){
				MessageBox.Show(failed + " Files/Folders could not be deleted to trash.", "DelReadmeFiles Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			} else if(cblFiles.CheckedItems.Count > 0){
				MessageBox.Show("Files/Folders deleted to trash.", "DelReadmeFiles");
			}

			Cursor = Cursors.Default;

			// Rescans the same drive so recycled paths drop out; all checks are lost because
			// listed entries start unchecked.
			generateList();
		}

		////////////////////////////////////////////////////////////////////////////////

		public static void DeleteDirectory(string target_dir)
		{
			// Folders go through the same shell call as files, which recycles the folder together
			// with its contents.
			Recycle.DeleteFileOperation(target_dir);
		}

		/// <summary>
		/// Wraps the shell's SHFileOperation; DeleteFileOperation throws IOException on a non-zero
		/// result, which btnDelete_Click counts as a failure.
		/// </summary>
		public static class Recycle
		{

			/// <summary>  
			///  File Operation Function
			/// </summary>  
			[DllImport("shell32.dll", CharSet = CharSet.Auto)]
			static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);

			/// <summary>
			/// Field order and types mirror the native structure, laid out in sequence by the
			/// marshaller; reordering fields would break the call.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
			public struct SHFILEOPSTRUCT
			{
				public IntPtr hwnd;
				[MarshalAs(UnmanagedType.U4)]
				public int wFunc;
				public string pFrom;
				public string pTo;
				public short fFlags;
				[MarshalAs(UnmanagedType.Bool)]
				public bool fAnyOperationsAborted;
				public IntPtr hNameMappings;
				public string lpszProgressTitle;
			}

			private const int FO_DELETE = 3;
			private const int FOF_ALLOWUNDO = 0x40;
			private const int FOF_NOCONFIRMATION = 0x0010;

			public static void DeleteFileOperation(string filePath)
			{
				// Fields not set below keep their zero or null defaults, so no destination or
				// progress title is passed.
				SHFILEOPSTRUCT fileop = new SHFILEOPSTRUCT();
				fileop.wFunc = FO_DELETE;
				// pFrom is a list of null-terminated names ended by an extra null, so a single
				// path needs two trailing nulls.
				fileop.pFrom = filePath + '\0' + '\0';
				// FOF_ALLOWUNDO sends the item to the recycle bin instead of removing it for good.
				// FOF_NOCONFIRMATION suppresses the shell's own prompt. A non-zero return code
				// means the delete failed.
				fileop.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION;
				if(SHFileOperation(ref fileop) != 0){
					throw new IOException("Could not delete " + filePath + " to trash.");
				}
			}
		}

		void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			showAbout();
		}

		void cblFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The history is empty only before the first selection; after that it holds the
			// previous index.
			if(cblFiles_selectionhistory.Count == 1)
			{
				if(Control.ModifierKeys == Keys.Shift)
				{
					int firstItemIndex = cblFiles_selectionhistory[0];
					int secondItemIndex = cblFiles.SelectedIndex;

					int highest = Math.Max(firstItemIndex, secondItemIndex);
					int lowest = Math.Min(firstItemIndex, secondItemIndex);

					// The loop stops before the higher index: with anchor 2 and a shift-click on
					// 6, items 2 to 5 are checked here and item 6 is not touched by this loop.
					for(int i = lowest; i < highest; i++)
					{
						cblFiles.SetItemCheckState(i, CheckState.Checked);
					}
				}

				// Either way the current index becomes the new anchor.
				cblFiles_selectionhistory.Clear();
				cblFiles_selectionhistory.Add(cblFiles.SelectedIndex);
			}
			else
			{
				cblFiles_selectionhistory.Clear();
				cblFiles_selectionhistory.Add(cblFiles.SelectedIndex);
			}
		}

		void btnSearch_Click(object sender, EventArgs e)
		{
			generateList();
		}

		void miIncludeLicenseFilesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// CheckOnClick has already flipped Checked when Click fires, so the label follows the
			// new state.
			if(miIncludeLicenseFiles.Checked)
			{
				miIncludeLicenseFiles.Text = "(x) Include license files";
			}
			else
			{
				miIncludeLicenseFiles.Text = "( ) Include license files";
			}
		}

	}
}
