/*
 * Comparers that order list-view rows, waypoints and logs for IComparer-based sorting, plus enums
 * naming filter kinds and tab positions. SortComparer reads the column and item from each
 * SortWrapper it receives and uses its own SortType and Asc settings to choose how cell text is
 * interpreted and which direction to sort. The waypoint and log comparers take no settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Smache
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        public partial class SortWrapper
        {
            public partial class SortComparer : IComparer
            {
                public int Compare(object x, object y)
                {
                    SortWrapper xX = (SortWrapper)x;
                    SortWrapper xY = (SortWrapper)y;
                    // Column 0 is ordered by checkbox state, so unchecked rows come before checked
                    // ones when ascending.
                    if (xX.Col == 0)
                        return xX.LVI.Checked.CompareTo(xY.LVI.Checked) * (this.Asc ? 1 : -1);

                    // SortType 1 compares cell text as culture-sensitive strings; multiplying by
                    // -1 when Asc is false reverses the order.
                    if (this.SortType == 1)
                    {
                        string strX = xX.LVI.SubItems[xX.Col].Text;
                        string strY = xY.LVI.SubItems[xY.Col].Text;
                        return strX.CompareTo(strY) * (this.Asc ? 1 : -1);
                    }

                    if (this.SortType == 2)
                    {
                        // Cells are parsed with the current culture, and double.Parse throws on
                        // text that is not a number.
                        double valX = double.Parse(xX.LVI.SubItems[xX.Col].Text);
                        double valY = double.Parse(xY.LVI.SubItems[xY.Col].Text);
                        return valX.CompareTo(valY) * (this.Asc ? 1 : -1);
                    }

                    // Any other SortType treats cells as dates; "-" becomes DateTime.MinValue, so
                    // those rows sort before every real date when ascending.
                    DateTime dtimX = xX.LVI.SubItems[xX.Col].Text == "-" ? DateTime.MinValue : DateTime.Parse(xX.LVI.SubItems[xX.Col].Text);
                    DateTime dtimY = xY.LVI.SubItems[xY.Col].Text == "-" ? DateTime.MinValue : DateTime.Parse(xY.LVI.SubItems[xY.Col].Text);
                    return dtimX.CompareTo(dtimY) * (this.Asc ? 1 : -1);
                }
            }
        }

        public class WptSortComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                SDS.WaypointX wptX = (SDS.WaypointX)x;
                SDS.WaypointX wptY = (SDS.WaypointX)y;
                string strX = wptX.Waypoint.Name;
                string strY = wptY.Waypoint.Name;
                // Always ascending by name.
                return strX.CompareTo(strY);
            }

        }

        public class LogSortComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                SDS.LogX lxX = (SDS.LogX)x;
                SDS.LogX lxY = (SDS.LogX)y;

                DateTime valX = lxX.LogDate;
                DateTime valY = lxY.LogDate;
                int i = valX.CompareTo(valY);
                // Negating puts newest logs first: a later X date gives 1, returned as -1.
                return i * -1; //reverse sort!

            }

        }

        enum FilterTypes
        {
            TextNormal,
            TextDistance,
            ComboNormal,
        };

        #region Enum-GPSTabs
        /// <summary>
        /// Explicit values fix each member's integer, with None as 0.
        /// </summary>
        public enum GPSTabs
        {
            None = 0,
            Status = 1,
            Position = 2,
            Waypoints = 3,
            Tracks = 4,
            List = 5,
            Navigation = 6
        }
        #endregion

        #region Enum-ToolTabs
        public enum ToolTabs
        {
            None = 0,
            Distance = 1,
            Conversion = 2,
            Encrypt = 3,
            Notes = 4
        }
        #endregion
    }
}
