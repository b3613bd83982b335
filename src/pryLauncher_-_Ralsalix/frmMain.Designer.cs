namespace pryLauncher
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblMBLeft = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.pbCurrent = new System.Windows.Forms.ProgressBar();
            this.pbTotal = new System.Windows.Forms.ProgressBar();
            this.btnStart = new System.Windows.Forms.Button();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // lblStatus
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 12);
            // lblFileName
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(12, 36);
            // lblMBLeft
            this.lblMBLeft.AutoSize = true;
            this.lblMBLeft.Location = new System.Drawing.Point(12, 60);
            // lblState
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(200, 60);
            // pbCurrent
            this.pbCurrent.Location = new System.Drawing.Point(12, 84);
            this.pbCurrent.Size = new System.Drawing.Size(270, 15);
            // pbTotal
            this.pbTotal.Location = new System.Drawing.Point(12, 105);
            this.pbTotal.Size = new System.Drawing.Size(270, 15);
            // btnStart
            this.btnStart.Location = new System.Drawing.Point(207, 130);
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.Text = "Iniciar";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // tmrRefresh
            this.tmrRefresh.Enabled = true;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // frmMain
            this.ClientSize = new System.Drawing.Size(294, 165);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.lblMBLeft);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.pbCurrent);
            this.Controls.Add(this.pbTotal);
            this.Controls.Add(this.btnStart);
            this.Text = "Ralsalix";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblMBLeft;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.ProgressBar pbCurrent;
        private System.Windows.Forms.ProgressBar pbTotal;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Timer tmrRefresh;
    }
}
