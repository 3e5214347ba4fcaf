	/*
	 * Runs the main window of a media catalog stored in an SQLite file: a media grid, a tree of
	 * scanned entries for the selected media, and a details pane with notes and parameter/value
	 * groups. All database work goes through the single _dbConn, which only the Database setter
	 * and _createNewCatalog open or close; other methods run their commands on it. Selecting a
	 * media row raises SelectionChanged, which reloads the entry tree through
	 * _displayCurrentMediaContent, so any code that changes the row selection also refreshes the
	 * lower panes. dgvMedia.Tag carries a stack of entry IDs from the search dialog, and
	 * _displayScanEntry consumes it to walk down to the found entry once its media row is
	 * selected. Window layout, last-used media values and the recent-catalog list go through
	 * Configuration.Instance; they are loaded in MainForm_Load and saved in FormClosing.
	 */
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.Data.SQLite;
	using System.Drawing;
	using System.IO;
	using System.Management;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using BrightIdeasSoftware;




	namespace mcat
	{

		// The main form.
		public class MainForm : Form {

			// Database object.
			private DbConnection _dbConn = null;			

			// File types info.
			FileTypes _fileTypes = new FileTypes();			

			// Currently opened database.
			private string _database = "";

			// Currently opened database property.
			public string Database 
			{
				// Returns the path of the open catalog, or an empty string when none is open.
				// timerStateObserver_Tick uses it to build the window title.
				get 
				{
					return _database;
				}
				set 
				{
					// Any previous connection is closed and released first. Setting a new path, or
					// the same one again, therefore starts from a fresh connection, and at most
					// one connection stays open.
					if (_dbConn != null)
					{
						_dbConn.Close();
						_dbConn.Dispose();
						_dbConn = null;
					}

					// Catalog closed.
					if (value == null || "" == value)
					{
						_dbConn = null;
						_database = "";
                        return;
					}

                    try
                    {
                        // Open connection.
                        _dbConn = SQLiteFactory.Instance.CreateConnection();
                        // FailIfMissing=True makes Open throw for a path that has no existing
                        // file, instead of creating an empty database. New files are created only
                        // by _createNewCatalog, which opens with FailIfMissing=False.
                        _dbConn.ConnectionString = "Page Size=4096;Synchronous=Normal;FailIfMissing=True;Data Source=" + value;
                        _dbConn.Open();

                        // The path is stored only after Open succeeds, so _database never names a
                        // catalog whose connection failed to open.
                        _database = value;
                    }
                    catch (Exception e)
                    {
                        // On any failure both fields return to the closed state. The error is
                        // shown here rather than thrown, so callers never receive an exception
                        // from this setter.
                        _dbConn = null;
                        _database = "";
                        MessageBox.Show(this, e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
				}
			}



			// Constructor.
			public MainForm()
			{
				// Only the form's controls are built here. The tree view delegates, the saved
				// window layout and the Recent menu are set up later, in MainForm_Load.
				InitializeComponent();
			}



			#region Call back functions

            // Creates new catalog.
			private void cmdNewCatalog(object sender, System.EventArgs e)
			{
				// Any failure while choosing the file, deleting an old one or writing the schema
				// is shown in a message box instead of leaving the menu handler.
				try
				{
					_createNewCatalog();
				}
				catch (Exception utter_ex)
				{
					MessageBox.Show(this, utter_ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

            // Opens a catalog.
			private void cmdOpenCatalog(object sender, EventArgs e)
			{
				try
				{
					// The migration checks and prompts happen in _openCatalogFile. Exceptions they
					// raise surface here as an error box.
					_openCatalog();
				}
				catch (Exception utter_ex)
				{
					MessageBox.Show(this, utter_ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

            // Closes a catalog.
			private void cmdCloseCatalog(object sender, EventArgs e)
			{
				// Clears the views and the tag list, then closes the connection through the
				// Database setter.
				_closeCatalog();
			}

            // Exits application.
			private void cmdExit(object sender, EventArgs e)
			{
				// Closing the form raises FormClosing, where the window layout and any pending
				// notes edit are saved.
				Close();
			}

            // Adds new media to library.
            private void cmdAddMedia(object sender, EventArgs e)
            {
				// Adding media inserts a row and scans a folder through _dbConn, so nothing is
				// done without an open catalog.
				if (_dbConn == null)
				{
					MessageBox.Show(this, "Please create or open a catalog first.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}


				// Prepare media form.
				MediaForm mf = new MediaForm();				
				ConfigEntry ce;

				// Each of the three form fields starts from the value saved after the previous
				// successful add. It falls back to the parameter's DefaultValue when no entry or
				// no value is stored.
				ce = Configuration.Instance.GetConfig(KnownConfigParameters.LAST_MEDIA_TYPE.Parameter);
				mf.MediaType = (null == ce || null == ce.ActualValue) ? KnownConfigParameters.LAST_MEDIA_TYPE.DefaultValue : ce.ActualValue;

				ce = Configuration.Instance.GetConfig(KnownConfigParameters.LAST_MEDIA_STORAGE.Parameter);
				mf.MediaStorage = (null == ce || null == ce.ActualValue) ? KnownConfigParameters.LAST_MEDIA_STORAGE.DefaultValue : ce.ActualValue;

				ce = Configuration.Instance.GetConfig(KnownConfigParameters.LAST_MEDIA_INDEX.Parameter);
				string mediaStorageIndex = (null == ce || null == ce.ActualValue) ? KnownConfigParameters.LAST_MEDIA_INDEX.DefaultValue : ce.ActualValue;
				// The saved index is advanced so that consecutive media get consecutive labels.
				// For example, a stored "DVD041" prefills "DVD042".
				mf.MediaStorageIndex = _incrementString(mediaStorageIndex);


				// Get directory to scan.				
				if (DialogResult.OK == fb.ShowDialog(this))
				{
					// The folder chosen in fb is passed to WMIMethods.GetCDROMTitle to prefill the
					// title. The user can still change the title in MediaForm.
					mf.MediaTitle = WMIMethods.GetCDROMTitle(fb.SelectedPath);

					// Cancelling MediaForm adds nothing and leaves the remembered values as they
					// were.
					if (DialogResult.OK == mf.ShowDialog(this))
					{
						// A new Guid identifies the media in the media table. The same value is
						// given to ScanningProgressForm as MediaID, and it is later used as the
						// parent ID when the entry tree is loaded.
						Guid mediaID = Guid.NewGuid();
                        // Tags are typed as a comma-separated list and empty pieces are dropped.
                        // _insertMedia trims each remaining piece, so "rock, live" becomes "rock"
                        // and "live".
                        string[] tags = mf.MediaTags.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);

						try 
						{
							// Insert into library index table.
							_insertMedia(mediaID, mf.MediaTitle, mf.MediaNotes, mf.MediaType, mf.MediaStorage, mf.MediaStorageIndex, tags);

							// Save into configuration the last values used.
							ce = KnownConfigParameters.LAST_MEDIA_TYPE;
							// The remembered values are saved only after the insert succeeded, so
							// a failed add does not change what the next add prefills.
							ce.ActualValue = mf.MediaType;
							Configuration.Instance.SaveConfig(ce);

							ce = KnownConfigParameters.LAST_MEDIA_STORAGE;
							ce.ActualValue = mf.MediaStorage;
							Configuration.Instance.SaveConfig(ce);

							ce = KnownConfigParameters.LAST_MEDIA_INDEX;
							// The stored index is the one just used. The next add reads it back
							// and prefills it incremented by _incrementString.
							ce.ActualValue = mf.MediaStorageIndex;
							Configuration.Instance.SaveConfig(ce);
						}
						catch (Exception utter_ex) 
						{
							MessageBox.Show(this, utter_ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							// Returning here skips the scan for a media whose row was not written.
							return;
						}

						// The scan dialog receives the shared _dbConn, so it works on the open
						// catalog. Its dialog result is not checked, and the views below are
						// refreshed either way.
						ScanningProgressForm spf = new ScanningProgressForm();
						spf.MediaID = mediaID;
						spf.Connection = _dbConn;
						spf.ScanPath = fb.SelectedPath;

						spf.ShowDialog(this);
						spf.Dispose();

						// _insertMedia selected the new row before the scan ran, which loaded an
						// empty tree. This reload shows the entries present after the scan.
						_displayCurrentMediaContent();

                        // New tags typed for this media appear in the filter combo only after this
                        // refresh.
                        _updateTagsList();
					}
				}
				mf.Dispose();
            }

            // Increments a string.
            private string _incrementString(string src)
            {    
                // A string with no trailing digits is returned unchanged; for example "Box" stays
                // "Box".
                string result = src;
                
                // The pattern matches the run of digits at the end of the string. Matches also
                // yields a zero-length match at the very end, which the length check below skips.
                // For "CD09" the matches are "09" and an empty one.
                Regex re = new Regex(@"([0-9])*$");
                MatchCollection mc = re.Matches(src);
                
                for (int i=0; i<mc.Count; i++)
                {
                    Match m = mc[i];

                    if (m.Length > 0)
                    {                        
                        // The trailing digits are parsed and incremented. For "A9" the suffix 9
                        // becomes 10, which needs more digits than the original.
                        long newSuffix = int.Parse(m.Value) + 1;

                        // The width is the longer of the old digit run and the new number. Leading
                        // zeros are kept ("009" becomes "010"), and a carry widens the field ("A9"
                        // becomes "A10").
                        int numOfZeros = Math.Max(m.Length, newSuffix.ToString().Length);

                        string[] temp = new string[numOfZeros];
                        for (int j=0; j<numOfZeros; j++)
                        {
                            temp[j] = "0";
                        }
                        // Builds a composite format such as "{0,3:000}" for width 3. The custom
                        // "000" pattern pads the number with zeros to that many digits.
                        string fmt = "{0," + numOfZeros.ToString() + ":" + String.Join("", temp) + "}";                        

                        // The digit run is cut out of the original string and the padded number is
                        // appended in its place, so only the suffix changes: "CD09" becomes
                        // "CD10".
                        result = src.Remove(m.Index, m.Length) + string.Format(fmt, newSuffix);
                    }
                }

                return result;
            }

            // Rescan media.
            private void cmdRescanMedia(object sender, EventArgs e)
            {
				// Rescanning needs a media row, because the scan is given that row's ID.
				if (0 == dgvMedia.SelectedRows.Count)
				{
					MessageBox.Show(this, "Please select a media first.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}


				// Get directory to scan.				
				if (DialogResult.OK == fb.ShowDialog(this))
				{
					ScanningProgressForm spf = new ScanningProgressForm();
					// The hidden ColMediaID cell holds the media Guid. Only the first selected row
					// is rescanned, even when several rows are selected.
					spf.MediaID = (Guid)dgvMedia.SelectedRows[0].Cells["ColMediaID"].Value;
					spf.Connection = _dbConn;
					spf.ScanPath = fb.SelectedPath;

					// The entry tree is reloaded only when the scan dialog returns OK.
					if (DialogResult.OK == spf.ShowDialog(this))
					{
						_displayCurrentMediaContent();
					}
					spf.Dispose();
				}
			}

            // Removes media.
            private void cmdRemoveMedia(object sender, EventArgs e)
            {
				// Does nothing when no row is selected.
				if (0 < dgvMedia.SelectedRows.Count)
				{
					// The prompt names only the first selected row, but every selected row is
					// removed below.
					string msg = string.Format("Remove media {0} from catalog?", dgvMedia.SelectedRows[0].Cells["ColMediaTitle"].Value.ToString());
					if (DialogResult.OK == MessageBox.Show(this, msg, "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
					{
						// Rows are collected first and removed after the loop, because removing a
						// row while enumerating SelectedRows would change the collection being
						// walked.
						List<DataGridViewRow> remRows = new List<DataGridViewRow>();
						foreach (DataGridViewRow dgvr in dgvMedia.SelectedRows)
						{
							// Each media is deleted in its own transaction inside _removeMedia,
							// which shows its own errors. An error there does not stop this loop.
							_removeMedia((Guid)dgvr.Cells["ColMediaID"].Value);
							remRows.Add(dgvr);
						}

						foreach (DataGridViewRow dgvr in remRows)
						{
							dgvMedia.Rows.Remove(dgvr);
						}
					}
                }
            }

            // Edit media properties.
            private void cmdMediaProperties(object sender, EventArgs e)
            {
				// Only the first selected row is edited, even when several rows are selected.
				if (0 < dgvMedia.SelectedRows.Count)
				{
					DataGridViewRow dgvr = dgvMedia.SelectedRows[0];
					_editMediaProperties(dgvr);
                }
			}

            // Searches for media.
            private void cmdSearch(object sender, EventArgs e)
            {
                // No search in progress (we use the variable for another purpoise)
                dgvMedia.Tag = null;

                // The search dialog queries the open catalog through the shared connection. On OK
                // it exposes the found media's MediaID and the ItemPredecessors stack for the
                // found entry.
                SearchForm sf = new SearchForm();                
                sf.Connection = _dbConn;

                if (DialogResult.OK == sf.ShowDialog(this))
                {                    
                    // Clearing the selection first makes the later r.Selected = true a real
                    // change. SelectionChanged therefore fires, and the tree is reloaded even if
                    // the found media was already selected.
                    dgvMedia.ClearSelection();

                    foreach (DataGridViewRow r in dgvMedia.Rows)
                    {
                        // The grid is searched row by row through the hidden ID cell. If no row
                        // matches, nothing is selected and Tag stays null.
                        if ((Guid)r.Cells["ColMediaID"].Value == sf.MediaID)
                        {
                            dgvMedia.FirstDisplayedScrollingRowIndex = r.Index;

                            // Set the tag
                            dgvMedia.Tag = sf.ItemPredecessors;

                            r.Selected = true;

                            break;
                        }
                    }
                }
                sf.Dispose();
            }

		    // Shows about form.
			private void cmdHelpAbout(object sender, EventArgs e)
			{
                // Sets the form to 700 by 600 pixels each time the about box is opened.
                Width  = 700;
                Height = 600;

                AboutForm af = new AboutForm();
				af.ShowDialog(this);
				af.Dispose();
			}

            #endregion



			#region Private Methods
            
			// Create a new catalog into a specified file.
			private void _createNewCatalog()
			{
                // With OverwritePrompt set, the user confirms before an existing file is chosen.
                // That file is then deleted below, so the schema goes into an empty database.
                SaveFileDialog dlg = new SaveFileDialog();                
                dlg.Filter = "mcat files (*.cat)|*.cat|All files (*.*)|*.*";
                dlg.CheckPathExists = true;
                dlg.OverwritePrompt = true;

                if (DialogResult.OK != dlg.ShowDialog(this))
					return;                

                                        
				// The old connection is closed and released here because the field is replaced a
				// few lines below.
				if (_dbConn != null && _dbConn.State != ConnectionState.Closed)
				{
					_dbConn.Close();
					_dbConn.Dispose();
				}


				// Delete the file if already exists.
				if (File.Exists(dlg.FileName))
				{
					// Deleting the file makes the new catalog a fresh database, rather than new
					// tables added to an existing one.
					File.Delete(dlg.FileName);
				}


				// Open database.
				_dbConn = SQLiteFactory.Instance.CreateConnection();
				// FailIfMissing=False lets SQLite create the file. The Database setter refuses
				// missing files, so it cannot be used for this first open.
				_dbConn.ConnectionString = "Page Size=4096;Synchronous=Normal;FailIfMissing=False;Data Source=" + dlg.FileName;
				_dbConn.Open();


				// Create tables.
				DbCommand cmd = _dbConn.CreateCommand();
				// The schema script has a "{db}" placeholder, which is replaced with "main.",
				// SQLite's name for the connection's main database. The tables are therefore
				// created in this new file.
				cmd.CommandText = Migrations.create_db_3.Replace("{db}", "main.");
				cmd.ExecuteNonQuery();
				cmd.Dispose();


				// Remember it.
                _closeCatalog();
                // Records the new file as the most recent catalog and rebuilds the Recent menu
                // from the stored list.
                Configuration.Instance.SaveMRU(dlg.FileName);
                _rebuildMRUList();
				// _closeCatalog above released the connection that created the tables. This
				// assignment reopens the file through the normal path, and FailIfMissing=True now
				// passes because the file exists.
				Database = dlg.FileName;


				// Load media list.
				_loadMediaList();                
			}

			// Opens an existing catalog.
			private void _openCatalog()
			{
				OpenFileDialog dlg = new OpenFileDialog();                
                dlg.Filter = "mcat files (*.cat)|*.cat|All files (*.*)|*.*";
                dlg.CheckFileExists = true;

                // Cancelling the dialog leaves the current catalog open.
                if (DialogResult.OK != dlg.ShowDialog(this))
					return;              

                // The same routine serves the Recent menu and the startup auto-open in
                // _loadConfig.
                _openCatalogFile(dlg.FileName);
			}

            // Opens a catalog from a given file path.
            private void _openCatalogFile(string filename)
            {
                // The migration status is checked before any connection is opened here. A file
                // that is foreign, too old or too new never replaces the current catalog.
                MigrationHelper migrator = new MigrationHelper();
                MigrationStatus ms = migrator.GetMigrationStatus(filename);
                // Each unsupported status ends with a message and a return, leaving the current
                // catalog untouched.
                if (MigrationStatus.NotACatalog == ms)
                {
                    MessageBox.Show(this, "This is not a mcat catalog or it is corrupted.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if (MigrationStatus.CantUpgradeBecauseTooOld == ms)
                {
                    MessageBox.Show(this, "This catalog version is not supported anymore.", "Not supported", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else if (MigrationStatus.CantUpgradeBecauseNewer == ms)
                {
                    MessageBox.Show(this, "This catalog version is unsupported (newer). Please download the latest version of mcat and try again.", 
                                    "Not supported", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else if (MigrationStatus.ShouldUpgrade == ms)
                {
                    // Declining the upgrade returns without opening the file, so the current
                    // catalog stays open.
                    if (DialogResult.Yes == MessageBox.Show(this, "This is a catalog created by an older version of mcat, would you like to upgrade it to current version?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // Migrate runs on the file path before the Database assignment below, so
                        // the connection opened there sees the upgraded schema.
                        migrator.Migrate(filename);
                    }
                    else
                    {
                        return;                                                
                    }
                }

				// Database is assigned before the tag and media queries, because both run on
				// _dbConn.
				Database = filename;
                Configuration.Instance.SaveMRU(filename);
                _rebuildMRUList();

                _updateTagsList();
				_loadMediaList();
            }

            // Updates the tag lists.
            private void _updateTagsList()
            {                
                // "<All>" is always item 0, and btnFilterMediaByTag_Click treats index 0 as "show
                // every media". Tags read from the database therefore start at index 1.
                cboTags.Items.Clear();
                
                cboTags.Items.Add("<All>");
                DbCommand cmdAllTags = _dbConn.CreateCommand();
                cmdAllTags.CommandText = SQLCode.query_get_all_tags;
                DbDataReader dr = cmdAllTags.ExecuteReader();
                while(dr.Read())
                    cboTags.Items.Add(dr.GetString(dr.GetOrdinal("tag")));
                dr.Close();
                dr.Dispose();
                cmdAllTags.Dispose();
            }

            // Rebuilds the MRU list.
            private void _rebuildMRUList()
            {
                // Each option value of the MRU_CATALOG entry becomes a menu item whose text is the
                // catalog path. mruClick reopens the file from that text.
                ConfigEntry mru = Configuration.Instance.GetConfig("MRU_CATALOG");

                // Old items are cleared first, so rebuilding after each open does not duplicate
                // entries.
                mnuCatalogRecent.DropDownItems.Clear();
                
                ToolStripItem tsi;
                foreach(KeyValuePair<int, string> entry in mru.Options)
                {
                    tsi = new ToolStripMenuItem(entry.Value);
                    tsi.Click += new System.EventHandler(this.mruClick);
                    mnuCatalogRecent.DropDownItems.Add(tsi);
                }
            }

            /// <summary>
            /// The menu item's text is the full file path. It is passed to the same open routine as
            /// the Open dialog, so the migration checks apply here too.
            /// </summary>
            private void mruClick(object sender, EventArgs e)
            {
                _openCatalogFile(((ToolStripMenuItem)sender).Text);
            }

            // Closes an opened catalog.
			private void _closeCatalog()
			{
                // Passing false also clears the media rows, unlike the refresh paths, which keep
                // them.
                _resetViews(false);
                cboTags.Items.Clear();

				Database = "";
			}

            // Retrives the media that has to be viewed.
			private void _loadMediaList()
			{
				// The grid is emptied first, so loading twice does not duplicate rows.
				_resetViews(false);

				// Display all media.
				DbCommand cmd = _dbConn.CreateCommand();
				cmd.CommandText = SQLCode.query_get_media;
				DbDataReader dr = cmd.ExecuteReader();
				while(dr.Read())
				{
					// Media types are shown in upper case, matching how _insertMedia stores them.
					string media = dr.GetString(dr.GetOrdinal("mtype")).ToUpper();
					string index = dr.GetString(dr.GetOrdinal("storindex"));					
					string title = dr.GetString(dr.GetOrdinal("title"));
					// The ID goes into the hidden ColMediaID column. Every later lookup of a row's
					// media reads it back from there as a Guid.
					Guid   id    = dr.GetGuid(dr.GetOrdinal("id"));					

                    // The cells are filled before the row is added: Mono raises SelectionChanged
                    // while adding, before Rows.Add(object[]) would fill them.
                    DataGridViewRow row = new DataGridViewRow();
                    // CreateCells takes the values in column order: type, title, index, ID.
                    row.CreateCells(dgvMedia, media, title, index, id);
                    dgvMedia.Rows.Add(row);
				}	

				dr.Close();
				dr.Dispose();
				cmd.Dispose();				
			}

			// Resets the view both of titles and files (scan entries).
			private void _resetViews(bool skipMedia)
			{
                // Passing true keeps the media rows. It is used when only the selected media's
                // content is refreshed.
                if (!skipMedia)
				    dgvMedia.Rows.Clear();

                txtNotes.Text = "";                

                // The tree's cached info, its object list and its roots are all cleared, so no
                // entry from the previous media stays visible or selectable.
                tvFiles.ClearCachedInfo();                
                tvFiles.ClearObjects();
                tvFiles.SetObjects(null);
                
                // Clears the path box and the details list with its groups, since they describe
                // the previously selected entry.
                txtFileInfo.Text = "";
                txtFilePath.Text = "";
                lblFilePath.Text = "";
                lvMediaInfoDetails.Items.Clear();
                lvMediaInfoDetails.Groups.Clear();
			}

			// Retrieves data for the currently selected media.
			private void _displayCurrentMediaContent()
			{
				// Hide content views.
				_resetViews(true);

                // With no media selected, the lower panes stay empty.
                if (0 == dgvMedia.SelectedRows.Count)
                {
					tvFiles.EndUpdate();                    
					return;    
                }				

				// Get root files for this media.
				try
				{
					// The selected row's ID is used as the parent ID, so only the top-level files
					// and folders of that media are loaded. Deeper levels come from the
					// ChildrenGetter set in _setupFilesTreeView.
					Guid mediaID = (Guid)dgvMedia.SelectedRows[0].Cells["ColMediaID"].Value;
					ICollection files = ScanEntry.GetScanEntriesByParentID(_dbConn, mediaID);
                    // A null result leaves the tree empty.
                    if (files != null)
                        tvFiles.AddObjects(files);
				}
				catch (Exception utter_ex)
				{
					// A failure while loading entries is reported. Any search stack in Tag is
					// still replayed afterwards against whatever roots are present.
					MessageBox.Show(this, utter_ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

                // A stack left in Tag by cmdSearch is replayed only after the roots are loaded,
                // because the walk starts from tvFiles.Objects.
                if (dgvMedia.Tag != null && dgvMedia.Tag is Stack<Guid>)
				{
                    _displayScanEntry(dgvMedia.Tag as Stack<Guid>, null);
				}
			}

            // Selects the specified item.
            private void _displayScanEntry(Stack<Guid> stack, ScanEntry lastSelected)
            {
                // An empty stack ends the walk. Clearing Tag stops later selection changes from
                // navigating again.
                if (stack.Count == 0) {
                    dgvMedia.Tag = null;
                    return;
                }

                // The stack is expected to hold the root-level ancestor on top and the found entry
                // at the bottom. Each call pops one level.
                Guid id = stack.Pop();

                // At the first level there is no parent yet, so the ID is looked up among the root
                // entries of the tree.
                if (lastSelected == null) {                    
	                foreach(ScanEntry se in tvFiles.Objects)
	                {
		                if (se.ID.Equals(id))
		                {
		                    lastSelected = se;
                            // Each visited level is selected and scrolled into view. When the
                            // stack runs out, the selected entry is the last one found.
                            tvFiles.SelectObject(lastSelected, true);
                            tvFiles.EnsureModelVisible(lastSelected);
			                break;
		                }
	                }
                } else {
                    // Deeper levels expand the previously selected entry and search its Children.
                    // A stack of folder, subfolder, file selects the folder, then expands it to
                    // select the subfolder, then expands that to select the file.
                    tvFiles.Expand(lastSelected);
                    foreach(ScanEntry se in lastSelected.Children)
	                {
		                if (se.ID.Equals(id))
		                {
		                    lastSelected = se;
                            tvFiles.SelectObject(lastSelected, true);
                            tvFiles.EnsureModelVisible(lastSelected);
			                break;
		                }
	                }
                }

                tvFiles.Focus();
				// Recurses until the stack is empty. If an ID is not found at a level,
				// lastSelected is unchanged and the next ID is searched under the same parent.
				_displayScanEntry(stack, lastSelected);                
            }

			// Inserts a new media.
			private void _insertMedia(Guid mediaID, string mediaTitle, string mediaNotes, string mediaType, 
				string mediaStorage, string mediaStorageIndex, string[] tags)
			{				
				DbCommand			cmd;
				DbParameter			param;

				// One command is reused for the media insert, the tag delete and the tag inserts,
				// with its parameters cleared between statements.
				cmd = _dbConn.CreateCommand();
				cmd.CommandText = SQLCode.insert_media;

				param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@id";
				cmd.Parameters.Add(param);        

				param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@title";
				cmd.Parameters.Add(param);

				param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@notes";
				cmd.Parameters.Add(param);

				param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@mtype";
				cmd.Parameters.Add(param);

				param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@storage";
				cmd.Parameters.Add(param);

				param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@storindex";
				cmd.Parameters.Add(param);		
	        
				// IDs are stored as upper-case Guid strings. Every ID parameter set in this form
				// uses the same form, so the values compare equal.
				cmd.Parameters["@id"].Value        = mediaID.ToString().ToUpper();        
				cmd.Parameters["@title"].Value     = mediaTitle;
				cmd.Parameters["@notes"].Value     = mediaNotes;
				// The media type is upper-cased for storage, while the grid row added below shows
				// it as typed.
				cmd.Parameters["@mtype"].Value     = mediaType.ToUpper();
				cmd.Parameters["@storage"].Value   = mediaStorage;
				cmd.Parameters["@storindex"].Value = mediaStorageIndex;

				cmd.ExecuteNonQuery();


                // Clears any tags stored for this ID before inserting the new ones. This is the
                // same delete-then-insert sequence that _editMediaProperties uses.
                cmd.CommandText = SQLCode.delete_media_tags;
                cmd.Parameters.Clear();

				param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@media_id";
				cmd.Parameters.Add(param);
                cmd.Parameters["@media_id"].Value = mediaID.ToString().ToUpper();                
                cmd.ExecuteNonQuery();

                cmd.CommandText = SQLCode.insert_media_tags;
                cmd.Parameters.Clear();

                param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@media_id";
				cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
				param.DbType = DbType.String;
				param.ParameterName = "@tag";
				cmd.Parameters.Add(param);

                cmd.Parameters["@media_id"].Value = mediaID.ToString().ToUpper();

                // Runs one insert per tag. An empty tags array leaves the media without tags.
                foreach (string tag in tags)                
                {
                    cmd.Parameters["@tag"].Value      = tag.Trim();
					cmd.ExecuteNonQuery();
                }


				// Unselects all.
				dgvMedia.ClearSelection();

				// Each row is also deselected explicitly after ClearSelection, so only the new row
				// ends up selected.
				foreach (DataGridViewRow dgvr in dgvMedia.Rows)
				{
					dgvr.Selected = false;
				}		
		
				DataGridViewRow row = new DataGridViewRow();
				row.CreateCells(dgvMedia, mediaType, mediaTitle, mediaStorageIndex, mediaID);
				// Rows.Add returns the new row's index. Selecting that row raises
				// SelectionChanged, which loads the tree for this media before cmdAddMedia starts
				// the scan.
				int selected_row_index = dgvMedia.Rows.Add(row);
				dgvMedia.Rows[selected_row_index].Selected = true;				
			}

			// Edits media properties.
			private void _editMediaProperties(DataGridViewRow row)
			{	
				// Retrieve media information.
				string mediaID = ((Guid)row.Cells["ColMediaID"].Value).ToString().ToUpper();

				// The same command first reads the media row and then, after its parameters are
				// cleared, the media's tags.
				DbCommand cmd = _dbConn.CreateCommand();
				cmd.CommandText = SQLCode.get_media_info;        

				DbParameter param = cmd.CreateParameter();        
				param.ParameterName = "@id";
				param.Value = mediaID;
				cmd.Parameters.Add(param);

				DbDataReader dr = cmd.ExecuteReader();
				// Read moves to the first row. HasRows then tells whether the ID was found, and a
				// missing row ends the edit without showing the form.
				dr.Read();

				if (!dr.HasRows)
				{
					dr.Close();
					cmd.Dispose();
					return;
				}

				// "as string" yields null for a NULL column instead of throwing.
				string mediaType    = dr["mtype"]      as string;
				string mediaTitle   = dr["title"]      as string;
				string mediaNotes   = dr["notes"]      as string;
				string mediaStorage = dr["storage"]    as string;
				string mediaIndex   = dr["storindex"]  as string;

				dr.Close();
				dr.Dispose();
				dr = null;


                // Retrieve tags information.
                cmd.CommandText = SQLCode.query_get_media_tags;
				cmd.Parameters.Clear();				

                param = cmd.CreateParameter();
				param.ParameterName = "@media_id";
				param.Value = mediaID;
                cmd.Parameters.Add(param);

				dr = cmd.ExecuteReader();
                ArrayList tagsArray = new ArrayList();
                while(dr.Read())
                    tagsArray.Add(dr.GetString(dr.GetOrdinal("tag")));
                // Tags are joined with ", ", so the form shows them in the same comma-separated
                // form that is split again after editing: "rock" and "live" become "rock, live".
                string mediaTags = string.Join(", ", (string[])tagsArray.ToArray(typeof(string)));
				dr.Close();
				dr.Dispose();
				dr = null;
				cmd.Dispose();		
				cmd = null;

				MediaForm mf = new MediaForm();
				mf.MediaType = mediaType;
				mf.MediaTitle = mediaTitle;
				mf.MediaNotes = mediaNotes;
				mf.MediaStorage = mediaStorage;
				mf.MediaStorageIndex = mediaIndex;
                mf.MediaTags = mediaTags;
				

				// Changes are written only when the user confirms the form.
				if (DialogResult.OK == mf.ShowDialog(this))
				{
					// The update, the tag delete and the tag reinsert run inside one transaction,
					// and the catch below rolls it back.
					DbTransaction tran = _dbConn.BeginTransaction();
					try
					{
						mediaType    = mf.MediaType;
						mediaTitle   = mf.MediaTitle;
						mediaNotes   = mf.MediaNotes;
						mediaStorage = mf.MediaStorage;
						mediaIndex   = mf.MediaStorageIndex;
						// Tags are parsed as in cmdAddMedia: split on commas, empty pieces
						// dropped, each piece trimmed before insert.
						string[] tags = mf.MediaTags.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);

						cmd = _dbConn.CreateCommand();
						cmd.CommandText = SQLCode.update_media_info;
						param = cmd.CreateParameter();
						param.ParameterName = "@id";
						param.Value = mediaID;
						
						DbParameter param1 = cmd.CreateParameter();
						param1.ParameterName = "@mtype";
						param1.Value = mediaType;

						DbParameter param2 = cmd.CreateParameter();
						param2.ParameterName = "@title";
						param2.Value = mediaTitle;

						DbParameter param3 = cmd.CreateParameter();
						param3.ParameterName = "@notes";
						param3.Value = mediaNotes;

						DbParameter param4 = cmd.CreateParameter();
						param4.ParameterName = "@storage";
						param4.Value = mediaStorage;

						DbParameter param5 = cmd.CreateParameter();
						param5.ParameterName = "@storindex";
						param5.Value = mediaIndex;

						cmd.Parameters.Add(param);
						cmd.Parameters.Add(param1);
						cmd.Parameters.Add(param2);
						cmd.Parameters.Add(param3);
						cmd.Parameters.Add(param4);
						cmd.Parameters.Add(param5);
						cmd.ExecuteNonQuery();

                        cmd.CommandText = SQLCode.delete_media_tags;
                        cmd.Parameters.Clear();

				        param = cmd.CreateParameter();
				        param.DbType = DbType.String;
				        param.ParameterName = "@media_id";
				        cmd.Parameters.Add(param);
                        cmd.Parameters["@media_id"].Value = mediaID;
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = SQLCode.insert_media_tags;
                        cmd.Parameters.Clear();

                        param = cmd.CreateParameter();
				        param.DbType = DbType.String;
				        param.ParameterName = "@media_id";
				        cmd.Parameters.Add(param);
                        cmd.Parameters["@media_id"].Value = mediaID;

                        param5 = cmd.CreateParameter();
				        param5.DbType = DbType.String;
				        param5.ParameterName = "@tag";
				        cmd.Parameters.Add(param5);

                        foreach(string s in tags)
                        {
                            cmd.Parameters["@tag"].Value = s.Trim();
                            cmd.ExecuteNonQuery();
                        }

						// The grid row takes the edited values after all three statements have
						// run.
						row.Cells["ColMediaTitle"].Value      = mediaTitle;
						row.Cells["ColMediaStorIndex"].Value  = mediaIndex;
						row.Cells["ColMediaType"].Value       = mediaType;

						tran.Commit();
					}
					catch (Exception utter_ex)
					{
						// Any exception rolls back the transaction and is shown to the user.
						tran.Rollback();
						MessageBox.Show(this, utter_ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

                    // Runs after either outcome, so the filter combo lists the tags currently
                    // stored.
                    _updateTagsList();
				}
				mf.Dispose();
			}

			// Removes a media.
			private void _removeMedia(Guid id)
			{
				DbTransaction tran = null;
				try
				{
                    // Deleting the media row and deleting its tags share one transaction.
                    tran = _dbConn.BeginTransaction();
             
					DbCommand cmd = _dbConn.CreateCommand();
					cmd.CommandText = SQLCode.delete_media;        

					DbParameter param = cmd.CreateParameter();        
					param.ParameterName = "@id";
					param.Value = id.ToString().ToUpper();
					cmd.Parameters.Add(param);
					cmd.ExecuteNonQuery();


                    cmd.CommandText = SQLCode.delete_media_tags;
                    cmd.Parameters.Clear();

                    param = cmd.CreateParameter();
                    param.ParameterName = "@media_id";
                    param.Value = id.ToString().ToUpper();
                    cmd.Parameters.Add(param);
                    cmd.ExecuteNonQuery();


					cmd.Dispose();
					cmd = null;

					tran.Commit();

                    // The tag list is rebuilt, since the removed media may have held the only use
                    // of a tag.
                    _updateTagsList();
				}
				catch (DbException sqlite_ex)
				{
					MessageBox.Show(this, sqlite_ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					if (tran != null)
						tran.Rollback();
				}
				catch (Exception utter_ex)
				{
					MessageBox.Show(this, utter_ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}				
			}

			// Updates a scan entry notes.
			private void _updateScanEntryNote(Guid id, string notes)
			{
				// Stores the notes of one scan entry by its upper-case ID. txtNotes_Leave updates
				// the in-memory ScanEntry only after this returns without throwing.
				DbCommand cmd = _dbConn.CreateCommand();
				cmd.CommandText = SQLCode.update_scan_entry_notes;

				DbParameter param = cmd.CreateParameter();
				param.ParameterName = "@id";
				param.Value = id.ToString().ToUpper();
				cmd.Parameters.Add(param);

				param = cmd.CreateParameter();
				param.ParameterName = "@notes";
				param.Value = notes;
				cmd.Parameters.Add(param);

				// A failed update is disposed too; left pending, it would block every later commit.
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Dispose();
				}
			}

			// Save window configuration.
			private void _saveConfig()
			{				
				// Save window state if not Minimized.
				if (FormWindowState.Minimized != WindowState)
				{
					// Save window state when Normal only.
					if (FormWindowState.Maximized != WindowState)
					{
						// Position and size are saved only in the Normal state, so a maximized
						// window does not overwrite the bounds it returns to when restored.
						KnownConfigParameters.MAIN_FORM_TOP.ActualValue = Top.ToString();
						Configuration.Instance.SaveConfig(KnownConfigParameters.MAIN_FORM_TOP);

						KnownConfigParameters.MAIN_FORM_LEFT.ActualValue = Left.ToString();
						Configuration.Instance.SaveConfig(KnownConfigParameters.MAIN_FORM_LEFT);

						KnownConfigParameters.MAIN_FORM_WIDTH.ActualValue = Width.ToString();
						Configuration.Instance.SaveConfig(KnownConfigParameters.MAIN_FORM_WIDTH);

						KnownConfigParameters.MAIN_FORM_HEIGHT.ActualValue = Height.ToString();
						Configuration.Instance.SaveConfig(KnownConfigParameters.MAIN_FORM_HEIGHT);
					}


					// Splitter positions and the window state are saved for Normal and Maximized
					// windows. This method never writes Minimized, because it saves nothing while
					// minimized.
					KnownConfigParameters.SPLITTER_POS_MEDIA.ActualValue = splitMedia.SplitterDistance.ToString();
					Configuration.Instance.SaveConfig(KnownConfigParameters.SPLITTER_POS_MEDIA);

					KnownConfigParameters.SPLITTER_POS_LIST.ActualValue = splitList.SplitterDistance.ToString();
					Configuration.Instance.SaveConfig(KnownConfigParameters.SPLITTER_POS_LIST);

					KnownConfigParameters.SPLITTER_POS_DETAILS.ActualValue = splitDetails.SplitterDistance.ToString();
                    Configuration.Instance.SaveConfig(KnownConfigParameters.SPLITTER_POS_DETAILS);

					KnownConfigParameters.MAIN_FORM_WINDOW_STATE.ActualValue = WindowState.ToString();
					Configuration.Instance.SaveConfig(KnownConfigParameters.MAIN_FORM_WINDOW_STATE);
				}
			}

			// Load window configuration.
			private void _loadConfig()
			{				
				ConfigEntry ce;

				// Each setting falls back to the parameter's DefaultValue when no entry or value
				// is stored. A stored value that does not parse throws; MainForm_Load ignores the
				// exception, and later settings keep their current values.
				ce = Configuration.Instance.GetConfig(KnownConfigParameters.MAIN_FORM_TOP.Parameter);
				Top = int.Parse((null == ce || null == ce.ActualValue) ? KnownConfigParameters.MAIN_FORM_TOP.DefaultValue : ce.ActualValue);

				ce = Configuration.Instance.GetConfig(KnownConfigParameters.MAIN_FORM_LEFT.Parameter);
				Left = int.Parse((null == ce || null == ce.ActualValue) ? KnownConfigParameters.MAIN_FORM_LEFT.DefaultValue : ce.ActualValue);

				ce = Configuration.Instance.GetConfig(KnownConfigParameters.MAIN_FORM_WIDTH.Parameter);
				Width = int.Parse((null == ce || null == ce.ActualValue) ? KnownConfigParameters.MAIN_FORM_WIDTH.DefaultValue : ce.ActualValue);

				ce = Configuration.Instance.GetConfig(KnownConfigParameters.MAIN_FORM_HEIGHT.Parameter);
				Height = int.Parse((null == ce || null == ce.ActualValue) ? KnownConfigParameters.MAIN_FORM_HEIGHT.DefaultValue : ce.ActualValue);

				// Load last window state.
				ce = Configuration.Instance.GetConfig(KnownConfigParameters.MAIN_FORM_WINDOW_STATE.Parameter);
				// Enum.Parse reads back the name written by WindowState.ToString() in _saveConfig,
				// such as "Maximized".
				WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), (null == ce || null == ce.ActualValue) ? KnownConfigParameters.MAIN_FORM_WINDOW_STATE.DefaultValue : ce.ActualValue);

				ce = Configuration.Instance.GetConfig(KnownConfigParameters.SPLITTER_POS_LIST.Parameter);
				splitList.SplitterDistance = int.Parse((null == ce || null == ce.ActualValue) ? KnownConfigParameters.SPLITTER_POS_LIST.DefaultValue : ce.ActualValue);

				ce = Configuration.Instance.GetConfig(KnownConfigParameters.SPLITTER_POS_MEDIA.Parameter);
				splitMedia.SplitterDistance = int.Parse((null == ce || null == ce.ActualValue) ? KnownConfigParameters.SPLITTER_POS_MEDIA.DefaultValue : ce.ActualValue);

				ce = Configuration.Instance.GetConfig(KnownConfigParameters.SPLITTER_POS_DETAILS.Parameter);
                splitDetails.SplitterDistance = int.Parse((null == ce || null == ce.ActualValue) ? KnownConfigParameters.SPLITTER_POS_DETAILS.DefaultValue : ce.ActualValue);



                // Auto open if needed.                
                ce = Configuration.Instance.GetConfig("MRU_CATALOG");
                // The catalog path held in the entry's ActualValue is reopened at startup when
                // that file still exists.
                if (File.Exists(ce.ActualValue))
                {
                    _openCatalogFile(ce.ActualValue);                    
                }
    		}

			// Called when the main form is loaded.
			private void MainForm_Load(object sender, System.EventArgs e)
			{
                // The tree delegates are set before any catalog is loaded, because _loadConfig may
                // auto-open one.
                _setupFilesTreeView();

				try
				{
					tsLabelMediaTitle.Text = "";
					// A column width of -2 makes the ListView size the column to its header text,
					// and the last column to the remaining width.
					chLVMIDParameter.Width = -2;
					chLVMIDValue.Width = -2;
					// _loadConfig may auto-open a catalog, and _openCatalogFile then rebuilds the
					// Recent menu itself. The call below rebuilds it again for the case where
					// nothing was opened.
					_loadConfig();
					_rebuildMRUList();
				}
				catch
				{
					// we don't care
				}
			}

            /// <summary>
            /// Connects the TreeListView to ScanEntry objects. Expandability comes from HasKids,
            /// children from Children, and the icon key from the entry type.
            /// </summary>
            private void _setupFilesTreeView()
            {
                tvFiles.CanExpandGetter = delegate(object x)
                {
                    ScanEntry se = (ScanEntry)x;
					// Whether a node shows an expander depends on HasKids alone; Children is read
					// when the node is opened.
					return se.HasKids;
                };

                tvFiles.ChildrenGetter = delegate(object x)
                {
                    ScanEntry se = (ScanEntry)x;
					return se.Children;
                };	

                olvFilesTitle.ImageGetter = delegate(Object row) {
                
                    string img = "UNKNOWN";

                    ScanEntry se = (ScanEntry)row;
			        // Folders use the "folder" image key. Files use a key that _fileTypes chooses
			        // from the extension, and any other type returns "UNKNOWN".
			        if ("DIR" == se.FileInfo.EType)
			        {
				        img = "folder";
			        }
			        else if ("FILE" == se.FileInfo.EType)
			        {
				        img = _fileTypes.GetImageKey(Path.GetExtension(se.FileInfo.Path));
			        }
			        else 
			        {
				        img = "UNKNOWN";
			        }
                
                    return img;
                };

                // The notes column's aspect is HasNotes: true maps to the "notes" image and false
                // to no image.
                olvFilesNotes.Renderer = new MappedImageRenderer(new object[] { true, ilList.Images["notes"], false, null });
            }

			// Called when the main form is closing.
			private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
			{
				try
				{
					// Exceptions are ignored, so a failure while saving does not stop the form
					// from closing.
					_saveConfig();                    					
                    
					// Updates the notes if changed.
					txtNotes_Leave(null, null);
				}
				catch
				{
					// we don't care
				}			
			}

			// Called when the selection of the media changes.
			private void dgvMedia_SelectionChanged(object sender, System.EventArgs e)
			{
				// Every selection change, including ones made in code, reloads the entry tree and
				// replays any search stack in Tag.
				_displayCurrentMediaContent();
			}

			// Called when a media row is double clicked.
			private void dgvMedia_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
			{
				// Double-clicking the header gives RowIndex -1, which is skipped.
				if (e.RowIndex >= 0)
				{
					DataGridViewRow dgvr = dgvMedia.Rows[e.RowIndex];
					_editMediaProperties(dgvr);
				}
			}

			// Called when a key is released on the media list.
			private void dgvMedia_KeyUp(object sender, KeyEventArgs e)
			{
				if (0 < dgvMedia.SelectedRows.Count)
				{
					// Ctrl+Enter opens the properties of the first selected row. Delete goes
					// through the same confirmation prompt as the Remove menu item.
					if (e.KeyCode == Keys.Enter && e.Control)
					{
						DataGridViewRow dgvr = dgvMedia.SelectedRows[0];
						_editMediaProperties(dgvr);
					}

					if (e.KeyCode == Keys.Delete)
					{
						cmdRemoveMedia(null, null);
					}
				}
			}

			// Called when we need the context menu for media.
			private void dgvMedia_RowContextMenuStripNeeded(object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
			{
				// Every row gets the same media context menu.
				e.ContextMenuStrip = ctxMenuMedia;
			}

			// Called when mouse up on media.
			private void dgvMedia_MouseUp(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Right)
				{
					// A right click on empty grid space hits no row, so no row menu would appear.
					// The menu is shown here so that Add stays reachable.
					DataGridView.HitTestInfo hti = dgvMedia.HitTest(e.X, e.Y);
					if (hti.Type == DataGridViewHitTestType.None)
					{
						ctxMenuMedia.Show(dgvMedia, e.Location);
					}
				}
			}

			// Called when the selection of a file changes.
			private void tvFiles_SelectionChanged(object sender, EventArgs e)
			{
				txtFileInfo.Text = "";

				// MultiSelect is off on tvFiles, so SelectedObject is either the one selected
				// entry or null.
				ScanEntry se = (ScanEntry)tvFiles.SelectedObject;
				lvMediaInfoDetails.Items.Clear();
                lvMediaInfoDetails.Groups.Clear();
				if (se != null)
				{
					lblFilePath.Text = "Path:";
					txtFilePath.Text= se.FileInfo.Path;

					// BeginUpdate, with the EndUpdate below, stops the list from redrawing after
					// each added item.
					lvMediaInfoDetails.BeginUpdate();
					if ("FILE" == se.FileInfo.EType)
					{
						txtFileInfo.Text = se.FileInfo.Data;

						// For files, MediaInfoData parses the stored data text into titled groups
						// of parameter/value entries. Each group becomes a ListView group holding
						// its rows.
						MediaInfoData mid = new MediaInfoData(se.FileInfo.Data);
                        for(int i=0;i<mid.Groups.Length;i++)
                        {
                            ListViewGroup g = lvMediaInfoDetails.Groups.Add(mid.Groups[i].Title, mid.Groups[i].Title);
                            for(int j=0;j<mid.Groups[i].Entries.Length;j++)
                            {
                                lvMediaInfoDetails.Items.Add(new ListViewItem(new string[] { mid.Groups[i].Entries[j].Parameter, mid.Groups[i].Entries[j].Value }, g));
                            }
                        }
					}
					else if ("DIR" == se.FileInfo.EType)
					{
                        ListViewGroup g = lvMediaInfoDetails.Groups.Add("General", "General");
						// A folder gets a single General group that shows the entry's Size.
						lvMediaInfoDetails.Items.Add(new ListViewItem(new string[] { "Folder size                      ", se.Size }, g));
					}
	                
					// -1 sizes the parameter column to its longest item. -2 sizes the value column
					// to its header and, being the last column, stretches it to the remaining
					// width.
					chLVMIDParameter.Width = -1;
					chLVMIDValue.Width     = -2;

					lvMediaInfoDetails.EndUpdate();
					txtNotes.Text          = se.Notes;
					// Tag remembers which entry the notes box belongs to, so txtNotes_Leave knows
					// where to save an edit.
					txtNotes.Tag           = se;
				}
			}

			// Copies all the content of the file info to clipboard.
			private void copyAllTextToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
			{
				// For internal details.
				txtFileInfo.SelectAll();
				// Selects the whole text first so that Copy puts all of it on the clipboard.
				txtFileInfo.Copy();
			}

			// When the mouse-click context menu of the details view is opening.
			private void ctxMenuFileInfo_Opening(object sender, CancelEventArgs e)
			{
				// The item is enabled only when the details list has rows.
				copyAllTextToClipboardToolStripMenuItem.Enabled = (0 < lvMediaInfoDetails.Items.Count);
			}

			// Occuring when the mouse-click context menu of media list is required.
			private void ctxMenuMedia_Opening(object sender, CancelEventArgs e)
			{
				int numSelMedia = dgvMedia.SelectedRows.Count;
				// Add needs an open catalog. Remove, Rescan and Properties also need a selected
				// media.
				bool selectedCatalog = (null != _dbConn && ConnectionState.Open == _dbConn.State);

				ctxMenuAddMedia.Enabled = selectedCatalog;
				ctxMenuRemoveMedia.Enabled = ctxMenuRescanMedia.Enabled = ctxMenuMediaProperties.Enabled = selectedCatalog && (0 < numSelMedia);
			}

			// Saves notes.
			private void txtNotes_Leave(object sender, EventArgs e)
			{
				ScanEntry se = txtNotes.Tag as ScanEntry;
				if (se != null)
				{
					// Only changed text is written. se.Notes is updated after the write succeeds,
					// so a failed save still differs from the box and is written again on the next
					// Leave.
					if (txtNotes.Text != se.Notes)
					{
						try
						{
							_updateScanEntryNote(se.ID, txtNotes.Text);
							se.Notes = txtNotes.Text;
						}
						catch (Exception utter_ex)
						{
							MessageBox.Show(this, utter_ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}

			/// <summary>
			/// Polls the form state on every tick of the timer, which is enabled in the form setup
			/// with its default interval. Menus, labels and the title are set from that state here
			/// rather than in each handler.
			/// </summary>
			private void timerStateObserver_Tick(object sender, EventArgs e)
			{
				bool opened = ((null != _dbConn) && (_dbConn.State == ConnectionState.Open));
				int numSelMedia = dgvMedia.SelectedRows.Count;
				
				mnuMedia.Enabled = mnuSearch.Enabled = mnuSearchF3.Enabled = mnuCatalogClose.Enabled = mnuMediaAdd.Enabled = opened;                
				mnuMediaProperties.Enabled = mnuMediaRemove.Enabled = mnuMediaRescan.Enabled = opened && 0 < numSelMedia;				
                
				// The strip label shows the title of the first selected media, or nothing.
				tsLabelMediaTitle.Text = (0 < numSelMedia) ? dgvMedia.SelectedRows[0].Cells["ColMediaTitle"].Value.ToString() : "";

				txtNotes.Enabled = (null != tvFiles.SelectedObject);

                // The filter button needs both an open catalog and a chosen tag.
                btnFilterMediaByTag.Enabled = opened && -1 != cboTags.SelectedIndex;
                cboTags.Enabled = opened;
						
				// The window title shows only the file name of the open catalog.
				this.Text = opened ? ("mcat - " + Path.GetFileName(_database)) : "mcat";
			}

			private void mnuCatalog_DropDownOpening(object sender, EventArgs e)
			{
				// Recent is enabled only when _rebuildMRUList has produced items.
				mnuCatalogRecent.Enabled = (0 < mnuCatalogRecent.DropDownItems.Count);
			}

            /// <summary>
            /// Filters the grid by hiding rows rather than reloading them, so the ID cells and the
            /// selection logic keep working on the same rows.
            /// </summary>
            private void btnFilterMediaByTag_Click(object sender, EventArgs e)
            {
				if (null == _dbConn ||
                    ConnectionState.Open != _dbConn.State ||
                    -1 == cboTags.SelectedIndex)
                    return;
                
                // Passing true keeps the media rows; only the entry panes are cleared.
                _resetViews(true);            

                // Selected rows are copied first, because clearing Selected on a row changes
                // SelectedRows while it is being enumerated.
                List<DataGridViewRow> selRows = new List<DataGridViewRow>();
                foreach (DataGridViewRow r in dgvMedia.SelectedRows)
                {
                    selRows.Add(r);
                }
                foreach (DataGridViewRow r in selRows)
                {
                    r.Selected = false;
                }

                // Index 0 is the "<All>" item added by _updateTagsList.
                if (0 == cboTags.SelectedIndex)
                {
                    foreach (DataGridViewRow dgvr in dgvMedia.Rows)
                        dgvr.Visible = true;
                }
                else
                {
                    // Every row is hidden, then each media returned for the tag is shown again,
                    // matched by the hidden ID cell.
                    foreach (DataGridViewRow dgvr in dgvMedia.Rows)
                        dgvr.Visible = false;                    

                    // Display only media with specified tag.
                    DbCommand cmd = _dbConn.CreateCommand();
                    cmd.CommandText = SQLCode.query_get_media_by_tag;

                    DbParameter param = cmd.CreateParameter();
                    param.DbType = DbType.String;
                    param.ParameterName = "@tag";
                    // The selected combo item, which is a tag string read from the database, is
                    // the query value.
                    param.Value = cboTags.SelectedItem;
                    cmd.Parameters.Add(param);

                    DbDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        Guid id = dr.GetGuid(dr.GetOrdinal("id"));

                        // Each result row scans the whole grid, so the cost grows with the number
                        // of results times the number of rows.
                        foreach (DataGridViewRow dgvr in dgvMedia.Rows)
                        {
		                    Guid otherid = (Guid)dgvr.Cells["ColMediaID"].Value;
		                    if (otherid.Equals(id))
		                    {
			                    dgvr.Visible = true;
		                    }
                        }
                    }
                    dr.Close();
                    dr.Dispose();

                    cmd.Dispose();
                }

                // Selecting the first visible row raises SelectionChanged and shows its entries.
                // If no media carries the tag, nothing is selected and the panes stay empty.
                foreach (DataGridViewRow dgvr in dgvMedia.Rows)
                {
                    if (dgvr.Visible == true) {
                        dgvr.Selected = true;
                        break;
                    }                    
                }
            }

            private void cboTags_KeyUp(object sender, KeyEventArgs e)
            {
                // Enter in the tag combo applies the filter, just like the button.
                if (e.KeyCode == Keys.Enter)
                {
                    btnFilterMediaByTag_Click(null, null);
                }
            }
			#endregion	



			#region Windows Form Designer generated code

			/// <summary>
			/// Holds the components created with it: the two context menus, the image list and the
			/// timer. Dispose releases them along with the form.
			/// </summary>
			private System.ComponentModel.IContainer components = null;
			private System.Windows.Forms.StatusStrip sbar;
			private System.Windows.Forms.MenuStrip mainMenu;
			private System.Windows.Forms.ToolStripContainer tsc;
			private System.Windows.Forms.SplitContainer splitMedia;
			private System.Windows.Forms.SplitContainer splitList;
			private System.Windows.Forms.SplitContainer splitInfo;
			private System.Windows.Forms.Panel pnlFileInfo;
			private System.Windows.Forms.FolderBrowserDialog fb;
			private System.Windows.Forms.ImageList ilList;
			private System.Windows.Forms.ToolStripStatusLabel tsStatusLabel;
			private System.Windows.Forms.ToolStripProgressBar tsProgress;
			private System.Windows.Forms.ToolStripButton tsbOptions;
			private System.Windows.Forms.ToolStripMenuItem mnuCatalog;
			private System.Windows.Forms.ToolStripMenuItem mnuCatalogNew;
			private System.Windows.Forms.ToolStripMenuItem mnuCatalogOpen;
			private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
			private System.Windows.Forms.ToolStripMenuItem mnuCatalogExit;
			private System.Windows.Forms.ToolStripMenuItem mnuMedia;
			private System.Windows.Forms.ToolStripMenuItem mnuMediaAdd;
			private System.Windows.Forms.ToolStripMenuItem mnuMediaRescan;
			private System.Windows.Forms.ToolStripMenuItem mnuMediaRemove;
			private System.Windows.Forms.ToolStripMenuItem mnuSearch;
			private System.Windows.Forms.ToolStrip tsMedia;
			private System.Windows.Forms.ToolStripButton tsbAddInfo;
			private System.Windows.Forms.ToolStripButton tsbAddNote;
			private System.Windows.Forms.DataGridView dgvMedia;
			private System.Windows.Forms.ToolStripMenuItem mnuHelp;
			private System.Windows.Forms.ToolStripMenuItem mnuHelpHelp;
			private System.Windows.Forms.ToolStripMenuItem mnuHelpAbout;
			private System.Windows.Forms.ToolStripMenuItem mnuCatalogClose;
			private System.Windows.Forms.ContextMenuStrip ctxMenuMedia;
			private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
			private System.Windows.Forms.ToolStripMenuItem mnuMediaProperties;
			private System.Windows.Forms.Timer timerStateObserver;
			private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
			private System.Windows.Forms.ToolStripMenuItem mnuCatalogRecent;
			private System.Windows.Forms.SplitContainer splitDetails;
			private System.Windows.Forms.TextBox txtFileInfo;
			private System.Windows.Forms.Label label1;
			private System.Windows.Forms.TextBox txtNotes;
			private System.Windows.Forms.DataGridViewTextBoxColumn ColMediaType;
			private System.Windows.Forms.DataGridViewTextBoxColumn ColMediaTitle;
			private System.Windows.Forms.DataGridViewTextBoxColumn ColMediaStorIndex;
			private System.Windows.Forms.DataGridViewTextBoxColumn ColMediaID;
			private System.Windows.Forms.Panel panel1;
			private System.Windows.Forms.ContextMenuStrip ctxMenuFileInfo;
			private System.Windows.Forms.ToolStripMenuItem copyAllTextToClipboardToolStripMenuItem;
			private System.Windows.Forms.ToolStripMenuItem ctxMenuAddMedia;
			private System.Windows.Forms.ToolStripMenuItem ctxMenuRescanMedia;
			private System.Windows.Forms.ToolStripMenuItem ctxMenuRemoveMedia;
			private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
			private System.Windows.Forms.ToolStripMenuItem ctxMenuMediaProperties;
			private System.Windows.Forms.ToolStripLabel tsLabelMediaTitle;
			private System.Windows.Forms.ListView lvMediaInfoDetails;
			private System.Windows.Forms.ColumnHeader chLVMIDParameter;
			private System.Windows.Forms.ColumnHeader chLVMIDValue;
			private System.Windows.Forms.Panel pnlFilePath;
			private System.Windows.Forms.TextBox txtFilePath;
			private System.Windows.Forms.Label lblFilePath;
			private BrightIdeasSoftware.TreeListView tvFiles;
			private BrightIdeasSoftware.OLVColumn olvFilesTitle;
			private BrightIdeasSoftware.OLVColumn olvFilesNotes;
			private BrightIdeasSoftware.OLVColumn olvFilesSize;
			private System.Windows.Forms.ComboBox cboTags;
			private System.Windows.Forms.Label label2;
			private System.Windows.Forms.Button btnFilterMediaByTag;
			private System.Windows.Forms.ToolStripMenuItem mnuSearchF3;
			private System.Windows.Forms.ToolStripMenuItem mnuTools;
			private System.Windows.Forms.ToolStripMenuItem mnuToolsOptions;

			// Clean up any resources being used.
			protected override void Dispose(bool disposing)
			{
				// Releases the components container and its members before the base class disposes
				// the controls.
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// Lays out the form: the media grid with its hidden ID column on the left, and the
			/// entry tree above the notes and details panes on the right. The menus are wired to
			/// the cmd handlers, a hidden Search2 item gives F3 to cmdSearch, and the enabled timer
			/// drives timerStateObserver_Tick.
			/// </summary>
			private void InitializeComponent()
			{
				this.components = new System.ComponentModel.Container();
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
				this.sbar = new System.Windows.Forms.StatusStrip();
				this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
				this.tsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
				this.mainMenu = new System.Windows.Forms.MenuStrip();
				this.mnuCatalog = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuCatalogNew = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuCatalogOpen = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuCatalogClose = new System.Windows.Forms.ToolStripMenuItem();
				this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
				this.mnuCatalogRecent = new System.Windows.Forms.ToolStripMenuItem();
				this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
				this.mnuCatalogExit = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuMedia = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuMediaAdd = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuMediaRescan = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuMediaRemove = new System.Windows.Forms.ToolStripMenuItem();
				this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
				this.mnuMediaProperties = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuSearch = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuHelpHelp = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuSearchF3 = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
				this.mnuToolsOptions = new System.Windows.Forms.ToolStripMenuItem();
				this.tsc = new System.Windows.Forms.ToolStripContainer();
				this.splitMedia = new System.Windows.Forms.SplitContainer();
				this.btnFilterMediaByTag = new System.Windows.Forms.Button();
				this.label2 = new System.Windows.Forms.Label();
				this.cboTags = new System.Windows.Forms.ComboBox();
				this.dgvMedia = new System.Windows.Forms.DataGridView();
				this.ColMediaType = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.ColMediaTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.ColMediaStorIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.ColMediaID = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.ctxMenuMedia = new System.Windows.Forms.ContextMenuStrip(this.components);
				this.ctxMenuAddMedia = new System.Windows.Forms.ToolStripMenuItem();
				this.ctxMenuRescanMedia = new System.Windows.Forms.ToolStripMenuItem();
				this.ctxMenuRemoveMedia = new System.Windows.Forms.ToolStripMenuItem();
				this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
				this.ctxMenuMediaProperties = new System.Windows.Forms.ToolStripMenuItem();
				this.splitList = new System.Windows.Forms.SplitContainer();
				this.splitInfo = new System.Windows.Forms.SplitContainer();
				this.tvFiles = new BrightIdeasSoftware.TreeListView();
				this.olvFilesTitle = new BrightIdeasSoftware.OLVColumn();
				this.olvFilesNotes = new BrightIdeasSoftware.OLVColumn();
				this.olvFilesSize = new BrightIdeasSoftware.OLVColumn();
				this.ilList = new System.Windows.Forms.ImageList(this.components);
				this.pnlFilePath = new System.Windows.Forms.Panel();
				this.txtFilePath = new System.Windows.Forms.TextBox();
				this.lblFilePath = new System.Windows.Forms.Label();
				this.panel1 = new System.Windows.Forms.Panel();
				this.tsMedia = new System.Windows.Forms.ToolStrip();
				this.tsLabelMediaTitle = new System.Windows.Forms.ToolStripLabel();
				this.pnlFileInfo = new System.Windows.Forms.Panel();
				this.splitDetails = new System.Windows.Forms.SplitContainer();
				this.txtNotes = new System.Windows.Forms.TextBox();
				this.label1 = new System.Windows.Forms.Label();
				this.lvMediaInfoDetails = new System.Windows.Forms.ListView();
				this.chLVMIDParameter = new System.Windows.Forms.ColumnHeader();
				this.chLVMIDValue = new System.Windows.Forms.ColumnHeader();
				this.ctxMenuFileInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
				this.copyAllTextToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.txtFileInfo = new System.Windows.Forms.TextBox();
				this.fb = new System.Windows.Forms.FolderBrowserDialog();
				this.tsbOptions = new System.Windows.Forms.ToolStripButton();
				this.timerStateObserver = new System.Windows.Forms.Timer(this.components);
				this.tsbAddNote = new System.Windows.Forms.ToolStripButton();
				this.tsbAddInfo = new System.Windows.Forms.ToolStripButton();
				this.mainMenu.SuspendLayout();
				this.tsc.ContentPanel.SuspendLayout();
				this.tsc.SuspendLayout();
				this.splitMedia.Panel1.SuspendLayout();
				this.splitMedia.Panel2.SuspendLayout();
				this.splitMedia.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.dgvMedia)).BeginInit();
				this.ctxMenuMedia.SuspendLayout();
				this.splitList.Panel1.SuspendLayout();
				this.splitList.Panel2.SuspendLayout();
				this.splitList.SuspendLayout();
				this.splitInfo.Panel1.SuspendLayout();
				this.splitInfo.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.tvFiles)).BeginInit();
				this.pnlFilePath.SuspendLayout();
				this.panel1.SuspendLayout();
				this.tsMedia.SuspendLayout();
				this.pnlFileInfo.SuspendLayout();
				this.splitDetails.Panel1.SuspendLayout();
				this.splitDetails.Panel2.SuspendLayout();
				this.splitDetails.SuspendLayout();
				this.ctxMenuFileInfo.SuspendLayout();
				this.SuspendLayout();
				// 
				// sbar
				// 
				this.sbar.BackColor = System.Drawing.Color.Transparent;
				this.sbar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
				this.sbar.Location = new System.Drawing.Point(0, 573);
				this.sbar.Name = "sbar";
				this.sbar.Size = new System.Drawing.Size(913, 22);
				this.sbar.TabIndex = 0;
				this.sbar.Visible = false;
				// 
				// tsProgress
				// 
				this.tsProgress.Name = "tsProgress";
				this.tsProgress.Size = new System.Drawing.Size(300, 16);
				// 
				// tsStatusLabel
				// 
				this.tsStatusLabel.AutoSize = false;
				this.tsStatusLabel.Name = "tsStatusLabel";
				this.tsStatusLabel.Size = new System.Drawing.Size(596, 17);
				this.tsStatusLabel.Spring = true;
				// 
				// mainMenu
				// 
				this.mainMenu.BackColor = System.Drawing.Color.LightGray;
				this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.mnuCatalog,
					this.mnuMedia,
					this.mnuSearch,
					this.mnuTools,
					this.mnuHelp,
					this.mnuSearchF3});
				this.mainMenu.Location = new System.Drawing.Point(0, 0);
				this.mainMenu.Name = "mainMenu";
				this.mainMenu.Size = new System.Drawing.Size(698, 24);
				this.mainMenu.TabIndex = 0;
				this.mainMenu.Text = "menuStrip1";
				// 
				// mnuCatalog
				// 
				this.mnuCatalog.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.mnuCatalogNew,
					this.mnuCatalogOpen,
					this.mnuCatalogClose,
					this.toolStripSeparator3,
					this.mnuCatalogRecent,
					this.toolStripSeparator5,
					this.mnuCatalogExit});
				this.mnuCatalog.Image = Images.database;
				this.mnuCatalog.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuCatalog.Name = "mnuCatalog";
				this.mnuCatalog.Size = new System.Drawing.Size(72, 20);
				this.mnuCatalog.Text = "&Catalog";
				this.mnuCatalog.DropDownOpening += new System.EventHandler(this.mnuCatalog_DropDownOpening);
				// 
				// mnuCatalogNew
				// 
				this.mnuCatalogNew.Image = Images.databases_plus;
				this.mnuCatalogNew.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuCatalogNew.Name = "mnuCatalogNew";
				this.mnuCatalogNew.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
				this.mnuCatalogNew.Size = new System.Drawing.Size(152, 22);
				this.mnuCatalogNew.Text = "&New";
				this.mnuCatalogNew.Click += new System.EventHandler(this.cmdNewCatalog);
				// 
				// mnuCatalogOpen
				// 
				this.mnuCatalogOpen.Image = Images.database_arrow;
				this.mnuCatalogOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuCatalogOpen.Name = "mnuCatalogOpen";
				this.mnuCatalogOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
				this.mnuCatalogOpen.Size = new System.Drawing.Size(152, 22);
				this.mnuCatalogOpen.Text = "&Open";
				this.mnuCatalogOpen.Click += new System.EventHandler(this.cmdOpenCatalog);
				// 
				// mnuCatalogClose
				// 
				this.mnuCatalogClose.Enabled = false;
				this.mnuCatalogClose.Name = "mnuCatalogClose";
				this.mnuCatalogClose.Size = new System.Drawing.Size(152, 22);
				this.mnuCatalogClose.Text = "C&lose";
				this.mnuCatalogClose.Click += new System.EventHandler(this.cmdCloseCatalog);
				// 
				// toolStripSeparator3
				// 
				this.toolStripSeparator3.Name = "toolStripSeparator3";
				this.toolStripSeparator3.Size = new System.Drawing.Size(149, 6);
				// 
				// mnuCatalogRecent
				// 
				this.mnuCatalogRecent.Enabled = false;
				this.mnuCatalogRecent.Name = "mnuCatalogRecent";
				this.mnuCatalogRecent.Size = new System.Drawing.Size(152, 22);
				this.mnuCatalogRecent.Text = "&Recent";
				// 
				// toolStripSeparator5
				// 
				this.toolStripSeparator5.Name = "toolStripSeparator5";
				this.toolStripSeparator5.Size = new System.Drawing.Size(149, 6);
				// 
				// mnuCatalogExit
				// 
				this.mnuCatalogExit.Image = Images.door_arrow;
				this.mnuCatalogExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuCatalogExit.Name = "mnuCatalogExit";
				this.mnuCatalogExit.Size = new System.Drawing.Size(152, 22);
				this.mnuCatalogExit.Text = "E&xit";
				this.mnuCatalogExit.Click += new System.EventHandler(this.cmdExit);
				// 
				// mnuMedia
				// 
				this.mnuMedia.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.mnuMediaAdd,
					this.mnuMediaRescan,
					this.mnuMediaRemove,
					this.toolStripSeparator1,
					this.mnuMediaProperties});
				this.mnuMedia.Enabled = false;
				this.mnuMedia.Image = Images.disc;
				this.mnuMedia.Name = "mnuMedia";
				this.mnuMedia.Size = new System.Drawing.Size(63, 20);
				this.mnuMedia.Text = "&Media";
				// 
				// mnuMediaAdd
				// 
				this.mnuMediaAdd.Enabled = false;
				this.mnuMediaAdd.Image = Images.plus;
				this.mnuMediaAdd.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuMediaAdd.Name = "mnuMediaAdd";
				this.mnuMediaAdd.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A;
				this.mnuMediaAdd.Size = new System.Drawing.Size(159, 22);
				this.mnuMediaAdd.Text = "&Add";
				this.mnuMediaAdd.Click += new System.EventHandler(this.cmdAddMedia);
				// 
				// mnuMediaRescan
				// 
				this.mnuMediaRescan.Enabled = false;
				this.mnuMediaRescan.Image = ((System.Drawing.Image)(resources.GetObject("mnuMediaRescan.Image")));
				this.mnuMediaRescan.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuMediaRescan.Name = "mnuMediaRescan";
				this.mnuMediaRescan.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R;
				this.mnuMediaRescan.Size = new System.Drawing.Size(159, 22);
				this.mnuMediaRescan.Text = "Re&scan";
				this.mnuMediaRescan.Click += new System.EventHandler(this.cmdRescanMedia);
				// 
				// mnuMediaRemove
				// 
				this.mnuMediaRemove.Enabled = false;
				this.mnuMediaRemove.Image = Images.cross;
				this.mnuMediaRemove.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuMediaRemove.Name = "mnuMediaRemove";
				this.mnuMediaRemove.Size = new System.Drawing.Size(159, 22);
				this.mnuMediaRemove.Text = "&Remove";
				this.mnuMediaRemove.Click += new System.EventHandler(this.cmdRemoveMedia);
				// 
				// toolStripSeparator1
				// 
				this.toolStripSeparator1.Name = "toolStripSeparator1";
				this.toolStripSeparator1.Size = new System.Drawing.Size(156, 6);
				// 
				// mnuMediaProperties
				// 
				this.mnuMediaProperties.Enabled = false;
				this.mnuMediaProperties.Image = Images.pencil;
				this.mnuMediaProperties.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuMediaProperties.Name = "mnuMediaProperties";
				this.mnuMediaProperties.ShortcutKeys = System.Windows.Forms.Keys.F4;
				this.mnuMediaProperties.Size = new System.Drawing.Size(159, 22);
				this.mnuMediaProperties.Text = "&Properties";
				this.mnuMediaProperties.Click += new System.EventHandler(this.cmdMediaProperties);
				// 
				// mnuSearch
				// 
				this.mnuSearch.Enabled = false;
				this.mnuSearch.Image = Images.magnifier_left;
				this.mnuSearch.Name = "mnuSearch";
				this.mnuSearch.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
				this.mnuSearch.Size = new System.Drawing.Size(91, 20);
				this.mnuSearch.Text = "&Search (F3)";
				this.mnuSearch.Click += new System.EventHandler(this.cmdSearch);
				// 
				// mnuHelp
				// 
				this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.mnuHelpHelp,
					this.mnuHelpAbout});
				this.mnuHelp.Image = Images.lifebuoy;
				this.mnuHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuHelp.Name = "mnuHelp";
				this.mnuHelp.Size = new System.Drawing.Size(56, 20);
				this.mnuHelp.Text = "&Help";
				// 
				// mnuHelpHelp
				// 
				this.mnuHelpHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuHelpHelp.Name = "mnuHelpHelp";
				this.mnuHelpHelp.Size = new System.Drawing.Size(114, 22);
				this.mnuHelpHelp.Text = "&Help";
				this.mnuHelpHelp.Visible = false;
				// 
				// mnuHelpAbout
				// 
				this.mnuHelpAbout.Image = Images.information;
				this.mnuHelpAbout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.mnuHelpAbout.Name = "mnuHelpAbout";
				this.mnuHelpAbout.Size = new System.Drawing.Size(114, 22);
				this.mnuHelpAbout.Text = "&About";
				this.mnuHelpAbout.Click += new System.EventHandler(this.cmdHelpAbout);
				// 
				// mnuSearchF3
				// 
				this.mnuSearchF3.Name = "mnuSearchF3";
				this.mnuSearchF3.ShortcutKeys = System.Windows.Forms.Keys.F3;
				this.mnuSearchF3.Size = new System.Drawing.Size(58, 20);
				this.mnuSearchF3.Text = "Search2";
				this.mnuSearchF3.Visible = false;
				this.mnuSearchF3.Click += new System.EventHandler(this.cmdSearch);
				// 
				// mnuTools
				// 
				this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.mnuToolsOptions});
				this.mnuTools.Image = Images.hammer_screwdriver;
				this.mnuTools.Name = "mnuTools";
				this.mnuTools.Size = new System.Drawing.Size(60, 20);
				this.mnuTools.Text = "&Tools";
				this.mnuTools.Visible = false;
				// 
				// mnuToolsOptions
				// 
				this.mnuToolsOptions.Name = "mnuToolsOptions";
				this.mnuToolsOptions.Size = new System.Drawing.Size(152, 22);
				this.mnuToolsOptions.Text = "&Options";
				// 
				// tsc
				// 
				this.tsc.ContentPanel.BackColor = System.Drawing.SystemColors.Control;
				this.tsc.ContentPanel.Controls.Add(this.splitMedia);
				this.tsc.ContentPanel.Padding = new System.Windows.Forms.Padding(5);
				this.tsc.ContentPanel.Size = new System.Drawing.Size(698, 546);
				this.tsc.Dock = System.Windows.Forms.DockStyle.Fill;
				this.tsc.Location = new System.Drawing.Point(0, 24);
				this.tsc.Name = "tsc";
				this.tsc.Size = new System.Drawing.Size(698, 571);
				this.tsc.TabIndex = 1;
				this.tsc.Text = "toolStripContainer1";
				// 
				// splitMedia
				// 
				this.splitMedia.Dock = System.Windows.Forms.DockStyle.Fill;
				this.splitMedia.Location = new System.Drawing.Point(5, 5);
				this.splitMedia.Name = "splitMedia";
				this.splitMedia.Panel1.BackColor = System.Drawing.Color.Gainsboro;
				this.splitMedia.Panel1.Controls.Add(this.btnFilterMediaByTag);
				this.splitMedia.Panel1.Controls.Add(this.label2);
				this.splitMedia.Panel1.Controls.Add(this.cboTags);
				this.splitMedia.Panel1.Controls.Add(this.dgvMedia);
				this.splitMedia.Panel1.Padding = new System.Windows.Forms.Padding(1);
				this.splitMedia.Panel1MinSize = 20;
				this.splitMedia.Panel2.Controls.Add(this.splitList);
				this.splitMedia.Panel2MinSize = 20;
				this.splitMedia.Size = new System.Drawing.Size(688, 536);
				this.splitMedia.SplitterDistance = 215;
				this.splitMedia.TabIndex = 0;
				this.splitMedia.TabStop = false;
				// 
				// btnFilterMediaByTag
				// 
				this.btnFilterMediaByTag.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
				this.btnFilterMediaByTag.Enabled = false;
				this.btnFilterMediaByTag.Location = new System.Drawing.Point(177, -1);
				this.btnFilterMediaByTag.Name = "btnFilterMediaByTag";
				this.btnFilterMediaByTag.Size = new System.Drawing.Size(38, 23);
				this.btnFilterMediaByTag.TabIndex = 1;
				this.btnFilterMediaByTag.Text = "Filter";
				this.btnFilterMediaByTag.UseVisualStyleBackColor = true;
				this.btnFilterMediaByTag.Click += new System.EventHandler(this.btnFilterMediaByTag_Click);
				// 
				// label2
				// 
				this.label2.AutoSize = true;
				this.label2.Location = new System.Drawing.Point(5, 4);
				this.label2.Name = "label2";
				this.label2.Size = new System.Drawing.Size(64, 13);
				this.label2.TabIndex = 0;
				this.label2.Text = "Filter by &tag:";
				// 
				// cboTags
				// 
				this.cboTags.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
				this.cboTags.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cboTags.FormattingEnabled = true;
				this.cboTags.Location = new System.Drawing.Point(75, 0);
				this.cboTags.Name = "cboTags";
				this.cboTags.Size = new System.Drawing.Size(96, 21);
				this.cboTags.TabIndex = 0;
				this.cboTags.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cboTags_KeyUp);
				// 
				// dgvMedia
				// 
				this.dgvMedia.AllowUserToAddRows = false;
				this.dgvMedia.AllowUserToDeleteRows = false;
				this.dgvMedia.AllowUserToResizeRows = false;
				this.dgvMedia.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
				this.dgvMedia.BackgroundColor = System.Drawing.SystemColors.Window;
				this.dgvMedia.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				this.dgvMedia.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
				this.dgvMedia.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
				this.dgvMedia.ColumnHeadersHeight = 21;
				this.dgvMedia.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
				this.dgvMedia.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
					this.ColMediaType,
					this.ColMediaTitle,
					this.ColMediaStorIndex,
					this.ColMediaID});
				this.dgvMedia.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
				this.dgvMedia.Location = new System.Drawing.Point(1, 23);
				this.dgvMedia.Name = "dgvMedia";
				this.dgvMedia.ReadOnly = true;
				this.dgvMedia.RowHeadersVisible = false;
				this.dgvMedia.RowTemplate.ContextMenuStrip = this.ctxMenuMedia;
				this.dgvMedia.RowTemplate.Height = 16;
				this.dgvMedia.RowTemplate.ReadOnly = true;
				this.dgvMedia.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
				this.dgvMedia.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
				this.dgvMedia.Size = new System.Drawing.Size(213, 512);
				this.dgvMedia.StandardTab = true;
				this.dgvMedia.TabIndex = 2;
				this.dgvMedia.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMedia_CellDoubleClick);
				this.dgvMedia.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgvMedia_MouseUp);
				this.dgvMedia.RowContextMenuStripNeeded += new System.Windows.Forms.DataGridViewRowContextMenuStripNeededEventHandler(this.dgvMedia_RowContextMenuStripNeeded);
				this.dgvMedia.SelectionChanged += new System.EventHandler(this.dgvMedia_SelectionChanged);
				this.dgvMedia.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvMedia_KeyUp);
				// 
				// ColMediaType
				// 
				this.ColMediaType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
				this.ColMediaType.HeaderText = "Media";
				this.ColMediaType.Name = "ColMediaType";
				this.ColMediaType.ReadOnly = true;
				this.ColMediaType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
				this.ColMediaType.Width = 62;
				// 
				// ColMediaTitle
				// 
				this.ColMediaTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
				this.ColMediaTitle.HeaderText = "Title";
				this.ColMediaTitle.Name = "ColMediaTitle";
				this.ColMediaTitle.ReadOnly = true;
				// 
				// ColMediaStorIndex
				// 
				this.ColMediaStorIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
				this.ColMediaStorIndex.HeaderText = "Index";
				this.ColMediaStorIndex.Name = "ColMediaStorIndex";
				this.ColMediaStorIndex.ReadOnly = true;
				this.ColMediaStorIndex.Width = 59;
				// 
				// ColMediaID
				// 
				this.ColMediaID.HeaderText = "ID";
				this.ColMediaID.Name = "ColMediaID";
				this.ColMediaID.ReadOnly = true;
				this.ColMediaID.Visible = false;
				// 
				// ctxMenuMedia
				// 
				this.ctxMenuMedia.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.ctxMenuAddMedia,
					this.ctxMenuRescanMedia,
					this.ctxMenuRemoveMedia,
					this.toolStripSeparator2,
					this.ctxMenuMediaProperties});
				this.ctxMenuMedia.Name = "contextMenuStrip1";
				this.ctxMenuMedia.Size = new System.Drawing.Size(160, 98);
				this.ctxMenuMedia.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuMedia_Opening);
				// 
				// ctxMenuAddMedia
				// 
				this.ctxMenuAddMedia.Image = Images.plus;
				this.ctxMenuAddMedia.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.ctxMenuAddMedia.Name = "ctxMenuAddMedia";
				this.ctxMenuAddMedia.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A;
				this.ctxMenuAddMedia.Size = new System.Drawing.Size(159, 22);
				this.ctxMenuAddMedia.Text = "&Add";
				this.ctxMenuAddMedia.Click += new System.EventHandler(this.cmdAddMedia);
				// 
				// ctxMenuRescanMedia
				// 
				this.ctxMenuRescanMedia.Image = ((System.Drawing.Image)(resources.GetObject("ctxMenuRescanMedia.Image")));
				this.ctxMenuRescanMedia.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.ctxMenuRescanMedia.Name = "ctxMenuRescanMedia";
				this.ctxMenuRescanMedia.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R;
				this.ctxMenuRescanMedia.Size = new System.Drawing.Size(159, 22);
				this.ctxMenuRescanMedia.Text = "Re&scan";
				this.ctxMenuRescanMedia.Click += new System.EventHandler(this.cmdRescanMedia);
				// 
				// ctxMenuRemoveMedia
				// 
				this.ctxMenuRemoveMedia.Image = Images.cross;
				this.ctxMenuRemoveMedia.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.ctxMenuRemoveMedia.Name = "ctxMenuRemoveMedia";
				this.ctxMenuRemoveMedia.Size = new System.Drawing.Size(159, 22);
				this.ctxMenuRemoveMedia.Text = "&Remove";
				this.ctxMenuRemoveMedia.Click += new System.EventHandler(this.cmdRemoveMedia);
				// 
				// toolStripSeparator2
				// 
				this.toolStripSeparator2.Name = "toolStripSeparator2";
				this.toolStripSeparator2.Size = new System.Drawing.Size(156, 6);
				// 
				// ctxMenuMediaProperties
				// 
				this.ctxMenuMediaProperties.Image = Images.pencil;
				this.ctxMenuMediaProperties.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.ctxMenuMediaProperties.Name = "ctxMenuMediaProperties";
				this.ctxMenuMediaProperties.ShortcutKeys = System.Windows.Forms.Keys.F4;
				this.ctxMenuMediaProperties.Size = new System.Drawing.Size(159, 22);
				this.ctxMenuMediaProperties.Text = "&Properties";
				this.ctxMenuMediaProperties.Click += new System.EventHandler(this.cmdMediaProperties);
				// 
				// splitList
				// 
				this.splitList.Dock = System.Windows.Forms.DockStyle.Fill;
				this.splitList.Location = new System.Drawing.Point(0, 0);
				this.splitList.Name = "splitList";
				this.splitList.Orientation = System.Windows.Forms.Orientation.Horizontal;
				this.splitList.Panel1.Controls.Add(this.splitInfo);
				this.splitList.Panel1MinSize = 20;
				this.splitList.Panel2.Controls.Add(this.pnlFileInfo);
				this.splitList.Panel2MinSize = 20;
				this.splitList.Size = new System.Drawing.Size(469, 536);
				this.splitList.SplitterDistance = 295;
				this.splitList.TabIndex = 0;
				this.splitList.TabStop = false;
				// 
				// splitInfo
				// 
				this.splitInfo.Dock = System.Windows.Forms.DockStyle.Fill;
				this.splitInfo.Location = new System.Drawing.Point(0, 0);
				this.splitInfo.Name = "splitInfo";
				this.splitInfo.Panel1.BackColor = System.Drawing.SystemColors.ControlDark;
				this.splitInfo.Panel1.Controls.Add(this.tvFiles);
				this.splitInfo.Panel1.Controls.Add(this.pnlFilePath);
				this.splitInfo.Panel1.Controls.Add(this.panel1);
				this.splitInfo.Panel1.Padding = new System.Windows.Forms.Padding(1);
				this.splitInfo.Panel2.BackColor = System.Drawing.Color.Gainsboro;
				this.splitInfo.Panel2.Padding = new System.Windows.Forms.Padding(1);
				this.splitInfo.Panel2Collapsed = true;
				this.splitInfo.Size = new System.Drawing.Size(469, 295);
				this.splitInfo.SplitterDistance = 407;
				this.splitInfo.TabIndex = 0;
				// 
				// tvFiles
				// 
				this.tvFiles.AllColumns.Add(this.olvFilesTitle);
				this.tvFiles.AllColumns.Add(this.olvFilesNotes);
				this.tvFiles.AllColumns.Add(this.olvFilesSize);
				this.tvFiles.AllColumns.Add(this.olvFilesTitle);
				this.tvFiles.AllColumns.Add(this.olvFilesNotes);
				this.tvFiles.AllColumns.Add(this.olvFilesSize);
				this.tvFiles.AlternateRowBackColor = System.Drawing.Color.Transparent;
				this.tvFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
				this.tvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
					this.olvFilesTitle,
					this.olvFilesNotes,
					this.olvFilesSize});
				this.tvFiles.FullRowSelect = true;
				this.tvFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
				this.tvFiles.HideSelection = false;
				this.tvFiles.Location = new System.Drawing.Point(0, 23);
				this.tvFiles.MultiSelect = false;
				this.tvFiles.Name = "tvFiles";
				this.tvFiles.OwnerDraw = true;
				this.tvFiles.ShowGroups = false;
				this.tvFiles.Size = new System.Drawing.Size(469, 250);
				this.tvFiles.SmallImageList = this.ilList;
				this.tvFiles.TabIndex = 0;
				this.tvFiles.UseCompatibleStateImageBehavior = false;
				this.tvFiles.View = System.Windows.Forms.View.Details;
				this.tvFiles.VirtualMode = true;
				this.tvFiles.SelectionChanged += new System.EventHandler(this.tvFiles_SelectionChanged);
				// 
				// olvFilesTitle
				// 
				this.olvFilesTitle.AspectName = "Title";
				this.olvFilesTitle.FillsFreeSpace = true;
				this.olvFilesTitle.IsEditable = false;
				this.olvFilesTitle.Text = "Title";
				// 
				// olvFilesNotes
				// 
				this.olvFilesNotes.AspectName = "HasNotes";
				this.olvFilesNotes.IsEditable = false;
				this.olvFilesNotes.Text = "";
				this.olvFilesNotes.Width = 20;
				// 
				// olvFilesSize
				// 
				this.olvFilesSize.AspectName = "Size";
				this.olvFilesSize.IsEditable = false;
				this.olvFilesSize.Text = "Size";
				// 
				// ilList
				// 
				this.ilList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilList.ImageStream")));
				this.ilList.TransparentColor = System.Drawing.Color.Transparent;
				this.ilList.Images.SetKeyName(0, "folder");
				this.ilList.Images.SetKeyName(1, "file");
				this.ilList.Images.SetKeyName(2, "information");
				this.ilList.Images.SetKeyName(3, "video");
				this.ilList.Images.SetKeyName(4, "image");
				this.ilList.Images.SetKeyName(5, "audio");
				this.ilList.Images.SetKeyName(6, "notes");
				// 
				// pnlFilePath
				// 
				this.pnlFilePath.BackColor = System.Drawing.SystemColors.Window;
				this.pnlFilePath.Controls.Add(this.txtFilePath);
				this.pnlFilePath.Controls.Add(this.lblFilePath);
				this.pnlFilePath.Dock = System.Windows.Forms.DockStyle.Bottom;
				this.pnlFilePath.Location = new System.Drawing.Point(1, 270);
				this.pnlFilePath.Name = "pnlFilePath";
				this.pnlFilePath.Size = new System.Drawing.Size(467, 24);
				this.pnlFilePath.TabIndex = 4;
				// 
				// txtFilePath
				// 
				this.txtFilePath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
				this.txtFilePath.BackColor = System.Drawing.SystemColors.Window;
				this.txtFilePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.txtFilePath.Location = new System.Drawing.Point(38, 6);
				this.txtFilePath.Name = "txtFilePath";
				this.txtFilePath.ReadOnly = true;
				this.txtFilePath.Size = new System.Drawing.Size(423, 13);
				this.txtFilePath.TabIndex = 1;
				// 
				// lblFilePath
				// 
				this.lblFilePath.BackColor = System.Drawing.SystemColors.Window;
				this.lblFilePath.Location = new System.Drawing.Point(3, 6);
				this.lblFilePath.Name = "lblFilePath";
				this.lblFilePath.Size = new System.Drawing.Size(32, 13);
				this.lblFilePath.TabIndex = 0;
				this.lblFilePath.Text = "Path:";
				this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// panel1
				// 
				this.panel1.BackColor = System.Drawing.SystemColors.Control;
				this.panel1.Controls.Add(this.tsMedia);
				this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
				this.panel1.Location = new System.Drawing.Point(1, 1);
				this.panel1.Name = "panel1";
				this.panel1.Size = new System.Drawing.Size(467, 23);
				this.panel1.TabIndex = 3;
				// 
				// tsMedia
				// 
				this.tsMedia.BackColor = System.Drawing.SystemColors.Control;
				this.tsMedia.Dock = System.Windows.Forms.DockStyle.Fill;
				this.tsMedia.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
				this.tsMedia.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.tsLabelMediaTitle});
				this.tsMedia.Location = new System.Drawing.Point(0, 0);
				this.tsMedia.Name = "tsMedia";
				this.tsMedia.Padding = new System.Windows.Forms.Padding(0);
				this.tsMedia.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
				this.tsMedia.Size = new System.Drawing.Size(467, 23);
				this.tsMedia.Stretch = true;
				this.tsMedia.TabIndex = 0;
				// 
				// tsLabelMediaTitle
				// 
				this.tsLabelMediaTitle.Name = "tsLabelMediaTitle";
				this.tsLabelMediaTitle.Size = new System.Drawing.Size(58, 20);
				this.tsLabelMediaTitle.Text = "Media Title";
				// 
				// pnlFileInfo
				// 
				this.pnlFileInfo.BackColor = System.Drawing.Color.Gainsboro;
				this.pnlFileInfo.Controls.Add(this.splitDetails);
				this.pnlFileInfo.Dock = System.Windows.Forms.DockStyle.Fill;
				this.pnlFileInfo.Location = new System.Drawing.Point(0, 0);
				this.pnlFileInfo.Name = "pnlFileInfo";
				this.pnlFileInfo.Padding = new System.Windows.Forms.Padding(1);
				this.pnlFileInfo.Size = new System.Drawing.Size(469, 237);
				this.pnlFileInfo.TabIndex = 0;
				// 
				// splitDetails
				// 
				this.splitDetails.BackColor = System.Drawing.SystemColors.Control;
				this.splitDetails.Dock = System.Windows.Forms.DockStyle.Fill;
				this.splitDetails.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
				this.splitDetails.Location = new System.Drawing.Point(1, 1);
				this.splitDetails.Name = "splitDetails";
				this.splitDetails.Orientation = System.Windows.Forms.Orientation.Horizontal;
				this.splitDetails.Panel1.BackColor = System.Drawing.SystemColors.ControlLight;
				this.splitDetails.Panel1.Controls.Add(this.txtNotes);
				this.splitDetails.Panel1.Controls.Add(this.label1);
				this.splitDetails.Panel2.Controls.Add(this.lvMediaInfoDetails);
				this.splitDetails.Panel2.Controls.Add(this.txtFileInfo);
				this.splitDetails.Size = new System.Drawing.Size(467, 235);
				this.splitDetails.SplitterDistance = 27;
				this.splitDetails.TabIndex = 0;
				this.splitDetails.TabStop = false;
				// 
				// txtNotes
				// 
				this.txtNotes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
				this.txtNotes.Location = new System.Drawing.Point(71, 4);
				this.txtNotes.Multiline = true;
				this.txtNotes.Name = "txtNotes";
				this.txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
				this.txtNotes.Size = new System.Drawing.Size(396, 20);
				this.txtNotes.TabIndex = 1;
				this.txtNotes.Leave += new System.EventHandler(this.txtNotes_Leave);
				// 
				// label1
				// 
				this.label1.Image = Images.sticky_notes__pencil;
				this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
				this.label1.Location = new System.Drawing.Point(4, 4);
				this.label1.Name = "label1";
				this.label1.Size = new System.Drawing.Size(61, 20);
				this.label1.TabIndex = 0;
				this.label1.Text = "       &Notes:";
				this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				// 
				// lvMediaInfoDetails
				// 
				this.lvMediaInfoDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
					this.chLVMIDParameter,
					this.chLVMIDValue});
				this.lvMediaInfoDetails.ContextMenuStrip = this.ctxMenuFileInfo;
				this.lvMediaInfoDetails.Dock = System.Windows.Forms.DockStyle.Fill;
				this.lvMediaInfoDetails.FullRowSelect = true;
				this.lvMediaInfoDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
				this.lvMediaInfoDetails.Location = new System.Drawing.Point(0, 0);
				this.lvMediaInfoDetails.Name = "lvMediaInfoDetails";
				this.lvMediaInfoDetails.Size = new System.Drawing.Size(467, 204);
				this.lvMediaInfoDetails.TabIndex = 0;
				this.lvMediaInfoDetails.UseCompatibleStateImageBehavior = false;
				this.lvMediaInfoDetails.View = System.Windows.Forms.View.Details;
				// 
				// chLVMIDParameter
				// 
				this.chLVMIDParameter.Text = "Parameter";
				// 
				// chLVMIDValue
				// 
				this.chLVMIDValue.Text = "Value";
				// 
				// ctxMenuFileInfo
				// 
				this.ctxMenuFileInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					this.copyAllTextToClipboardToolStripMenuItem});
				this.ctxMenuFileInfo.Name = "contextMenuStrip1";
				this.ctxMenuFileInfo.Size = new System.Drawing.Size(220, 26);
				this.ctxMenuFileInfo.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuFileInfo_Opening);
				// 
				// copyAllTextToClipboardToolStripMenuItem
				// 
				this.copyAllTextToClipboardToolStripMenuItem.Name = "copyAllTextToClipboardToolStripMenuItem";
				this.copyAllTextToClipboardToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
				this.copyAllTextToClipboardToolStripMenuItem.Text = "&Copy all to clipboard as text";
				this.copyAllTextToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyAllTextToClipboardToolStripMenuItem_Click);
				// 
				// txtFileInfo
				// 
				this.txtFileInfo.BackColor = System.Drawing.SystemColors.ControlLight;
				this.txtFileInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.txtFileInfo.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.txtFileInfo.Location = new System.Drawing.Point(0, 111);
				this.txtFileInfo.Multiline = true;
				this.txtFileInfo.Name = "txtFileInfo";
				this.txtFileInfo.ReadOnly = true;
				this.txtFileInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
				this.txtFileInfo.Size = new System.Drawing.Size(162, 37);
				this.txtFileInfo.TabIndex = 2;
				this.txtFileInfo.Visible = false;
				this.txtFileInfo.WordWrap = false;
				// 
				// tsbOptions
				// 
				this.tsbOptions.ForeColor = System.Drawing.SystemColors.ControlText;
				this.tsbOptions.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.tsbOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
				this.tsbOptions.Name = "tsbOptions";
				this.tsbOptions.Size = new System.Drawing.Size(69, 22);
				this.tsbOptions.Text = "Options";
				// 
				// timerStateObserver
				// 
				this.timerStateObserver.Enabled = true;
				this.timerStateObserver.Tick += new System.EventHandler(this.timerStateObserver_Tick);
				// 
				// tsbAddNote
				// 
				this.tsbAddNote.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
				this.tsbAddNote.ForeColor = System.Drawing.SystemColors.ControlText;
				this.tsbAddNote.Image = Images.sticky_notes__pencil;
				this.tsbAddNote.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.tsbAddNote.ImageTransparentColor = System.Drawing.Color.Magenta;
				this.tsbAddNote.Name = "tsbAddNote";
				this.tsbAddNote.Size = new System.Drawing.Size(72, 20);
				this.tsbAddNote.Text = "Add Note";
				this.tsbAddNote.Visible = false;
				// 
				// tsbAddInfo
				// 
				this.tsbAddInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
				this.tsbAddInfo.ForeColor = System.Drawing.SystemColors.ControlText;
				this.tsbAddInfo.Image = Images.information;
				this.tsbAddInfo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
				this.tsbAddInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
				this.tsbAddInfo.Name = "tsbAddInfo";
				this.tsbAddInfo.Size = new System.Drawing.Size(69, 20);
				this.tsbAddInfo.Text = "Add Info";
				this.tsbAddInfo.Visible = false;
				// 
				// MainForm
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.BackColor = System.Drawing.SystemColors.Control;
				this.ClientSize = new System.Drawing.Size(698, 595);
				this.Controls.Add(this.tsc);
				this.Controls.Add(this.sbar);
				this.Controls.Add(this.mainMenu);
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
				this.MainMenuStrip = this.mainMenu;
				this.MinimumSize = new System.Drawing.Size(300, 300);
				this.Name = "MainForm";
				this.Text = "mcat";
				this.Load += new System.EventHandler(this.MainForm_Load);
				this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
				this.mainMenu.ResumeLayout(false);
				this.mainMenu.PerformLayout();
				this.tsc.ContentPanel.ResumeLayout(false);
				this.tsc.ResumeLayout(false);
				this.tsc.PerformLayout();
				this.splitMedia.Panel1.ResumeLayout(false);
				this.splitMedia.Panel1.PerformLayout();
				this.splitMedia.Panel2.ResumeLayout(false);
				this.splitMedia.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.dgvMedia)).EndInit();
				this.ctxMenuMedia.ResumeLayout(false);
				this.splitList.Panel1.ResumeLayout(false);
				this.splitList.Panel2.ResumeLayout(false);
				this.splitList.ResumeLayout(false);
				this.splitInfo.Panel1.ResumeLayout(false);
				this.splitInfo.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.tvFiles)).EndInit();
				this.pnlFilePath.ResumeLayout(false);
				this.pnlFilePath.PerformLayout();
				this.panel1.ResumeLayout(false);
				this.panel1.PerformLayout();
				this.tsMedia.ResumeLayout(false);
				this.tsMedia.PerformLayout();
				this.pnlFileInfo.ResumeLayout(false);
				this.splitDetails.Panel1.ResumeLayout(false);
				this.splitDetails.Panel1.PerformLayout();
				this.splitDetails.Panel2.ResumeLayout(false);
				this.splitDetails.Panel2.PerformLayout();
				this.splitDetails.ResumeLayout(false);
				this.ctxMenuFileInfo.ResumeLayout(false);
				this.ResumeLayout(false);
				this.PerformLayout();
			}

			#endregion
		}
	}
