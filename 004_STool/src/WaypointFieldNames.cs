using System;
using System.Collections;
using System.Windows.Forms;


namespace STool
{
    /// <summary>
    /// This file holds all of the constants that are used in creating a CSV
    /// file. It also keeps them all in one place
    /// </summary>
    public class WaypointFieldNames
    {
        /// <summary>
        /// These tags share their text with the cache tags of the same name, so one column heading
        /// can serve either kind of file.
        /// </summary>
        public const string Name = "[NAME]";
        public const string Note = "[NOTE]";
        public const string Type = "[TYPE]";
        public const string Lat = "[LATITUDE]";
        public const string Long = "[LONGITUDE]";

        /// <summary>
        /// The order of the Add calls sets the order of the columns.
        /// </summary>
        public static ArrayList GetList()
        {
            ArrayList LL = new ArrayList();
            LL.Add(Name);
            LL.Add(Note);
            LL.Add(Type);
            LL.Add(Lat);
            LL.Add(Long);
            return LL;
        }
    }
}
