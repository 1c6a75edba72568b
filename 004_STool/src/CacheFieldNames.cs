/*
 * Defines 23 bracketed token strings that name the fields of a cache record. GetList gathers all
 * of them into one list in a fixed order. "[NAME]", "[TYPE]", "[LATITUDE]" and "[LONGITUDE]" are
 * the same text as the matching constants in WaypointFieldNames.
 */
using System.Collections;

namespace STool
{
    /// <summary>
    /// This file holds all of the constants that are used in creating a CSV
    /// file. It also keeps them all in one place
    /// </summary>
    public class CacheFieldNames
    {
        public const string ID = "[CACHE ID]";
        public const string Name = "[NAME]";
        public const string Owner = "[OWNER]";
        public const string Update = "[UPDATE]";
        public const string Lat = "[LATITUDE]";
        public const string Long = "[LONGITUDE]";
        public const string Type = "[TYPE]";
        public const string Size = "[SIZE]";
        public const string Diff = "[DIFFICULTY]";
        public const string Terr = "[TERRAIN]";
        public const string Avail = "[AVAILABLE]";
        public const string Placed = "[DATE PLACED]";
        public const string VType = "[VISIT TYPE]";
        public const string VDate = "[VISIT DATE]";
        public const string Bugs = "[HAS BUGS]";
        public const string Stale = "[STALE]";
        public const string ShortDesc = "[SHORT DESC]";
        public const string LongDesc = "[LONG DESC]";
        public const string Hint = "[HINT]";
        public const string DecHint = "[DECODED HINT]";
        public const string Link = "[LINK]";
        public const string State = "[STATE]";
        public const string Country = "[COUNTRY]";

        /// <summary>
        /// Builds a new ArrayList on each call, so a caller can reorder or trim its copy without
        /// affecting other callers. The order of the Add calls sets each field's index: ID is 0 and
        /// Country is 22. A constant added above appears in the list only if a matching Add is put
        /// here too.
        /// </summary>
        public static ArrayList GetList()
        {
            ArrayList LL = new ArrayList();
            LL.Add(ID);
            LL.Add(Name);
            LL.Add(Owner);
            LL.Add(Update);
            LL.Add(Lat);
            LL.Add(Long);
            LL.Add(Type);
            LL.Add(Size);
            LL.Add(Diff);
            LL.Add(Terr);
            LL.Add(Avail);
            LL.Add(Placed);
            LL.Add(VType);
            LL.Add(VDate);
            LL.Add(Bugs);
            LL.Add(Stale);
            LL.Add(ShortDesc);
            LL.Add(LongDesc);
            LL.Add(Hint);
            LL.Add(DecHint);
            LL.Add(Link);
            LL.Add(State);
            LL.Add(Country);
            return LL;
        }
    }
}
