/*
 * Writes caches and waypoints to exchange files: LOC and GPX XML, delimited text, MPL landmark
 * files, .psp pushpin files, point or line shapefiles, and a text dump of visits. Every format
 * except visits has three public overloads. The LocationX overload loads all cache headers and
 * forwards the loaded ones to the CacheX list overload, and a third overload takes WaypointX
 * items. Field text comes from templates in Settings; ReplaceCacheValue or ReplaceWptValue fill in
 * their bracketed tokens, and NoForbiddenValues swaps strings the target format cannot hold for
 * '_'. After writing a cache, the list overloads call Reduce on it or its Cache, as LoadedCL and
 * CurCache decide. The MPL, pushpin and shapefile exports share progress through the static
 * ExpStat and ExpStatBase pair, which Export_WriteProgress updates.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Security;
using System.Xml;

using SDS;
using FentaRio;
using STool;

namespace SExport
{
    /// <summary>
    /// All members are static; apart from the two progress fields below, nothing is kept between
    /// calls.
    /// </summary>
    public class ExportService
    {
        /// <summary>
        /// DLLVersion should be changed to the current version of the DLL
        /// after each compilation.
        /// </summary>
        /// 
        public const string DLLVersion = "0.2";

        /// <summary>
        /// Progress window shared by the MPL, pushpin and shapefile exports. Each of those replaces
        /// it when it starts, and Export_WriteProgress updates or closes it from writer callbacks,
        /// so two such exports running at once would share one window.
        /// </summary>
        private static Stat ExpStat;
        /// <summary>
        /// Offset added to the Completed count of writer callbacks. It is 0 while items are
        /// gathered and is set to the item count before writing begins, so writer progress
        /// continues where the gathering loop stopped.
        /// </summary>
        private static int ExpStatBase;

        /// <summary>
        /// Determines whether the calling assembly is authorized to access this DLL.
        /// </summary>
        /// <param name="AssemblyName">The name of the calling assembly.</param>
        private static bool Authorize(string AssemblyName)
        {
            // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...". A prefix
            // ending in a comma therefore matches only that exact simple name: "STool," accepts
            // STool but not an assembly named STools.
            if (!AssemblyName.StartsWith("Smache,") &&
                !AssemblyName.StartsWith("SDS,") &&
                !AssemblyName.StartsWith("SExport,") &&
                !AssemblyName.StartsWith("STool,"))
            {
                // Refusal is signalled by this exception, not by a false result. Callers ignore
                // the return value and rely on the throw to stop the export before any file is
                // opened.
                throw new SExportAuthorizeException();
            }
            // Only reached when one prefix matched, so the method never returns false.
            return true;
        }

        /// <summary>
        /// Replace the cache fields with the correct values.
        /// </summary>
        private static string ReplaceCacheValue(CacheX c, string v,
                                                string[] ForbiddenVals, Settings setts)
        {
            // short circuit if no substitutions
            if (v.IndexOf("[") < 0) return v;

            // Each token is tested, then replaced wherever it occurs, so a template may use a
            // token more than once. A template without '[' was returned above as is, without
            // passing through NoForbiddenValues. Free-text values (names, descriptions, hints,
            // country, owner) are cleaned of ForbiddenVals; IDs, link, size, state, type and visit
            // type go in as stored.
            if (v.IndexOf("[AVAILABLE]") >= 0)
                v = v.Replace("[AVAILABLE]", stool.YesOrNo(c.Cache.Available));

            if (v.IndexOf("[HAS BUGS]") >= 0)
                v = v.Replace("[HAS BUGS]", stool.YesOrNo(c.Cache.HasBugs));

            if (v.IndexOf("[COUNTRY]") >= 0)
                v = v.Replace("[COUNTRY]", NoForbiddenValues(c.Cache.Detail.Country, ForbiddenVals));

            if (v.IndexOf("[DECODED HINT]") >= 0)
                v = v.Replace("[DECODED HINT]", NoForbiddenValues(c.Cache.Detail.Hint, ForbiddenVals));

            // Difficulty and terrain use their own ToString, so their number format follows the
            // current culture.
            if (v.IndexOf("[DIFFICULTY]") >= 0)
                v = v.Replace("[DIFFICULTY]", c.Cache.Difficulty.ToString());

            // The hint is encrypted first and the result then cleaned. CacheTextString applies the
            // same two steps in the opposite order.
            if (v.IndexOf("[HINT]") >= 0)
                v = v.Replace("[HINT]", NoForbiddenValues(
                    stool.HintEncrypt(c.Cache.Detail.Hint), ForbiddenVals));

            if (v.IndexOf("[CACHE ID]") >= 0)
                v = v.Replace("[CACHE ID]", c.Cache.CacheID);

            // Latitude is the Y coordinate and longitude the X coordinate, both formatted per
            // setts.LatLongFormat.
            if (v.IndexOf("[LATITUDE]") >= 0)
                v = v.Replace("[LATITUDE]", FormatPosition(c.Position.Y, setts));

            if (v.IndexOf("[LINK]") >= 0)
                v = v.Replace("[LINK]", c.Cache.Detail.Link);

            if (v.IndexOf("[LONGITUDE]") >= 0)
                v = v.Replace("[LONGITUDE]", FormatPosition(c.Position.X, setts));

            if (v.IndexOf("[LONG DESC]") >= 0)
                v = v.Replace("[LONG DESC]", NoForbiddenValues(c.Cache.Detail.LongDesc, ForbiddenVals));
                
            if (v.IndexOf("[NAME]") >= 0)
                v = v.Replace("[NAME]", NoForbiddenValues(c.Cache.Name, ForbiddenVals));

            if (v.IndexOf("[OWNER]") >= 0)
                v = v.Replace("[OWNER]", NoForbiddenValues(c.Owner, ForbiddenVals));

            // Dates in templates use the shared stool.DATEFORMAT pattern, as do [VISIT DATE] and
            // [UPDATE] below.
            if (v.IndexOf("[DATE PLACED]") >= 0)
                v = v.Replace("[DATE PLACED]", c.Cache.Placed.ToString(stool.DATEFORMAT));

            if (v.IndexOf("[SHORT DESC]") >= 0)
                v = v.Replace("[SHORT DESC]", NoForbiddenValues(c.Cache.Detail.ShortDesc, ForbiddenVals));

            if (v.IndexOf("[SIZE]") >= 0)
                v = v.Replace("[SIZE]", c.Cache.Size);

            // Staleness comes from CacheX.IsStale with the configured number of days.
            if (v.IndexOf("[STALE]") >= 0)
                v = v.Replace("[STALE]", stool.YesOrNo(c.IsStale(setts.DaysStale)));

            if (v.IndexOf("[STATE]") >= 0)
                v = v.Replace("[STATE]", c.Cache.Detail.State);

            if (v.IndexOf("[TERRAIN]") >= 0)
                v = v.Replace("[TERRAIN]", c.Cache.Terrain.ToString());

            if (v.IndexOf("[TYPE]") >= 0)
                v = v.Replace("[TYPE]", c.Cache.Type);

            if (v.IndexOf("[VISIT DATE]") >= 0)
                v = v.Replace("[VISIT DATE]",
                    c.Cache.LastVisitDate.ToString(stool.DATEFORMAT));

            if (v.IndexOf("[VISIT TYPE]") >= 0)
                v = v.Replace("[VISIT TYPE]", c.Cache.LastVisitType);

            if (v.IndexOf("[UPDATE]") >= 0)
                v = v.Replace("[UPDATE]", c.LastUpdate.ToString(stool.DATEFORMAT));

            return v;
        }

        /// <summary>
        /// Replace the waypoint fields with the correct values
        /// </summary>
        private static string ReplaceWptValue(WaypointX w, string v,
                                              string[] ForbiddenVals, Settings setts)
        {
            // short circuit if no substitutions
            if (v.IndexOf("[") < 0) return NoForbiddenValues(v, ForbiddenVals);

            // Unlike ReplaceCacheValue, a template with no tokens is itself passed through
            // NoForbiddenValues above. When tokens are present, only the substituted name and note
            // are cleaned, not the surrounding template text.
            if (v.IndexOf("[LATITUDE]") >= 0)
                v = v.Replace("[LATITUDE]", FormatPosition(w.Waypoint.Position.Y, setts));

            if (v.IndexOf("[LONGITUDE]") >= 0)
                v = v.Replace("[LONGITUDE]", FormatPosition(w.Waypoint.Position.X, setts));
                
            if (v.IndexOf("[NAME]") >= 0)
                v = v.Replace("[NAME]", NoForbiddenValues(w.Waypoint.Name, ForbiddenVals));

            if (v.IndexOf("[NOTE]") >= 0)
                v = v.Replace("[NOTE]", NoForbiddenValues(w.Waypoint.Note, ForbiddenVals));

            // The type is written as the enum member's name.
            if (v.IndexOf("[TYPE]") >= 0)
                v = v.Replace("[TYPE]", w.Waypoint.Type.ToString());

            return v;
        }

        /// <summary>
        /// Replaces the elements of vals with "_" in v
        /// </summary>
        private static string NoForbiddenValues(string v, string[] vals)
        {
            // Each forbidden string becomes one '_', applied in array order. With {"\r\n", ">",
            // "<", "\t"}, "a<b>\r\nc" becomes "a_b__c": the CR LF pair counts as one match, while
            // a lone "\n" is not in the list and stays. An empty vals returns v unchanged, and a
            // null v throws on Replace.
            foreach (string s in vals) v = v.Replace(s, "_");
            return v;
        }

        /// <summary>
        /// Formats the position based on the settings.
        /// </summary>
        private static string FormatPosition(double val, Settings s)
        {
            // DD rounds to six decimals and uses the current culture's ToString, so 45.12345678
            // gives "45.123457". DM and DMS are delegated to stool, and any other LatLongFormat
            // value yields an empty string.
            if (s.LatLongFormat == Settings.LatLongFormats.DD) // Decimal Degrees
                return Math.Round(val, 6).ToString();
            else if (s.LatLongFormat == Settings.LatLongFormats.DM) // Degrees Minutes
                return STool.stool.DDtoDM(val, 4, true);
            else if (s.LatLongFormat == Settings.LatLongFormats.DMS) // Degrees Minutes Seconds
                return STool.stool.DDtoDMS(val, 2, true);
            else
                return "";
        }

        /// <summary>
        /// Exports all available caches to a waypoints file, made by the
        /// standard LOC specification. This file could be directly imported
        /// into the GPS unit.
        /// </summary>
        /// <param name="Loc">The location to be imported.</param>
        /// <param name="FName">The location to store the file</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToLOC(LocationX Loc, string FName, CacheLoad LoadedCL,
                                       CacheX CurCache, Settings setts)
        {
            // Any failure here, including the SExportException thrown by the list overload, is
            // wrapped once more in an SExportException with the same message.
            try
            {
                // Only CL.Loaded is exported. The Unavailable and Ignored sets are not written;
                // they are only reduced below.
                CacheLoad CL = Loc.GetAllCaches(true); // loads the cache headers (not complete)

                // Values is copied into an ArrayList because the list overload takes one. The
                // export order is whatever order the Values collection yields.
                ArrayList Loaded = new ArrayList(CL.Loaded.Values);
                // The list overload reduces the exported caches itself, so only the leftover sets
                // are handled here.
                ExportToLOC(Loaded, FName, LoadedCL, CurCache, setts);

                // reduce memory by emptying unavailable caches and logs
                foreach (CacheX ca in CL.Unavailable.Values)
                {
                    // A cache outside LoadedCL is reduced as a whole. One inside LoadedCL keeps
                    // its CacheX and has only its Cache part reduced, except CurCache, which is
                    // left untouched.
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                    else if (ca != CurCache) ca.Cache.Reduce();
                }

                // Ignored caches get the same treatment as unavailable ones.
                foreach (CacheX ca in CL.Ignored.Values)
                {
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                    else if (ca != CurCache) ca.Cache.Reduce();
                }
            }
            catch (Exception e)
            {
                throw new SExportException(e, "Error exporting caches to LOC File.");
            }
        }

        /// <summary>
        /// Export a list of caches to a LOC file. The caches may be either caches,
        /// or waypoints of kind Cache.
        /// </summary>
        /// <param name="CacheList">List of caches</param>
        /// <param name="FName">File to which to write the caches</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToLOC(ArrayList CacheList, string FName, CacheLoad LoadedCL,
                                       CacheX CurCache, Settings setts)
        {
            // Declared null outside the try, so the finally block can still hand it to CloseFile
            // when opening failed.
            FileStream Fs = null;
            StreamWriter sw;
            string s;
            string[] ForbiddenVals;

            // Stays null if the Stat constructor throws. The Close in finally then raises
            // NullReferenceException, which its empty catch absorbs.
            Stat Status = null;

            // Checked before the try, so a refused caller gets SExportAuthorizeException itself
            // rather than a wrapped SExportException, and no file is created.
            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                // The total is one unit per cache, matched by the Increment at the end of each
                // loop pass.
                Status = new Stat("Exporting to LOC...", CacheList.Count);

                // Splitting on '|' gives {"\r\n", ">", "<", "\t"}. Line breaks and tabs would
                // break a one-line value, and '<' or '>' could close the CDATA section or open a
                // tag.
                string sProtect = "\r\n|>|<|\t";
                ForbiddenVals = sProtect.Split('|');

                // FileMode.Create truncates an existing file of the same name.
                Fs = new FileStream(FName, FileMode.Create);
                // StreamWriter(Stream) writes UTF-8 without a byte order mark, matching the
                // encoding the XML declaration announces.
                sw = new StreamWriter(Fs);

                sw.Write(
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
                    "<loc version=\"1.0\" src=\"Smache\">\r\n"
                    );

                // Each item must be a CacheX. Any other element makes the foreach cast throw
                // InvalidCastException, which is wrapped and reported as an export error.
                foreach (CacheX Ca in CacheList)
                {
                    // The name goes into CDATA unescaped, while type, link text and link pass
                    // through SecurityElement.Escape. Coordinates use XmlConvert.ToString, which
                    // writes '.' as the decimal separator in any culture, unlike FormatPosition
                    // inside templates.
                    s =
                        "<waypoint>\r\n" +
                        "<name id=\"" + Ca.Cache.CacheID + "\"><![CDATA[" +
                        ReplaceCacheValue(Ca, setts.CacheLOC.Name, ForbiddenVals, setts) +
                        "]]></name>\r\n" +
                        "<coord lat=\"" + XmlConvert.ToString(Ca.Position.Y) + "\" lon=\"" + XmlConvert.ToString(Ca.Position.X) + "\"/>\r\n" +
                        "<type>" +
                        SecurityElement.Escape(ReplaceCacheValue(Ca, setts.CacheLOC.Type, ForbiddenVals, setts)) +
                        "</type>\r\n" +
                        "<link text=\"" +
                        SecurityElement.Escape(ReplaceCacheValue(Ca, setts.CacheLOC.LinkText, ForbiddenVals, setts)) +
                        "\">" +
                        SecurityElement.Escape(ReplaceCacheValue(Ca, setts.CacheLOC.Link, ForbiddenVals, setts)) +
                        "</link>\r\n" +
                        "</waypoint>\r\n";

                    sw.Write(s);

                    // Reduction comes only after the record string is complete, so every field the
                    // templates read is taken from the cache before Reduce is applied.
                    if (!LoadedCL.Contains(Ca.ID)) Ca.Reduce();
                    else if (Ca != CurCache) Ca.Cache.Reduce();
                    Status.Increment(1);
                }

                // The closing tag is written only after the last cache, so a failure mid-loop
                // leaves the file without it.
                sw.Write("</loc>");
                // Flush moves buffered text into Fs before the stream reaches CloseFile in
                // finally; the StreamWriter itself is not closed.
                sw.Flush();
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting caches to LOC File.");
            }
            finally
            {
                try { Status.Close(); } catch { }
                // Runs on success and failure alike; Fs is still null here when the FileStream
                // constructor failed.
                new CloseFile(Fs);
            }
        }

        /// <summary>
        /// Exports a list of waypoints to LOC.
        /// </summary>
        /// <param name="WaypointList">List of waypoints</param>
        /// <param name="FName">File to which to write the waypoints</param>
        public static void ExportToLOC(ArrayList WaypointList, string FName, Settings setts)
        {
            FileStream Fs = null;
            StreamWriter sw;
            string s;
            string[] ForbiddenVals;

            Stat Status = null;

            // As in the cache overload, authorization is checked before the try and before any
            // file exists.
            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                Status = new Stat("Exporting to LOC...", WaypointList.Count);

                // Splitting on '|' gives {"\r\n", ">", "<"}. Tabs are not in this list, so a tab
                // in a waypoint name or note stays in the output.
                string sProtect = "\r\n|>|<";
                ForbiddenVals = sProtect.Split('|');

                Fs = new FileStream(FName, FileMode.Create);
                sw = new StreamWriter(Fs);

                sw.Write(
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
                    "<loc version=\"1.0\" src=\"Smache\">\r\n"
                    );

                // Waypoints are written as they are; nothing is reduced in this loop.
                foreach (WaypointX w in WaypointList)
                {
                    // The id attribute is the WaypointX ID, and the CDATA name comes from the
                    // setts.WptLOC templates.
                    s =
                        "<waypoint>\r\n" +
                        "<name id=\"" + w.ID + "\"><![CDATA[" +
                        ReplaceWptValue(w, setts.WptLOC.Name, ForbiddenVals, setts) +
                        "]]></name>\r\n" +
                        "<coord lat=\"" + XmlConvert.ToString(w.Waypoint.Position.Y) + "\"" +
                        " lon=\"" + XmlConvert.ToString(w.Waypoint.Position.X) + "\"/>\r\n" +
                        "<type>" +
                        SecurityElement.Escape(ReplaceWptValue(w, setts.WptLOC.Type, ForbiddenVals, setts)) +
                        "</type>\r\n" +
                        "<link text=\"" +
                        SecurityElement.Escape(ReplaceWptValue(w, setts.WptLOC.LinkText, ForbiddenVals, setts)) +
                        "\">" +
                        SecurityElement.Escape(ReplaceWptValue(w, setts.WptLOC.Link, ForbiddenVals, setts)) +
                        "</link>\r\n" +
                        "</waypoint>\r\n";

                    // Each waypoint is written as one string, so a failure while building it
                    // leaves no half-written element.
                    sw.Write(s);
                    Status.Increment(1);
                }

                sw.Write("</loc>");
                sw.Flush();
            }
            catch (Exception E)
            {
                // The message names waypoints so the caller can tell this failure from the cache
                // export's.
                throw new SExportException(E, "Error exporting waypoints to LOC File.");
            }
            finally
            {
                try { Status.Close(); } catch { }
                new CloseFile(Fs);
            }
        }

        /// <summary>
        /// Exports all available caches to a waypoints file, made by the
        /// standard GPX specification.
        /// </summary>
        /// <param name="Loc">The location to be imported.</param>
        /// <param name="FName">The location to store the file</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToGPX(LocationX Loc, string FName, CacheLoad LoadedCL,
                                       CacheX CurCache, Settings setts)
        {
            try
            {
                // Same loading step as ExportToLOC; only the loaded caches reach the GPX list
                // overload.
                CacheLoad CL = Loc.GetAllCaches(true); // loads the cache headers (not complete)

                ArrayList Loaded = new ArrayList(CL.Loaded.Values);
                ExportToGPX(Loaded, FName, LoadedCL, CurCache, setts);

                // reduce memory by emptying unavailable caches and logs
                foreach (CacheX ca in CL.Unavailable.Values)
                {
                    // Same leftover rule as the LOC export: whole reduce outside LoadedCL,
                    // Cache-only reduce inside it, CurCache kept.
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                    else if (ca != CurCache) ca.Cache.Reduce();
                }

                foreach (CacheX ca in CL.Ignored.Values)
                {
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                    else if (ca != CurCache) ca.Cache.Reduce();
                }
            }
            catch (Exception e)
            {
                // Wraps again, as in ExportToLOC, so list-overload errors arrive double-wrapped.
                throw new SExportException(e, "Error exporting caches to GPX File.");
            }
        }

        /// <summary>
        /// Export a list of caches to a GPX file. The caches may be either caches,
        /// or waypoints of kind Cache.
        /// </summary>
        /// <param name="CacheList">List of caches</param>
        /// <param name="FName">File to which to write the caches</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToGPX(ArrayList CacheList, string FName, CacheLoad LoadedCL,
                                       CacheX CurCache, Settings setts)
        {
            FileStream Fs = null;
            StreamWriter sw;
            StringBuilder sb;
            string n,t;
            string[] ForbiddenVals;

            // The start values lie outside any valid coordinate, so the first cache replaces all
            // four. With positions (Y 45, X -75) and (Y 46, X -74) the bounds become minlat 45,
            // minlon -75, maxlat 46, maxlon -74. An empty list leaves minlat 360 and maxlat -360
            // in the bounds element.
            double minlat = 360, minlon = 360;
            double maxlat = -360, maxlon = -360;

            Stat Status = null;

            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                // One unit per cache, advanced only in the writing loop; the bounds pass does not
                // count.
                Status = new Stat("Exporting to GPX...", CacheList.Count);

                // Same forbidden set as the cache LOC export: CR LF, '>', '<' and tab.
                string sProtect = "\r\n|>|<|\t";
                ForbiddenVals = sProtect.Split('|');

                Fs = new FileStream(FName, FileMode.Create);
                sw = new StreamWriter(Fs);

                // find min and max bound rectangle
                foreach (CacheX Ca in CacheList)
                {
                    // The whole list is walked once here before anything is written, because
                    // bounds belongs in the header ahead of the first wpt.
                    minlat = Math.Min(minlat, Ca.Position.Y);
                    minlon = Math.Min(minlon, Ca.Position.X);
                    maxlat = Math.Max(maxlat, Ca.Position.Y);
                    maxlon = Math.Max(maxlon, Ca.Position.X);
                }

                // GPX 1.0 root element with fixed namespace and schema attributes. The metadata
                // elements follow in that version's order: name, desc, author, email, url,
                // urlname, time, keywords, bounds.
                sw.Write(
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
                    "<gpx xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" " +
                    "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                    "version=\"1.0\" " +
                    "creator=\"Example Studio Smache - http://www.examplestudio.example\" " +
                    "xsi:schemaLocation=\"http://www.topografix.com/GPX/1/0 " +
                    "http://www.topografix.com/GPX/1/0/gpx.xsd\" " +
                    "xmlns=\"http://www.topografix.com/GPX/1/0\">\r\n"
                    );
                sw.Write("  <name>Smache Geocaches</name>\r\n");
                sw.Write("  <desc>Cache locations generated by Example Studio Smache.</desc>\r\n");
                sw.Write("  <author>Example Studio Smache</author>\r\n");
                sw.Write("  <email>smache@examplestudio.example</email>\r\n");
                sw.Write("  <url>http://www.examplestudio.example</url>\r\n");
                sw.Write("  <urlname>Example Studio</urlname>\r\n");
                // The file's time is the moment of export.
                sw.Write("  <time>" + XmlConvert.ToString(DateTime.Now) + "</time>\r\n");
                sw.Write("  <keywords>geocache, waypoints</keywords>\r\n");
                sw.Write(
                    "  <bounds minlat=\"" + XmlConvert.ToString(minlat) +
                    "\" minlon=\"" + XmlConvert.ToString(minlon) +
                    "\" maxlat=\"" + XmlConvert.ToString(maxlat) +
                    "\" maxlon=\"" + XmlConvert.ToString(maxlon) + "\" />\r\n");

                // Second pass over the same list, now writing one wpt per cache in list order.
                foreach (CacheX Ca in CacheList)
                {
                    // Name and type are computed and escaped once per cache because each is
                    // written twice: n in name and urlname, t in sym and type.
                    n = SecurityElement.Escape(ReplaceCacheValue(Ca, setts.CacheGPX.Name, ForbiddenVals, setts));
                    t = SecurityElement.Escape(ReplaceCacheValue(Ca, setts.CacheGPX.Type, ForbiddenVals, setts));

                    // A fresh StringBuilder per cache collects the whole wpt element, which then
                    // reaches the writer in one Write.
                    sb = new StringBuilder("");
                    sb.Append("  <wpt lat=\"" + XmlConvert.ToString(Ca.Position.Y) + "\"" +
                             " lon=\"" + XmlConvert.ToString(Ca.Position.X) + "\">\r\n");

                    // The point's time is the date the cache was placed, not the export time.
                    sb.Append("    <time>" + XmlConvert.ToString(Ca.Cache.Placed) + "</time>\r\n");

                    // n is already escaped, so it goes in directly; cmt and desc are escaped as
                    // they are built.
                    sb.Append("    <name>" + n + "</name>\r\n");
                    sb.Append("    <cmt>" +
                        SecurityElement.Escape(ReplaceCacheValue(Ca, setts.CacheGPX.Cmt, ForbiddenVals, setts)) +
                        "</cmt>\r\n");
                    sb.Append("    <desc>" +
                        SecurityElement.Escape(ReplaceCacheValue(Ca, setts.CacheGPX.Desc, ForbiddenVals, setts)) +
                        "</desc>\r\n");
                    // The link is written without substitution or character cleaning; only the XML
                    // specials are escaped.
                    sb.Append("    <url>" + SecurityElement.Escape(Ca.Cache.Detail.Link) + "</url>\r\n");
                    sb.Append("    <urlname>" + n + "</urlname>\r\n");
                    sb.Append("    <sym>" + t + "</sym>\r\n");
                    sb.Append("    <type>" + t + "</type>\r\n");

                    sb.Append("  </wpt>\r\n");

                    // Written only once the element is complete.
                    sw.Write(sb.ToString());

                    // Same reduction rule as the LOC export, applied after the element is written.
                    if (!LoadedCL.Contains(Ca.ID)) Ca.Reduce();
                    else if (Ca != CurCache) Ca.Cache.Reduce();
                    Status.Increment(1);
                }

                // Written only after the loop completes; a failure leaves the file without its
                // closing tag.
                sw.Write("</gpx>");
                sw.Flush();
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting caches to GPX File.");
            }
            finally
            {
                // The empty catch absorbs the NullReferenceException when Stat could not be
                // created.
                try { Status.Close(); } catch { }
                new CloseFile(Fs);
            }
        }

        /// <summary>
        /// Exports a GPX file of Waypoints.
        /// </summary>
        /// <param name="WaypointList">List of waypoints</param>
        /// <param name="FName">File to which to write the waypoints</param>
        public static void ExportToGPX(ArrayList WaypointList, string FName, Settings setts)
        {
            FileStream Fs = null;
            StreamWriter sw;
            StringBuilder sb;
            string n, t;
            string[] ForbiddenVals;

            // Same start values and empty-list outcome as the cache GPX export, taken from each
            // waypoint's own Position.
            double minlat = 360, minlon = 360;
            double maxlat = -360, maxlon = -360;

            Stat Status = null;

            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                Status = new Stat("Exporting to GPX...", WaypointList.Count);

                // This list includes "\t", unlike the waypoint LOC export.
                string sProtect = "\r\n|>|<|\t";
                ForbiddenVals = sProtect.Split('|');

                Fs = new FileStream(FName, FileMode.Create);
                sw = new StreamWriter(Fs);

                // find min and max bound rectangle
                foreach (WaypointX Wp in WaypointList)
                {
                    minlat = Math.Min(minlat, Wp.Waypoint.Position.Y);
                    minlon = Math.Min(minlon, Wp.Waypoint.Position.X);
                    maxlat = Math.Max(maxlat, Wp.Waypoint.Position.Y);
                    maxlon = Math.Max(maxlon, Wp.Waypoint.Position.X);
                }

                sw.Write(
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
                    "<gpx xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" " +
                    "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                    "version=\"1.0\" " +
                    "creator=\"Example Studio Smache - http://www.examplestudio.example\" " +
                    "xsi:schemaLocation=\"http://www.topografix.com/GPX/1/0 " +
                    "http://www.topografix.com/GPX/1/0/gpx.xsd\" " +
                    "xmlns=\"http://www.topografix.com/GPX/1/0\">\r\n"
                    );
                // The metadata differs from the cache GPX header only in name, desc and keywords.
                sw.Write("  <name>Smache Waypoints</name>\r\n");
                sw.Write("  <desc>Waypoints generated by Example Studio Smache.</desc>\r\n");
                sw.Write("  <author>Example Studio Smache</author>\r\n");
                sw.Write("  <email>smache@examplestudio.example</email>\r\n");
                sw.Write("  <url>http://www.examplestudio.example</url>\r\n");
                sw.Write("  <urlname>Example Studio</urlname>\r\n");
                sw.Write("  <time>" + XmlConvert.ToString(DateTime.Now) + "</time>\r\n");
                sw.Write("  <keywords>waypoints</keywords>\r\n");
                sw.Write(
                    "  <bounds minlat=\"" + XmlConvert.ToString(minlat) +
                    "\" minlon=\"" + XmlConvert.ToString(minlon) +
                    "\" maxlat=\"" + XmlConvert.ToString(maxlat) +
                    "\" maxlon=\"" + XmlConvert.ToString(maxlon) + "\" />\r\n");

                // Waypoints are not reduced after writing.
                foreach (WaypointX w in WaypointList)
                {
                    // As in the cache GPX export, n and t are each used twice below.
                    n = SecurityElement.Escape(ReplaceWptValue(w, setts.WptGPX.Name, ForbiddenVals, setts));
                    t = SecurityElement.Escape(ReplaceWptValue(w, setts.WptGPX.Type, ForbiddenVals, setts));

                    sb = new StringBuilder("");
                    sb.Append("  <wpt lat=\"" + XmlConvert.ToString(w.Waypoint.Position.Y) + "\"" +
                        " lon=\"" + XmlConvert.ToString(w.Waypoint.Position.X) + "\">\r\n");

                    // Waypoints carry no date in this export, so each wpt gets the current time,
                    // read again for each waypoint.
                    sb.Append("    <time>" + XmlConvert.ToString(DateTime.Now) + "</time>\r\n");

                    sb.Append("    <name>" + n + "</name>\r\n");
                    sb.Append("    <cmt>" +
                        SecurityElement.Escape(ReplaceWptValue(w, setts.WptGPX.Cmt, ForbiddenVals, setts)) +
                        "</cmt>\r\n");
                    sb.Append("    <desc>" +
                        SecurityElement.Escape(ReplaceWptValue(w, setts.WptGPX.Desc, ForbiddenVals, setts)) +
                        "</desc>\r\n");
                    // sym and type both receive the escaped type template result; waypoints get no
                    // url or urlname element.
                    sb.Append("    <sym>" + t + "</sym>\r\n");
                    sb.Append("    <type>" + t + "</type>\r\n");
                    sb.Append("  </wpt>\r\n");

                    sw.Write(sb.ToString());
                    Status.Increment(1);
                }

                sw.Write("</gpx>");
                sw.Flush();
            }
            catch (Exception E)
            {
                // Failures keep the partial file; only the wrapped exception tells the caller.
                throw new SExportException(E, "Error exporting waypoints to GPX File.");
            }
            finally
            {
                try { Status.Close(); } catch { }
                new CloseFile(Fs);
            }
        }

        /// <summary>
        /// Exports all available caches to a text file.
        /// </summary>
        /// <param name="Loc">The location to be exported.</param>
        /// <param name="FName">The location to store the file</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToText(LocationX Loc, string FName, CacheLoad LoadedCL,
                                        CacheX CurCache, string Delimiter, Settings setts, string Quote)
        {
            try
            {
                // Same loading step as the LOC and GPX exports.
                CacheLoad CL = Loc.GetAllCaches(true); // loads the cache headers (not complete)

                ArrayList Loaded = new ArrayList(CL.Loaded.Values);
                ExportToText(Loaded, FName, LoadedCL, CurCache, Delimiter, setts, Quote);

                // Unlike the LOC and GPX exports, leftover caches inside LoadedCL are not reduced
                // at all here; only those outside it are.
                foreach (CacheX ca in CL.Unavailable.Values)
                {
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                }

                foreach (CacheX ca in CL.Ignored.Values)
                {
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                }
            }
            catch (Exception e)
            {
                // Wrapping here also re-wraps errors from the list overload.
                throw new SExportException(e, "Error exporting caches to Text File.");
            }
        }

        /// <summary>
        /// Export a list of caches to a Text file.
        /// The caches may be either caches,
        /// or waypoints of kind Cache.
        /// </summary>
        /// <param name="CacheList">List of caches</param>
        /// <param name="FName">File to which to write the caches</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToText(ArrayList CacheList, string FName,
                                        CacheLoad LoadedCL, CacheX CurCache,
                                        string Delimiter, Settings setts, string Quote)
        {
            FileStream Fs = null;
            StreamWriter sw;
            string[] ForbiddenVals;


            Stat Status = null;

            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                // One unit per cache line; the header line is not counted.
                Status = new Stat("Exporting to Text...", CacheList.Count);

                // Splitting on '|' gives {"\r\n", "\t"}. Each cache must stay on one line, and a
                // tab would shift tab-delimited columns; other delimiter characters are not
                // removed.
                string sProtect = "\r\n|\t";
                ForbiddenVals = sProtect.Split('|');

                Fs = new FileStream(FName, FileMode.Create);
                sw = new StreamWriter(Fs);

                // write header
                sw.WriteLine(CacheTextStringHeader(Delimiter, setts, Quote));

                // The header comes first, then one WriteLine per cache. CacheTextStringHeader and
                // CacheTextString must emit the same columns in the same order for the file to
                // line up.
                foreach (CacheX Ca in CacheList)
                {
                    sw.WriteLine(CacheTextString(Ca, Delimiter, ForbiddenVals, setts, Quote));

                    // Same reduction rule as the XML exports, applied after the line is written.
                    if (!LoadedCL.Contains(Ca.ID)) Ca.Reduce();
                    else if (Ca != CurCache) Ca.Cache.Reduce();
                    Status.Increment(1);
                }

                // No trailer line; the last cache line ends with WriteLine's line break.
                sw.Flush();
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting caches to Text File.");
            }
            finally
            {
                try { Status.Close(); } catch { }
                new CloseFile(Fs);
            }
        }

        /// <summary>
        /// Builds one delimited line for a cache. Columns follow this fixed order, not the order of
        /// tokens in setts.CacheTXT.Fields, which is only checked for containing each token. Every
        /// column after the first gets a Delimiter prefix. Text columns are wrapped in Quote, while
        /// latitude, longitude, difficulty and terrain are written bare, in the current culture's
        /// number format.
        /// </summary>
        private static string CacheTextString(CacheX Ca, string Delimiter,
                string[] ForbiddenVals, Settings setts, string Quote)
        {
            string s = "";

            // The cache ID is the only column without a Delimiter prefix, since it is always first
            // when present.
            if (setts.CacheTXT.Fields.IndexOf("[CACHE ID]") >= 0)
                s += Quote + Ca.Cache.CacheID + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[NAME]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Ca.Cache.Name, ForbiddenVals) + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[OWNER]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Ca.Owner, ForbiddenVals) + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[LATITUDE]") >= 0)
                s += Delimiter + Ca.Position.Y;
            if (setts.CacheTXT.Fields.IndexOf("[LONGITUDE]") >= 0)
                s += Delimiter + Ca.Position.X;
            if (setts.CacheTXT.Fields.IndexOf("[TYPE]") >= 0)
                s += Delimiter + Quote + Ca.Cache.Type + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[SIZE]") >= 0)
                s += Delimiter + Quote + Ca.Cache.Size + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[DIFFICULTY]") >= 0)
                s += Delimiter + Ca.Cache.Difficulty;
            if (setts.CacheTXT.Fields.IndexOf("[TERRAIN]") >= 0)
                s += Delimiter + Ca.Cache.Terrain;
            // Booleans are written with bool.ToString, giving True or False rather than the
            // YesOrNo text of templates.
            if (setts.CacheTXT.Fields.IndexOf("[AVAILABLE]") >= 0)
                s += Delimiter + Quote + Ca.Cache.Available + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[STALE]") >= 0)
                s += Delimiter + Quote + Ca.IsStale(setts.DaysStale) + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[HAS BUGS]") >= 0)
                s += Delimiter + Quote + Ca.Cache.HasBugs + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[DATE PLACED]") >= 0)
                s += Delimiter + Quote + Ca.Cache.Placed.ToString(stool.DATEFORMAT) + Quote;

            // When the cache has no visit, visit type and date are written as "-", so the columns
            // keep their place.
            if (Ca.Cache.LastVisit().Type == Visits.VisitTypes.None)
            {
                if (setts.CacheTXT.Fields.IndexOf("[VISIT TYPE]") >= 0)
                    s += Delimiter + Quote + "-" + Quote;
                if (setts.CacheTXT.Fields.IndexOf("[VISIT DATE]") >= 0)
                    s += Delimiter + Quote + "-" + Quote;
            }
            else
            {
                if (setts.CacheTXT.Fields.IndexOf("[VISIT TYPE]") >= 0)
                    s += Delimiter + Quote + Ca.Cache.LastVisitType + Quote;
                if (setts.CacheTXT.Fields.IndexOf("[VISIT DATE]") >= 0)
                    s += Delimiter + Quote + Ca.Cache.LastVisitDate.ToString(stool.DATEFORMAT) + Quote;
            }

            // The update timestamp uses the default DateTime.ToString, so it includes the time and
            // follows the current culture, unlike the DATEFORMAT dates above.
            if (setts.CacheTXT.Fields.IndexOf("[UPDATE]") >= 0)
                s += Delimiter + Quote + Ca.LastUpdate.ToString() + Quote;

            if (setts.CacheTXT.Fields.IndexOf("[SHORT DESC]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Ca.Cache.Detail.ShortDesc, ForbiddenVals) + Quote;

            if (setts.CacheTXT.Fields.IndexOf("[LONG DESC]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Ca.Cache.Detail.LongDesc, ForbiddenVals) + Quote;
            // The hint is cleaned before HintEncrypt runs, so the forbidden strings are matched
            // against the plain hint.
            if (setts.CacheTXT.Fields.IndexOf("[HINT]") >= 0)
                s += Delimiter + Quote + stool.HintEncrypt(NoForbiddenValues(
                    Ca.Cache.Detail.Hint, ForbiddenVals)) + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[DECODED HINT]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Ca.Cache.Detail.Hint, ForbiddenVals) + Quote;
            // Here the link is cleaned of ForbiddenVals, unlike in ReplaceCacheValue.
            if (setts.CacheTXT.Fields.IndexOf("[LINK]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Ca.Cache.Detail.Link, ForbiddenVals) + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[COUNTRY]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Ca.Cache.Detail.Country, ForbiddenVals) + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[STATE]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Ca.Cache.Detail.State, ForbiddenVals) + Quote;   
            
            // Removes the leading delimiter left when [CACHE ID] is not selected. Substring(1)
            // drops exactly one character, matching a one-character Delimiter: with "," and only
            // [NAME] and [OWNER], ",\"A\",\"B\"" becomes "\"A\",\"B\"". An empty Delimiter also
            // counts as a match, and the first character is dropped.
            if (s.StartsWith(Delimiter)) s = s.Substring(1);
            
            return s;
        }

        /// <summary>
        /// Builds the header row with the same token tests and order as CacheTextString. Here every
        /// column, numeric ones included, is wrapped in Quote.
        /// </summary>
        private static string CacheTextStringHeader(string Delimiter, Settings setts, string Quote)
        {
            string s = "";

            if (setts.CacheTXT.Fields.IndexOf("[CACHE ID]") >= 0)
                s += Quote + "CacheID" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[NAME]") >= 0)
                s += Delimiter + Quote + "Name" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[OWNER]") >= 0)
                s += Delimiter + Quote + "Owner" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[LATITUDE]") >= 0)
                s += Delimiter + Quote + "Latitude" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[LONGITUDE]") >= 0)
                s += Delimiter + Quote + "Longitude" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[TYPE]") >= 0)
                s += Delimiter + Quote + "Type" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[SIZE]") >= 0)
                s += Delimiter + Quote + "Size" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[DIFFICULTY]") >= 0)
                s += Delimiter + Quote + "Difficulty" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[TERRAIN]") >= 0)
                s += Delimiter + Quote + "Terrain" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[AVAILABLE]") >= 0)
                s += Delimiter + Quote + "Available" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[STALE]") >= 0)
                s += Delimiter + Quote + "Stale" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[HAS BUGS]") >= 0)
                s += Delimiter + Quote + "Travelbugs" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[DATE PLACED]") >= 0)
                s += Delimiter + Quote + "Placed" + Quote;
           
            // Visit columns appear whenever selected, matching the data rows, which fill them with
            // "-" when there is no visit.
            if (setts.CacheTXT.Fields.IndexOf("[VISIT TYPE]") >= 0)
                s += Delimiter + Quote + "VisitType" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[VISIT DATE]") >= 0)
                s += Delimiter + Quote + "VisitDate" + Quote;

            if (setts.CacheTXT.Fields.IndexOf("[UPDATE]") >= 0)
                s += Delimiter + Quote + "LastUpdate" + Quote;
           
            if (setts.CacheTXT.Fields.IndexOf("[SHORT DESC]") >= 0)
                s += Delimiter + Quote + "ShortDesc" + Quote;

            if (setts.CacheTXT.Fields.IndexOf("[LONG DESC]") >= 0)
                s += Delimiter + Quote + "LongDesc" + Quote;
            // [HINT] is labeled EncHint and [DECODED HINT] Hint, matching the encrypted and plain
            // values in the data rows.
            if (setts.CacheTXT.Fields.IndexOf("[HINT]") >= 0)
                s += Delimiter + Quote + "EncHint" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[DECODED HINT]") >= 0)
                s += Delimiter + Quote + "Hint" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[LINK]") >= 0)
                s += Delimiter + Quote + "Link" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[COUNTRY]") >= 0)
                s += Delimiter + Quote + "Country" + Quote;
            if (setts.CacheTXT.Fields.IndexOf("[STATE]") >= 0)
                s += Delimiter + Quote + "State" + Quote;

            // Same one-character trim as the data rows, so header and rows shift together.
            if (s.StartsWith(Delimiter)) s = s.Substring(1);
            
            return s;
        }
        /// <summary>
        /// Exports Waypoints to a Text file.
        /// </summary>
        /// <param name="Ws">List of waypoints</param>
        /// <param name="FName">File to which to write the waypoints</param>
        public static void ExportToText(ArrayList Ws, string FName,
                                        string Delimiter, Settings setts, string Quote)
        {
            FileStream Fs = null;
            StreamWriter sw;
            string[] ForbiddenVals;

            Stat Status = null;

            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                // One unit per waypoint line.
                Status = new Stat("Exporting to Text...", Ws.Count);

                // Splitting on '|' gives {"\r\n", "\t"}, as in the cache text export.
                string sProtect = "\r\n|\t";
                ForbiddenVals = sProtect.Split('|');

                Fs = new FileStream(FName, FileMode.Create);
                sw = new StreamWriter(Fs);

                // write header
                sw.WriteLine(WptTextStringHeader(Delimiter, setts, Quote));

                foreach (WaypointX W in Ws)
                {
                    // No reduction for waypoints.
                    sw.WriteLine(WptTextString(W, Delimiter, ForbiddenVals, setts, Quote));
                    Status.Increment(1);
                }

                sw.Flush();
                // The stream is closed inside the try after flushing. The Close in finally repeats
                // it inside its own try, which also covers a null Fs.
                Fs.Close();
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting waypoints to text file.");
            }
            finally
            {
                try { Status.Close(); } catch { }
                try { Fs.Close(); } catch { }
            }
        }

        /// <summary>
        /// Same scheme as CacheTextString for waypoints, with up to five columns in fixed order:
        /// name, type, note, latitude, longitude. Name and note are cleaned, type is the enum name,
        /// and coordinates are unquoted.
        /// </summary>
        private static string WptTextString(WaypointX Wp, string Delimiter,
            string[] ForbiddenVals, Settings setts, string Quote)
        {
            string s = "";

            if (setts.WptTXT.Fields.IndexOf("[NAME]") >= 0)
                s += Quote + NoForbiddenValues(Wp.Waypoint.Name, ForbiddenVals) + Quote;
            if (setts.WptTXT.Fields.IndexOf("[TYPE]") >= 0)
                s += Delimiter + Quote + Wp.Waypoint.Type.ToString() + Quote;
            if (setts.WptTXT.Fields.IndexOf("[NOTE]") >= 0)
                s += Delimiter + Quote + NoForbiddenValues(Wp.Waypoint.Note, ForbiddenVals) + Quote;
            if (setts.WptTXT.Fields.IndexOf("[LATITUDE]") >= 0)
                s += Delimiter + Wp.Waypoint.Position.Y;
            if (setts.WptTXT.Fields.IndexOf("[LONGITUDE]") >= 0)
                s += Delimiter + Wp.Waypoint.Position.X;
            // Same one-character trim as the cache rows; it applies when [NAME] is not selected.
            if (s.StartsWith(Delimiter)) s = s.Substring(1);

            return s;
        }

        /// <summary>
        /// Header counterpart of WptTextString; both must test the same tokens in the same order.
        /// </summary>
        private static string WptTextStringHeader(string Delimiter, Settings setts, string Quote)
        {
            string s = "";

            if (setts.WptTXT.Fields.IndexOf("[NAME]") >= 0)
                s += Quote + "Name" + Quote;
            if (setts.WptTXT.Fields.IndexOf("[TYPE]") >= 0)
                s += Delimiter + Quote + "Type" + Quote;
            if (setts.WptTXT.Fields.IndexOf("[NOTE]") >= 0)
                s += Delimiter + Quote + "Note" + Quote;
            if (setts.WptTXT.Fields.IndexOf("[LATITUDE]") >= 0)
                s += Delimiter + Quote + "Latitude" + Quote;
            if (setts.WptTXT.Fields.IndexOf("[LONGITUDE]") >= 0)
                s += Delimiter + Quote + "Longitude" + Quote;
            if (s.StartsWith(Delimiter)) s = s.Substring(1);

            return s;
        }

        /// <summary>
        /// Exports all available caches to a mapopolis file, made by the
        /// standard landmark specification.
        /// </summary>
        /// <param name="Loc">The location to be exported.</param>
        /// <param name="FName">The location to store the file</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToMapopolis(LocationX Loc, string FName, CacheLoad LoadedCL,
                                       CacheX CurCache, Settings setts)
        {
            try
            {
                // Called without an argument here, unlike the LOC, GPX, text and shapefile
                // exports.
                CacheLoad CL = Loc.GetAllCaches(); // loads the cache headers (not complete)

                ArrayList Loaded = new ArrayList(CL.Loaded.Values);
                ExportToMapopolis(Loaded, FName, LoadedCL, CurCache, setts);

                // reduce memory by emptying unavailable caches and logs
                foreach (CacheX ca in CL.Unavailable.Values)
                {
                    // Only leftovers outside LoadedCL are reduced; those inside it are left whole.
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                }

                foreach (CacheX ca in CL.Ignored.Values)
                {
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                }
            }
            catch (Exception e)
            {
                // Shares its message with the list overload, so list errors arrive wrapped twice
                // under the same text.
                throw new SExportException(e, "Error exporting caches to Landmark File.");
            }
        }

        /// <summary>
        /// Export a list of caches to a Mapopolis (.mpl) file. The caches may be either caches,
        /// or waypoints of kind Cache.
        /// </summary>
        /// <param name="CacheList">List of caches</param>
        /// <param name="FName">File to which to write the caches</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToMapopolis(ArrayList CacheList, string FName, CacheLoad LoadedCL,
                                       CacheX CurCache, Settings setts)
        {
            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                // Splitting on ',' gives {"\r\n", "|", "\t"}. Here the pipe is itself forbidden,
                // which is why the comma separates the source string.
                string sProtect = "\r\n,|,\t";
                string[] ForbiddenVals = sProtect.Split(',');

                // The total is three units per cache. The loop below fills the first third, and
                // ExpStatBase then shifts the MPL writer's reports past it. With 10 caches the
                // total is 30; after the loop the value is 10, and a writer report of 5 sets it to
                // 15.
                ExpStat = new Stat("Exporting to Mapopolis...", CacheList.Count * 3);
                ExpStatBase = 0;

                // Mpl is a local, so the handler attached to it goes with the object after this
                // call.
                MPL Mpl = new MPL();
                Mpl.Progress += new WriteProgress(Export_WriteProgress);
                foreach (CacheX Ca in CacheList)
                {
                    // All three landmark texts come from templates, so category, title and info
                    // can combine any cache fields.
                    string cat = ReplaceCacheValue(Ca, setts.CacheMPL.Category, ForbiddenVals, setts);
                    string title = ReplaceCacheValue(Ca, setts.CacheMPL.Title, ForbiddenVals, setts);
                    string info = ReplaceCacheValue(Ca, setts.CacheMPL.Info, ForbiddenVals, setts);

                    // Latitude first, then longitude.
                    LandMark lm = new LandMark(
                        Ca.Position.Y, Ca.Position.X, cat, title, info);

                    // Icon rules, in priority order: unavailable, has bugs, has a found,
                    // did-not-find or maintenance visit, has a note, then the default Symbol(0). A
                    // rule applies only when its configured symbol is below 255; 255 or more lets
                    // the next rule decide. An available cache with bugs, Symbol(4) at 255 and a
                    // found visit gets Symbol(1).
                    if (!Ca.Cache.Available && setts.CacheMPL.Symbol(3) < 255)
                    {
                        lm.Icon = setts.CacheMPL.Symbol(3);
                    }
                    else if (Ca.Cache.HasBugs && setts.CacheMPL.Symbol(4) < 255)
                    {
                        lm.Icon = setts.CacheMPL.Symbol(4);
                    }
                    else if ((Ca.Cache.LastVisit(Visits.VisitTypes.Found).Type == Visits.VisitTypes.Found ||
                        Ca.Cache.LastVisit(Visits.VisitTypes.DidNotFind).Type == Visits.VisitTypes.DidNotFind ||
                        Ca.Cache.LastVisit(Visits.VisitTypes.Maintenance).Type == Visits.VisitTypes.Maintenance)
                        && setts.CacheMPL.Symbol(1) < 255)
                    {
                        lm.Icon = setts.CacheMPL.Symbol(1);
                    }
                    else if (Ca.Cache.LastVisit(Visits.VisitTypes.WriteNote).Type == Visits.VisitTypes.WriteNote
                        && setts.CacheMPL.Symbol(2) < 255)
                    {
                        lm.Icon = setts.CacheMPL.Symbol(2);
                    }
                    else
                    {
                        // The fallback has no 255 test; Symbol(0) is used whatever its value.
                        lm.Icon = setts.CacheMPL.Symbol(0);
                    }

                    // Show is true only when the setting equals exactly 1.
                    lm.Show = (setts.CacheMPL.Show == 1);
                    // Landmarks are only gathered here; nothing reaches the file until WriteFile.
                    Mpl.AddToBlock(lm);

                    // Same reduction rule as the other cache exports.
                    if (!LoadedCL.Contains(Ca.ID)) Ca.Reduce();
                    else if (Ca != CurCache) Ca.Cache.Reduce();
                    ExpStat.Increment(1);
                }

                // Set after the loop, so writer progress adds to the Count units already reached.
                ExpStatBase = CacheList.Count;
                // ExpStat is not closed in this method; it closes only when a progress callback
                // passes -1.
                Mpl.WriteFile(FName);
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting caches to Landmark File.");
            }
        }

        /// <summary>
        /// Export a list of waypoints to a Mapopolis (.mpl) file.
        /// </summary>
        /// <param name="WaypointList">List of waypoints</param>
        /// <param name="FName">File to which to write the caches</param>
        public static void ExportToMapopolis(ArrayList WaypointList, string FName,
                                       Settings setts)
        {
            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                string sProtect = "\r\n,|,\t";
                string[] ForbiddenVals = sProtect.Split(',');

                // Same three-units-per-item plan as the cache MPL export.
                ExpStat = new Stat("Exporting to Mapopolis...", WaypointList.Count * 3);
                ExpStatBase = 0;

                MPL Mpl = new MPL();
                Mpl.Progress += new WriteProgress(Export_WriteProgress);
                foreach (WaypointX Wp in WaypointList)
                {
                    // Waypoint templates from setts.WptMPL, cleaned of the same three strings.
                    string cat = ReplaceWptValue(Wp, setts.WptMPL.Category, ForbiddenVals, setts);
                    string title = ReplaceWptValue(Wp, setts.WptMPL.Title, ForbiddenVals, setts);
                    string info = ReplaceWptValue(Wp, setts.WptMPL.Info, ForbiddenVals, setts);

                    LandMark lm = new LandMark(
                        Wp.Waypoint.Position.Y, Wp.Waypoint.Position.X, cat, title, info);

                    // Every waypoint uses Symbol(0); the cache icon rules do not apply.
                    lm.Icon = setts.WptMPL.Symbol(0);
                    lm.Show = (setts.WptMPL.Show == 1);
                    Mpl.AddToBlock(lm);

                    ExpStat.Increment(1);
                }

                ExpStatBase = WaypointList.Count;
                Mpl.WriteFile(FName);
            }
            catch (Exception E)
            {
                // Failures from WriteFile are wrapped here too.
                throw new SExportException(E, "Error exporting waypoints to Landmark File.");
            }
        }

        /// <summary>
        /// Exports all available caches to a pushpin file.
        /// </summary>
        /// <param name="Loc">The location to be exported.</param>
        /// <param name="FName">The location to store the file</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToPushpins(LocationX Loc, string FName, CacheLoad LoadedCL,
                                       CacheX CurCache, Settings setts)
        {
            try
            {
                // Called without an argument, as in the MPL export.
                CacheLoad CL = Loc.GetAllCaches(); // loads the cache headers (not complete)

                ArrayList Loaded = new ArrayList(CL.Loaded.Values);
                ExportToPushpins(Loaded, FName, LoadedCL, CurCache, setts);

                // reduce memory by emptying unavailable caches and logs
                foreach (CacheX ca in CL.Unavailable.Values)
                {
                    // Only leftovers outside LoadedCL are reduced.
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                }

                foreach (CacheX ca in CL.Ignored.Values)
                {
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                }
            }
            catch (Exception e)
            {
                throw new SExportException(e, "Error exporting caches to Pushpin File.");
            }
        }

        /// <summary>
        /// Export a list of caches to a Pushpin (.psp) file. The caches may be either caches,
        /// or waypoints of kind Cache.
        /// </summary>
        /// <param name="CacheList">List of caches</param>
        /// <param name="FName">File to which to write the caches</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToPushpins(ArrayList CacheList, string FName, CacheLoad LoadedCL,
                                       CacheX CurCache, Settings setts)
        {
            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                // Splitting on '|' gives {"\r\n", "\t"}.
                string sProtect = "\r\n|\t";
                string[] ForbiddenVals = sProtect.Split('|');

                Pushpin p;
                ArrayList Pins = new ArrayList();
                int Id = 0;
                int Icon, Color;
                string Title, Note;

                // Two units per cache: the loop fills the first half and the pushpin writer's
                // reports the second.
                ExpStat = new Stat("Exporting to Pushpins...", CacheList.Count * 2);
                ExpStatBase = 0;

                // Progress is a static event on Pushpin, so the handler is removed again in
                // finally. Otherwise each export would add another subscription, and later exports
                // would get repeated callbacks.
                Pushpin.Progress += new WriteProgress(Export_WriteProgress);
                foreach (CacheX Ca in CacheList)
                {
                    // Title and note come from the CachePSP templates.
                    Title = ReplaceCacheValue(Ca, setts.CachePSP.Title, ForbiddenVals, setts);
                    Note = ReplaceCacheValue(Ca, setts.CachePSP.Note, ForbiddenVals, setts);
                    // Color is one of two fixed codes, chosen by whether Show equals 1.
                    Color = (setts.CachePSP.Show == 1) ? 20 : 4;

                    // Same icon priority and 255 rule as the MPL export, read from setts.CachePSP.
                    if (!Ca.Cache.Available && setts.CachePSP.Symbol(3) < 255)
                    {
                        Icon = setts.CachePSP.Symbol(3);
                    }
                    else if (Ca.Cache.HasBugs && setts.CachePSP.Symbol(4) < 255)
                    {
                        Icon = setts.CachePSP.Symbol(4);
                    }
                    else if ((Ca.Cache.LastVisit(Visits.VisitTypes.Found).Type == Visits.VisitTypes.Found ||
                        Ca.Cache.LastVisit(Visits.VisitTypes.DidNotFind).Type == Visits.VisitTypes.DidNotFind ||
                        Ca.Cache.LastVisit(Visits.VisitTypes.Maintenance).Type == Visits.VisitTypes.Maintenance)
                        && setts.CachePSP.Symbol(1) < 255)
                    {
                        Icon = setts.CachePSP.Symbol(1);
                    }
                    else if (Ca.Cache.LastVisit(Visits.VisitTypes.WriteNote).Type == Visits.VisitTypes.WriteNote
                        && setts.CachePSP.Symbol(2) < 255)
                    {
                        Icon = setts.CachePSP.Symbol(2);
                    }
                    else
                    {
                        Icon = setts.CachePSP.Symbol(0);
                    }

                    // Id counts up from 0 in list order, so each pin in this export has a distinct
                    // number.
                    p = Pushpin.SetPushpin(Id++,
                        Ca.Position.Y, Ca.Position.X,
                        Title, Note, Icon, Color);

                    Pins.Add(p);

                    // Reduction happens after SetPushpin has read the title, note and position.
                    if (!LoadedCL.Contains(Ca.ID)) Ca.Reduce();
                    else if (Ca != CurCache) Ca.Cache.Reduce();
                    ExpStat.Increment(1);
                }

                // With no pins, ExpStat is closed through the -1 signal and no file is written or
                // changed; finally still removes the handler.
                if (Pins.Count == 0) { Export_WriteProgress(-1, 0); return; }
                ExpStatBase = CacheList.Count;
                // When merging is on and the file already exists, the pins go to RecreatePSPFile;
                // otherwise WritePSPFile writes FName from the new list alone.
                if (setts.CachePSP.Merge == 1 && File.Exists(FName))
                {
                    Pushpin.RecreatePSPFile(Pins, FName);
                }
                else
                {
                    Pushpin.WritePSPFile(FName, Pins);
                }
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting caches to Pushpin File.");
            }
            finally
            {
                // Removing with a new delegate works because delegates to the same static method
                // compare equal.
                try { Pushpin.Progress -= new WriteProgress(Export_WriteProgress); }
                catch { }
            }
        }

        /// <summary>
        /// Export a list of Waypoints to a Pushpin (.psp) file.
        /// </summary>
        /// <param name="WaypointList">List of waypoints</param>
        /// <param name="FName">File to which to write the waypoints</param>
        public static void ExportToPushpins(ArrayList WaypointList, string FName,
                                       Settings setts)
        {
            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                string sProtect = "\r\n|\t";
                string[] ForbiddenVals = sProtect.Split('|');

                Pushpin p;
                ArrayList Pins = new ArrayList();
                int Id = 0;
                int Icon, Color;
                string Title, Note;

                // Two units per waypoint, as in the cache pushpin export.
                ExpStat = new Stat("Exporting to Pushpins...", WaypointList.Count * 2);
                ExpStatBase = 0;

                // The same static subscription is taken here and dropped in finally.
                Pushpin.Progress += new WriteProgress(Export_WriteProgress);
                foreach (WaypointX Wp in WaypointList)
                {
                    Title = ReplaceWptValue(Wp, setts.WptPSP.Title, ForbiddenVals, setts);
                    Note = ReplaceWptValue(Wp, setts.WptPSP.Note, ForbiddenVals, setts);
                    Color = (setts.WptPSP.Show == 1) ? 20 : 4;
                    // Every waypoint uses Symbol(0); only the color follows Show.
                    Icon = setts.WptPSP.Symbol(0);

                    p = Pushpin.SetPushpin(Id++,
                        Wp.Waypoint.Position.Y, Wp.Waypoint.Position.X,
                        Title, Note, Icon, Color);

                    Pins.Add(p);

                    ExpStat.Increment(1);
                }

                // An empty list closes ExpStat and writes nothing.
                if (Pins.Count == 0) { Export_WriteProgress(-1, 0); return; }
                ExpStatBase = WaypointList.Count;
                // The merge rule uses the WptPSP setting, separate from the cache one.
                if (setts.WptPSP.Merge == 1 && File.Exists(FName))
                {
                    Pushpin.RecreatePSPFile(Pins, FName);
                }
                else
                {
                    Pushpin.WritePSPFile(FName, Pins);
                }
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting waypoints to Pushpin File.");
            }
            finally
            {
                // Removed even when an exception was thrown, so the static event does not keep
                // this handler.
                try { Pushpin.Progress -= new WriteProgress(Export_WriteProgress); }
                catch { }
            }
        }

        /// <summary>
        /// Exports all available caches to a shapefile.
        /// </summary>
        /// <param name="Loc">The location to be exported.</param>
        /// <param name="FName">The location to store the file</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToShapefile(LocationX Loc, string FName, CacheLoad LoadedCL,
                                             CacheX CurCache, Settings setts)
        {
            try
            {
                // Called with true like the LOC, GPX and text exports. Leftovers outside LoadedCL
                // are reduced, and the others are left as they are.
                CacheLoad CL = Loc.GetAllCaches(true);
                ExportToShapefile(new ArrayList(CL.Loaded.Values), FName, LoadedCL, CurCache, setts);

                foreach (CacheX ca in CL.Unavailable.Values)
                {
                        if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                }

                foreach (CacheX ca in CL.Ignored.Values)
                {
                    if (!LoadedCL.Contains(ca.ID)) ca.Reduce();
                }
            }
            catch (Exception e)
            {
                // Errors from the list overload arrive wrapped twice.
                throw new SExportException(e, "Error exporting caches to Shapefile.");
            }
        }

        /// <summary>
        /// Export a list of caches to a Shapefile (.shp) file.
        /// The caches may be either caches,
        /// or waypoints of kind Cache.
        /// </summary>
        /// <param name="CacheList">List of caches</param>
        /// <param name="FName">File to which to write the caches</param>
        /// <param name="LoadedCL">The caches to show with fields.</param>
        public static void ExportToShapefile(ArrayList CacheList, string FName, CacheLoad LoadedCL,
                                   CacheX CurCache, Settings setts)
        {
            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                // Fields must exist on the set before shapes are created, so CacheSHPFields runs
                // first.
                ShapeSet FS = new ShapeSet(ShapeTypes.Point);
                CacheSHPFields(FS, setts);

                // Total of two units per cache, with ExpStatBase set to Count before writing.
                ExpStat = new Stat("Exporting to Shapefile...", CacheList.Count * 2);
                ExpStatBase = 0;

                // ShapeSet raises an instance event, so this subscription goes with FS.
                FS.WriteProgress += new ShapefileProgressEventHandler(Export_WriteProgress);
                Point p;
                foreach (CacheX Ca in CacheList)
                {
                    // NewShape returns the base type, and the cast holds because the set was
                    // created for points.
                    p = (Point)FS.NewShape();
                    // XY takes X first, so the point is stored as (longitude, latitude).
                    p.Position = new XY(Ca.Position.X, Ca.Position.Y);
                    // Values are set only for selected columns, and text is written as stored,
                    // without NoForbiddenValues.
                    CacheSHPSetValues(p, Ca, setts);

                    // Reduction comes after CacheSHPSetValues has read every field.
                    if (!LoadedCL.Contains(Ca.ID)) Ca.Reduce();
                    else if (Ca != CurCache) Ca.Cache.Reduce();
                }

                ExpStatBase = CacheList.Count;
                // The whole set is written in one call after all points exist.
                FS.WriteToFile(FName);
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting caches to Shapefile.");
            }
        }

        /// <summary>
        /// Adds one attribute column for each token in setts.CacheSHP.Fields, with its own type and
        /// width. Column names must equal those passed to SetValue in CacheSHPSetValues, and both
        /// methods test the same tokens.
        /// </summary>
        private static void CacheSHPFields(ShapeSet FS, Settings setts)
        {
            if (setts.CacheSHP.Fields.IndexOf("[CACHE ID]") >= 0) FS.Fields.Add("CACHEID", FieldTypes.Text, 12, null);
            if (setts.CacheSHP.Fields.IndexOf("[NAME]") >= 0) FS.Fields.Add("NAME", FieldTypes.Text, 128, null);
            if (setts.CacheSHP.Fields.IndexOf("[OWNER]") >= 0) FS.Fields.Add("OWNER", FieldTypes.Text, 128, null);
            if (setts.CacheSHP.Fields.IndexOf("[LATITUDE]") >= 0) FS.Fields.Add("LATITUDE", FieldTypes.Double, 12, null);
            if (setts.CacheSHP.Fields.IndexOf("[LONGITUDE]") >= 0) FS.Fields.Add("LONGITUDE", FieldTypes.Double, 12, null);
            if (setts.CacheSHP.Fields.IndexOf("[TYPE]") >= 0) FS.Fields.Add("TYPE", FieldTypes.Text, 32, null);
            if (setts.CacheSHP.Fields.IndexOf("[SIZE]") >= 0) FS.Fields.Add("SIZE", FieldTypes.Text, 32, null);
            if (setts.CacheSHP.Fields.IndexOf("[DIFFICULTY]") >= 0) FS.Fields.Add("DIFFICULTY", FieldTypes.Double, 8, null);
            if (setts.CacheSHP.Fields.IndexOf("[TERRAIN]") >= 0) FS.Fields.Add("TERRAIN", FieldTypes.Double, 4, null);
            if (setts.CacheSHP.Fields.IndexOf("[AVAILABLE]") >= 0) FS.Fields.Add("AVAILABLE", FieldTypes.Logical, 1, null);
            if (setts.CacheSHP.Fields.IndexOf("[STALE]") >= 0) FS.Fields.Add("STALE", FieldTypes.Logical, 1, null);
            if (setts.CacheSHP.Fields.IndexOf("[HAS BUGS]") >= 0) FS.Fields.Add("TRAVELBUGS", FieldTypes.Logical, 1, null);
            if (setts.CacheSHP.Fields.IndexOf("[DATE PLACED]") >= 0) FS.Fields.Add("PLACED", FieldTypes.Date, 8, null);
            if (setts.CacheSHP.Fields.IndexOf("[VISIT TYPE]") >= 0) FS.Fields.Add("VISITTYPE", FieldTypes.Text, 32, null);
            if (setts.CacheSHP.Fields.IndexOf("[VISIT DATE]") >= 0) FS.Fields.Add("VISITDATE", FieldTypes.Date, 8, null);
            if (setts.CacheSHP.Fields.IndexOf("[UPDATE]") >= 0) FS.Fields.Add("LASTUPDATE", FieldTypes.Date, 8, null);
            if (setts.CacheSHP.Fields.IndexOf("[SHORT DESC]") >= 0) FS.Fields.Add("SHORTDESC", FieldTypes.Text, 254, null);
            if (setts.CacheSHP.Fields.IndexOf("[LONG DESC]") >= 0) FS.Fields.Add("LONGDESC", FieldTypes.Text, 254, null);
            if (setts.CacheSHP.Fields.IndexOf("[HINT]") >= 0) FS.Fields.Add("ENCHINT", FieldTypes.Text, 254, null);
            if (setts.CacheSHP.Fields.IndexOf("[DECODED HINT]") >= 0) FS.Fields.Add("HINT", FieldTypes.Text, 254, null);
            if (setts.CacheSHP.Fields.IndexOf("[LINK]") >= 0) FS.Fields.Add("LINK", FieldTypes.Text, 128, null);
            if (setts.CacheSHP.Fields.IndexOf("[COUNTRY]") >= 0) FS.Fields.Add("COUNTRY", FieldTypes.Text, 64, null);
            if (setts.CacheSHP.Fields.IndexOf("[STATE]") >= 0) FS.Fields.Add("STATE", FieldTypes.Text, 64, null);   
        }

        /// <summary>
        /// Fills the columns defined by CacheSHPFields, testing the same tokens, so a value is set
        /// only for a column that exists. [HINT] stores the encrypted hint in ENCHINT and [DECODED
        /// HINT] the plain hint in HINT.
        /// </summary>
        private static void CacheSHPSetValues(Point P, CacheX Ca, Settings setts)
        {
             if (setts.CacheSHP.Fields.IndexOf("[CACHE ID]") >= 0) P.SetValue("CACHEID", Ca.Cache.CacheID);
            if (setts.CacheSHP.Fields.IndexOf("[NAME]") >= 0) P.SetValue("NAME", Ca.Cache.Name);
            if (setts.CacheSHP.Fields.IndexOf("[OWNER]") >= 0) P.SetValue("OWNER", Ca.Owner);
            if (setts.CacheSHP.Fields.IndexOf("[LATITUDE]") >= 0) P.SetValue("LATITUDE", Ca.Position.Y);
            if (setts.CacheSHP.Fields.IndexOf("[LONGITUDE]") >= 0) P.SetValue("LONGITUDE", Ca.Position.X);
            if (setts.CacheSHP.Fields.IndexOf("[TYPE]") >= 0) P.SetValue("TYPE", Ca.Cache.Type);
            if (setts.CacheSHP.Fields.IndexOf("[SIZE]") >= 0) P.SetValue("SIZE", Ca.Cache.Size);
            if (setts.CacheSHP.Fields.IndexOf("[DIFFICULTY]") >= 0) P.SetValue("DIFFICULTY", Ca.Cache.Difficulty);
            if (setts.CacheSHP.Fields.IndexOf("[TERRAIN]") >= 0) P.SetValue("TERRAIN", Ca.Cache.Terrain);
            if (setts.CacheSHP.Fields.IndexOf("[AVAILABLE]") >= 0) P.SetValue("AVAILABLE", Ca.Cache.Available);
            if (setts.CacheSHP.Fields.IndexOf("[STALE]") >= 0) P.SetValue("STALE", Ca.Cache.IsStale(setts.DaysStale));
            if (setts.CacheSHP.Fields.IndexOf("[HAS BUGS]") >= 0) P.SetValue("TRAVELBUGS", Ca.Cache.HasBugs);
            if (setts.CacheSHP.Fields.IndexOf("[DATE PLACED]") >= 0) P.SetValue("PLACED", Ca.Cache.Placed);
            if (setts.CacheSHP.Fields.IndexOf("[VISIT TYPE]") >= 0) P.SetValue("VISITTYPE", Ca.Cache.LastVisitType);
            if (setts.CacheSHP.Fields.IndexOf("[VISIT DATE]") >= 0) P.SetValue("VISITDATE", Ca.Cache.LastVisitDate);
            if (setts.CacheSHP.Fields.IndexOf("[UPDATE]") >= 0) P.SetValue("LASTUPDATE", Ca.LastUpdate);
            if (setts.CacheSHP.Fields.IndexOf("[SHORT DESC]") >= 0) P.SetValue("SHORTDESC", Ca.Cache.Detail.ShortDesc);
            if (setts.CacheSHP.Fields.IndexOf("[LONG DESC]") >= 0) P.SetValue("LONGDESC", Ca.Cache.Detail.LongDesc);
            if (setts.CacheSHP.Fields.IndexOf("[HINT]") >= 0) P.SetValue("ENCHINT", stool.HintEncrypt(Ca.Cache.Detail.Hint));
            if (setts.CacheSHP.Fields.IndexOf("[DECODED HINT]") >= 0) P.SetValue("HINT", Ca.Cache.Detail.Hint);
            if (setts.CacheSHP.Fields.IndexOf("[LINK]") >= 0) P.SetValue("LINK", Ca.Cache.Detail.Link);
            if (setts.CacheSHP.Fields.IndexOf("[COUNTRY]") >= 0) P.SetValue("COUNTRY", Ca.Cache.Detail.Country);
            if (setts.CacheSHP.Fields.IndexOf("[STATE]") >= 0) P.SetValue("STATE", Ca.Cache.Detail.State);
        }

        /// <summary>
        /// Export a list of Waypoints to a Shapefile (.shp) file.
        /// </summary>
        /// <param name="WaypointList">List of waypoints</param>
        /// <param name="FName">File to which to write the caches</param>
        public static void ExportToShapefile(ArrayList WaypointList, string FName, Waypoints Ws,
                                   Settings setts)
        {
            Authorize(Assembly.GetCallingAssembly().FullName);

            try
            {
                // Point set for plain waypoints; tracks go to a separate line set later.
                ShapeSet FS = new ShapeSet(ShapeTypes.Point);
                WptSHPFields(FS, setts);

                // Two units per waypoint, with the writer's reports added after the loop's base.
                ExpStat = new Stat("Exporting to Shapefile...", WaypointList.Count * 2);
                ExpStatBase = 0;

                FS.WriteProgress += new ShapefileProgressEventHandler(Export_WriteProgress);
                Point p;
                // Any waypoint whose type is not Waypoint is set aside here and written to a
                // separate line shapefile after the point file.
                ArrayList Tracks = new ArrayList();
                foreach (WaypointX Wp in WaypointList)
                {
                    if (Wp.Waypoint.Type == Waypoints.WaypointTypes.Waypoint)
                    {
                        // Points are created only for the Waypoint type, in list order.
                        p = (Point)FS.NewShape();
                        p.Position = new XY(Wp.Waypoint.Position.X, Wp.Waypoint.Position.Y);
                        WptSHPSetValues(p, Wp, setts);
                    }
                    else
                    {
                        Tracks.Add(Wp);
                    }
                }

                // The base is the full list count, even though tracks were not turned into points.
                ExpStatBase = WaypointList.Count;
                // The point file is written before the tracks, and ExportToLineShapefile then
                // replaces ExpStat with its own Stat.
                FS.WriteToFile(FName);
                // Ws is needed only here, to load the full data of the tracks.
                ExportToLineShapefile(Tracks, FName, Ws, setts);
            }
            catch (Exception E)
            {
                // Track-export failures arrive here already wrapped, and are wrapped again.
                throw new SExportException(E, "Error exporting waypoints to Shapefile.");
            }
        }

        /// <summary>
        /// Writes the set-aside items as lines to a file named after the point file. Its exceptions
        /// are wrapped here and then wrapped again by the caller.
        /// </summary>
        private static void ExportToLineShapefile(ArrayList TrackList, string FName, Waypoints Ws,
                                   Settings setts)
        {
            try
            {
                // No track file is created when there are no tracks.
                if (TrackList.Count == 0) return;
                // Drops a ".shp" extension in any letter case, then appends "_Tracks.shp":
                // "wp.SHP" and "wp" both become "wp_Tracks.shp".
                if (FName.ToLower().EndsWith(".shp")) FName = FName.Substring(0, FName.Length - 4);
                FName += "_Tracks.shp";

                // IDs whose Status is LoadStatus.Waypoint are noted before GetWaypoints loads
                // them, so only those are reduced again once written.
                ArrayList TrackNotLoaded = new ArrayList();
                foreach (WaypointX Wp in TrackList)
                    if (Wp.Status == Waypoints.LoadStatus.Waypoint) TrackNotLoaded.Add(Wp.ID);

                // Lines are built from the returned table, not from TrackList, so the loaded track
                // data is what gets written.
                Hashtable Tracks = Ws.GetWaypoints(TrackList, true);
                // Line set with the same attribute columns as the point file.
                ShapeSet FS = new ShapeSet(ShapeTypes.Line);
                WptSHPFields(FS, setts);
                
                // Two units per track, with a fresh base of 0.
                ExpStat = new Stat("Exporting to Shapefile...", Tracks.Count * 2);
                ExpStatBase = 0;
                
                FS.WriteProgress += new ShapefileProgressEventHandler(Export_WriteProgress);
                Line l;
                    // Only items of type Track become lines. Other types in the table are skipped
                    // but still pass the reduce check.
                    foreach (WaypointX Wp in Tracks.Values)
                {
                    if (Wp.Waypoint.Type == Waypoints.WaypointTypes.Track)
                    {
                        l = (Line)FS.NewShape();
                        // Each DoublePoint becomes one vertex, in track order, X then Y.
                        foreach (stool.DoublePoint ve in Wp.Waypoint.Track)
                        {
                            l.AddVertex(new Vertex(new XY(ve.X, ve.Y)));
                        }
                        // The Line overload of WptSHPSetValues fills the attribute columns.
                        WptSHPSetValues(l, Wp, setts);
                    }

                    if (TrackNotLoaded.Contains(Wp.ID)) Wp.Waypoint.Reduce();
                }

                // Writer progress follows the loop's Count units.
                ExpStatBase = Tracks.Count;
                FS.WriteToFile(FName);
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting waypoints to Shapefile.");
            }
        }

        /// <summary>
        /// Up to five columns, shared by point and line files. Names must match those used in both
        /// WptSHPSetValues overloads.
        /// </summary>
        private static void WptSHPFields(ShapeSet FS, Settings setts)
        {
            if (setts.WptSHP.Fields.IndexOf("[NAME]") >= 0) FS.Fields.Add("NAME", FieldTypes.Text, 128, null);
            if (setts.WptSHP.Fields.IndexOf("[TYPE]") >= 0) FS.Fields.Add("TYPE", FieldTypes.Text, 32, null);
            if (setts.WptSHP.Fields.IndexOf("[NOTE]") >= 0) FS.Fields.Add("NOTE", FieldTypes.Text, 254, null);
            if (setts.WptSHP.Fields.IndexOf("[LATITUDE]") >= 0) FS.Fields.Add("LATITUDE", FieldTypes.Double, 12, null);
            if (setts.WptSHP.Fields.IndexOf("[LONGITUDE]") >= 0) FS.Fields.Add("LONGITUDE", FieldTypes.Double, 12, null);
        }

        /// <summary>
        /// Fills a point's columns from the waypoint, testing the same tokens as WptSHPFields.
        /// </summary>
        private static void WptSHPSetValues(Point P, WaypointX Wp, Settings setts)
        {
            if (setts.WptSHP.Fields.IndexOf("[NAME]") >= 0) P.SetValue("NAME", Wp.Waypoint.Name);
            if (setts.WptSHP.Fields.IndexOf("[TYPE]") >= 0) P.SetValue("TYPE", Wp.Waypoint.Type.ToString());
            if (setts.WptSHP.Fields.IndexOf("[NOTE]") >= 0) P.SetValue("NOTE", Wp.Waypoint.Note);
            if (setts.WptSHP.Fields.IndexOf("[LATITUDE]") >= 0) P.SetValue("LATITUDE", Wp.Waypoint.Position.Y);
            if (setts.WptSHP.Fields.IndexOf("[LONGITUDE]") >= 0) P.SetValue("LONGITUDE", Wp.Waypoint.Position.X);
        }

        /// <summary>
        /// Same columns for a track line. The latitude and longitude written are the waypoint's own
        /// Position, not any track vertex.
        /// </summary>
        private static void WptSHPSetValues(Line L, WaypointX Wp, Settings setts)
        {
            if (setts.WptSHP.Fields.IndexOf("[NAME]") >= 0) L.SetValue("NAME", Wp.Waypoint.Name);
            if (setts.WptSHP.Fields.IndexOf("[TYPE]") >= 0) L.SetValue("TYPE", Wp.Waypoint.Type.ToString());
            if (setts.WptSHP.Fields.IndexOf("[NOTE]") >= 0) L.SetValue("NOTE", Wp.Waypoint.Note);
            if (setts.WptSHP.Fields.IndexOf("[LATITUDE]") >= 0) L.SetValue("LATITUDE", Wp.Waypoint.Position.Y);
            if (setts.WptSHP.Fields.IndexOf("[LONGITUDE]") >= 0) L.SetValue("LONGITUDE", Wp.Waypoint.Position.X);
        }

        /// <summary>
        /// Callback for the MPL, Pushpin and ShapeSet write progress, and called directly with -1
        /// when a pushpin export has no pins. A value of -1 closes and clears ExpStat, and later
        /// calls then find null and do nothing. Otherwise the bar is set to ExpStatBase plus
        /// Completed: with a base of 10 and Completed of 7 it shows 17.
        /// </summary>
        private static void Export_WriteProgress(long Completed, long TotalAmount)
        {
            if (Completed == -1)
            {
                // The try keeps a failing or already-null Stat from stopping the caller.
                try { ExpStat.Close(); } catch { }
                ExpStat = null;
                return;
            }

            // Completed is cast to int before being added to the base.
            if (ExpStat != null) ExpStat.SetProgressValue(ExpStatBase + (int)Completed);
        }

        /// <summary>
        /// Exports visits to a text file.
        /// Note that the visit's caches is not actually exported, only the cache's ID.
        /// </summary>
        /// <param name="HT">The visits, referenced by Visit ID</param>
        /// <param name="FName">File to which to write the visits</param>
        public static void ExportVisits(Hashtable HT, string FName)
        {
            FileStream Fs = null;
            StreamWriter sw;
            // The NUL character separates fields, so text containing commas, tabs or line breaks
            // stays within its field; notes are written without cleaning.
            string delim = "\0";

            try
            {
                // FileMode.Create replaces any existing file.
                Fs = new FileStream(FName, FileMode.Create);
                sw = new StreamWriter(Fs);

                // The header is the only line ended by a line break. Records follow one another
                // separated only by delimiters, so a reader splits the body on NUL and takes five
                // fields at a time.
                sw.WriteLine("Vis10GCID" + delim + "Type" + delim + "Date" + delim + "Logged" + delim + "Note");

                // HT is keyed by visit ID, but only its values are read, in the Hashtable's order.
                foreach (VisitX Vix in HT.Values)
                {
                    // Each field, including the last one, is followed by the delimiter. The date
                    // always uses the M/d/yyyy pattern and its '/', whatever the culture.
                    sw.Write(Vix.CacheID + delim +
                            Vix.Visit.TypeText + delim +
                            Vix.Visit.VisitDate.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) + delim +
                            stool.YesOrNo(Vix.Logged) + delim +
                            Vix.Visit.Notes + delim);
                }

                // Flush and Close run inside the try, so their errors are wrapped like the others.
                sw.Flush();
                Fs.Close();
            }
            catch (Exception E)
            {
                throw new SExportException(E, "Error exporting visits to text file.");
            }

            // Reached only when no exception was thrown. The stream was already closed above, and
            // the repeated Close is wrapped in its own try.
            try { Fs.Close(); }
            catch { }
        }
    }
}
