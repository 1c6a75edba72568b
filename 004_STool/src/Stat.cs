/*
 * Shows a progress window for a long task and reports whether the user asked to cancel it. The
 * constructor creates, fills, shows and starts the form. Callers then report progress through
 * Increment or SetProgressValue and finally call Close. Each report stores the value on the form
 * at once, but CheckTime redraws only when at least 500 ms have passed since the last redraw.
 */
namespace STool
{
    using System;

    public class Stat
    {
        private string vHeader;
        private int vTotal;
        private double vCurrent;
        private int vTime;
        private frmStat FS = null;

        public Stat(string Header, int Total)
        {
            this.vHeader = Header;
            this.vTotal = Total;
            this.vCurrent = 0.0;
            this.FS = new frmStat();
            this.FS.Header = this.vHeader;
            this.FS.Total = this.vTotal;
            this.FS.Show();
            this.FS.Start();
            // Baseline for CheckTime's throttle; Start has just drawn the first frame.
            this.vTime = Environment.TickCount;
        }

        public bool Increment(double Amount)
        {
            this.vCurrent += Amount;
            this.FS.Current = this.vCurrent;
            this.CheckTime();
            // Becomes true once Cancel is clicked, and the loop driving this object is expected to
            // stop then.
            return this.FS.DoCancel;
        }

        public bool SetProgressValue(double Amount)
        {
            this.vCurrent = Amount;
            this.FS.Current = this.vCurrent;
            this.CheckTime();
            return this.FS.DoCancel;
        }

        public string Header
        {
            set
            {
                this.vHeader = value;
                this.FS.Header = this.vHeader;
            }
        }

        private void CheckTime()
        {
            int tickCount = Environment.TickCount;
            // Example: with vTime 1000, a tick of 1499 gives 499 and skips the redraw, while 1500
            // redraws and moves the baseline.
            if (Math.Abs((int)(tickCount - this.vTime)) >= 500)
            {
                this.FS.DoUpdate();
                this.vTime = tickCount;
            }
        }

        /// <summary>
        /// Call this last, because the form is disposed here and this object has no way to make a
        /// new one.
        /// </summary>
        public void Close()
        {
            this.FS.Close();
            this.FS.Dispose();
        }
    }
}
