/*
 * Puts a small window over a clsDownload and a clsServerStatus instance. On load it shows whether
 * the server in the app settings answers. The button starts the download. A timer then copies the
 * download's public fields into the labels, progress bars and button on each tick. The form only
 * reads that state and never writes it, so what the window shows is driven by clsDownload.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using pryHandlers;

namespace pryLauncher
{
    public partial class frmMain : Form
    {
        clsDownload download = new clsDownload();
        clsServerStatus status = new clsServerStatus();

        public frmMain()
        {
            InitializeComponent();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // ServerIP and ServerPort come from the app config file; int.Parse throws if
            // ServerPort is absent or not a number, so the form fails to load without them.
            bool online = status.PingHost(ConfigurationManager.AppSettings["ServerIP"], int.Parse(ConfigurationManager.AppSettings["ServerPort"]));
            lblStatus.Text = online ? "Online" : "Offline";
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            download.Start();
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            // The timer is enabled in the designer with the default 100 ms interval, so these
            // fields are polled about ten times a second. ProgressBar.Value throws if a value
            // falls outside 0 to 100.
            btnStart.Enabled = download.bEnabled;
            lblFileName.Text = download.strFileName;
            lblMBLeft.Text = download.strMBLeft;
            lblState.Text = download.strState;
            pbCurrent.Value = download.currentProgress;
            pbTotal.Value = download.totalProgress;
        }
    }
}
