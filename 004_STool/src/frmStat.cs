/*
 * Borderless, centred window that shows a header with a percentage, a progress bar and a Cancel
 * button. The property setters only store values, and nothing changes on screen until DoUpdate
 * copies them into the controls. DoUpdate then calls Application.DoEvents so that a Cancel click
 * can be handled while a long loop holds the UI thread. The click sets a flag that callers read
 * through DoCancel, and both DoUpdate and the click handler lock on the form instance.
 */
namespace STool
{
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    public class frmStat : Form
    {
        private string vHeader;
        private int vTotal;
        private double vCurrent;
        private bool vCancel;
        private bool vReady;
        private bool vUpdating;
        private System.Threading.Timer tmr;
        private ProgressBar pBar;
        private Label lblStat;
        private Button btnCancel;
        private Label label2;

        public frmStat()
        {
            this.vHeader = "";
            this.vTotal = 100;
            this.vCurrent = 0.0;
            this.vCancel = false;
            this.vReady = false;
            this.vUpdating = false;
            this.InitializeComponent();
            // Centres the form on the primary screen's working area and raises it 20 px. Example:
            // a 1000 px high area and a 108 px form give Top = 500 - 74 = 426.
            base.Left = (Screen.PrimaryScreen.WorkingArea.Width / 2) - (base.Width / 2);
            base.Top = (Screen.PrimaryScreen.WorkingArea.Height / 2) - ((base.Height / 2) + 20);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {

            this.pBar = new ProgressBar();
            this.lblStat = new Label();
            this.label2 = new Label();
            this.btnCancel = new Button();

            this.pBar.Location = new System.Drawing.Point(12, 56);
            this.pBar.Size = new System.Drawing.Size(188, 16);

            this.lblStat.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblStat.Location = new System.Drawing.Point(12, 24);
            this.lblStat.Size = new System.Drawing.Size(188, 32);
            this.lblStat.Text = "label1";
            this.lblStat.TextAlign = ContentAlignment.TopCenter;

            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(12, 8);
            this.label2.Size = new System.Drawing.Size(188, 13);
            this.label2.Text = "Smache";
            this.label2.TextAlign = ContentAlignment.TopCenter;

            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnCancel.Location = new System.Drawing.Point(68, 80);
            this.btnCancel.Size = new System.Drawing.Size(76, 20);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(212, 108);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblStat);
            this.Controls.Add(this.pBar);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.Text = "Smache";
        }

        /// <summary>
        /// Only stored here; the text appears at the next DoUpdate.
        /// </summary>
        public string Header
        {
            set
            {
                this.vHeader = value;
            }
        }

        public int Total
        {
            set
            {
                this.vTotal = value;
            }
        }

        public double Current
        {
            set
            {
                this.vCurrent = value;
            }
        }

        public bool DoCancel
        {
            get
            {
                return this.vCancel;
            }
        }

        public void Start()
        {
            // Clears any earlier cancel and draws the first frame.
            this.vCancel = false;
            this.DoUpdate();
        }

        public void DoUpdate()
        {
            object obj2;
            Monitor.Enter(obj2 = this);
            try
            {
                // Keeps Maximum at 1 or more, so a Total of zero still gives a usable bar and a
                // nonzero divisor below.
                this.pBar.Maximum = Math.Max(this.vTotal, 1);
                // Caps the bar at Maximum. Example: Current 150 with Total 100 shows 100.
                this.pBar.Value = Math.Min(stool.Fix(this.vCurrent), this.pBar.Maximum);
                // Example: Value 25 and Maximum 200 give 12.5, which Math.Round's default to-even
                // rounding turns into 12%.
                this.lblStat.Text = this.vHeader + " (" + Math.Round((double)(((double)this.pBar.Value) / ((double)this.pBar.Maximum)) * 100.0, 0).ToString() + "%)";
                // Processes pending messages so a Cancel click can run and set the flag.
                Application.DoEvents();
            }
            finally
            {
                Monitor.Exit(obj2);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            object obj2;
            Monitor.Enter(obj2 = this);
            try
            {
                // Stays set until Start clears it.
                this.vCancel = true;
            }
            finally
            {
                Monitor.Exit(obj2);
            }
        }
    }
}
