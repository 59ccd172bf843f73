/*
 * Runs the mod sync and launch screen: InitializeScreen refreshes the repository index, downloads
 * the intel lists and scans local mods to fill the launch menu with each server's outstanding
 * download size. Choosing a menu entry runs UpdateAndStart on a background worker, which syncs
 * that server's mods, rescans when needed and then launches the game unless UPDATE ONLY is
 * checked. Work runs off the UI thread, so control changes are marshalled through Invoke on _main
 * or a control. The SetProgress methods switch the bottom panel between scan, sync and idle
 * layouts and start or stop the shared ProgressHandler. The scanInProg and mmMode flags are shared
 * between the scan code, the log handler and the key handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using SELDAVO.Controls;
using SELDAVO.Interfaces;
using SELDAVO.Logging;
using SELDAVO.Syncer;
using SELDAVO.WebApi;
using Microsoft.WindowsAPICodePack.Taskbar;
using Newtonsoft.Json;

namespace SELDAVO.Screens
{
    public class DownloadingScreen : Screen
    {
        private readonly ISELDAVO2Logger _logger;
        private readonly IGameLauncher _launcher;
        private readonly IRepositoryIndexService _index;
        private NavigationService _nav;
        private Clients _clients;
        private MainWindow _main;
        /// <summary>
        /// Shared by every syncer that GetSyncer builds; the SetProgress methods start and stop it,
        /// GetAllChanges stores the scanned total in TotalSize, and UpdateAndStart reads TotalSize
        /// after a sync.
        /// </summary>
        private ProgressHandler _progress;
        /// <summary>
        /// True from the start of GetAllChanges until its scan ends; Logger_LogEntryAdded reads it
        /// to size the progress bar when the log button first appears.
        /// </summary>
        private bool scanInProg;
        /// <summary>
        /// Set by the key handlers when Shift alone is held and read only by ChangeLaunchText;
        /// UpdateAndStart checks Shift again itself when it starts.
        /// </summary>
        private bool mmMode;
        private IContainer components;
        public ProgressBarSELLATRA progressBarOverall;
        public ProgressBarSELLATRA progressBarDownload;
        private ContextMenuStrip launchDropdown;
        public TransparentPanel pic_intelUpdates;
        private Label txt_operations;
        private Label txt_news;
        private Label txt_updates;
        private ToolStripMenuItem folderDropDownArma;
        private ToolStripMenuItem folderDropDownMissions;
        private ToolStripMenuItem folderDropDownLogs;
        private CheckBox chk_Update;
        private Label label_UpdateBackground;
        private Panel panel_Updates;
        private Panel panel_Operations;
        private Panel panel_News;
        public Panel panel_UpdateDetails;
        private MenuButton menuButtonLaunch;
        private MenuButton menuButtonDetails;
        private ContextMenuStrip detailsDropdown;
        private ToolStripMenuItem detailsDropdownDetails;
        private ToolStripMenuItem detailsDropdownIntel;
        private Button btn_Log;
        private RichTextBox txt_Log;
        public Panel panel_Log;

        public DownloadingScreen(Clients clients, NavigationService nav, MainWindow main, ISELDAVO2Logger logger, IGameLauncher launcher, IRepositoryIndexService index)
        {
            _launcher = launcher;
            _index = index;
            _logger = logger;
            _progress = new ProgressHandler(this, logger);
            _nav = nav;
            _clients = clients;
            _main = main;
            _logger.LogEntryAdded += Logger_LogEntryAdded;
            _main.KeyDown += KeyPressed;
            _main.KeyUp += KeyReleased;

            InitializeComponent();

            // These fonts replace the ones InitializeComponent assigns, so they must be set after
            // it runs.
            chk_Update.Font = Styles.SmallBoldFont;

            txt_news.Font = Styles.ListHeadingFont;
            txt_updates.Font = Styles.ListHeadingFont;
            txt_operations.Font = Styles.ListHeadingFont;

            launchDropdown.Font = Styles.ButtonFont;

            menuButtonLaunch.Font = Styles.ButtonFont;

            txt_Log.Font = Styles.NormalFont;
            // Every logged entry is appended below this heading by Logger_LogEntryAdded.
            txt_Log.Text = "ERROR LOG \n\n";
            launchDropdown.ForeColor = Color.FromArgb(210, 210, 210);

            // The dropdown gets its own key handlers so that Shift presses it receives also switch
            // the button text.
            launchDropdown.KeyDown += LaunchDropdown_KeyDown;
            launchDropdown.KeyUp += LaunchDropdown_KeyUp;
        }

        /// <summary>
        /// May be raised from worker threads, so the update runs on the UI thread through
        /// btn_Log.Invoke. The first entry reveals the log button and resizes the download bar to
        /// leave room for it: 692 wide in the sync layout, or 746x36 while a scan runs.
        /// </summary>
        private void Logger_LogEntryAdded(LogEntryEventArgs e)
        {
            btn_Log.Invoke((MethodInvoker) delegate
            {
                if (!btn_Log.Visible)
                {
                    btn_Log.Visible = true;
                    if (!scanInProg)
                    {
                        progressBarDownload.Size = new Size(692, 22);
                    }
                    else
                    {
                        progressBarDownload.Size = new Size(746, 36);
                    }
                }

                txt_Log.Text += e.Text + "\n";
            });
        }

        public override void InitializeScreen()
        {
            var bw = new BackgroundWorker();
            // BackgroundWorker does not await an async DoWork handler, so failures are caught and
            // logged inside it.
            bw.DoWork += async (worker, workArgs) =>
            {
                try
                {
                    // The index is refreshed first because PopulateServer reads the server and mod
                    // lists from it; if any step throws, the later steps are skipped and the error
                    // is only logged.
                    await _index.Update();
                    LoadIntel();
                    await PopulateServer();
                }
                catch (Exception exc)
                {
                    _logger.Log(LogLevel.Error, exc);
                }
            };
            bw.RunWorkerAsync();
        }

        private void SetProgressScan()
        {
            // Scan layout: only the download bar, full width on the lower row, with launching and
            // settings disabled. The UI changes go through Invoke, and then progress reporting and
            // the taskbar indicator start on the calling thread.
            _main.Invoke((MethodInvoker) delegate
            {
                progressBarDownload.Visible = true;
                progressBarDownload.Size = new Size(746, 36);
                progressBarDownload.Location = new Point(13, 40);
                progressBarOverall.Visible = false;
                menuButtonDetails.Visible = false;
                menuButtonLaunch.Enabled = false;
                btn_Log.Location = new Point(738, 12);
                _main.EnableSettings(false);
            });
            _progress.Start();
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal);
        }

        private void SetProgressDisable()
        {
            // Idle layout: hides both bars and the details button and re-enables launching and
            // settings. It runs after every scan and at the end of UpdateAndStart, whether or not
            // the work succeeded.
            _main.Invoke((MethodInvoker) delegate
            {
                menuButtonDetails.Visible = false;
                menuButtonLaunch.Enabled = true;
                progressBarDownload.Visible = false;
                panel_UpdateDetails.Visible = false;
                progressBarOverall.Visible = false;
                _main.EnableSettings(true);
            });
            _progress.Stop();
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
        }

        private void SetProgressUpdate()
        {
            // Sync layout: the download bar moves to the upper row, 719 wide so that 13 + 719 =
            // 732 ends before the details button at x 738. The overall bar takes the lower row.
            _main.Invoke((MethodInvoker) delegate
            {
                menuButtonDetails.Visible = false;
                menuButtonLaunch.Enabled = false;
                _main.EnableSettings(false);
                progressBarDownload.Visible = false;
                progressBarDownload.Size = new Size(719, 22);
                progressBarDownload.Location = new Point(13, 12);
                panel_UpdateDetails.Visible = false;
                btn_Log.Location = new Point(711, 12);

                // With the log button already showing at x 711, the bar narrows to 692, so that 13
                // + 692 = 705 ends left of the button.
                if (btn_Log.Visible)
                {
                    progressBarDownload.Size = new Size(692, 22);
                }

                progressBarOverall.Visible = true;
                progressBarDownload.Visible = true;
                menuButtonDetails.Visible = true;
            });
            _progress.Start();
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal);
        }

        private void LoadIntel()
        {
            // The JSON is downloaded synchronously on the worker thread. It is then deserialized
            // and turned into controls on the UI thread, because controls can only be created and
            // added there.
            using (var client = new WebClient())
            {
                var json = client.DownloadString("http://community.example/seldavo2.php");
                _main.Invoke((MethodInvoker) delegate
                {
                    var objResponse = JsonConvert.DeserializeObject<Intel>(json);

                    // Each list fills its own panel with one LinkLabel per post, placed 16 px
                    // apart: the first post sits at y 0 and the third at y 32.
                    int yPos = 0;
                    foreach (Post item in objResponse.Events)
                    {
                        // The caption is the post's name and date joined by a dash. Process.Start
                        // hands the link to the system's default handler when the label is
                        // clicked.
                        var caption = item.Name + " - " + item.Date;
                        // url is declared inside the loop, so each click handler keeps its own
                        // post's link rather than the last one.
                        var url = "http://community.example/operation-history/" + item.Slug;
                        var ol = new LinkLabel();
                        panel_Operations.Controls.Add(ol);
                        ol.Location = new Point(5, 16 * yPos);
                        ol.AutoSize = false;
                        ol.Size = new Size(523, 14);
                        ol.Font = Styles.ListItemFont;
                        ol.Text = caption;
                        ol.LinkColor = Color.FromArgb(229, 225, 209);
                        ol.VisitedLinkColor = Color.FromArgb(229, 225, 209);
                        ol.LinkBehavior = LinkBehavior.HoverUnderline;
                        ol.LinkClicked += delegate { Process.Start(url); };
                        yPos += 1;
                    }

                    yPos = 0;
                    // The Updates and SitReps lists use the same layout as the events list; they
                    // differ only in the target panel and the link prefix.
                    foreach (Post item in objResponse.Updates)
                    {
                        var caption = item.Name + " - " + item.Date;
                        var url = "http://community.example/" + item.Slug;
                        var ol = new LinkLabel();
                        panel_Updates.Controls.Add(ol);
                        ol.Location = new Point(5, 16 * yPos);
                        ol.AutoSize = false;
                        ol.Size = new Size(523, 14);
                        ol.Font = Styles.ListItemFont;
                        ol.Text = caption;
                        ol.LinkColor = Color.FromArgb(229, 225, 209);
                        ol.VisitedLinkColor = Color.FromArgb(229, 225, 209);
                        ol.LinkClicked += delegate { Process.Start(url); };
                        ol.LinkBehavior = LinkBehavior.HoverUnderline;
                        yPos += 1;
                    }

                    yPos = 0;
                    foreach (Post item in objResponse.SitReps)
                    {
                        var caption = item.Name + " - " + item.Date;
                        var url = "http://community.example/" + item.Slug;
                        var ol = new LinkLabel();
                        panel_News.Controls.Add(ol);
                        ol.Location = new Point(5, 16 * yPos);
                        ol.AutoSize = false;
                        ol.Size = new Size(523, 14);
                        ol.Font = Styles.ListItemFont;
                        ol.Text = caption;
                        ol.LinkColor = Color.FromArgb(229, 225, 209);
                        ol.VisitedLinkColor = Color.FromArgb(229, 225, 209);
                        ol.LinkBehavior = LinkBehavior.HoverUnderline;
                        ol.LinkClicked += delegate { Process.Start(url); };
                        yPos += 1;
                    }
                });
            }
        }



        /// <summary>
        /// Handles the No Server entry by running UpdateAndStart with a null server id on a
        /// background worker, so the UI thread is not blocked during the sync.
        /// </summary>
        private void NoServer_Click(object sender, EventArgs e)
        {
            var bw = new BackgroundWorker();
            bw.DoWork += async (worker, workArgs) =>

            {
                await UpdateAndStart(null);
            };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Returns the bytes still to download for the mods of serverId. Returns -1 if the scan
        /// fails; the error is logged, not thrown.
        /// </summary>
        public async Task<long> CheckUpdate(string serverId)
        {
            long size = 0L;
            try
            {
                var changes = await GetAllChanges();

                // Changes are matched to the server's mods by ModId. For example, changes of 10 MB
                // and 5 MB where only the first mod belongs to the server give 10 MB.
                IEnumerable<int?> mods = _index.GetServerMods(serverId).Select(t => t.ModId);
                // The success path returns here; GetAllChanges has already cleared scanInProg.
                return changes.Where(t => mods.Contains(t.ModId)).Sum(t => t.BytesToDownload);
            }
            catch (Exception exc)
            {
                _logger.Log(LogLevel.Error, new Exception("Error finding mod changes.", exc));
                size = -1;
            }

            scanInProg = false;

            return size;
        }

        /// <summary>
        /// Runs a full syncer scan inside the scan layout and returns to the idle layout whether
        /// the scan succeeds or throws; on failure it rethrows after restoring the layout. The
        /// summed BytesToDownload of all changes is recorded on the shared progress handler.
        /// </summary>
        private async Task<List<ChangedModViewModel>> GetAllChanges()
        {
            scanInProg = true;
            SetProgressScan();
            List<ChangedModViewModel> changed;
            try
            {
                changed = await GetSyncer().FindChanges();
                _progress.TotalSize = changed.Sum(t => t.BytesToDownload);
            }
            catch
            {
                SetProgressDisable();
                scanInProg = false;
                throw;
            }
            SetProgressDisable();
            scanInProg = false;
            return changed;
        }

        /// <summary>
        /// Holding Ctrl at click time sets dev, which skips syncing and every check and goes
        /// straight to the launch. Otherwise it refreshes the index, syncs the server's mods and,
        /// if the sync had bytes to move or failed, rescans to rebuild the menu and measure what is
        /// still missing. Holding Shift selects mm mode, which is passed negated to GetServerMods
        /// and to both launch flags.
        /// </summary>
        private async Task UpdateAndStart(string serverId)
        {
            // The modifier keys are read once at the start, so releasing them during a long sync
            // does not change the outcome.
            var dev = ModifierKeys.HasFlag(Keys.Control);

            var mmMode = ModifierKeys.HasFlag(Keys.Shift);

            var recheck = false;

            if (!dev)
            {
                try
                {
                    await _index.Update();

                    SetProgressUpdate();

                    var mods = _index.GetServerMods(serverId, !mmMode).Select(t => t.FolderName);
                    await GetSyncer().Update(mods);

                    // A nonzero total means the sync had work to do, so a fresh scan confirms that
                    // nothing is left. With zero, no recheck runs and updateSize stays 0, which
                    // allows the launch.
                    if (_progress.TotalSize > 0)
                    {
                        recheck = true;
                    }
                }
                catch (Exception exc)
                {
                    _logger.Log(LogLevel.Error, exc);
                    recheck = true;
                }
            }

            // Stays 0 when no recheck runs. CheckUpdate returns -1 when its scan fails, and that
            // value also blocks the launch below.
            var updateSize = 0L;
            if (!dev & recheck)
            {
                try
                {
                    SetProgressScan();

                    // This runs two scans: PopulateServer rebuilds the menu sizes, and then
                    // CheckUpdate measures the bytes still missing for this server.
                    await PopulateServer();
                    updateSize = await CheckUpdate(serverId);
                }
                catch (Exception exc)
                {
                    _logger.Log(LogLevel.Error, exc);
                    SetProgressDisable();
                    return;
                }
            }


            SetProgressDisable();

            // UPDATE ONLY ends here after syncing and any recheck, with no launch and no error
            // message.
            if (!dev && chk_Update.Checked)
            {
                return;
            }


            // Launch is refused while the recheck still reports bytes left or could not scan, unless
            // Ctrl bypassed syncing.
            if (!dev && updateSize != 0)
            {
                _logger.Log(LogLevel.Error, "Sync completed but data did not end up synced. Try again or ask for help.");
            }
            else
            {
                try
                {
                    _launcher.Launch(serverId, !mmMode, !mmMode);
                }
                catch (Exception exc)
                {
                    _logger.Log(LogLevel.Error, exc);
                }
            }
        }

        /// <summary>
        /// Scans once, then rebuilds the launch menu on the UI thread: first a No Server entry
        /// sized by the default mod set, then one entry per indexed server. Sizes use integer
        /// division into whole MB, so 3,500,000 bytes shows as 3MB and 500,000 bytes shows as 0MB
        /// Update Required.
        /// </summary>
        private async Task PopulateServer()
        {
            List<ChangedModViewModel> changes;
            try
            {
                // When the scan fails, the existing menu entries are left in place and the error
                // is only logged.
                changes = await GetAllChanges();
            }
            catch (Exception exc)
            {
                _logger.Log(LogLevel.Error, exc);
                return;
            }

            menuButtonLaunch.Invoke((MethodInvoker) delegate
            {
                try
                {
                    launchDropdown.Items.Clear();
                    var defaultMods = _index.GetServerMods().Select(t => t.ModId).ToList();
                    var modsize = changes.Where(t => defaultMods.Contains(t.ModId)).Sum(t => t.BytesToDownload);

                    var item = launchDropdown.Items.Add("No Server");

                    if (modsize > 0)
                    {
                        item.Text += " (" + (modsize / 1024 / 1024) + "MB Update Required)";
                    }

                    item.Click += NoServer_Click;
                }
                catch (Exception exc)
                {
                    _logger.Log(LogLevel.Error, exc);
                }

                // Each server has its own try block, so a failing server is logged and skipped
                // while the other servers are still listed.
                foreach (var server in _index.Index.Servers)
                {
                    try
                    {
                        var mods = _index.GetServerMods(server.ServerId).Select(t => t.ModId).ToList();
                        var size = changes.Where(t => mods.Contains(t.ModId)).Sum(t => t.BytesToDownload);

                        var button = launchDropdown.Items.Add(server.Name);

                        if (size > 0)
                        {
                            button.Text += " (" + (size / 1024 / 1024) + "MB Update Required)";
                        }

                        // The click handler captures server from the foreach loop; since C# 5 each
                        // iteration gets a fresh variable, so each item launches its own server.
                        button.Tag = server;
                        button.Click += (sender, args) =>
                        {
                            var bw = new BackgroundWorker();
                            bw.DoWork += async (worker, workArgs) => { await UpdateAndStart(server.ServerId); };
                            bw.RunWorkerAsync();
                        };
                    }
                    catch (Exception exc)
                    {
                        _logger.Log(LogLevel.Error, exc);
                    }
                }
            });
        }

        private SELDAVO2Syncer GetSyncer()
        {
            // A new syncer is built on each call from the current settings, so folder changes take
            // effect on the next scan or sync. The temporary folder is a subfolder of the mod
            // folder, and the mod folder is passed twice.
            var repoFolder = SettingsFile.GetSetting("modfolder", "");
            var teamspeakFolder = SettingsFile.GetSetting("teamspeakfolder", "");
            var localFolder = repoFolder + "\\SELDAVO2Temp";

            // The last flag is true only when the setting is exactly False, which is its default;
            // any other string, including lower-case false, makes it false.
            return new SELDAVO2Syncer(_clients, _progress, _logger, repoFolder, teamspeakFolder, repoFolder, localFolder, true, false,
                SettingsFile.GetSetting("disablepbopatching", "False") == "False");
        }

        private void ChangeLaunchText()
        {
            // UPDATE ONLY takes precedence over mm mode in the button text.
            if (chk_Update.Checked)
            {
                menuButtonLaunch.Text = "UPDATE";
            }
            else
            {
                if (mmMode)
                {
                    menuButtonLaunch.Text = "MM MODE";
                }
                else
                {
                    menuButtonLaunch.Text = "LAUNCH";
                }
            }
        }

        private void KeyPressed(object sender, KeyEventArgs e)
        {
            // ModifierKeys is compared for equality, so Shift combined with Ctrl or Alt does not
            // turn mm mode on.
            if (ModifierKeys == Keys.Shift)
            {
                mmMode = true;
                ChangeLaunchText();
            }
        }

        private void KeyReleased(object sender, KeyEventArgs e)
        {
            // MM mode stays on while Shift alone is still held.
            mmMode = ModifierKeys == Keys.Shift;
            ChangeLaunchText();
        }

        private void LaunchDropdown_KeyDown(object sender, KeyEventArgs e)
        {
            // Uses the same rule as KeyPressed for key events raised while the launch dropdown
            // receives them.
            if (ModifierKeys == Keys.Shift)
            {
                mmMode = true;
                ChangeLaunchText();
            }
        }

        private void LaunchDropdown_KeyUp(object sender, KeyEventArgs e)
        {
            mmMode = ModifierKeys == Keys.Shift;
            ChangeLaunchText();
        }

        /// <summary>
        /// The details view shows the update details panel together with the intel panels and hides
        /// the log.
        /// </summary>
        private void DetailsDropdownDetails_Click(object sender, EventArgs e)
        {
            panel_UpdateDetails.Visible = true;
            panel_Log.Visible = false;
            panel_News.Visible = true;
            panel_Operations.Visible = true;
            panel_Updates.Visible = true;
            pic_intelUpdates.Visible = true;
        }

        /// <summary>
        /// The intel view differs from the details view only in hiding panel_UpdateDetails.
        /// </summary>
        private void DetailsDropdownIntel_Click(object sender, EventArgs e)
        {
            panel_UpdateDetails.Visible = false;
            panel_Log.Visible = false;
            panel_News.Visible = true;
            panel_Operations.Visible = true;
            panel_Updates.Visible = true;
            pic_intelUpdates.Visible = true;
        }

        /// <summary>
        /// Toggles between the log and the intel view based on whether txt_Log is visible. Closing
        /// the log returns to the intel view, not to update details.
        /// </summary>
        private void Btn_Log_Click(object sender, EventArgs e)
        {
            if (txt_Log.Visible)
            {
                txt_Log.Visible = false;
                panel_Log.Visible = false;

                panel_News.Visible = true;
                panel_Operations.Visible = true;
                panel_Updates.Visible = true;
                pic_intelUpdates.Visible = true;
            }
            else
            {
                txt_Log.Visible = true;
                panel_Log.Visible = true;
                panel_UpdateDetails.Visible = false;
                panel_News.Visible = false;
                panel_Operations.Visible = false;
                panel_Updates.Visible = false;
                pic_intelUpdates.Visible = false;
            }
        }

        private void Chk_Update_CheckedChanged(object sender, EventArgs e)
        {
            ChangeLaunchText();

            // Focus moves back to the launch button after the checkbox is toggled.
            menuButtonLaunch.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the two context menus that were created with it, so they are
            // disposed with the screen.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with layout suspended and resumes layout at the end. Each child
        /// added to panelContent is then moved to index 0 in turn, so the last one moved is on top:
        /// labelTitle first, then panelBottom, then panel_Log, and so on down the list.
        /// menuButtonLaunch starts disabled until SetProgressDisable enables it after the first
        /// scan finishes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(DownloadingScreen));
            menuButtonLaunch = new MenuButton();
            launchDropdown = new ContextMenuStrip(components);
            progressBarOverall = new ProgressBarSELLATRA();
            progressBarDownload = new ProgressBarSELLATRA();
            pic_intelUpdates = new TransparentPanel();
            txt_operations = new Label();
            txt_updates = new Label();
            txt_news = new Label();
            folderDropDownArma = new ToolStripMenuItem();
            folderDropDownMissions = new ToolStripMenuItem();
            folderDropDownLogs = new ToolStripMenuItem();
            chk_Update = new CheckBox();
            label_UpdateBackground = new Label();
            panel_Operations = new Panel();
            panel_Updates = new Panel();
            panel_News = new Panel();
            panel_UpdateDetails = new Panel();
            menuButtonDetails = new MenuButton();
            detailsDropdown = new ContextMenuStrip(components);
            detailsDropdownIntel = new ToolStripMenuItem();
            detailsDropdownDetails = new ToolStripMenuItem();
            btn_Log = new Button();
            txt_Log = new RichTextBox();
            panel_Log = new Panel();
            panelContent.SuspendLayout();
            panelBottom.SuspendLayout();
            detailsDropdown.SuspendLayout();
            panel_Log.SuspendLayout();
            SuspendLayout();
            // 
            // panelContent
            // 
            panelContent.Controls.Add(panel_Log);
            panelContent.Controls.Add(panel_UpdateDetails);
            panelContent.Controls.Add(panel_News);
            panelContent.Controls.Add(panel_Updates);
            panelContent.Controls.Add(panel_Operations);
            panelContent.Controls.Add(txt_news);
            panelContent.Controls.Add(txt_updates);
            panelContent.Controls.Add(txt_operations);
            panelContent.Controls.Add(pic_intelUpdates);
            panelContent.Controls.SetChildIndex(pic_intelUpdates, 0);
            panelContent.Controls.SetChildIndex(txt_operations, 0);
            panelContent.Controls.SetChildIndex(txt_updates, 0);
            panelContent.Controls.SetChildIndex(txt_news, 0);
            panelContent.Controls.SetChildIndex(panel_Operations, 0);
            panelContent.Controls.SetChildIndex(panel_Updates, 0);
            panelContent.Controls.SetChildIndex(panel_News, 0);
            panelContent.Controls.SetChildIndex(panel_UpdateDetails, 0);
            panelContent.Controls.SetChildIndex(panel_Log, 0);
            panelContent.Controls.SetChildIndex(panelBottom, 0);
            panelContent.Controls.SetChildIndex(labelTitle, 0);
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(btn_Log);
            panelBottom.Controls.Add(menuButtonDetails);
            panelBottom.Controls.Add(chk_Update);
            panelBottom.Controls.Add(label_UpdateBackground);
            panelBottom.Controls.Add(progressBarOverall);
            panelBottom.Controls.Add(menuButtonLaunch);
            panelBottom.Controls.Add(progressBarDownload);
            // 
            // labelTitle
            // 
            labelTitle.Location = new Point(20, 15);
            labelTitle.Size = new Size(0, 25);
            labelTitle.Text = "";
            // 
            // menuButtonLaunch
            // 
            menuButtonLaunch.AccessibleName = "";
            menuButtonLaunch.BackColor = Color.FromArgb(43, 41, 33);
            menuButtonLaunch.Enabled = false;
            menuButtonLaunch.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
            menuButtonLaunch.FlatAppearance.BorderSize = 0;
            menuButtonLaunch.FlatStyle = FlatStyle.Flat;
            menuButtonLaunch.Font = new Font("Segoe UI Black", 10f);
            menuButtonLaunch.ForeColor = Color.FromArgb(229, 225, 209);
            menuButtonLaunch.Location = new Point(765, 40);
            menuButtonLaunch.Menu = launchDropdown;
            menuButtonLaunch.Name = "menuButtonLaunch";
            menuButtonLaunch.Size = new Size(125, 36);
            menuButtonLaunch.TabIndex = 18;
            menuButtonLaunch.Text = "LAUNCH";
            menuButtonLaunch.UseVisualStyleBackColor = false;
            // 
            // launchDropdown
            // 
            launchDropdown.BackColor = Color.FromArgb(34, 34, 34);
            launchDropdown.Name = "launchDropdown";
            launchDropdown.RenderMode = ToolStripRenderMode.System;
            launchDropdown.Size = new Size(61, 4);
            // 
            // progressBarOverall
            // 
            progressBarOverall.AccessibleDescription = "";
            progressBarOverall.BackColor = Color.FromArgb(43, 41, 33);
            progressBarOverall.ForeColor = Color.FromArgb(229, 225, 209);
            progressBarOverall.Location = new Point(13, 40);
            progressBarOverall.Name = "progressBarOverall";
            progressBarOverall.Size = new Size(746, 36);
            progressBarOverall.TabIndex = 17;
            progressBarOverall.TextLeft = "WAITING FOR DOWNLOAD";
            progressBarOverall.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            progressBarOverall.TextRight = "Right Text";
            progressBarOverall.Value = 25;
            progressBarOverall.Visible = false;
            // 
            // progressBarDownload
            // 
            progressBarDownload.AccessibleName = "43, 41, 33";
            progressBarDownload.BackColor = Color.FromArgb(43, 41, 33);
            progressBarDownload.ForeColor = Color.FromArgb(229, 225, 209);
            progressBarDownload.Location = new Point(13, 40);
            progressBarDownload.Name = "progressBarDownload";
            progressBarDownload.Size = new Size(746, 36);
            progressBarDownload.TabIndex = 15;
            progressBarDownload.TextLeft = "D/L: SELLATRA_REALLYLONGFUCKIGNNAMEONTHISONE.PBO";
            progressBarDownload.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            progressBarDownload.TextRight = "2,000kbs";
            progressBarDownload.Value = 10;
            // 
            // pic_intelUpdates
            // 
            pic_intelUpdates.BackColor = Color.Transparent;
            pic_intelUpdates.BackgroundImageLayout = ImageLayout.Stretch;
            pic_intelUpdates.Image = (Image) resources.GetObject("pic_intelUpdates.Image");
            pic_intelUpdates.Location = new Point(24, 10);
            pic_intelUpdates.Name = "pic_intelUpdates";
            pic_intelUpdates.Size = new Size(292, 278);
            pic_intelUpdates.TabIndex = 14;
            // 
            // txt_operations
            // 
            txt_operations.AutoSize = true;
            txt_operations.ForeColor = Color.FromArgb(225, 225, 225);
            txt_operations.Location = new Point(340, 28);
            txt_operations.Name = "txt_operations";
            txt_operations.Size = new Size(138, 13);
            txt_operations.TabIndex = 15;
            txt_operations.Text = "UPCOMING OPERATIONS";
            // 
            // txt_updates
            // 
            txt_updates.AutoSize = true;
            txt_updates.ForeColor = Color.FromArgb(225, 225, 225);
            txt_updates.Location = new Point(340, 118);
            txt_updates.Name = "txt_updates";
            txt_updates.Size = new Size(58, 13);
            txt_updates.TabIndex = 17;
            txt_updates.Text = "UPDATES";
            // 
            // txt_news
            // 
            txt_news.AutoSize = true;
            txt_news.ForeColor = Color.FromArgb(225, 225, 225);
            txt_news.Location = new Point(340, 191);
            txt_news.Name = "txt_news";
            txt_news.Size = new Size(40, 13);
            txt_news.TabIndex = 19;
            txt_news.Text = "NEWS";
            // 
            // folderDropDownArma
            // 
            folderDropDownArma.Name = "folderDropDownArma";
            folderDropDownArma.Size = new Size(32, 19);
            // 
            // folderDropDownMissions
            // 
            folderDropDownMissions.Name = "folderDropDownMissions";
            folderDropDownMissions.Size = new Size(32, 19);
            // 
            // folderDropDownLogs
            // 
            folderDropDownLogs.Name = "folderDropDownLogs";
            folderDropDownLogs.Size = new Size(32, 19);
            // 
            // chk_Update
            // 
            chk_Update.AutoSize = true;
            chk_Update.BackColor = Color.FromArgb(43, 41, 33);
            chk_Update.CheckAlign = ContentAlignment.MiddleRight;
            chk_Update.FlatStyle = FlatStyle.Flat;
            chk_Update.ForeColor = Color.FromArgb(229, 225, 209);
            chk_Update.Location = new Point(770, 14);
            chk_Update.Name = "chk_Update";
            chk_Update.Size = new Size(99, 17);
            chk_Update.TabIndex = 19;
            chk_Update.Text = "UPDATE ONLY";
            chk_Update.UseVisualStyleBackColor = false;
            chk_Update.CheckedChanged += Chk_Update_CheckedChanged;
            // 
            // label_UpdateBackground
            // 
            label_UpdateBackground.BackColor = Color.FromArgb(43, 41, 33);
            label_UpdateBackground.Location = new Point(765, 12);
            label_UpdateBackground.Name = "label_UpdateBackground";
            label_UpdateBackground.Size = new Size(125, 22);
            label_UpdateBackground.TabIndex = 19;
            label_UpdateBackground.Text = "label1";
            // 
            // panel_Operations
            // 
            panel_Operations.Location = new Point(343, 51);
            panel_Operations.Name = "panel_Operations";
            panel_Operations.Size = new Size(526, 66);
            panel_Operations.TabIndex = 22;
            // 
            // panel_Updates
            // 
            panel_Updates.Location = new Point(343, 141);
            panel_Updates.Name = "panel_Updates";
            panel_Updates.Size = new Size(526, 47);
            panel_Updates.TabIndex = 23;
            // 
            // panel_News
            // 
            panel_News.Location = new Point(343, 214);
            panel_News.Name = "panel_News";
            panel_News.Size = new Size(526, 47);
            panel_News.TabIndex = 24;
            // 
            // panel_UpdateDetails
            // 
            panel_UpdateDetails.Location = new Point(26, 10);
            panel_UpdateDetails.Name = "panel_UpdateDetails";
            panel_UpdateDetails.Size = new Size(854, 283);
            panel_UpdateDetails.TabIndex = 25;
            panel_UpdateDetails.Visible = false;
            // 
            // menuButtonDetails
            // 
            menuButtonDetails.AccessibleName = "";
            menuButtonDetails.BackColor = Color.FromArgb(43, 41, 33);
            menuButtonDetails.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
            menuButtonDetails.FlatAppearance.BorderSize = 0;
            menuButtonDetails.FlatStyle = FlatStyle.Flat;
            menuButtonDetails.Font = new Font("Segoe UI Black", 10f);
            menuButtonDetails.ForeColor = Color.FromArgb(229, 225, 209);
            menuButtonDetails.Location = new Point(738, 12);
            menuButtonDetails.Menu = detailsDropdown;
            menuButtonDetails.Name = "menuButtonDetails";
            menuButtonDetails.Size = new Size(21, 22);
            menuButtonDetails.TabIndex = 20;
            menuButtonDetails.UseVisualStyleBackColor = false;
            menuButtonDetails.Visible = false;
            // 
            // detailsDropdown
            // 
            detailsDropdown.BackColor = Color.FromArgb(34, 34, 34);
            detailsDropdown.Font = new Font("Segoe UI", 12f, FontStyle.Bold);
            detailsDropdown.Items.AddRange(new ToolStripItem[] { detailsDropdownIntel, detailsDropdownDetails });
            detailsDropdown.Name = "detailsDropdown";
            detailsDropdown.RenderMode = ToolStripRenderMode.System;
            detailsDropdown.Size = new Size(194, 56);
            // 
            // detailsDropdownIntel
            // 
            detailsDropdownIntel.ForeColor = Color.FromArgb(210, 210, 210);
            detailsDropdownIntel.Name = "detailsDropdownIntel";
            detailsDropdownIntel.Size = new Size(193, 26);
            detailsDropdownIntel.Text = "Intel";
            detailsDropdownIntel.Click += DetailsDropdownIntel_Click;
            // 
            // detailsDropdownDetails
            // 
            detailsDropdownDetails.ForeColor = Color.FromArgb(210, 210, 210);
            detailsDropdownDetails.Name = "detailsDropdownDetails";
            detailsDropdownDetails.Size = new Size(193, 26);
            detailsDropdownDetails.Text = "Update Details";
            detailsDropdownDetails.Click += DetailsDropdownDetails_Click;
            // 
            // btn_Log
            // 
            btn_Log.BackColor = Color.DarkRed;
            btn_Log.FlatAppearance.BorderColor = Color.Black;
            btn_Log.FlatStyle = FlatStyle.Flat;
            btn_Log.Font = new Font("Segoe UI Black", 8f);
            btn_Log.ForeColor = Color.FromArgb(229, 225, 209);
            btn_Log.Location = new Point(711, 12);
            btn_Log.Name = "btn_Log";
            btn_Log.Size = new Size(21, 22);
            btn_Log.TabIndex = 0;
            btn_Log.Text = "!";
            btn_Log.UseVisualStyleBackColor = false;
            btn_Log.Visible = false;
            btn_Log.Click += Btn_Log_Click;
            // 
            // txt_Log
            // 
            txt_Log.BackColor = Color.FromArgb(43, 41, 33);
            txt_Log.BorderStyle = BorderStyle.None;
            txt_Log.Cursor = Cursors.Arrow;
            txt_Log.Font = new Font("Segoe UI Black", 10f);
            txt_Log.ForeColor = Color.Red;
            txt_Log.Location = new Point(3, 2);
            txt_Log.Name = "txt_Log";
            txt_Log.ReadOnly = true;
            txt_Log.Size = new Size(836, 264);
            txt_Log.TabIndex = 0;
            txt_Log.Text = "";
            txt_Log.Visible = false;
            // 
            // panel_Log
            // 
            panel_Log.BackColor = Color.FromArgb(34, 34, 34);
            panel_Log.Controls.Add(txt_Log);
            panel_Log.Location = new Point(26, 10);
            panel_Log.Name = "panel_Log";
            panel_Log.Size = new Size(843, 268);
            panel_Log.TabIndex = 26;
            panel_Log.Visible = false;
            // 
            // DownloadingScreen
            // 
            Name = "DownloadingScreen";
            Controls.SetChildIndex(panelContent, 0);
            panelContent.ResumeLayout(false);
            panelContent.PerformLayout();
            panelBottom.ResumeLayout(false);
            panelBottom.PerformLayout();
            detailsDropdown.ResumeLayout(false);
            panel_Log.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
