/*
 * Shows a borderless, maximised splash screen drawn from an embedded bitmap, with a strip near the
 * bottom that shows a seconds countdown built from per-digit bitmaps, then a status message. Load
 * calls Construct, which paints the image and sets Ready. After that, Draw(object) (shaped like a
 * TimerCallback) and the Message setter each count down one second per call. Drawing and the
 * Ready, Finished and Message members all lock on the form, because they can be reached from
 * outside the UI event flow. Once the count passes zero, Finished turns true and the strip
 * switches to the message text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;

namespace Smache
{
    public class frmSplash : System.Windows.Forms.Form
    {
        private Bitmap SplashBack;
        private Graphics gr;
        private System.Threading.Timer tmr;
        private Rectangle CounterRect;
        private Color BackClr;
        private int vSeconds = 0;
        private int TextTop = 40;
        private int NumberTop = 35;
        private int NumberHeight = 19;
        private string Msg;
        private Font fnt;
        private bool vReady = false;

        public frmSplash(int Seconds)
        {
            vSeconds = Seconds;
            Msg = "";
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Text = "Smache";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmSplash_Load);
        }

        #region late constructor

        public void Construct()
        {
            Assembly thisExe = Assembly.GetExecutingAssembly();
            SplashBack = new Bitmap(thisExe.GetManifestResourceStream("Smache.Images.SmacheSplash.bmp"));
            // The splash's top-left pixel colour fills the strip so the strip blends into the
            // image.
            BackClr = SplashBack.GetPixel(0, 0);
            gr = this.CreateGraphics();
            gr.DrawImage(SplashBack, this.Width / 2 - SplashBack.Width / 2, 0);
            fnt = new Font("Tahoma", 8, FontStyle.Regular);
            Draw(true, false);
            lock (this)
            {
                // Ready is set only after the first full draw, so a caller polling it knows the
                // splash is visible.
                vReady = true;
            }
        }

        #endregion

        #region Drawing Methods

        private void Draw(object State)
        {
            Draw(false, true);
        }

        /// <summary>
        /// bFull repaints the whole splash image and bCount takes one second off the countdown. The
        /// strip is rebuilt off-screen and then drawn in one call, Height - 54 pixels from the top.
        /// </summary>
        private void Draw(bool bFull, bool bCount)
        {
            Bitmap bmp;
            int x;
            int y = 0;
            int textWidth;
            string theNumber;
            Assembly thisExe;
            Graphics gFull;
            lock (this)
            {
                if (gr == null)
                {
                    return;
                }
                if (bFull)
                {
                    gr.DrawImage(SplashBack, this.Width / 2 - SplashBack.Width / 2, 0);
                }
                if (bCount)
                {
                    vSeconds--;
                }
                bmp = new Bitmap(this.Width, NumberHeight);
                gFull = Graphics.FromImage(bmp);
                gFull.FillRectangle(new SolidBrush(BackClr), new Rectangle(0, 0, bmp.Width, bmp.Height));

                x = 100;
                if (vSeconds >= 0)
                {
                    thisExe = Assembly.GetExecutingAssembly();
                    theNumber = vSeconds.ToString();
                    // Each character of the number selects its own digit bitmap, and the digits
                    // are laid left to right starting at strip x = 100.
                    for (int p = 0; p < theNumber.Length; p++)
                    {
                        Bitmap numberBMP = new Bitmap(thisExe.GetManifestResourceStream("Smache.Images.TrialCount" + theNumber.Substring(p, 1) + ".bmp"));
                        gFull.DrawImage(numberBMP, x, 0);
                        x += numberBMP.Width;
                    }
                    // y is the horizontal offset that centres the digits. On a 240-wide form, with
                    // two digits 10 px wide each, x ends at 120 and y = 120 - (10 + 100) = 10, so
                    // the digits land at 110–130 around the centre at 120.
                    y = this.Width / 2 - ((x - 100) / 2 + 100);
                }
                else if (vSeconds == -1)
                {
                    // counting timer is finished
                    vSeconds = -2; // makes sure it just shows the non-trial splash from here on
                    // -1 is passed only once: the value is moved to -2, so from the next call on
                    // the message branch runs instead.
                    SplashBack = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Smache.Images.SmacheSplash.bmp"));
                    gr.DrawImage(SplashBack, this.Width / 2 - SplashBack.Width / 2, 0);
                }
                else
                {
                    // Each call with a non-empty message adds a dot. The width is measured without
                    // the dots, so the text stays put and the dots grow to the right.
                    if (Msg.Length > 0)
                    {
                        Msg += ".";
                    }
                    textWidth = (int)gr.MeasureString(Msg.Trim('.'), fnt).Width;
                    gFull.DrawString(Msg, fnt, new SolidBrush(Color.Gray), this.Width / 2 - textWidth / 2, NumberHeight / 2 - 4);
                }
                gFull.Dispose();
                gr.DrawImage(bmp, y, this.Height - (NumberHeight + NumberTop));
            }
        }

        #endregion

        public void EndSplash(object sender, System.EventArgs e)
        {
            if (tmr != null)
            {
                tmr.Dispose();
            }
            this.Close();
        }

        /// <summary>
        /// Always repaints the full image without counting, so repaints don't change the countdown.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(true, false);
        }

        /// <summary>
        /// Left empty so the default background fill doesn't paint over the splash before OnPaint
        /// draws it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        private void frmSplash_Load(object sender, System.EventArgs e)
        {
            Construct();
        }

        public bool Finished
        {
            get
            {
                lock (this)
                {
                    // Becomes true once the count has gone below zero, so with a start value of 3
                    // it takes four counted draws.
                    return (vSeconds < 0);
                }
            }
        }

        public bool Ready
        {
            get
            {
                lock (this)
                {
                    return (vReady);
                }
            }
        }

        public string Message
        {
            set
            {
                lock (this)
                {
                    Msg = value;
                }
                // Draws with counting on, so every message change also takes one second off the
                // countdown.
                Draw(false, true);
            }
        }

    }
}
