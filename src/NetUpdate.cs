/*
 * Migrates files from an old web-application folder into a Tomcat target folder and updates that
 * target from an FTP server, driven by the form's buttons. On load, the saved Target and Source
 * settings are read, falling back to paths built from the two drive combo boxes. init then fills
 * the connection fields and kills running JAVA processes. Update (button5) saves the settings,
 * checks the required folders, lists the remote tree into list and lets GetFiles download the
 * changed files before startup.bat is launched. Download & Install (button4) fetches and extracts
 * a Tomcat zip, then calls migration, which copies old files on the BackgroundWorker; its
 * completion handler restarts any stopped Tomcat service. The handlers share their state through
 * InstalationFolder, migpath, list, paths and dpaths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Configuration;
using FluentFTP;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace NetBackOfficeUpdate
{
    public partial class NetUpdate : Form
    {
        /// <summary>
        /// Target folder that every local path is built from. It is set from settings, the drive
        /// combo box, capexlistbox, a folder dialog or label2's text, whichever acted last.
        /// </summary>
        string InstalationFolder;
        /// <summary>
        /// Local WEB-INF directories found by DirSearch plus each listed subfolder of the target.
        /// UpdateCapexweb clears it at the start of each run.
        /// </summary>
        List<string> paths;
        /// <summary>
        /// Remote names of the files GetFiles downloaded; nothing clears it, so it grows across
        /// runs.
        /// </summary>
        List<string> dpaths;
        /// <summary>
        /// Full path of startup.bat, built in button5_Click. openservice splits it into a working
        /// directory and a file name.
        /// </summary>
        string appservice;
        /// <summary>
        /// Process name that closeservice kills and openservice checks before starting appservice.
        /// </summary>
        string app;
        /// <summary>
        /// The update server's address comes from the "host" app setting; User and pwd go with it.
        /// </summary>
        string host;
        string User;
        string pwd;
        /// <summary>
        /// Second server and account, used only by ValidConnectionins and only when the migration
        /// box is checked.
        /// </summary>
        string hostins;
        string Userins;
        string pwdins;
        /// <summary>
        /// Comma list of target subfolders that UpdateCapexweb searches; an empty string makes it
        /// search the whole target instead.
        /// </summary>
        string folders;
        /// <summary>
        /// Subfolders that checkFolders requires under the target; missing ones are created.
        /// </summary>
        string requiredFolders;

        /// <summary>
        /// Drive of the target without its backslash, e.g. "D:" for
        /// "D:\\tomcat\\webapps\\capexweb"; copyfilesfromold does nothing while it is empty.
        /// </summary>
        string installdir;
        string foldercopy;

        /// <summary>
        /// Source folder of the old installation that copyfilesfromold reads from.
        /// </summary>
        string migpath;

        /// <summary>
        /// Set to false by StopService as soon as any service name contains "Tomcat".
        /// </summary>
        bool tomcat;
        /// <summary>
        /// Set to true when GetFiles creates a local directory for a remote one.
        /// </summary>
        bool foldercreated;

        /// <summary>
        /// Remote listing filled by ValidConnection and walked by GetFiles, so ValidConnection must
        /// run first.
        /// </summary>
        List<FtpListItem> list;
        List<FtpListItem> installList;

        /// <summary>
        /// Builds the form, seeds the "folder" setting, shows both progress bars and sets the
        /// tooltips. Paths are resolved later, in the Load handler.
        /// </summary>
        public NetUpdate()
        {
            InitializeComponent();
            paths = new List<string>();
            dpaths = new List<string>();
            tomcat = true;
            foldercreated = false;
            // AddAppSettings only adds a missing key, so an existing saved folder is kept and init
            // later finds the key.
            NetUpdate.AddAppSettings("folder", "");
            this.progressBar1.Visible = true;
            this.progressBar2.Visible = true;
            ToolTip tooltip = new ToolTip() { ShowAlways = true };
            tooltip.SetToolTip(progressBar1, "Dwonloading Files");
            tooltip.SetToolTip(progressBar2, "Updation In Progress");
            tooltip.SetToolTip(button2, "Change Installation Folder");
            tooltip.SetToolTip(button1, "Click To NetBackOffice Update");
            app = "JAVA";
            
        }
        /// <summary>
        /// Reads the folder and host settings and sets the connection fields. Fills capexlistbox
        /// with candidate target folders, then kills JAVA processes; the Load handler calls it
        /// last.
        /// </summary>
        private void init()
        {
            InstalationFolder = ConfigurationManager.AppSettings["folder"].ToString();
            host = ConfigurationManager.AppSettings["host"];
            User = "<ftp-user>";
            pwd = "<ftp-password>";

            hostins = "ftp://updates.example";
            Userins = "<ftp-install-user>";
            pwdins = "<ftp-install-password>";

            requiredFolders = "WEB-INF,capexweb,commexonline,dgcx,dponline,fxfutures,images,spot,DST";

            folders = "WEB-INF,capexweb,commexonline,dgcx,dponline,fxfutures,images,spot,work";

            foldercopy = "CHEQUE,CHEQUE_CDSL,CHEQUE_COMMEX,CHEQUE_DGCX,CHEQUE_FX,CHEQUE_NSDL,DIGITAL,DIGITAL_COM,DIGITAL_DGCX,DIGITAL_FX,DOWNLOAD,MESSAGE,MODIFICATION_IMAGES,SIGNATURE,SIGNATURE_CDSL,SLIP_CDSL,SLIP_NSDL,SUPPORT,UPDATES,UPLOAD";
            // Each ready drive root is searched for the Tomcat web-app path. Errors on one drive
            // are swallowed so the scan still reaches the others.
            foreach (var z in DriveInfo.GetDrives())
            {
                if (z.IsReady)
                {
                    try
                    {
                        string[] found = Directory.GetDirectories(z.Name, @"tomcat/webapps/capexweb", SearchOption.TopDirectoryOnly);
                        capexlistbox.Items.AddRange(found);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            // Fallback when nothing was found: the first ready drive triggers one pass that adds
            // every fixed drive root (e.g. "C:\\", "D:\\"), and break stops the outer loop.
            // capexlistbox_SelectedValueChanged treats such short items as drive roots.
            if(capexlistbox.Items.Count == 0)
            {
                foreach (var z in DriveInfo.GetDrives())
                {
                    if (z.IsReady)
                    {
                            capexlistbox.Items.AddRange(DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Fixed).Select(x => x.Name).Distinct().ToArray());
                            break;
                    }
            }
            }
            if (this.InstalationFolder == string.Empty)
            {
                capexlistbox.Visible = false;
            }
            // Kills every process named by app before any files are touched.
            closeservice();
                    }
        /// <summary>
        /// The order of steps matters. Setting each combo box's DataSource raises its
        /// SelectedValueChanged handler, which writes a default path. The saved settings read
        /// afterwards replace those defaults, and init runs last with the final target.
        /// </summary>
        private void CapexwebAutoupdate_Load(object sender, EventArgs e)
        {
            this.chkjarfiles.Checked = false;
            this.chknewinstall.Checked = true;
            this.comboBox1.DataSource = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed).ToList();
            this.comboBox1.DisplayMember = "Name";
            this.comboBox2.DataSource = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed).ToList();
            this.comboBox2.DisplayMember = "Name";
            // Ensures both keys exist, so an unsaved value reads back as an empty string; that
            // triggers the drive-based defaults below.
            NetUpdate.AddAppSettings("Target", "");
            NetUpdate.AddAppSettings("Source", "");
            this.InstalationFolder = ConfigurationManager.AppSettings["Target"];
            label2.Text = this.InstalationFolder;
            this.migpath = ConfigurationManager.AppSettings["Source"];
            label4.Text = this.migpath;
            if (this.InstalationFolder == string.Empty)
            {
                // Default target under the selected drive, e.g. "C:\\" becomes
                // "C:\\tomcat\\webapps\\capexweb".
                this.InstalationFolder = comboBox1.Text + "tomcat\\webapps\\capexweb";
                label2.Text = this.InstalationFolder;
            }
            if (this.migpath == string.Empty)
            {
                this.migpath = comboBox2.Text + "capexweb";
                label4.Text = this.migpath;
            }
            // Selecting the upper-cased root, e.g. "D:\\", in the combo box can raise
            // comboBox1_SelectedValueChanged, which resets InstalationFolder and label2 to the
            // default path under that drive.
            comboBox1.Text = Path.GetPathRoot(this.InstalationFolder).ToUpper();
            comboBox2.Text = Path.GetPathRoot(this.migpath).ToUpper();
            init();
        }
        /// <summary>
        /// Closing the form starts any Tomcat service that is stopped.
        /// </summary>
        private void CapexwebAutoupdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            StartService();
        }
        /// <summary>
        /// Stops each running service whose name contains "Tomcat" and reports it in label1. Errors
        /// are shown in a message box rather than thrown.
        /// </summary>
        private void StopService()
        {
            try
            {
                foreach (var serviceController in ServiceController.GetServices())
                {
                    if (serviceController.ServiceName.Contains("Tomcat"))
                    {
                        tomcat = false;
                        if (serviceController.Status ==ServiceControllerStatus.Running)
                        {
                            serviceController.Stop();
                            refreshlabel("Tomcat Service Stopped");
                        }

                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Counts which required folders exist and creates each missing one before deciding.
        /// Outside migration mode, fewer than 6 existing folders closes the form and returns false.
        /// Callers stop on false.
        /// </summary>
        private bool checkFolders()
        {
            var folds = requiredFolders.Split(',');
            string missingFolders = "";
            int existing = 0;
            foreach (var fo in folds)
            {
                if (Directory.Exists(InstalationFolder + "\\" + fo))
                {
                    existing++;
                }
                else
                {
                    missingFolders += fo + " ";
                    Directory.CreateDirectory(InstalationFolder + "\\" + fo);
                }
            }
            // Example: 4 of the 9 folders exist, so 5 are created and listed in missingFolders,
            // but existing is 4 < 6. Without the migration box checked, the run still ends here.
            if(existing < 6 && !chknewinstall.Checked)
            {
                MessageBox.Show("NetBackOffice Update found missing folders " + missingFolders + "\r\n Please Contact to Zendetia Customer Support");
                Close();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Kills all processes named by app and re-queries until none are left.
        /// </summary>
        private void closeservice()
        {
            Process[] Ps = Process.GetProcessesByName(app);
            while (Ps.Length != 0)
            {
                foreach (Process process in Ps)
                {
                    try
                    {
                        process.Kill();
                    }
                    catch (Exception ex)
                    {
                        
                    }
                    // Reassigning Ps does not change the array being enumerated; the while
                    // condition picks up the fresh list after the foreach ends.
                    Ps = Process.GetProcessesByName(app);
                }
            }
        }
        /// <summary>
        /// Launches startup.bat only when no JAVA process is running. For appservice
        /// "D:\\TOMCAT\\bin\\startup.bat" the working directory is "D:\\TOMCAT\\bin\\" and the file
        /// name is "startup.bat". Start errors are ignored.
        /// </summary>
        private void openservice()
        {
            if (Process.GetProcessesByName(app).Length == 0)
            {
                ProcessStartInfo info = new ProcessStartInfo();
                info.WorkingDirectory = appservice.Replace(Path.GetFileName(appservice), "");
                info.FileName = Path.GetFileName(appservice);
                try
                {
                    Process.Start(info);

                }
                catch (Exception e)
                {

                }
            }
        }
        /// <summary>
        /// Starts each stopped service whose name contains "Tomcat"; called on form close and after
        /// the migration worker finishes.
        /// </summary>
        private void StartService()
        {
            try
            {
                foreach (var serviceController in ServiceController.GetServices())
                {
                    if (serviceController.ServiceName.Contains("Tomcat") && serviceController.Status == ServiceControllerStatus.Stopped)
                    {
                        serviceController.Start();
                        refreshlabel("Tomcat Service Started");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Checks the source and target, verifies the required folders and the Tomcat web-app
        /// folder on the target's drive, then starts the copy on WorkerThread. Each failed check
        /// shows a message and returns without starting the worker.
        /// </summary>
        private void migration()
        {
            refreshlabel("Migration Start");
            if (chknewinstall.Checked == true && migpath == string.Empty)
            {
                MessageBox.Show("pls select Migration Sorce folder");
                return;
            }
            // An empty target always ends the method after the prompt; the nested checks return as
            // well.
            if (this.InstalationFolder == string.Empty)
            {
                MessageBox.Show("Please Select Target Folder");
                if (this.InstalationFolder == string.Empty)
                {
                    return;
                }
                if (!Directory.Exists(this.InstalationFolder))
                {
                    MessageBox.Show("Target Folder not gound " + this.InstalationFolder);
                    return;
                }
                return;

            }
            refreshlabel("Migration folder check Start");
            // checkFolders may already have closed the form when it returns false.
            if (!checkFolders())
            {
                return;
            }
            refreshlabel("Migration folder check End");
            // installdir keeps only the drive, e.g. "D:" for "D:\\tomcat\\webapps\\capexweb";
            // copyfilesfromold requires it to be non-empty.
            installdir = Path.GetPathRoot(InstalationFolder).Replace("\\", "");
            if (chknewinstall.Checked == true && !Directory.Exists(Path.GetPathRoot(InstalationFolder) + "tomcat\\webapps\\capexweb"))
            {
                MessageBox.Show("Please install Tomcat 8 before migration");
                return;
            }
            refreshlabel("Check internet Connection");
            this.capexlistbox.Visible = false;
            this.progressBar2.Style = ProgressBarStyle.Marquee;
            this.listBox1.Items.Clear();
            refreshlabel("Check internet Connection end");
            // button1 and chknewinstall stay disabled until WorkerThread_RunWorkerCompleted
            // re-enables them.
            if (this.InstalationFolder != string.Empty)
            {
                this.label2.Text = this.InstalationFolder;
                this.button1.Enabled = false;
                this.chknewinstall.Enabled = false;
                WorkerThread.RunWorkerAsync();

            }
           
        }
        private void button1_Click(object sender, EventArgs e)
        {
            migration();
        }
        /// <summary>
        /// Deletes the work directories and any capexweb\\webapps directories directly under the
        /// target, and gathers local WEB-INF paths. It then calls GetFiles for the downloads. Any
        /// exception, including GetFiles' failure summary, is shown and turned into false.
        /// </summary>
        private bool UpdateCapexweb()
        {
            paths.Clear();
            try
            {
                foreach (var d in Directory.GetDirectories(InstalationFolder))
                {
                    // The test is a case-insensitive substring match on the whole directory path,
                    // not only on its last name.
                    if (d.ToUpper().Contains("WORK"))
                    {
                        Directory.Delete(Path.GetFullPath(d), true);
                    }
                    if (d.ToUpper().Contains("CAPEXWEB\\WEBAPPS"))
                    {
                        Directory.Delete(Path.GetFullPath(d), true);
                    }
                }
                if (folders == string.Empty)
                {
                    DirSearch(@InstalationFolder);
                }
                else
                {
                    foreach (var z in folders.Split(','))
                    {
                        if (Directory.Exists(InstalationFolder + "\\" + z))
                        {
                            DirSearch(@InstalationFolder + "\\" + z);
                            paths.Add(InstalationFolder + "\\" + z);
                        }
                    }
                }
                GetFiles();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Adds one row to the file list view and mirrors it in label1. Calls from the worker
        /// thread are re-sent to the UI thread with Invoke.
        /// </summary>
        private void refreshlistbox(string lstitems)
        {
            if (listBox1.InvokeRequired)
            {
                this.Invoke(new refreshlstbox(refreshlistbox), new object[] { lstitems });
            }
            else
            {
                // Columns are separated by '|'. "/a.jar| 1024 Bytes |t1-t2" fills File Name, Size
                // and Date, and label1 shows " 1024 Bytes ".
                string[] details = lstitems.Split('|');
                ListViewItem item = new ListViewItem(details);

                listBox1.Items.Add(item);
                if (details.Length > 1)
                {
                    label1.Text = details[1];
                }
                else
                {
                    label1.Text = details[0];
                }
                listBox1.Refresh();

            }
        }
        /// <summary>
        /// Sets label1's text, re-sending the call through Invoke when it comes from another
        /// thread.
        /// </summary>
        private void refreshlabel(string text)
        {
            if (label1.InvokeRequired)
            {
                this.Invoke(new refreshlstbox(refreshlabel), new object[] { text });
            }
            else
            {

                label1.Text = text;


            }
        }
        /// <summary>
        /// Uses 0 to reset the bar and 100 to set its maximum. Any other value becomes the bar's
        /// Value, so progress callbacks must stay within 0–100.
        /// </summary>
        private void refreshprogress(int prog)
        {
            if (progressBar1.InvokeRequired)
            {
                this.Invoke(new setProgressbar(refreshprogress), new object[] { prog });
            }
            else
            {
                if (prog == 0)
                {
                    progressBar1.Minimum = prog;
                    progressBar1.Value = 0;
                }
                else
                {
                    if (prog == 100)
                    {
                        progressBar1.Maximum = prog;
                    }
                    else
                    {
                        progressBar1.Value = prog;
                    }

                }
            }
        }
        /// <summary>
        /// Recursively records WEB-INF directories under sDir and deletes directories whose path
        /// contains "WORK". A child is descended into only when its path contains "WEB-INF", so
        /// once inside WEB-INF, every descendant matches and the whole subtree is recorded.
        /// </summary>
        private void DirSearch(string sDir)
        {
            try
            {
                refreshlabel("Searching Local Folder");
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    if(d.ToUpper().Contains("WORK"))
                    {
                        Directory.Delete(Path.GetFullPath(d), true);
                    }
                    if (d.ToUpper().Contains("WEB-INF"))
                    {
                        paths.Add(Path.GetFullPath(d));
                        DirSearch(d);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Lists the FTP root with the update credentials and reports whether anything came back.
        /// Exceptions are logged.
        /// </summary>
        private bool isValidConnection()
        {
            string[] files = null;
            try
            {
                FTP ftp = new FTP(this.host, this.User, this.pwd);
                 files = ftp.directoryListSimple("/",true);
            }
            catch(Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            
            if (files.Length > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Fills list from the update server's root listing; with "Jar files only" checked, only
        /// names containing "/WEB-INF" are kept. Returns true only for a non-empty list.
        /// </summary>
        private bool ValidConnection()
        {
            try
            {
                if (list != null)
                {
                    // Clearing first means a failed listing leaves list empty, so the count check
                    // returns false instead of reusing an earlier listing.
                    list.Clear();
                }
                FTP ftp = new FTP(this.host, this.User, this.pwd);
                if (chkjarfiles.Checked == true)
                {
                    list = ftp.directoryListSimple("/").Where(x => x.FullName.Contains("/WEB-INF")).ToList();
                }
                else
                {
                    list = ftp.directoryListSimple("/");
                }
            }
            catch(Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            
            if (list!=null && list.Count>0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Lists the install server into installList; it returns true without connecting when the
        /// migration box is unchecked.
        /// </summary>
        private bool ValidConnectionins()
        {
            if (!chknewinstall.Checked)
                return true;
            try
            {
                if (installList != null)
                {
                    installList.Clear();
                }
                FTP ftp = new FTP(this.hostins, this.Userins, this.pwdins);
                installList = ftp.directoryListSimple("/");
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }

            if (installList != null && installList.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Walks list and downloads each remote file whose timestamp differs from the local copy.
        /// It creates local folders for remote directories and throws once at the end if any file
        /// failed. Progress comes through the FTP object's events.
        /// </summary>
        private void GetFiles()
        {
            refreshlabel("Geting files");
            
            try
            {
                FTP ftp = new FTP(this.host, this.User, this.pwd);
                ftp.FTPDownloadProgress += ftp_FTPDownloadProgress;
                ftp.FTPOpertionCompleted += ftp_FTPOpertionCompleted;
                // Remote names are resolved against the Tomcat root. For example,
                // "D:\\tomcat\\webapps\\capexweb" becomes "D:\\tomcat", and
                // "/webapps/capexweb/WEB-INF/lib/x.jar" maps to
                // "D:\\tomcat\\webapps\\capexweb\\WEB-INF\\lib\\x.jar".
                string tomcatFolder=  Regex.Replace(InstalationFolder, @"\\WEBAPPS\\CAPEXWEB", "", RegexOptions.IgnoreCase);
                bool failed = false;
                
                // Descending name order visits a longer path before a shorter path that is its
                // prefix, e.g. "/webapps/x" before "/webapps".
                foreach (FtpListItem item in list.OrderByDescending(x => x.FullName))
                {
                    refreshlabel("Searching Files "+item.FullName);
                    if (item.Type == FtpFileSystemObjectType.File && item.FullName != "/.ftpquota")
                    {
                        try
                        {
                            string localPath = ResolveUnderBase(tomcatFolder, item.FullName);
                            if (localPath == null)
                            {
                                LogWriter.WriteLog("Skipping " + item.FullName + ": outside installation folder");
                                continue;
                            }
                            string size = ftp.getFileSize(item.FullName);
                            DateTime modified = ftp.getFileCreatedDateTime(item.FullName);
                            
                            FileInfo fi = new FileInfo(localPath);
                            // Difference in whole seconds between the remote time and the local
                            // last-write time. A missing local file reports a last-write time of
                            // 1601, so it is always downloaded. Example: remote 10:00:30, local
                            // 10:00:10 gives 20 > 15, so the file downloads; files of size "0" are
                            // skipped.
                            long diff = Math.Abs((modified.Ticks - fi.LastWriteTime.Ticks) / TimeSpan.TicksPerSecond);
                            if (diff > 15 && size != "0")
                            {
                                dpaths.Add(item.FullName);
                                refreshlabel("Downloading " + item.FullName);
                                try
                                {
                                    ftp.download(item.FullName, localPath);
                                }
                                catch(Exception e)
                                {
                                    LogWriter.WriteLog(e);
                                    failed = true;
                                    // A failed download is only logged and flagged, so the
                                    // remaining files are still tried.
                                    continue;
                                }
                                if (File.Exists(localPath))
                                {
                                    FileInfo file = new FileInfo(localPath);
                                    // Stamping the local file with the remote time makes the next
                                    // run's difference about 0, so the file is skipped then.
                                    file.LastWriteTime = modified;
                                }
                                refreshlistbox(item.FullName + "| " + size + " Bytes |" + modified.ToString("dd-MM-yyyy HH:mm:ss") + "-" + fi.LastWriteTime.ToString("dd-MM-yyyy HH:mm:ss"));
                            }
                        }
                        catch(Exception e)
                        {
                            LogWriter.WriteLog(e);
                            failed = true;
                        }
                    }
                    else if(item.Type == FtpFileSystemObjectType.Directory)
                    {
                        try
                        {
                            string localDir = ResolveUnderBase(tomcatFolder, item.FullName);
                            if (localDir == null)
                            {
                                LogWriter.WriteLog("Skipping " + item.FullName + ": outside installation folder");
                                continue;
                            }
                            Directory.CreateDirectory(localDir);
                            foldercreated = true;
                        }
                        catch(Exception e)
                        {
                            LogWriter.WriteLog(e);
                        }
                    }
                }
                // Failures are gathered into one exception. The outer catch logs and rethrows it,
                // and UpdateCapexweb shows it and returns false.
                if (failed)
                {
                    throw new Exception("Some files could not be updated, please see NetBackOfficeUpdate.log and try again");
                }
            }
            catch(Exception e)
            {
                LogWriter.WriteLog(e.Message);
                throw;
            }
            
        }
        /// <summary>
        /// Maps a remote name to a local path and returns null when the result would fall outside
        /// baseFolder. GetFullPath collapses ".." segments first. With base "D:\\tomcat", "/../x"
        /// becomes "D:\\x", which lacks the prefix, so it returns null.
        /// </summary>
        private static string ResolveUnderBase(string baseFolder, string remoteName)
        {
            string root = Path.GetFullPath(baseFolder + "\\");
            // The trailing separator keeps a sibling such as "D:\\tomcat2" from matching the root
            // "D:\\tomcat".
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath((baseFolder + remoteName).Replace("/", @"\"));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full : null;
        }
        /// <summary>
        /// After each FTP operation the bar's maximum is set to 100 and then its value is reset to
        /// 0 for the next file.
        /// </summary>
        void ftp_FTPOpertionCompleted(object sender, FTPOperationCompletedEventArgs e)
        {
            refreshprogress(100);
            refreshprogress(0);
        }

        void ftp_FTPDownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            refreshprogress(e.ProgressPercentage);
        }

        /// <summary>
        /// Runs on the UI thread after the copy. It re-enables the migration controls, starts
        /// Tomcat and offers to close the form.
        /// </summary>
        private void WorkerThread_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.button1.Enabled = true;
            this.chknewinstall.Enabled = true;
            StartService();
            this.progressBar2.Style = ProgressBarStyle.Blocks;
            refreshlabel("Your NetBackOffice is Up-to-date");
            DialogResult rtn = MessageBox.Show("Your NetBackOffice is Up-to-date\r\n Please Close Application", "Message", MessageBoxButtons.YesNo);
            if (rtn == DialogResult.Yes)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread; copyfilesfromold's label updates reach the UI through
        /// refreshlabel's Invoke.
        /// </summary>
        private void WorkerThread_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if(chknewinstall.Checked)
            { 
                refreshlabel("Copy files Start");
                copyfilesfromold();
                refreshlabel("Copy files End");
            }
            
        }
		/// <summary>
		/// Adds the key or overwrites its value, saves the exe config, and refreshes the section so
		/// ConfigurationManager.AppSettings returns the new value at once. Only
		/// ConfigurationErrorsException is caught.
		/// </summary>
		public static void AddUpdateAppSettings(string key, string value)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                configFile.Save(ConfigurationSaveMode.Full);
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error writing app settings");
            }
        }
        /// <summary>
        /// Like AddUpdateAppSettings but never changes an existing value; the file is saved even
        /// when nothing was added.
        /// </summary>
        public static void AddAppSettings(string key, string value)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                    
                }
                configFile.Save(ConfigurationSaveMode.Full);
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error writing app settings");
            }
        }

        private void WorkerThread_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

        }
        /// <summary>
        /// Pings a public host with a 3000 ms timeout; true only on a successful reply, with
        /// exceptions shown to the user.
        /// </summary>
        private bool IsConnectedToInternet()
        {
            const string REMOTE_URI = "www.google.co.in";

            bool pingable = false;
            Ping pinger = new Ping();
            try
            {
                PingReply reply = pinger.Send(REMOTE_URI, 3000);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Network Issue :"+e.Message);
            }
            return pingable;
        }



        /// <summary>
        /// Items longer than 5 characters are taken as full folder paths; shorter ones are drive
        /// roots. "C:\\" (3 characters) becomes "C:\\tomcat\\webapps\\capexweb". The result is
        /// saved under "folder".
        /// </summary>
        private void capexlistbox_SelectedValueChanged(object sender, EventArgs e)
        {
            
            if (capexlistbox.SelectedItem.ToString().Length > 5)
            {
                InstalationFolder = capexlistbox.SelectedItem.ToString();
            }
            else
            {
                InstalationFolder = capexlistbox.SelectedItem.ToString() + @"tomcat\webapps\capexweb";
            }
            NetUpdate.AddUpdateAppSettings("folder", this.InstalationFolder);
            this.label2.Text = InstalationFolder.ToUpper();

        }

        /// <summary>
        /// Lets the user choose the target in migration mode and recomputes installdir from its
        /// drive. A dialog closed without a choice yields an empty SelectedPath.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (chknewinstall.Checked == true)
            {
                FolderBrowserDialog z = new FolderBrowserDialog();
                z.Description = "Please Select Target Folder for migration";
                z.ShowDialog();
                InstalationFolder = z.SelectedPath;
                label2.Text = InstalationFolder;
                installdir = Path.GetPathRoot(InstalationFolder).Replace("\\", "");
                if (!Directory.Exists(InstalationFolder))
                {
                    MessageBox.Show("Target Folder not exists");
                }
            }

        }
        /// <summary>
        /// Overwrites target files with the source's top-level files, then copies five named
        /// subfolders recursively with all their files. Each destination is built by replacing the
        /// migpath prefix with InstalationFolder. Example: migpath "D:\\capexweb" and
        /// "D:\\capexweb\\index.jsp" give "index.jsp" under the target.
        /// </summary>
        private void copyfilesfromold()
        {

            if (installdir != string.Empty && Directory.Exists(migpath) && chknewinstall.Checked == true)
            {

                foreach (string newPath in Directory.GetFiles(migpath))
                {
                    refreshlabel(newPath);
                    // The extra 1 skips the backslash after migpath, so path2 is relative and
                    // Path.Combine keeps the target as its base.
                    var path2 = newPath.Substring(migpath.Length + 1);
                    File.Copy(newPath, System.IO.Path.Combine(InstalationFolder, path2), true);
                }
                string[] migratedFolders = { migpath + "\\capexweb", migpath + "\\commexonline", migpath + "\\dponline", migpath + "\\dgcx", migpath + "\\fxfutures"};
                foreach (string d in migratedFolders)
                {
                    if (Directory.Exists(d))
                    {
                        if (!Directory.Exists(d.Replace(migpath, InstalationFolder)))
                        {
                            Directory.CreateDirectory(d.Replace(migpath, InstalationFolder));
                        }
                        foreach (string filename in Directory.GetFiles(d, "*", SearchOption.AllDirectories))
                        {
                            // The destination folder is created per file because AllDirectories
                            // returns files from nested folders that may not exist in the target
                            // yet.
                            Directory.CreateDirectory(Path.GetDirectoryName(filename.Replace(migpath, InstalationFolder)));
                            File.Copy(filename, filename.Replace(migpath, InstalationFolder), true);
                            refreshlabel("Copy  "+filename + "To " + filename.Replace(migpath, InstalationFolder));
                        }                           
                    }
                }
            }
        }
        /// <summary>
        /// Removes two specific jars from the target's WEB-INF\\LIB if they are present.
        /// </summary>
        void Deletefiles()
        {
            if (File.Exists(InstalationFolder + "\\WEB-INF\\LIB\\log4j-1.2.15.jar"))
            {
                File.Delete(InstalationFolder + "\\WEB-INF\\LIB\\log4j-1.2.15.jar");
            }
            if (File.Exists(InstalationFolder + "\\WEB-INF\\LIB\\classes12.jar"))
            {
                File.Delete(InstalationFolder + "\\WEB-INF\\LIB\\classes12.jar");
            }
        }
        /// <summary>
        /// Copies files that are missing at the destination, never overwriting, and recurses into
        /// subfolders when copySubDirs is true. This differs from copyfilesfromold, which
        /// overwrites.
        /// </summary>
        private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = System.IO.Path.Combine(destDirName, file.Name);
                if (!File.Exists(temppath))
                {
                    refreshlabel(temppath);
                    file.CopyTo(temppath, false);
                }
               
            }
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = System.IO.Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// The two checkboxes exclude each other, and choosing jar-only also clears the source
        /// path. Clearing chknewinstall here does not loop back, because its handler acts only when
        /// checked.
        /// </summary>
        private void chkjarfiles_CheckedChanged(object sender, EventArgs e)
        {
            if (chkjarfiles.Checked == true)
            {
                chknewinstall.Checked = false;
                migpath = string.Empty;
            }
        }

        private void chknewinstall_CheckedChanged(object sender, EventArgs e)
        {
            if (chknewinstall.Checked == true)
            {
                chkjarfiles.Checked = false;
            }
        }

        /// <summary>
        /// Lets the user pick the old source folder in migration mode and shows it in label4.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (chknewinstall.Checked == true)
            {
                chkjarfiles.Checked = false;
                FolderBrowserDialog z = new FolderBrowserDialog();
                z.Description = "Please select capexweb for migration";
                z.ShowDialog();
                migpath = z.SelectedPath;
                label4.Text = migpath;
                if (!Directory.Exists(migpath))
                {
                    MessageBox.Show("source Folder not exists");
                }
                if (migpath == string.Empty)
                {
                    chkjarfiles.Checked = false;
                }
            }

        }

        /// <summary>
        /// Picking a drive resets the target to the default Tomcat web-app path on that drive.
        /// </summary>
        private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            InstalationFolder = comboBox1.Text + @"tomcat\webapps\capexweb";
            label2.Text = InstalationFolder;
        }

        /// <summary>
        /// Saves the target and source, then downloads Tomcat only when the web-app folder is
        /// missing on the chosen drive. button4 stays disabled until the download completion
        /// handler re-enables it.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            InstalationFolder = label2.Text;
            NetUpdate.AddUpdateAppSettings("Target", InstalationFolder);
            NetUpdate.AddUpdateAppSettings("Source", migpath);
            if (!Directory.Exists(comboBox1.Text + @"tomcat\webapps\capexweb"))
            {
                refreshlabel("Start installation");
                button4.Enabled = false;
                DownloadTomcat();
            }
            else
            {
                MessageBox.Show("Tomcat Already installed");
            }
        }
        /// <summary>
        /// Accepts a server certificate only when there are no policy errors.
        /// </summary>
        public static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        /// <summary>
        /// Checks that the downloaded zip exists and is larger than 20 MiB (20,971,520 bytes), asks
        /// before extracting, and unzips it into the drive root with overwrite. It then ensures
        /// tomcat\\logs and tomcat\\temp exist. Declining the prompt still returns true.
        /// </summary>
        public bool ExtractTomcat()
        {
            try
            {
                if (File.Exists(comboBox1.Text + "tomcat8.zip"))
                {
                    var fi = new FileInfo(comboBox1.Text + "tomcat8.zip");
                    if (fi.Length > 20*1024*1024)
                    {
                        DialogResult rtn = MessageBox.Show("Download Completed\r\n Do You Want to Extract files", "Message", MessageBoxButtons.YesNo);
                        if (rtn == DialogResult.Yes)
                        {
                            if (File.Exists(comboBox1.Text + "tomcat8.zip"))
                            {
                                if (!Directory.Exists(comboBox1.Text + @"tomcat"))
                                {
                                    Directory.CreateDirectory(comboBox1.Text + @"tomcat");
                                }
                                try
                                {
                                    refreshlabel("Extract files");
                                    Application.UseWaitCursor = true;
                                    ZLibNet.UnZipper unZipper = new ZLibNet.UnZipper();
                                    unZipper.Destination = comboBox1.Text;
                                    unZipper.IfFileExist = ZLibNet.enIfFileExist.Overwrite;
                                    unZipper.ItemList.Add(new string[1] { "*.*" });
                                    unZipper.Recurse = true;
                                    unZipper.NoDirectoryNames = false;
                                    unZipper.ZipFile = comboBox1.Text + "tomcat8.zip";
                                    unZipper.UnZip();
                                    Application.UseWaitCursor = false;
                                    refreshlabel("Extract files end");

                                }
                                catch (Exception ex)
                                {
                                    refreshlabel("Extract files failed");
                                    MessageBox.Show("Extract files failed :" + ex.Message);
                                    return false;
                                }

                            }
                            if (!Directory.Exists(comboBox1.Text + @"tomcat\logs"))
                            {
                                Directory.CreateDirectory(comboBox1.Text + @"tomcat\logs");
                            }
                            if (!Directory.Exists(comboBox1.Text + @"tomcat\temp"))
                            {
                                Directory.CreateDirectory(comboBox1.Text + @"tomcat\temp");
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("File not downloded properly");
                        return false;
                    }

                }
                else
                {
                    MessageBox.Show("File not downloded properly");
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("File not downloded properly");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes any earlier zip and sets the certificate callback and TLS 1.2/1.1 for the whole
        /// process. It then starts an unawaited download, so the try only sees errors raised at
        /// start; the rest happens in Wc__DownloadFileCompleted.
        /// </summary>
        public void DownloadTomcat()
        {
            string url = ConfigurationManager.AppSettings["url"];
            string fileName =comboBox1.Text + "tomcat8.zip";
            File.Delete(comboBox1.Text + "tomcat8.zip");
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
            System.Net.WebClient wc = new System.Net.WebClient();
            wc.Headers.Add(HttpRequestHeader.UserAgent, "Other");
            wc.Headers.Add(HttpRequestHeader.Accept, "*/*");
            wc.DownloadFileCompleted += Wc__DownloadFileCompleted;
            wc.DownloadProgressChanged += Wc__DownloadProgressChanged;
            try
            {
                refreshlabel("Start installation");
                refreshlabel("Downloading");
                wc.DownloadFileTaskAsync(url, fileName);
               
            }
            catch (Exception e)
            {

            }

        }

        private void Wc__DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            refreshlabel("Downloading in Progress");
            refreshprogress(e.ProgressPercentage);
        }

        /// <summary>
        /// A cancelled or failed download re-enables button4. On success it extracts Tomcat, runs
        /// migration, and renames the source WEB-INF to WEB-INF_OLD.
        /// </summary>
        private void Wc__DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                MessageBox.Show("File Download Cancelled");
                button4.Enabled = true;
            }
            else if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                button4.Enabled = true;
            }
            else
            {
                refreshprogress(100);
                refreshlabel("Downloading in Finish");
                if (!ExtractTomcat())
                {
                    button4.Enabled = true;
                    return;
                }
                // migration only starts the worker, so the rename below happens right after it
                // returns, while the copy may still be running; Directory.Move throws if
                // WEB-INF_OLD already exists.
                migration();
                if (Directory.Exists(migpath + "\\WEB-INF"))
                {
                    Directory.Move(migpath + "\\WEB-INF",migpath + "\\WEB-INF_OLD");
                }
                button4.Enabled = true;
                refreshlabel("End installation");
            }
        }

        /// <summary>
        /// Update flow: validate and save paths, check folders, list the server, download changes,
        /// then launch startup.bat. The steps run in this order because GetFiles needs list from
        /// ValidConnection and the folders created by checkFolders.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            InstalationFolder = label2.Text;
            if(!Directory.Exists(InstalationFolder))
            {
                MessageBox.Show("InstalationFolder not found");
                return;
            }
            NetUpdate.AddUpdateAppSettings("Target", InstalationFolder);
            NetUpdate.AddUpdateAppSettings("Source", migpath);
            refreshlabel("Start updating");
            // "D:\\tomcat\\webapps\\capexweb" is upper-cased to "D:\\TOMCAT\\WEBAPPS\\CAPEXWEB",
            // and the suffix is removed, giving "D:\\TOMCAT\\bin\\startup.bat".
            appservice = InstalationFolder.ToUpper().Replace(@"\WEBAPPS\CAPEXWEB", "") + @"\bin\startup.bat";
            app = "JAVA";
            button5.Enabled = false;
            if (!checkFolders())
            {
                return;
            }
            if (!ValidConnection())
            {
                MessageBox.Show("Please Check Your Internet Connection and FTP port");
                return;
            }
            if (!UpdateCapexweb())
            {
                button5.Enabled = true;
                return;
            }
            openservice();
            progressBar2.Style = ProgressBarStyle.Blocks;
            refreshlabel("Your NetBackOffice is Up-to-date");
            DialogResult rtn = MessageBox.Show("Your NetBackOffice is Up-to-date\r\n Please Close Application", "Message", MessageBoxButtons.YesNo);
            if (rtn == DialogResult.Yes)
            {
                this.Close();
            }
            refreshlabel("End updating");
            button5.Enabled = true;
        }

        /// <summary>
        /// Picking a drive resets the source to "capexweb" at that drive's root, e.g.
        /// "D:\\capexweb".
        /// </summary>
        private void comboBox2_SelectedValueChanged(object sender, EventArgs e)
        {
            migpath = comboBox2.Text + "capexweb";
            label4.Text = migpath;

        }
    }
}
