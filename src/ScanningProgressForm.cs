/*
 * Scans a directory on a background worker and saves the resulting entry tree to the database in
 * one transaction, first under a temporary media id and then switched to the permanent one. The
 * caller sets MediaID, Connection and ScanPath before showing the form; the Shown handler checks
 * them and starts the worker. The worker reports progress from the scanner's EntryScanned event
 * and from each inserted row, and a timer copies the phase and detail strings into the labels on
 * the UI thread. Cancel sets a flag that is checked before each entry or row, which throws
 * OperationCanceledException and rolls back; the dialog result is OK on success and Abort
 * otherwise.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows.Forms;

namespace mcat
{
    public class ScanningProgressForm : Form
    {
        private enum WorkerResult { SUCCESS, FAILURE };
        /// <summary>
        /// Pairs the permanent media id with a temporary one, so that rows can be written under the
        /// temporary id and moved over only after every insert has succeeded.
        /// </summary>
        private class WorkerData
        {
            private Guid _permMediaID;
            private Guid _tempMediaID;

            public WorkerData(Guid permMediaID)
            {
                _permMediaID = permMediaID;
                // A new temporary id is generated for each instance, so every assignment to
                // MediaID gets a fresh one.
                _tempMediaID = Guid.NewGuid();
            }
            public Guid PermMediaID
            {
                get { return _permMediaID; }
            }
            public Guid TempMediaID
            {
                get { return _tempMediaID; }
            }
        }

        /// <summary>
        /// These are written by the worker thread and read only by timer1_Tick on the UI thread, so
        /// the worker never touches the labels directly.
        /// </summary>
        private String _phaseText = "";
        private String _detailsText = "";


        private WorkerData _workerData = null;
        /// <summary>
        /// This is null outside the save phase and is reset after commit, so the catch blocks roll
        /// back only a transaction that is still open.
        /// </summary>
        private DbTransaction _tran = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar pgbar;
        private System.Windows.Forms.Label lblPhase;
        private System.Windows.Forms.Label lblDetails;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.BackgroundWorker bgw;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// The property is write-only, and each set builds a new WorkerData; it must be set before
        /// the form is shown, because Shown reads _workerData.
        /// </summary>
        public Guid MediaID
        {
            set { _workerData = new WorkerData(value); }
        }
        public DbConnection Connection
        {
            get; set;
        }
        public String ScanPath
        {
            get;set;
        }

        public ScanningProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Refresh paints the form before any error box appears. Each failed check shows a message,
        /// sets Abort and closes without starting the worker.
        /// </summary>
        private void ScanningProgressForm_Shown(object sender, EventArgs e)
        {
            this.Refresh();

            if (Guid.Empty == _workerData.PermMediaID)
            {
                MessageBox.Show(this, "Invalid media reference.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                this.Close();
                return;
            }
            if (Connection == null ||
                System.Data.ConnectionState.Open != Connection.State)
            {
                MessageBox.Show(this, "Invalid connection.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                this.Close();
                return;
            }
            if (!System.IO.Directory.Exists(this.ScanPath))
            {
                MessageBox.Show(this, "Invalid path.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                this.Close();
                return;
            }
            // DoWork reads this object back from e.Argument.
            bgw.RunWorkerAsync(_workerData);
        }

        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // SUCCESS maps to OK and FAILURE to Abort. The form closes in either case.
            switch ((WorkerResult)e.Result)
            {
                case WorkerResult.SUCCESS:
                    this.DialogResult = DialogResult.OK;
                    break;
                case WorkerResult.FAILURE:
                    this.DialogResult = DialogResult.Abort;
                    break;
            }
            this.Close();
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The value is capped because ProgressBar rejects values above its Maximum, which
            // defaults to 100.
            pgbar.Value = Math.Min(e.ProgressPercentage, 100);
        }
        /// <summary>
        /// Runs on the worker thread from inside ms.Scan. Throwing here is how a cancel during the
        /// scan phase ends the scan.
        /// </summary>
        private void OnEntryScanned(object sender, EntryScannedEventArgs e)
        {
            if (bgw.CancellationPending) throw new OperationCanceledException();
            _detailsText = "Scanning " + e.Path;
            bgw.ReportProgress(e.Percentage);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Cancellation is only requested; the worker stops at its next entry, rolls back, and
            // the form closes with Abort when it completes.
            bgw.CancelAsync();
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                 WorkerData data = (WorkerData)e.Argument;
                MediaScanner ms = new MediaScanner();
                ms.EntryScanned += new EntryScannedHandler(OnEntryScanned);

                _phaseText = "Getting files info for " + this.ScanPath;
                // The file and directory totals become the denominator for the save-phase
                // percentage in _bgAddScanEntry.
                FileCount fc = ms.CountFiles(this.ScanPath);

                _phaseText = string.Format("Scanning {0} files and {1} directories", fc.Files, fc.Dirs);
                ScanEntry se = ms.Scan(this.ScanPath, true);

                // Resets the bar so the save phase counts up from zero.
                bgw.ReportProgress(0);
                // A null scan result skips saving but still reports SUCCESS.
                if(se != null)
                {
                    // The root itself is not inserted, only its descendants. Giving the root the
                    // temporary id means children whose ParentEntry is the root store that id as
                    // parent_id.
                    se.ID = data.TempMediaID;
                    _detailsText = "";
                    _phaseText = "Saving to database...";
                    // A single transaction spans every insert and the id switch, so a rollback
                    // leaves no partial rows.
                    _tran = this.Connection.BeginTransaction();

                    DbCommand cmd = this.Connection.CreateCommand();
                    // One command is reused for every row; _bgAddScanEntry only changes the values
                    // of these nine named parameters.
                    cmd.CommandText = SQLCode.insert_scan_entry;

                    DbParameter param1 = cmd.CreateParameter();
                    param1.DbType = System.Data.DbType.String;
                    param1.ParameterName = "@media_id";
                    cmd.Parameters.Add(param1);

                    DbParameter param2 = cmd.CreateParameter();
                    param2.DbType = System.Data.DbType.String;
                    param2.ParameterName = "@id";
                    cmd.Parameters.Add(param2);

                    DbParameter param3 = cmd.CreateParameter();
                    param3.DbType = System.Data.DbType.String;
                    param3.ParameterName = "@parent_id";
                    cmd.Parameters.Add(param3);

                    DbParameter param4 = cmd.CreateParameter();
                    param4.DbType = System.Data.DbType.String;
                    param4.ParameterName = "@path";
                    cmd.Parameters.Add(param4);

                    DbParameter param5 = cmd.CreateParameter();
                    param5.DbType = System.Data.DbType.String;
                    param5.ParameterName = "@searchable_path";
                    cmd.Parameters.Add(param5);

                    DbParameter param6 = cmd.CreateParameter();
                    param6.DbType = System.Data.DbType.String;
                    param6.ParameterName = "@etype";
                    cmd.Parameters.Add(param6);

                    DbParameter param7 = cmd.CreateParameter();
                    param7.DbType = System.Data.DbType.String;
                    param7.ParameterName = "@fdata";
                    cmd.Parameters.Add(param7);

                    DbParameter param8 = cmd.CreateParameter();
                    param8.DbType = System.Data.DbType.Int64;
                    param8.ParameterName = "@file_size";
                    cmd.Parameters.Add(param8);

                    DbParameter param9 = cmd.CreateParameter();
                    param9.DbType = System.Data.DbType.Boolean;
                    param9.ParameterName = "@has_kids";
                    cmd.Parameters.Add(param9);

                    cmd.Prepare();

                    // Inserts each top-level child together with its whole subtree, parents before
                    // their children.
                    foreach (ScanEntry entry in se.KList)
                        _bgAddScanEntry(entry, data.TempMediaID, cmd, ref fc);

                    DbCommand cmd2 = this.Connection.CreateCommand();
                    DbParameter param21 = cmd2.CreateParameter();
                    param21.DbType = System.Data.DbType.String;
                    param21.ParameterName = "@tempid";
                    cmd2.Parameters.Add(param21);
                    // The id is stored in the same upper-case string form that _bgAddScanEntry
                    // writes, so the switch matches the inserted rows.
                    param21.Value = data.TempMediaID.ToString().ToUpper();

                    DbParameter param22 = cmd2.CreateParameter();
                    param22.DbType = System.Data.DbType.String;
                    param22.ParameterName = "@permid";
                    cmd2.Parameters.Add(param22);
                    param22.Value = data.PermMediaID.ToString().ToUpper();


                    cmd2.CommandText = SQLCode.switch_temp_mediaid_to_permanent;
                    cmd2.ExecuteNonQuery();
                    cmd2.Dispose();

                    cmd.Dispose(); //release command after usage!

                    // Commit happens only after the switch has succeeded.
                    _tran.Commit();
                    _tran.Dispose();
                    _tran = null;
                }
                _phaseText = "Done.";
                _detailsText = "";
                e.Result = WorkerResult.SUCCESS;
            }
            catch (OperationCanceledException)
            {
                e.Result = WorkerResult.FAILURE;
                if(_tran != null) _tran.Rollback();
            }
            catch (DbException dbex)
            {
                e.Result = WorkerResult.FAILURE;
                // Database errors and cancellation roll back; the transaction is held in a field so the catch
                // can reach it after it was begun in the try.
                if(_tran != null) _tran.Rollback();
                MessageBox.Show(dbex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            catch (Exception ex)
            {
                e.Result = WorkerResult.FAILURE;
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Inserts one entry and then recurses into its children, so every parent row precedes its
        /// descendants. fc is passed by ref so that Processed accumulates across the whole
        /// recursion; for example, with Files 8 and Dirs 2, the third row reports 3 * 100 / 10 =
        /// 30.
        /// </summary>
        private void _bgAddScanEntry(ScanEntry se, Guid mediaID,
            DbCommand cmd, ref FileCount fc)
        {
            // Checked before each row, so a cancel during saving stops at the next row and DoWork
            // rolls the transaction back.
            if (bgw.CancellationPending) throw new OperationCanceledException();
            cmd.Parameters["@media_id"].Value = mediaID.ToString().ToUpper();
            cmd.Parameters["@id"].Value = se.ID.ToString().ToUpper();
            cmd.Parameters["@parent_id"].Value = se.ParentEntry.ID.ToString().ToUpper();
            cmd.Parameters["@path"].Value = se.FileInfo.Path;
            cmd.Parameters["@searchable_path"].Value = se.FileInfo.SearchablePath;
            cmd.Parameters["@etype"].Value = se.FileInfo.EType;
            cmd.Parameters["@fdata"].Value = se.FileInfo.Data;
            cmd.Parameters["@file_size"].Value = se.FileInfo.Size;
            cmd.Parameters["@has_kids"].Value = se.HasKids;

            cmd.ExecuteNonQuery();

            fc.Processed += 1;
            int total = fc.Files + fc.Dirs;
            // A zero total would divide by zero, so it reports 100 instead. The integer division
            // truncates, for example 1 of 3 gives 33.
            bgw.ReportProgress(total == 0 ? 100 : ((100 * fc.Processed) / total));


            foreach (ScanEntry kid in se.KList)
                _bgAddScanEntry(kid, mediaID, cmd, ref fc);
        }

        /// <summary>
        /// Runs on the UI thread at the Timer's default 100 ms interval, because the timer is
        /// enabled at construction with no interval set.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            lblPhase.Text = _phaseText;
            lblDetails.Text = _detailsText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pgbar = new System.Windows.Forms.ProgressBar();
            this.lblPhase = new System.Windows.Forms.Label();
            this.lblDetails = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.bgw = new System.ComponentModel.BackgroundWorker();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pgbar
            // 
            this.pgbar.Location = new System.Drawing.Point(12, 62);
            this.pgbar.Name = "pgbar";
            this.pgbar.Size = new System.Drawing.Size(426, 23);
            this.pgbar.Step = 1;
            this.pgbar.TabIndex = 0;
            // 
            // lblPhase
            // 
            this.lblPhase.AutoEllipsis = true;
            this.lblPhase.Location = new System.Drawing.Point(12, 13);
            this.lblPhase.Name = "lblPhase";
            this.lblPhase.Size = new System.Drawing.Size(426, 23);
            this.lblPhase.TabIndex = 1;
            this.lblPhase.Text = "Waiting for media...";
            // 
            // lblDetails
            // 
            this.lblDetails.AutoEllipsis = true;
            this.lblDetails.Location = new System.Drawing.Point(12, 36);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Size = new System.Drawing.Size(426, 23);
            this.lblDetails.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(363, 91);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // bgw
            // 
            this.bgw.WorkerReportsProgress = true;
            this.bgw.WorkerSupportsCancellation = true;
            this.bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgw_DoWork);
            this.bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_RunWorkerCompleted);
            this.bgw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgw_ProgressChanged);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ScanningProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 122);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblDetails);
            this.Controls.Add(this.lblPhase);
            this.Controls.Add(this.pgbar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ScanningProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please wait...";
            this.Shown += new System.EventHandler(this.ScanningProgressForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
