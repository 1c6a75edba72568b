/*
 * Reads GPX, LOC and visit files and merges their records into the SDS collections the caller
 * passes in. GPX cache files go through ImportGPSRecords, which either streams the file or loads
 * it whole when FastImport is set, or through ImportGPSRecordsX, a pure reader chain of ReadWPT,
 * ReadCache, ReadLogs and ReadBugs; each importer buffers parsed records and writes them in one
 * batch at the end. WriteCacheGroup stores a batch in a fixed order: cache replace or insert, then
 * logs, travelbugs, cache records, and finally the cache-map indexes. Each public entry point
 * first checks the calling assembly with Authorize. In the GPX and LOC importers a
 * ProgressException from a status window is rethrown, while other failures are recorded in the
 * returned ImportCounts, keeping only the first message.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;

namespace SExport
{
	/// <summary>
	/// Has no fields; every method is static and works only on its arguments and locals, so calls
	/// share nothing but the SDS collections passed in.
	/// </summary>
	public class Importer
	{
		/// <summary>
		/// Throws SExportAuthorizeException unless the assembly full name begins with one of the
		/// four listed simple names plus a comma, so "SDS, Version=..." passes while "SDSTools,
		/// ..." does not. The non-short-circuit &amp; gives the same result as &amp;&amp; here. It
		/// returns true on success, and callers ignore the value.
		/// </summary>
		private static bool Authorize(string AssemblyName)
		{
			if (!AssemblyName.StartsWith("Smache,") & !AssemblyName.StartsWith("SDS,") & !AssemblyName.StartsWith("SExport,") & !AssemblyName.StartsWith("STool,"))
				throw new SExportAuthorizeException();

 			return true;
		}


		/// <summary>
		/// Streaming GPX import: each wpt is copied out with ReadOuterXml and parsed as its own
		/// small XmlDocument, so only one record is held as a DOM at a time. Records are buffered
		/// and written only at the closing gpx tag. Returns per-type totals plus inserted and
		/// updated counts; errors other than ProgressException come back through HadError and
		/// ErrorText rather than being thrown.
		/// </summary>
		public static ImportCounts ImportGPSRecords(string FName, string FCount, SDS.Caches Cs, SDS.Bugs Bs, SDS.Logs Ls, SDS.Locations Locs, SDS.CacheMap CM, int LogCnt, SDS.Waypoints Ws, SDS.CacheWaypoints CWs, bool FastImport)
		{
			FileStream fs = null;
			XmlTextReader xreader = null;
			STool.Stat s = null;

			// Stays MinValue until a time element outside any wpt is read. If none comes before
			// the records, every cache already in Cs is skipped, because MinValue is never greater
			// than a stored LastUpdate.
			DateTime updt = DateTime.MinValue;

			ImportCounts cnts = new ImportCounts();

			// The caller is checked before the branch: the fast path's own check sees this
			// assembly as its caller.
			Authorize(Assembly.GetCallingAssembly().FullName);

			if(FastImport)
				return ImportGPSRecordsFast(FName, FCount, Cs, Bs, Ls, Locs, CM, LogCnt, Ws, CWs);
	
			try
			{
				// A missing or locked file throws here; the outer catch records "Error processing
				// GPX file.", and the finally's s.Close() on the still-null s is swallowed by its
				// empty catch.
				fs = new FileStream(FName,FileMode.Open);

				xreader = new XmlTextReader(fs);
				// With no resolver, external DTDs and entities referenced by the file are not
				// fetched.
				xreader.XmlResolver = null;
			        // The progress range is the file length in bytes; progress is reported later
			        // from fs.Position.
			        s = new STool.Stat("Reading file " + FCount + " (" + Path.GetFileName(FName) + ")...", (int)fs.Length);

				cnts.Reset();

				// Three buffers keyed by the shared recCount string, so keys never collide and the
				// tables act as lists; Hashtable.Values has no defined order, so records are
				// written in an arbitrary order rather than file order.
				Hashtable ht_c = new Hashtable();
				Hashtable ht_w = new Hashtable();
				Hashtable ht_cw = new Hashtable();

				// Counts only records ProcessWPT returned, so skipped caches (null) add nothing;
				// it is the key for all three buffers.
				int recCount = 0;
				// ReadOuterXml leaves the reader on the node after the element, so that node is
				// handled on the next pass without another Read().
				bool atNext = false;

				while(atNext || xreader.Read())
				{
					atNext = false;
					try
					{
					switch (xreader.NodeType)
					{
						case XmlNodeType.Element:
							// The gpx start tag needs no action; only its end tag triggers the
							// writes.
							if (xreader.Name == "gpx")
							{
							}
							else if (xreader.Name == "time")
							{
								// ReadOuterXml consumes the whole time element. Because wpt
								// elements are consumed whole too, a time inside a wpt never
								// reaches this branch; only times outside records set updt, and a
								// later one replaces an earlier one.
								String buffer = xreader.ReadOuterXml();
								atNext = true;
								XmlDocument doc = new XmlDocument();
								doc.LoadXml(buffer);
        
								// Parsed with DateTime.Parse under the current culture; a bad
								// value throws, is caught per node below, and leaves updt
								// unchanged.
								updt = DateTime.Parse(((XmlNode)doc["time"]).InnerText);

								doc = null;
							}
							else if(xreader.Name == "wpt")
							{
								// The wpt subtree is serialized to a string and reparsed by the
								// string overload of ProcessWPT.
								String buffer = xreader.ReadOuterXml();
								atNext = true;

								bool updated = false;
								// updated is set only on the cache-waypoint path, where it tells
								// whether a stored waypoint with the same code was found.
								object o = ProcessWPT(buffer, updt, Cs, Ws, CWs, ref cnts, ref updated);

								if(o != null)
								{
									recCount++;

									// Cache-waypoint insert and update counts are taken here,
									// record by record; cache counts come later from
									// WriteCacheGroup and plain-waypoint counts from the batch
									// size at the end.
									if(o is SDS.CacheX)
										ht_c[recCount.ToString()] = o;
									else if(o is SDS.CacheWaypointX)
									{
										ht_cw[recCount.ToString()] = o;
										if(updated)
											cnts.UpdatedCacheWaypoints = cnts.UpdatedCacheWaypoints + 1;
										else
											cnts.InsertedCacheWaypoints = cnts.InsertedCacheWaypoints + 1;
									}
									else if(o is SDS.WaypointX)
										ht_w[recCount.ToString()] = o;
    
								}



								// A true result from the status window becomes a
								// ProgressException, which both handlers rethrow, so the caller
								// sees it and none of the buffered records are written.
								if(s.SetProgressValue((int)fs.Position))
								{
									throw new STool.ProgressException();
								}
							}

							break;
						case XmlNodeType.EndElement:
							// All writes happen at this end tag; if the reader never reaches it,
							// nothing buffered is written.
							if(xreader.Name == "gpx")
							{
								// Closed before WriteCacheGroup opens its own status window; the
								// finally closes it again and swallows any error.
								try{s.Close();}catch{}

								// Caches, with their logs and travelbugs, are written before plain
								// waypoints and cache waypoints.
								if(ht_c.Count > 0)
									WriteCacheGroup(ref cnts, new ArrayList(ht_c.Values), Cs, Ls, Bs, CM, Locs, updt, LogCnt);

								if(ht_w.Count > 0)
								{
									foreach(SDS.WaypointX w in ht_w.Values)
									{
										Ws.Add(w);
									}
									// Each waypoint is added to the in-memory collection first,
									// then the whole batch goes to UpdateWaypointRecords, and all
									// of them are counted as inserted.
									Ws.UpdateWaypointRecords(new ArrayList(ht_w.Values), false);
									cnts.InsertedWaypoints = cnts.InsertedWaypoints + ht_w.Count;
								}

								if(ht_cw.Count > 0)
								{
									foreach(SDS.CacheWaypointX cw in ht_cw.Values)
									{
										CWs.Add(cw);
									}

									// No count here: cache waypoints were already counted one by
									// one as they were parsed.
									CWs.UpdateCacheWaypointRecords(new ArrayList(ht_cw.Values));
								}
							}
							break;
					}
					}
					catch(STool.ProgressException pe)
					{
						// Rethrown unchanged so a cancellation is not turned into a recorded
						// error.
						throw;
					}
					catch(Exception e)
					{
						// Any other failure in one node is recorded and the loop moves on to the
						// next node, so one bad wpt does not stop the rest; only the first message
						// is kept.
						if(!cnts.HadError)
						{
							cnts.HadError = true;
							cnts.ErrorText = "Error processing GPX records.\r\n" + e.Message;
						}
					}
				}
			}
			catch(STool.ProgressException pe)
			{
				throw;
			}
			catch(Exception e)
			{
				if(!cnts.HadError)
				{
					cnts.HadError = true;
					cnts.ErrorText = "Error processing GPX file.\r\n" + e.Message;
				}
			}
			finally
			{
				// Runs on success too; s may already be closed or still null, and both cases are
				// swallowed.
				try{s.Close();}catch{}
				try{fs.Close();}catch{}
			}

			return cnts;
		}

		/// <summary>
		/// Whole-document variant that loads the file into one XmlDocument and walks the root's
		/// direct children. The root must be gpx with a time child; if either is absent, the
		/// NullReferenceException aborts the file with "Error processing GPX file." and nothing is
		/// written. There is no per-record catch, so one failing wpt also aborts the whole file,
		/// unlike the streaming path.
		/// </summary>
		private static ImportCounts ImportGPSRecordsFast(string FName, string FCount, SDS.Caches Cs, SDS.Bugs Bs, SDS.Logs Ls, SDS.Locations Locs, SDS.CacheMap CM, int LogCnt, SDS.Waypoints Ws, SDS.CacheWaypoints CWs)
		{
			XmlDocument xdoc = null;
			STool.Stat s = null;

			DateTime updt = DateTime.MinValue;

			ImportCounts cnts = new ImportCounts();

			Authorize(Assembly.GetCallingAssembly().FullName);
	
			try
			{
				// The wait cursor covers the load, which reports no progress; it is reset before
				// the record loop and again in the finally.
				Cursor.Current = Cursors.WaitCursor;

				xdoc = new XmlDocument();
				xdoc.XmlResolver = null;
				xdoc.Load(FName);
				
				XmlElement root = xdoc["gpx"];
				updt = DateTime.Parse(((XmlNode)root["time"]).InnerText);

				// ChildNodes holds every direct child of gpx, not only wpt elements; the progress
				// range is that count, and every child, used or not, advances it by one at the
				// bottom of the loop.
				XmlNodeList wptnodes = root.ChildNodes;

				s = new STool.Stat("Reading file " + FCount + " (" + Path.GetFileName(FName) + ")...", wptnodes.Count);

				cnts.Reset();

				Hashtable ht_c = new Hashtable();
				Hashtable ht_w = new Hashtable();
				Hashtable ht_cw = new Hashtable();

				int recCount = 0;

				Cursor.Current = Cursors.Default;

				for(int i=0;i<wptnodes.Count;i++)
				{
					// root is reused as the loop's current child.
					root = (XmlElement)wptnodes[i];
					if(((XmlNode)root).Name == "wpt")
					{
						bool updated = false;
						object o = ProcessWPT(root, updt, Cs, Ws, CWs, ref cnts, ref updated);

						if(o != null)
						{
							recCount++;

							if(o is SDS.CacheX)
								ht_c[recCount.ToString()] = o;
							else if(o is SDS.CacheWaypointX)
							{
								ht_cw[recCount.ToString()] = o;
								if(updated)
									cnts.UpdatedCacheWaypoints = cnts.UpdatedCacheWaypoints + 1;
								else
									cnts.InsertedCacheWaypoints = cnts.InsertedCacheWaypoints + 1;
							}
							else if(o is SDS.WaypointX)
								ht_w[recCount.ToString()] = o;
    
						}
					}

					// Same cancellation rule as the streaming path: a true result throws
					// ProgressException before the batch is written.
					if(s.Increment(1))
					{
						throw new STool.ProgressException();
					}
				}

				// From here the batch writes match the streaming path's end-tag handling.
				try{s.Close();}catch{}

				if(ht_c.Count > 0)
					WriteCacheGroup(ref cnts, new ArrayList(ht_c.Values), Cs, Ls, Bs, CM, Locs, updt, LogCnt);

				if(ht_w.Count > 0)
				{
					foreach(SDS.WaypointX w in ht_w.Values)
					{
						Ws.Add(w);
					}
					Ws.UpdateWaypointRecords(new ArrayList(ht_w.Values), false);
					cnts.InsertedWaypoints = cnts.InsertedWaypoints + ht_w.Count;
				}

				if(ht_cw.Count > 0)
				{
					foreach(SDS.CacheWaypointX cw in ht_cw.Values)
					{
						CWs.Add(cw);
					}

					CWs.UpdateCacheWaypointRecords(new ArrayList(ht_cw.Values));
				}
			}
			catch(STool.ProgressException pe)
			{
				throw;
			}
			catch(Exception e)
			{
				if(!cnts.HadError)
				{
					cnts.HadError = true;
					cnts.ErrorText = "Error processing GPX file.\r\n" + e.Message;
				}
			}
			finally
			{
				try{s.Close();}catch{}
				try{xdoc = null;}catch{}
				Cursor.Current = Cursors.Default;
			}

			return cnts;
		}

		/// <summary>
		/// Sorts one wpt into one of three kinds. A groundspeak:cache child makes it a cache;
		/// otherwise a url starting with the checked link prefix together with a type starting
		/// "Waypoint|" makes it a cache waypoint, and anything else is a plain waypoint. Totals are
		/// raised before parsing, so a record that later throws is still counted. Returns null for
		/// a cache that GetCacheXML skips as not newer.
		/// </summary>
		private static object ProcessWPT(XmlElement E, DateTime UpdateTime, SDS.Caches Cs, SDS.Waypoints Ws, SDS.CacheWaypoints CWs, ref ImportCounts Cnts, ref bool Updated)
		{
			// The XmlElement indexer matches the qualified Name, so the child must use exactly the
			// groundspeak prefix; the same namespace under another prefix is not recognized.
			XmlElement e_cache = E["groundspeak:cache"];
			object o = null;

			if(e_cache != null)
			{
				Cnts.TotalCaches = Cnts.TotalCaches + 1;
				SDS.CacheX c = GetCacheXML(E, UpdateTime, Cs);

				if(c != null)
				{
					// Logs and bugs are counted only for caches that will be written, not for
					// skipped ones.
					Cnts.TotalLogs = Cnts.TotalLogs + c.Cache.Detail.Logs.Count;
					Cnts.TotalBugs = Cnts.TotalBugs + c.Cache.Detail.Bugs.Count;
				}

				o = c;
			}
			else
			{
				XmlElement e_url = E["url"];
				XmlElement e_type = E["type"];
				if(e_url != null && e_type != null && e_url.InnerText.StartsWith("http://www.geocaching.com/seek/wpt") && e_type.InnerText.StartsWith("Waypoint|"))
				{
					Cnts.TotalCacheWaypoints = Cnts.TotalCacheWaypoints + 1;
					o = GetCacheWaypointXML(E, CWs, out Updated);
				}
				else
				{
					Cnts.TotalWaypoints = Cnts.TotalWaypoints + 1;
					o = GetWaypointXML(E, Ws);
				}
			}

			return o;
		}

		/// <summary>
		/// String overload used by the streaming path: it parses the buffer and applies the same
		/// classification to its wpt root, so its branches must be kept in step with the XmlElement
		/// overload.
		/// </summary>
		private static object ProcessWPT(String buffer, DateTime UpdateTime, SDS.Caches Cs, SDS.Waypoints Ws, SDS.CacheWaypoints CWs, ref ImportCounts Cnts, ref bool Updated)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(buffer);
			XmlElement wpt = doc["wpt"];

			XmlElement e_cache = wpt["groundspeak:cache"];
			object o = null;

			if(e_cache != null)
			{
				Cnts.TotalCaches = Cnts.TotalCaches + 1;
				SDS.CacheX c = GetCacheXML(wpt, UpdateTime, Cs);

				if(c != null)
				{
					Cnts.TotalLogs = Cnts.TotalLogs + c.Cache.Detail.Logs.Count;
					Cnts.TotalBugs = Cnts.TotalBugs + c.Cache.Detail.Bugs.Count;
				}

				o = c;
			}
			else
			{
				XmlElement e_url = wpt["url"];
				XmlElement e_type = wpt["type"];
				if(e_url != null && e_type != null && e_url.InnerText.StartsWith("http://www.geocaching.com/seek/wpt") && e_type.InnerText.StartsWith("Waypoint|"))
				{
					Cnts.TotalCacheWaypoints = Cnts.TotalCacheWaypoints + 1;
					o = GetCacheWaypointXML(wpt, CWs, out Updated);
				}
				else
				{
					Cnts.TotalWaypoints = Cnts.TotalWaypoints + 1;
					o = GetWaypointXML(wpt, Ws);
				}
			}

			return o;
		}


		/// <summary>
		/// Builds a CacheX from a wpt element. c0 and d0 are not used by name again; fields are set
		/// through cx.Cache and cx.Cache.Detail. The ID and the stored record are checked before
		/// the cache body is read, so an unchanged cache costs only a lookup.
		/// </summary>
		private static SDS.CacheX GetCacheXML(XmlElement N, DateTime UpdateTime, SDS.Caches Cs)
		{
			SDS.CacheX cx = new SDS.CacheX();
			SDS.Cache_ c0 = new SDS.Cache_(cx);
			SDS.Detail_ d0 = new SDS.Detail_(c0);

			STool.stool.DoublePoint p;

			p.Y = ToDouble(N.GetAttribute("lat"));
			p.X = ToDouble(N.GetAttribute("lon"));
			cx.Position = p;

			// An absent time gives "", DateTime.Parse throws, and the record fails instead of
			// getting a default date.
			cx.Cache.Placed = DateTime.Parse(GetNodeValue(N, "time", false));
			cx.Cache.CacheID = GetNodeValue(N, "name", false);
			cx.Cache.Detail.Link = GetNodeValue(N, "url", false);

			// The id attribute of groundspeak:cache is required; "" from an absent element or
			// attribute makes Int32.Parse throw.
			cx.SetID(Int32.Parse(GetAttributeValue(N, "groundspeak:cache", "id")));

			SDS.CacheX cx2 = Cs[cx.ID];
			// Equal times count as not newer: a file time equal to the stored LastUpdate skips the
			// cache, one tick later reads it. WriteCacheGroup sets LastUpdate to the file time, so
			// importing the same file twice skips its known caches the second time.
			if(cx2 != null && UpdateTime <= cx2.LastUpdate)
				return null;

			// Compared after ToLower, so "True" and "TRUE" mean available; any other text, or an
			// absent attribute, gives false.
			cx.Cache.Available = GetAttributeValue(N, "groundspeak:cache", "available").ToLower() == "true";

			// N now points at the cache element, and every lookup below is among its children.
			N = (XmlElement)N["groundspeak:cache"];

			cx.Cache.Name = GetNodeValue(N, "groundspeak:name", false);
			cx.Owner = GetNodeValue(N, "groundspeak:owner", false);
			cx.Cache.Type = GetNodeValue(N, "groundspeak:type", false);
			cx.Cache.Size = GetNodeValue(N, "groundspeak:container", false);
			cx.Cache.Difficulty = ToDouble(GetNodeValue(N, "groundspeak:difficulty", false));
			cx.Cache.Terrain = ToDouble(GetNodeValue(N, "groundspeak:terrain", false));
			cx.Cache.Detail.Country = GetNodeValue(N, "groundspeak:country", false);
			cx.Cache.Detail.State = GetNodeValue(N, "groundspeak:state", false);
			cx.Cache.Detail.Hint = GetNodeValue(N, "groundspeak:encoded_hints", false);
			cx.Cache.Detail.ShortDesc = GetNodeValue(N, "groundspeak:short_description", false);
			cx.Cache.Detail.LongDesc = GetNodeValue(N, "groundspeak:long_description", false);

			// GetElementsByTagName searches all descendants, so logs nested under a
			// groundspeak:logs wrapper are found. Each log needs an id attribute and a parsable
			// date, or the whole cache fails.
			XmlNodeList nl = N.GetElementsByTagName("groundspeak:log");
			SDS.LogX lx;
			XmlElement log;
			for(int i=0;i<nl.Count;i++)
			{
				lx = new SDS.LogX();
				SDS.Log_ l0 = new SDS.Log_(lx);
				lx.CacheID = cx.ID;
				log = (XmlElement)nl[i];
				lx.SetID(Int32.Parse(log.GetAttribute("id")));
				lx.LogDate = DateTime.Parse(GetNodeValue(log, "groundspeak:date", false));
				lx.Log.Type = GetNodeValue(log, "groundspeak:type", false);
				lx.Log.Finder = GetNodeValue(log, "groundspeak:finder", false);
				lx.Log.Text = GetNodeValue(log, "groundspeak:text", false);

				cx.Cache.Detail.Logs.Add(lx);
			}

			nl = N.GetElementsByTagName("groundspeak:travelbug");
			SDS.BugX bx;
			for(int i=0;i<nl.Count;i++)
			{
				bx = new SDS.BugX();
				SDS.Bug_ b0 = new SDS.Bug_(bx);
				bx.CacheID = cx.ID;
				log = (XmlElement)nl[i];
				bx.SetID(Int32.Parse(log.GetAttribute("id")));
				// The ref attribute is kept whole here, while ReadBug on the reader path cuts it
				// to 16 characters.
				bx.Bug.TBID = log.GetAttribute("ref");
				// The travelbug name is read from the travelbug element's direct child.
				bx.Bug.Name = GetNodeValue(log, "groundspeak:name", false);

				cx.Cache.Detail.Bugs.Add(bx);
			}

			return cx;
		}

		/// <summary>
		/// Builds a plain waypoint whose ID comes from Ws.NextID() at parse time, before the record
		/// is added. The ele text goes to MakeNote as is, whereas ReadGPXWPT prefixes it with
		/// "Elevation: ".
		/// </summary>
		private static SDS.WaypointX GetWaypointXML(XmlElement N, SDS.Waypoints Ws)
		{
			SDS.WaypointX wx = new SDS.WaypointX();
			SDS.Waypoint_ w0 = new SDS.Waypoint_(wx, SDS.Waypoints.WaypointTypes.Waypoint);

			STool.stool.DoublePoint p;
			string nm = "";
			string type = "";
			string cmt = "";
			string desc = "";
			string elev = "";

			wx.SetID(Ws.NextID());
			p.Y = ToDouble(N.GetAttribute("lat"));
			p.X = ToDouble(N.GetAttribute("lon"));
			wx.Waypoint.Position = p;
			elev = GetNodeValue(N, "ele", false);
			nm = GetNodeValue(N, "name", false);
			cmt = GetNodeValue(N, "cmt", false);
			desc = GetNodeValue(N, "desc", false);
			type = GetNodeValue(N, "type", false);
			// For example, name "Oak" and type "Geocache" give "Oak (Geocache)"; see MakeName.
			wx.Waypoint.Name = MakeName(nm, type);
			wx.Waypoint.Note = MakeNote(desc, cmt, elev);

			return wx;
		}

		/// <summary>
		/// Builds a cache waypoint and matches it to a stored one by its code, taken from the name
		/// element. A match takes over the stored ID and IOffset and sets Updated, so the later
		/// write replaces that record; otherwise the fresh NextID stays and Updated is false.
		/// </summary>
		private static SDS.CacheWaypointX GetCacheWaypointXML(XmlElement N, SDS.CacheWaypoints CWs, out bool Updated)
		{
			SDS.CacheWaypointX cw = new SDS.CacheWaypointX();
			SDS.CacheWaypoint_ cw0 = new SDS.CacheWaypoint_(cw);

			cw.SetID(CWs.NextID());

			STool.stool.DoublePoint p;
			
			p.Y = ToDouble(N.GetAttribute("lat"));
			p.X = ToDouble(N.GetAttribute("lon"));
			cw.CacheWaypoint.Position = p;
			cw.Code = GetNodeValue(N, "name", false);
			cw.CacheWaypoint.Comment = GetNodeValue(N, "cmt", false);
			cw.CacheWaypoint.Description = GetNodeValue(N, "desc", false);
			cw.CacheWaypoint.Type = GetNodeValue(N, "sym", false);

			SDS.CacheWaypointX foundcw = CWs.FindCacheWaypointByCode(cw.Code);
			if(foundcw != null)
			{
				cw.SetID(foundcw.ID);
				cw.IOffset = foundcw.IOffset;
				Updated = true;
			}
			else
				Updated = false;

			return cw;
		}


		private static string GetNodeValue(XmlElement N, string NodeName, bool Clean)
		{
			// The indexer returns the first direct child with that qualified name. InnerText joins
			// the text of all descendants, and an absent element gives "", which callers cannot
			// tell apart from an empty one.
			XmlElement e = N[NodeName];
			if(e == null)
				return "";
			else
				return e.InnerText;
		}
		private static string GetAttributeValue(XmlElement N, string NodeName, string AttName)
		{
			// An absent element and an absent attribute both give "", since GetAttribute returns
			// an empty string for an attribute that is not there.
			XmlElement e = N[NodeName];
			if(e == null)
				return "";
			else
				return e.GetAttribute(AttName);
		}

		/// <summary>
		/// Parses coordinates and ratings across cultures. A dot after the first character tries
		/// en-US first, so "47.5" gives 47.5 under any culture. Otherwise the current culture is
		/// tried, then en-US; under a comma-decimal culture such as de-DE, "47,5" gives 47.5. Text
		/// that no attempt accepts, including "", gives 0.0.
		/// </summary>
		private static double ToDouble(string value)
		{
			if(value.IndexOf(".") > 0)
			{
				try
				{
					return double.Parse(value, new System.Globalization.CultureInfo("en-US"));
				}
				catch
				{
				}
			}

			try
			{
				return double.Parse(value);
			}
			catch
			{
				try
				{
					return double.Parse(value, new System.Globalization.CultureInfo("en-US"));
				}
				catch
				{
					return 0.0;
				}
			}
		}




		/// <summary>
		/// Reader-only GPX import that can also hand the file elsewhere. If the gpx creator
		/// attribute does not start with the checked prefix, or a gpx-level desc contains
		/// "waypoint", the reader is closed and one of the ImportGPX overloads imports the file
		/// again from the start, and its counts are returned. Otherwise each wpt is read as a cache
		/// through ReadWPT, and only caches are written, at the closing gpx tag.
		/// </summary>
		public static ImportCounts ImportGPSRecordsX(string FName, string FCount, SDS.Caches Cs, SDS.Bugs Bs, SDS.Logs Ls, SDS.Locations Locs, SDS.CacheMap CM, int LogCnt, SDS.Waypoints Ws, SDS.CacheWaypoints CWs)
		{
			FileStream fs = null;
			XmlTextReader xreader = null;
			STool.Stat s = null;

			// Equal to DateTime.MinValue, so caches read before the first time element compare as
			// not newer than any stored cache.
			DateTime updt = new DateTime(1, 1, 1);

			ImportCounts cnts = new ImportCounts();

			Authorize(Assembly.GetCallingAssembly().FullName);
	
			try
			{
				fs = new FileStream(FName,FileMode.Open);

				xreader = new XmlTextReader(fs);
				xreader.XmlResolver = null;
			        s = new STool.Stat("Reading file " + FCount + " (" + Path.GetFileName(FName) + ")...", (int)fs.Length);

				cnts.Reset();

				ArrayList aryC = new ArrayList();

				while(xreader.Read())
				{
					try
					{
						switch (xreader.NodeType)
						{
							case XmlNodeType.Element:
								if (xreader.Name == "gpx")
								{
									string creator;

									// An absent creator attribute leaves the reader on the
									// element, whose Value is "", so such files also go to the
									// waypoint importer.
									xreader.MoveToAttribute("creator");
									creator = xreader.Value;
									if(!creator.StartsWith("Groundspeak"))
									{
										try{s.Close();}catch{}
										xreader.Close();
										// The waypoint importer opens the file again itself; this
										// method's finally still closes s and fs after it returns.
										return ImportGPX(FName, Ws);
									}
								}
								else if (xreader.Name == "desc")
								{
									string data;

									// The IndexOf test is case-sensitive, so "Waypoint" with a
									// capital W does not trigger the cache-waypoint import.
									data = GetXMLString(ref xreader, 0);
									if(data.IndexOf("waypoint") >= 0)
									{
										try{s.Close();}catch{}
										xreader.Close();
										return ImportGPX(FName, CWs);
									}
								}
								else if (xreader.Name == "time")
								{
									// GetXMLDate stops at the time end tag, leaving the reader
									// there.
									updt = GetXMLDate(ref xreader);
								}
								else if(xreader.Name == "wpt")
								{
									SDS.CacheX c;

									// ReadWPT consumes the wpt up to its end tag; null means the
									// cache was empty or not newer.
									c = ReadWPT(ref xreader, ref cnts, Cs, updt);
									if(c != null)
										aryC.Add(c);

									if(s.SetProgressValue((int)fs.Position))
									{
										throw new STool.ProgressException();
									}
								}

								break;
							case XmlNodeType.EndElement:
								// Nothing is written if no cache was kept, and plain or cache
								// waypoints are never written on this path.
								if(xreader.Name == "gpx" && aryC.Count > 0)
								{
									try{s.Close();}catch{}
									
									WriteCacheGroup(ref cnts, aryC, Cs, Ls, Bs, CM, Locs, updt, LogCnt);
								}
								break;
						}
					}
					catch(STool.ProgressException pe)
					{
						throw;
					}
					catch(Exception e)
					{
						if(!cnts.HadError)
						{
							cnts.HadError = true;
							cnts.ErrorText = "Error processing GPX records.\r\n" + e.Message;
						}
					}
				}
			}
			catch(STool.ProgressException pe)
			{
				throw;
			}
			catch(Exception e)
			{
				if(!cnts.HadError)
				{
					cnts.HadError = true;
					cnts.ErrorText = "Error processing GPX file.\r\n" + e.Message;
				}
			}
			finally
			{
				try{s.Close();}catch{}
				try{fs.Close();}catch{}
			}

			return cnts;
            
		}

		/// <summary>
		/// Expects the reader on a wpt start tag. lat and lon are read first with the invariant
		/// culture; MoveToAttribute leaves the reader on the attribute, and the next Read continues
		/// with the element's content. An absent lat or lon leaves Value "" and the parse throws.
		/// Child elements are dispatched until the wpt end tag.
		/// </summary>
		private static SDS.CacheX ReadWPT(ref XmlTextReader XR, ref ImportCounts Cnts, SDS.Caches Cs, DateTime UpdateDT)
		{
			SDS.CacheX c = new SDS.CacheX();
			SDS.Cache_ c0 = new SDS.Cache_(c);
			SDS.Detail_ d0 = new SDS.Detail_(c0);
			STool.stool.DoublePoint p;

			Cnts.TotalCaches = Cnts.TotalCaches + 1;

			XR.MoveToAttribute("lat");
			p.Y = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);
			XR.MoveToAttribute("lon");
			p.X = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);
			c.Position = p;

			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						if (XR.Name == "time")
						{
							c.Cache.Placed = GetXMLDate(ref XR);
						}
						else if (XR.Name == "name")
						{
							// The cache code is cut to 8 characters; the url keeps its full
							// length.
							c.Cache.CacheID = GetXMLString(ref XR, 8);
						}
						else if (XR.Name == "url")
						{
							c.Cache.Detail.Link = GetXMLString(ref XR, 0);
						}
						else if (XR.Name == "groundspeak:cache")
						{
							// A false result drops the cache, but the loop keeps reading to the
							// wpt end tag, so either way the reader ends after the record.
							if(!ReadCache(ref XR, ref Cnts, c, Cs, UpdateDT))
								c = null;
						}

						break;
					case XmlNodeType.EndElement:
						if(XR.Name == "wpt")
						{
							return c;
						}
						break;
				}
			}

			return c;
		}

		/// <summary>
		/// Expects the reader on the groundspeak:cache start tag. An empty element, or a stored
		/// cache whose LastUpdate is not older than UpdateDT, returns false before the body is
		/// read, and ReadWPT's loop then passes over the body, whose prefixed names match none of
		/// its branches. The ID is set first because ReadLogs and ReadBugs copy it into every child
		/// record.
		/// </summary>
		private static bool ReadCache(ref XmlTextReader XR, ref ImportCounts Cnts, SDS.CacheX CX, SDS.Caches Cs, DateTime UpdateDT)
		{
			if(XR.IsEmptyElement)
			{
				return false;
			}

			XR.MoveToAttribute("id");
			CX.SetID(Int32.Parse(XR.Value));

			SDS.CacheX cx = Cs[CX.ID];
			if(cx != null && UpdateDT <= cx.LastUpdate)
			{
				return false;
			}

			XR.MoveToAttribute("available");
			// Same rule as the DOM path: only "true", in any case, means available.
			CX.Cache.Available = (XR.Value.ToLower() == "true");

			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						// The limits passed to GetXMLString cut long values: name and owner to
						// 128, type to 32, container to 16, country and state to 64; descriptions
						// and hints are kept whole. Unknown child elements are ignored.
						switch (XR.Name)
						{
							case "groundspeak:name": 
								CX.Cache.Name = GetXMLString(ref XR, 128);
								break;
							case "groundspeak:owner": 
								CX.Owner = GetXMLString(ref XR, 128);
								break;
							case "groundspeak:type": 
								CX.Cache.Type = GetXMLString(ref XR, 32);
								break;
							case "groundspeak:container": 
								CX.Cache.Size = GetXMLString(ref XR, 16);
								break;
							case "groundspeak:difficulty": 
								CX.Cache.Difficulty = GetXMLDouble(ref XR);
								break;
							case "groundspeak:terrain": 
								CX.Cache.Terrain = GetXMLDouble(ref XR);
								break;
							case "groundspeak:country": 
								CX.Cache.Detail.Country = GetXMLString(ref XR, 64);
								break;
							case "groundspeak:state": 
								CX.Cache.Detail.State = GetXMLString(ref XR, 64);
								break;
							case "groundspeak:short_description": 
								CX.Cache.Detail.ShortDesc = GetXMLString(ref XR, 0);
								break;
							case "groundspeak:long_description": 
								CX.Cache.Detail.LongDesc = GetXMLString(ref XR, 0);
								break;
							case "groundspeak:encoded_hints": 
								CX.Cache.Detail.Hint = GetXMLString(ref XR, 0);
								break;
							case "groundspeak:logs": 
								ReadLogs(ref XR, ref Cnts, CX);
								break;
							case "groundspeak:travelbugs": 
								ReadBugs(ref XR, ref Cnts, CX);
								break;
						}
						break;
					case XmlNodeType.EndElement:
						if (XR.Name == "groundspeak:cache")
						{
							return true;
						}
						break;
				}
			}

			// Reached only if the input ends before the cache end tag.
			return false;
		}

		/// <summary>
		/// Reads every groundspeak:log inside a groundspeak:logs wrapper, stops at the wrapper's
		/// end tag, and tags each log with the cache ID set earlier in ReadCache.
		/// </summary>
		private static void ReadLogs(ref XmlTextReader XR, ref ImportCounts Cnts, SDS.CacheX CX)
		{
			if(XR.IsEmptyElement)
				return;

			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						if (XR.Name == "groundspeak:log")
						{
							SDS.LogX l = ReadLog(ref XR, ref Cnts);
							l.CacheID = CX.ID;
							CX.Cache.Detail.Logs.Add(l);
						}
						break;
					case XmlNodeType.EndElement:
						if (XR.Name == "groundspeak:logs")
						{
							return;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Counts and reads one log, whose id attribute is required. Type is cut to 64 and finder
		/// to 128 characters, while text is kept whole. A log without a date keeps whatever LogDate
		/// the new LogX starts with.
		/// </summary>
		private static SDS.LogX ReadLog(ref XmlTextReader XR, ref ImportCounts Cnts)
		{
			if(XR.IsEmptyElement)
				return null;

			SDS.LogX l = new SDS.LogX();
			SDS.Log_ l0 = new SDS.Log_(l);

			// Net effect is one added to TotalLogs.
			Cnts.TotalLogs = Cnts.TotalLogs = Cnts.TotalLogs + 1;

			XR.MoveToAttribute("id");
			l.SetID(Int32.Parse(XR.Value));

			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						if (XR.Name == "groundspeak:date")
						{
							l.LogDate = GetXMLDate(ref XR);
						}
						else if (XR.Name == "groundspeak:type")
						{
							l.Log.Type = GetXMLString(ref XR, 64);
						}
						else if (XR.Name == "groundspeak:finder")
						{
							l.Log.Finder = GetXMLString(ref XR, 128);
						}
						else if (XR.Name == "groundspeak:text")
						{
							l.Log.Text = GetXMLString(ref XR, 0);
						}

						break;
					case XmlNodeType.EndElement:
						if(XR.Name == "groundspeak:log")
						{
							return l;
						}
						break;
				}
			}

			return l;
		}

		/// <summary>
		/// Same pattern as ReadLogs, for the groundspeak:travelbugs wrapper.
		/// </summary>
		private static void ReadBugs(ref XmlTextReader XR, ref ImportCounts Cnts, SDS.CacheX CX)
		{
			if(XR.IsEmptyElement)
				return;

			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						if (XR.Name == "groundspeak:travelbug")
						{
							SDS.BugX b = ReadBug(ref XR, ref Cnts);
							b.CacheID = CX.ID;
							CX.Cache.Detail.Bugs.Add(b);
						}
						break;
					case XmlNodeType.EndElement:
						if (XR.Name == "groundspeak:travelbugs")
						{
							return;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Counts and reads one travelbug, whose id attribute is required.
		/// </summary>
		private static SDS.BugX ReadBug(ref XmlTextReader XR, ref ImportCounts Cnts)
		{
			if(XR.IsEmptyElement)
				return null;

			SDS.BugX b = new SDS.BugX();
			SDS.Bug_ b0 = new SDS.Bug_(b);

			// Net effect is one added to TotalBugs.
			Cnts.TotalBugs = Cnts.TotalBugs = Cnts.TotalBugs + 1;

			XR.MoveToAttribute("id");
			b.SetID(Int32.Parse(XR.Value));

			XR.MoveToAttribute("ref");
			// The ref is cut to 16 characters: a 20-character value keeps its first 16.
			b.Bug.TBID = (XR.Value.Length > 16 ? XR.Value.Substring(0, 16) : XR.Value);

			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						if (XR.Name == "groundspeak:name")
						{
							b.Bug.Name = GetXMLString(ref XR, 128);
						}
						break;
					case XmlNodeType.EndElement:
						if(XR.Name == "groundspeak:travelbug")
						{
							return b;
						}
						break;
				}
			}

			return b;
		}

		/// <summary>
		/// Stores one batch of parsed caches and everything attached to them. Each cache is matched
		/// by ID: a stored one is replaced with its IOffset carried over, a new one is added, and
		/// both get LastUpdate set to the file time. Logs and travelbugs are written next, then the
		/// cache records, all under one status window sized at eight steps per cache. Map work
		/// follows after the window closes: entries removed for moved caches are re-indexed, new
		/// and moved caches are mapped to locations, and Cs.Reduce gets the batch last.
		/// </summary>
		private static void WriteCacheGroup(ref ImportCounts Cnts, ArrayList CacheList, SDS.Caches Cs, SDS.Logs Ls, SDS.Bugs Bs, SDS.CacheMap CM, SDS.Locations Locs, DateTime NewDT, int LogCnt)
		{
			STool.Stat s = null;
			ArrayList ary_cx = new ArrayList();
			ArrayList b_cx = new ArrayList();
            
			try
			{
				s = new STool.Stat("Adding records to database...", (CacheList.Count * 8));
				ArrayList ary_ui_cx = new ArrayList();
				SDS.CacheX oldcx;

				foreach(SDS.CacheX cx in CacheList)
				{
					oldcx = Cs[cx.ID];

					if(oldcx != null)
					{
						cx.IOffset = oldcx.IOffset;
						cx.LastUpdate = NewDT;
						Cs.Replace(oldcx, cx);

						ary_ui_cx.Add(cx);	// Records updated

						// Update Cache Indexes if position changed 
						if(oldcx.Position.X != cx.Position.X || oldcx.Position.Y != cx.Position.Y)
						{
							// Reached when either coordinate differs at all: the cache leaves the
							// map, its removed entries are kept in b_cx, and it is queued in
							// ary_cx for re-mapping. Updated caches that did not move stay mapped
							// as they are.
							Hashtable RCs = CM.RemoveCache(oldcx.ID);
							b_cx.AddRange((ICollection)RCs.Values);
							ary_cx.Add(cx);
						}
            
						Cnts.UpdatedCaches = Cnts.UpdatedCaches + 1;
					}
					else
					{
						cx.LastUpdate = NewDT;
						ary_ui_cx.Add(cx);	// Records inserted
						ary_cx.Add(cx);
						Cs.Add(cx);
						Cnts.InsertedCaches = Cnts.InsertedCaches + 1;
					}
				}
            
				// Write log records
				WriteLogGroup(ref Cnts, ary_ui_cx, Ls, s, LogCnt);

				// Write travelbug records
				WriteBugGroup(ref Cnts, ary_ui_cx, Bs, s);

				s.Header = "Adding caches to database...";
				// All replaced and inserted caches go in one call, after their logs and bugs.
				Cs.UpdateCacheRecords(ary_ui_cx, true, s);
			}
			catch(Exception e)
			{
				// Wraps with a prefix, so a log failure reads "Error writing caches. Error writing
				// logs. ..."; only the message survives, not the original exception type.
				throw new Exception("Error writing caches. " + e.Message );
			}
			finally
			{
				try{s.Close();}catch{}
			}

			// Create all location map refs + update index
			CM.UpdateIndexes(b_cx, null, 0);
			// Outside the try, so a failure here is not given the caches prefix; AddToCacheMap
			// adds its own.
			AddToCacheMap(Locs,  CM, ary_cx);

			Cs.Reduce(CacheList);
		}

		/// <summary>
		/// Tests every location against every cache in the list, so the work grows with caches
		/// times locations. Each containing location returns an entry from AddCache, and all
		/// entries are indexed in one UpdateIndexes call.
		/// </summary>
		private static void AddToCacheMap(SDS.Locations Ls, SDS.CacheMap CM, ArrayList CacheList)
		{
			ArrayList RMs = new ArrayList();
			STool.Stat s = null;

			try
			{
				s = new STool.Stat("Adding caches to locations...", CacheList.Count * 2);

				foreach(SDS.CacheX cx in CacheList)
				{
					foreach(SDS.LocationX l in Ls)
					{
						if(l.ContainsPoint(cx.Position.Y, cx.Position.X))
						{
							RMs.Add(((SDS.LocationX)l).AddCache(cx.ID));
						}
					}
					s.Increment(1);
				}

				// Average map entries per cache, rounded to 4 places: 3 entries for 2 caches give
				// 1.5. An empty list gives 0/0.0, which is NaN.
				double f = Math.Round(RMs.Count / (double)CacheList.Count, 4);
				CM.UpdateIndexes(RMs, s, f);
			}
			catch(Exception e)
			{
				throw new Exception("Error mapping caches. " + e.Message );
			}
			finally
			{
				try{s.Close();}catch{}
			}
		}

		/// <summary>
		/// Syncs stored travelbugs with those listed in this batch of caches. Bugs are made
		/// distinct by ID, and the first listing wins. A stored bug tied to one of these caches but
		/// absent from every cache in the batch is removed and queued as a delete; listed bugs
		/// replace their stored record, keeping its IOffset, or are inserted. Updates, inserts and
		/// deletes go to UpdateBugRecords in one list.
		/// </summary>
		private static void WriteBugGroup(ref ImportCounts Cnts, ArrayList CacheList, SDS.Bugs Bs, STool.Stat Status)
		{
			
			try
			{
				Status.Header = "Adding travelbugs to database...";
        
				SDS.BugX bx;
				Hashtable ht_hr = new Hashtable();
				ArrayList aryExistBugs = new ArrayList();
				ArrayList aryDelBugs = new ArrayList();
				Hashtable htTBlist = new Hashtable();


				foreach(SDS.CacheX cx in CacheList)
				{

					foreach(SDS.BugX b in cx.Cache.Detail.Bugs)
					{
						if(b != null)
						{
							// Create distinct list of all TravelBugs
							if(!ht_hr.ContainsKey(b.ID.ToString()))
							{
								ht_hr.Add(b.ID.ToString(), b);

								// Add any existing bugs to host list
								bx = Bs[b.ID] as SDS.BugX;
								if(bx != null)
								{
									htTBlist[bx.ID.ToString()] = bx;
								}
							}
						}
					}

					Hashtable ht=Bs[cx.ID.ToString()];
					// A cache with no stored bugs gives null and adds nothing.
					if(ht != null)
						aryExistBugs.AddRange((ICollection)ht.Values);

				}
				// Now find any TBs that are no longer in the caches and have been recovered
				foreach(SDS.BugX b in aryExistBugs)
				{
					// A bug moved between two caches of the same batch stays, because it is still
					// in ht_hr.
					if(ht_hr[b.ID.ToString()] == null)
					{
						aryDelBugs.Add(b);
						Bs.Remove(b);
					}
				}


				// Now compare list of found travelbugs to what is in the database already
				ArrayList ary_ui_b = new ArrayList();
				foreach(SDS.BugX b in ht_hr.Values)
				{
					bx = htTBlist[b.ID.ToString()] as SDS.BugX;

					// If a hit found, then existing TB record maybe updated
					if(bx != null)
					{
						b.IOffset = bx.IOffset;
						Bs.Replace(bx, b);
						ary_ui_b.Add(b);	// Records updated
						Cnts.UpdatedBugs = Cnts.UpdatedBugs + 1;
					}
					else	// TB record did not exist, so insert it
					{
						ary_ui_b.Add(b);	// Records inserted
						Bs.Add(b);
						Cnts.InsertedBugs = Cnts.InsertedBugs + 1;
					}
				}

				// Add TBs to delete to the list
				ary_ui_b.AddRange((ICollection)aryDelBugs);
				Cnts.DeletedBugs = Cnts.DeletedBugs + aryDelBugs.Count;

				// Caches per written record, rounded to 4 places: 10 caches and 4 records give
				// 2.5. With no records at all the double division gives Infinity, or NaN with an
				// empty cache list, instead of throwing.
				double f = Math.Round(CacheList.Count / (double)ary_ui_b.Count, 4);
				Bs.UpdateBugRecords(ary_ui_b, Status, f);
			}
			catch(Exception e)
			{
				throw new Exception("Error writing travelbugs. " + e.Message );
			}

		}


		/// <summary>
		/// Keeps at most LogCnt logs per cache, combining the file's logs with the stored ones.
		/// Both lists are sorted newest first by LogSortComparer, and ary_common holds the IDs
		/// found in both. The oldest stored logs are dropped until file logs plus stored-only logs
		/// fit, then the file list is cut to LogCnt. Kept file logs replace their stored copy,
		/// keeping IOffset, or are inserted; dropped stored logs are removed at the end and sent
		/// with the rest in one UpdateLogRecords call.
		/// </summary>
		private static void WriteLogGroup(ref ImportCounts Cnts, ArrayList CacheList, SDS.Logs Ls, STool.Stat Status, int LogCnt)
		{
			
			try
			{
				Status.Header = "Adding logs to database...";
				
				SDS.LogX lx;
				ArrayList ary_ui_x = new ArrayList();
				ArrayList ary_d_l = new ArrayList();
				ArrayList ary_current;
				ArrayList ary_siteorder;



				foreach(SDS.CacheX cx in CacheList)
				{
					ary_siteorder = new ArrayList(cx.Cache.Detail.Logs);
					ary_siteorder.Sort(new LogSortComparer());
					Hashtable ht = Ls[cx.ID.ToString()];
					ary_current = new ArrayList(ht.Values);
					ary_current.Sort(new LogSortComparer());
                    
					ArrayList ary_common = new ArrayList();
					foreach(SDS.LogX ogx in ary_current)
					{
						foreach(SDS.LogX lgx in cx.Cache.Detail.Logs)
						{
							if(ogx.ID == lgx.ID)
							{
								ary_common.Add(ogx.ID);
								break;
							}
						}
					}

					// With LogCnt 5, 4 file logs and 3 stored logs of which 1 is shared: 4 + (3 -
					// 1) = 6 > 5, so the oldest stored log is queued for deletion; then 4 + (2 -
					// 1) = 5 ends the loop. Stopping at an empty stored list keeps this from
					// looping when file logs alone exceed LogCnt.
					while((ary_siteorder.Count + Math.Max(0, ary_current.Count - ary_common.Count)) > LogCnt)
					{
						if(ary_current.Count > 0)
						{
							ary_d_l.Add(ary_current[ary_current.Count - 1]);
							ary_current.RemoveAt(ary_current.Count - 1);
						}
						else
						{
							break;
						}
					}

					// The file list is then cut to its newest LogCnt entries.
					while(ary_siteorder.Count > LogCnt)
					{
						ary_siteorder.RemoveAt(ary_siteorder.Count - 1);
					}

					foreach(SDS.LogX lgx in ary_siteorder)
					{
						if(ary_common.Contains(lgx.ID))
						{
							lx = Ls[lgx.ID];
							lgx.IOffset = lx.IOffset;
							Ls.Replace(lx, lgx);
							ary_ui_x.Add(lgx);	// Records updated
							Cnts.UpdatedLogs = Cnts.UpdatedLogs + 1;

							// A stored log dropped above but still present in the file is replaced
							// rather than deleted, so it comes back off the delete list.
							if(ary_d_l.Contains(lx))
								ary_d_l.Remove(lx);
						}
						else
						{
							ary_ui_x.Add(lgx);	// Records inserted
							Ls.Add(lgx);
							Cnts.InsertedLogs = Cnts.InsertedLogs + 1;
						}
					}
					// One step per cache on the shared status window.
					Status.Increment(1);
				}

				// Remove extra logs to make table compact
				foreach(SDS.LogX lx2 in ary_d_l)
				{
					Ls.Remove(lx2);
				}

				// Add logs to delete to the list
				ary_ui_x.AddRange((ICollection)ary_d_l);
				Cnts.DeletedLogs = Cnts.DeletedLogs + ary_d_l.Count;

				// Same rate as in WriteBugGroup: caches per written log record.
				double f = Math.Round(CacheList.Count / (double)ary_ui_x.Count, 4);
				Ls.UpdateLogRecords(ary_ui_x, Status, f);
      

			}
			catch(Exception e)
			{
				throw new Exception("Error writing logs. " + e.Message );
			}

		}

		private static void WriteLogGroupX(ref ImportCounts Cnts, ArrayList CacheList, SDS.Logs Ls, STool.Stat Status, int LogCnt)
		{
			
			try
			{
				Status.Header = "Adding logs to database...";
				
				SDS.LogX lx;
				ArrayList ary_ui_x = new ArrayList();
				ArrayList ary_d_l = new ArrayList();
				Hashtable ht_cl = new Hashtable();
				ArrayList ary_current, ary_cleanup = new ArrayList();
				int i;

				foreach(SDS.CacheX cx in CacheList)
				{

                    ary_current = new ArrayList(cx.Cache.Detail.Logs);
                    ary_current.AddRange(Ls[cx.ID.ToString()].Values);
        
                    foreach(SDS.LogX l in cx.Cache.Detail.Logs)
                    {
                        if(l != null && Ls.Contains(l.ID))
                        {
                            lx = Ls[l.ID];
                            ht_cl.Add(lx.ID.ToString(), lx);

                            if(ary_current.Contains(lx))
                                ary_current.Remove(lx);
                        }
                    }

                    if(ary_current.Count > LogCnt)
                    {

                        ary_current.Sort(new LogSortComparer());

                        for(i = 0; i < ary_current.Count; i++)
                        {
                            lx = (SDS.LogX)ary_current[i];
                            if(Ls.Contains(lx))
                            {
                                if(i >= LogCnt)
                                {
                                    Ls.Remove(lx.ID);
                                    ary_d_l.Add(lx);
                                }
                            }
                            else if(i < LogCnt)
                            {
                                ary_cleanup.Add(lx);
                            }

                        }
                    }
                    else
                        ary_cleanup.AddRange(cx.Cache.Detail.Logs);

					Status.Increment(1);

				}

				foreach(SDS.LogX l in ary_cleanup)
				{
					if(ht_cl[l.ID.ToString()] != null)
					{
						lx = (SDS.LogX)ht_cl[l.ID.ToString()];
						l.IOffset = lx.IOffset;
						Ls.Replace(lx, l);
						ary_ui_x.Add(l);	// Records updated
						Cnts.UpdatedLogs = Cnts.UpdatedLogs + 1;
					}
					else
					{
						ary_ui_x.Add(l);	// Records inserted
						Ls.Add(l);
						Cnts.InsertedLogs = Cnts.InsertedLogs + 1;
					}
				}

				// Add logs to delete to the list
				ary_ui_x.AddRange((ICollection)ary_d_l);
				Cnts.DeletedLogs = Cnts.DeletedLogs + ary_d_l.Count;

				double f = Math.Round(CacheList.Count / (double)ary_ui_x.Count, 4);
				Ls.UpdateLogRecords(ary_ui_x, Status, f);
      

			}
			catch(Exception e)
			{
				throw new Exception("Error writing logs. " + e.Message );
			}

		}

		private static bool CacheNeedsUpdate(SDS.Cache_ C, SDS.Cache_ NC)
		{
			if(C.Available != NC.Available)
			{
				return true;
			}
			if(C.CacheID != NC.CacheID)
			{
				return true;
			}
			if(C.Difficulty != NC.Difficulty)
			{
				return true;
			}
			if(C.Name != NC.Name)
			{
				return true;
			}
			if(C.Placed != NC.Placed)
			{
				return true;
			}
			if(C.SizeByte != NC.SizeByte)
			{
				return true;
			}
			if(C.Terrain != NC.Terrain)
			{
				return true;
			}
			if(C.Position.X != NC.Position.X)
			{
				return true;
			}
			if(C.Position.Y != NC.Position.Y)
			{
				return true;
			}
			if(C.Owner != NC.Owner)
			{
				return true;
			}
      
			return false;
		}

		private static bool DetailNeedsUpdate(SDS.Detail_ D, SDS.Detail_ ND)
		{
			if(D.Country != ND.Country)
			{
				return true;
			}
			if(D.Hint != ND.Hint)
			{
				return true;
			}
			if(D.Link != ND.Link)
			{
				return true;
			}
			if(D.LongDesc != ND.LongDesc)
			{
				return true;
			}
			if(D.ShortDesc != ND.ShortDesc)
			{
				return true;
			}
			if(D.State != ND.State)
			{
				return true;
			}
      
			return false;
		}

		private static bool BugNeedsUpdate(SDS.Bug_ B, SDS.Bug_ NB)
		{
			if(B.Name != NB.Name)
			{
				return true;
			}
			if(B.TBID != NB.TBID)
			{
				return true;
			}
			if(B.CacheID != NB.CacheID)
			{
				return true;
			}
          
			return false;
		}

		/// <summary>
		/// Reads forward from a start tag to the first end tag and returns the last Text node's
		/// value after CleanText. Length 0 means no limit; otherwise the cleaned value is cut, so
		/// Length 8 turns "ABCDEFGHIJ" into "ABCDEFGH". An empty element returns "" without
		/// reading. CDATA content is not a Text node and yields "", and a nested child ends the
		/// read at that child's end tag.
		/// </summary>
		private static string GetXMLString(ref XmlTextReader XR, int Length)
		{
			string val = "";

			if(!XR.IsEmptyElement)
			{
				while(XR.Read())
				{
					switch (XR.NodeType)
					{
						case XmlNodeType.Text:
							val = CleanText(XR.Value);
							if(val.Length > Length && Length > 0)
								val = val.Substring(0, Length);
							break;
						case XmlNodeType.EndElement:
							return val;
					}
				}
			}

			return val;
		}

		/// <summary>
		/// Same as GetXMLString but takes only CDATA nodes, so plain text content gives "".
		/// </summary>
		private static string GetXMLCDATA(ref XmlTextReader XR, int Length)
		{
			string val = "";

			if(!XR.IsEmptyElement)
			{
				while(XR.Read())
				{

					switch (XR.NodeType)
					{
						case XmlNodeType.CDATA:
							val = CleanText(XR.Value);
							if(val.Length > Length && Length > 0)
								val = val.Substring(0, Length);
							break;
						case XmlNodeType.EndElement:
							return val;
					}
				}
			}

			return val;
		}

		/// <summary>
		/// Returns MinValue for an empty element; otherwise the last Text node is parsed with
		/// DateTime.Parse under the current culture, which throws on text it cannot read.
		/// </summary>
		private static DateTime GetXMLDate(ref XmlTextReader XR)
		{
			DateTime val = DateTime.MinValue;

			if(!XR.IsEmptyElement)
			{
				while(XR.Read())
				{
					switch (XR.NodeType)
					{
						case XmlNodeType.Text:
							val = DateTime.Parse(XR.Value);
							break;
						case XmlNodeType.EndElement:
							return val;
					}
				}
			}

			return val;
		}

		/// <summary>
		/// Parses with the invariant culture, so "2.5" reads the same under a comma-decimal
		/// culture.
		/// </summary>
		private static double GetXMLDouble(ref XmlTextReader XR)
		{
			// An empty element gives 0.
			double val = 0;

			if(!XR.IsEmptyElement)
			{
				while(XR.Read())
				{
					switch (XR.NodeType)
					{
						case XmlNodeType.Text:
							val = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);
							break;
						case XmlNodeType.EndElement:
							return val;
					}
				}
			}

			return val;
		}

		/// <summary>
		/// Strips tags and keeps only the text between them, after the exact lowercase "&lt;br&gt;"
		/// is turned into a line break. Wrapping in "&lt;&gt;" makes the first and last pieces end
		/// with "&lt;". For "a&lt;b&gt;c&lt;br&gt;d": the wrapped form
		/// "&lt;&gt;a&lt;b&gt;c\r\nd&lt;&gt;" splits on "&gt;" into "&lt;", "a&lt;b", "c\r\nd&lt;"
		/// and "", and the non-empty text before each "&lt;" is kept, giving "ac\r\nd".
		/// </summary>
		private static string CutTags(string TaggedString)
		{
			StringBuilder sb = new StringBuilder("");
			TaggedString = "<>" + TaggedString.Replace("<br>", "\r\n") + "<>";
			string[] taggedstrings = TaggedString.Trim().Split(">".ToCharArray());
			foreach(string s in taggedstrings)
			{
				if(s.Length > 0 && s.IndexOf("<") > 0)
					sb.Append(s.Substring(0, s.IndexOf("<")));
			}

			return sb.ToString(); 
		}

		/// <summary>
		/// Trims, decodes four entities, strips tags when any "&lt;" is present, then removes
		/// spaces after line breaks and collapses blank lines. &amp;amp; is decoded last, so
		/// "&amp;amp;lt;" ends as "&amp;lt;" and not "&lt;". Any "&lt;" in the text, including one
		/// decoded from &amp;lt;, sends the whole string through CutTags.
		/// </summary>
		private static string CleanText(string TheText)
		{
			StringBuilder sb = new StringBuilder(TheText.Trim());
			sb.Replace("&nbsp;", " ");
			sb.Replace("&lt;", "<");
			sb.Replace("&gt;", ">");
			sb.Replace("&amp;", "&");
			
			if(sb.ToString().IndexOf("<") >= 0)
				sb = new StringBuilder(CutTags(sb.ToString()));

			while(sb.ToString().IndexOf("\r\n ") >= 0)
				sb.Replace("\r\n ", "\r\n");

			// Repeated because one Replace pass can leave a pair behind: "x\r\n\r\n\r\ny" becomes
			// "x\r\n\r\ny", then "x\r\ny".
			while(sb.ToString().IndexOf("\r\n\r\n") >= 0)
				sb.Replace("\r\n\r\n", "\r\n");

			return sb.ToString();
		}



		// Visits


		public static void ImportVisits(string FName, SDS.Visits Vs)
		{
			// Imports visits from a text file whose first line must start with the checked marker.
			// The rest is split on NUL characters into five-field records: cache ID, type text,
			// date in the invariant culture, "Yes" when logged, and notes. Every record is added
			// as a new visit with the next ID, then all are written in one call. Nothing is caught
			// here: format and parse errors reach the caller, and the finally only closes the
			// file.
			FileStream fs = null;

			Authorize(Assembly.GetCallingAssembly().FullName);
	
			try
			{
				fs = new FileStream(FName,FileMode.Open);

				StreamReader sr = new StreamReader(fs);
				string buf = sr.ReadLine();

				if(!buf.StartsWith("Vis10GCID"))
					throw new SExportException("Not a valid visit import format.");

				buf = sr.ReadToEnd();
				string[] vars = buf.Split('\0');

				SDS.VisitX v;

				ArrayList ary = new ArrayList();
				// Length - 1 skips the empty piece after a final NUL: two records give 10 fields
				// plus one empty piece, so i takes the values 0 and 5.
				for(int i=0; i < vars.Length - 1; i = i + 5)
				{
					v = new SDS.VisitX();
					v.SetID(Vs.NextID());
					v.Visit = new SDS.Visit_(v);
					v.CacheID = Int32.Parse(vars[i]);
					v.Logged = (vars[i+ 3] == "Yes");
					v.Visit.Notes = vars[i + 4];
					v.Visit.TypeText = vars[i + 1];
					v.Visit.VisitDate = DateTime.Parse(vars[i + 2], System.Globalization.CultureInfo.InvariantCulture);
					Vs.Add(v);
					ary.Add(v);
				}

				Vs.UpdateVisitRecords(ary);
			}
			finally
			{
				try{fs.Close();}catch{}
			}
		}



		// LOC

		public static ImportCounts ImportLOC(string FName, SDS.Waypoints Ws)
		{
			// LOC import: each waypoint element becomes a plain waypoint with the next ID, and the
			// batch is written at the closing loc tag when it is not empty. Error handling matches
			// the GPX importers, and only TotalWaypoints is counted, in ReadLOCWPT.
			FileStream fs = null;
			XmlTextReader xreader = null;
			STool.Stat s=null;

			SDS.WaypointX wx;
			ArrayList aryW = new ArrayList();

			ImportCounts cnts = new ImportCounts();

			Authorize(Assembly.GetCallingAssembly().FullName);
	
			try
			{
				fs = new FileStream(FName,FileMode.Open);

				xreader = new XmlTextReader(fs);
				xreader.XmlResolver = null;
				s = new STool.Stat("Reading file " + Path.GetFileName(FName) + "...", (int)fs.Length);

				cnts.Reset();

				while(xreader.Read())
				{
					try
					{

					switch (xreader.NodeType)
					{
						case XmlNodeType.Element:
							if (xreader.Name == "waypoint")
							{
								wx = ReadLOCWPT(ref xreader, ref cnts);
								if(wx != null)
								{
									wx.SetID(Ws.NextID());
									aryW.Add(wx);
								}
            
								if(s.SetProgressValue((int)fs.Position))
								{
									throw new STool.ProgressException();
								}
							}
							break;
						case XmlNodeType.EndElement:
							if (xreader.Name == "loc")
							{
								if(aryW.Count > 0)
								{
									try{s.Close();}catch{}
									foreach(SDS.WaypointX wpx in aryW)
									{
										Ws.Add(wpx);
									}
									Ws.UpdateWaypointRecords(aryW, false);
								}
							}
							break;
					}
					}
					catch(STool.ProgressException pe)
					{
						throw;
					}
					catch(Exception e)
					{
						if(!cnts.HadError)
						{
							cnts.HadError = true;
							cnts.ErrorText = "Error processing LOC records.\r\n" + e.Message;
						}
					}
				}
			}
			catch(STool.ProgressException pe)
			{
				throw;
			}
			catch(Exception e)
			{
				if(!cnts.HadError)
				{
					cnts.HadError = true;
					cnts.ErrorText = "Error processing LOC file.\r\n" + e.Message;
				}
			}
			finally
			{
				try{s.Close();}catch{}
				try{fs.Close();}catch{}
			}

			return cnts;
		}

		/// <summary>
		/// Reads one LOC waypoint up to its end tag. The name is rebuilt whenever name or type is
		/// read, so the result is "name (type: id)" in either order: "Oak", type "Geocache" and id
		/// "X1" give "Oak (Geocache: X1)". The name text comes from CDATA only, and the link text
		/// becomes the note.
		/// </summary>
		private static SDS.WaypointX ReadLOCWPT(ref XmlTextReader XR, ref ImportCounts Cnts)
		{
			SDS.WaypointX wx = new SDS.WaypointX();
			SDS.Waypoint_ w0 = new SDS.Waypoint_(wx, SDS.Waypoints.WaypointTypes.Waypoint);

			STool.stool.DoublePoint p;
			string nm = "";
			string ph = "";
			string wid = "";

			Cnts.TotalWaypoints = Cnts.TotalWaypoints + 1;

			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						if (XR.Name == "coord")
						{
							XR.MoveToAttribute("lat");
							p.Y = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);
							XR.MoveToAttribute("lon");
							p.X = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);

							wx.Waypoint.Position = p;
						}
						else if (XR.Name == "name")
						{
							XR.MoveToAttribute("id");
							wid = XR.Value;
							nm = GetXMLCDATA(ref XR, 0);
							wx.Waypoint.Name = nm + " (" + ph + ": " + wid + ")";
						}
						else if (XR.Name == "type")
						{
							ph = GetXMLString(ref XR, 0);
							wx.Waypoint.Name = nm + " (" + ph + ": " + wid + ")";
						}
						else if (XR.Name == "link")
						{
							wx.Waypoint.Note = GetXMLString(ref XR, 0);
						}

						break;
					case XmlNodeType.EndElement:
						if (XR.Name == "waypoint")
						{
							return wx;
						}
						break;
				}
			}

			return wx;
		}



		// GPX

		public static ImportCounts ImportGPX(string FName, SDS.Waypoints Ws)
		{
			// Plain GPX waypoint import, also reached from ImportGPSRecordsX. Every wpt becomes a
			// new waypoint with the next ID and is written at the closing gpx tag; the number
			// written is stored in InsertedCaches, not InsertedWaypoints.
			FileStream fs = null;
			XmlTextReader xreader = null;
			STool.Stat s=null;

			SDS.WaypointX wx;
			ArrayList aryW = new ArrayList();

			ImportCounts cnts = new ImportCounts();

			Authorize(Assembly.GetCallingAssembly().FullName);
	
			try
			{
				fs = new FileStream(FName,FileMode.Open);

				xreader = new XmlTextReader(fs);
				xreader.XmlResolver = null;
				s = new STool.Stat("Reading file " + Path.GetFileName(FName) + "...", (int)fs.Length);

				cnts.Reset();

				while(xreader.Read())
				{
					try
					{
					switch (xreader.NodeType)
					{
						case XmlNodeType.Element:
							if (xreader.Name == "wpt")
							{
								wx = ReadGPXWPT(ref xreader, ref cnts);
								if(wx != null)
								{
									wx.SetID(Ws.NextID());
									aryW.Add(wx);
								}
            
								if(s.SetProgressValue((int)fs.Position))
								{
									throw new STool.ProgressException();
								}
							}
							break;
						case XmlNodeType.EndElement:
							if (xreader.Name == "gpx")
							{
								if(aryW.Count > 0)
								{
									try{s.Close();}catch{}
									foreach(SDS.WaypointX wpx in aryW)
									{
										Ws.Add(wpx);
									}
									Ws.UpdateWaypointRecords(aryW, false);
									cnts.InsertedCaches = aryW.Count;
								}
							}
							break;
					}
					}
					catch(STool.ProgressException pe)
					{
						throw;
					}
					catch(Exception e)
					{
						if(!cnts.HadError)
						{
							cnts.HadError = true;
							cnts.ErrorText = "Error processing GPX waypoint records.\r\n" + e.Message;
						}
					}
				}
			}
			catch(STool.ProgressException pe)
			{
				throw;
			}
			catch(Exception e)
			{
				if(!cnts.HadError)
				{
					cnts.HadError = true;
					cnts.ErrorText = "Error processing GPX waypoint file.\r\n" + e.Message;
				}
			}
			finally
			{
				try{s.Close();}catch{}
				try{fs.Close();}catch{}
			}

			return cnts;
		}

		/// <summary>
		/// Reads one wpt as a plain waypoint. Name and note are rebuilt after each relevant child,
		/// so child order does not matter, and elevation is prefixed with "Elevation: ". An absent
		/// lat or lon makes the parse throw.
		/// </summary>
		private static SDS.WaypointX ReadGPXWPT(ref XmlTextReader XR, ref ImportCounts Cnts)
		{
			SDS.WaypointX wx = new SDS.WaypointX();
			SDS.Waypoint_ w0 = new SDS.Waypoint_(wx, SDS.Waypoints.WaypointTypes.Waypoint);

			STool.stool.DoublePoint p;
			string nm = "";
			string type = "";
			string cmt = "";
			string desc = "";
			string elev = "";

			Cnts.TotalWaypoints = Cnts.TotalWaypoints + 1;

			XR.MoveToAttribute("lat");
			p.Y = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);
			XR.MoveToAttribute("lon");
			p.X = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);
			wx.Waypoint.Position = p;


			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						if (XR.Name == "ele")
						{
							elev = "Elevation: " + GetXMLString(ref XR, 0);
							wx.Waypoint.Note = MakeNote(desc, cmt, elev);
						}
						else if (XR.Name == "name")
						{
							nm = GetXMLString(ref XR, 0);
							wx.Waypoint.Name = MakeName(nm, type);
						}
						else if (XR.Name == "cmt")
						{
							cmt = GetXMLString(ref XR, 0);
							wx.Waypoint.Note = MakeNote(desc, cmt, elev);
						}
						else if (XR.Name == "desc")
						{
							desc = GetXMLString(ref XR, 0);
							wx.Waypoint.Note = MakeNote(desc, cmt, elev);
						}
						else if (XR.Name == "type")
						{
							type = GetXMLString(ref XR, 0);
							wx.Waypoint.Name = MakeName(nm, type);
						}
						break;
					case XmlNodeType.EndElement:
						if (XR.Name == "wpt")
						{
							return wx;
						}
						break;
				}
			}

			return wx;
		}

		/// <summary>
		/// Gives the name alone when there is no type and the type alone when there is no name:
		/// "Oak" and "Geocache" give "Oak (Geocache)", "" and "Geocache" give "Geocache", and null
		/// with null gives "".
		/// </summary>
		private static string MakeName(string Name, string Type)
		{
			string name = "";
			if(Name != null)
				name = Name;

			if(Type != null && Type.Length > 0)
			{
				if(name.Length > 0)
					name = name + " (" + Type + ")";
				else
					name = Type;
			}

			return name;
		}

		/// <summary>
		/// Joins description, comment and elevation. A description ending in "." is followed by a
		/// space, otherwise by "; ": "Nice view." and "Park here" give "Nice view. Park here",
		/// while "Nice view" gives "Nice view; Park here". Elevation goes in brackets, as in "...
		/// (Elevation: 120)", or stands alone when the rest is empty.
		/// </summary>
		private static string MakeNote(string Desc, string Cmt, string Ele)
		{
			string note = "";
			if(Desc != null)
				note = Desc;

			if(Cmt != null && Cmt.Length > 0)
			{
				if(note.Length > 0)
				{
					if(note.EndsWith("."))
						note = note + " " + Cmt;
					else
						note = note + "; " + Cmt;
				}
				else 
					note = Cmt;
			}

			if(Ele != null && Ele.Length > 0)
			{
				if(note.Length > 0)
					note = note + " (" + Ele + ")";
				else
					note = Ele;
			}

			return note;
		}




		/// <summary>
		/// Cache-waypoint GPX import, also reached from ImportGPSRecordsX. Each wpt is matched by
		/// code to a stored cache waypoint; a matched record keeps the stored ID, and one whose ID
		/// is still below zero gets the next ID. All are added and written at the closing gpx tag.
		/// Inserts are counted in ReadGPXCacheWPT, and replacements are not counted.
		/// </summary>
		public static ImportCounts ImportGPX(string FName, SDS.CacheWaypoints CWs)
		{
			FileStream fs = null;
			XmlTextReader xreader = null;
			STool.Stat s=null;

			SDS.CacheWaypointX wx;
			ArrayList aryW = new ArrayList();

			ImportCounts cnts = new ImportCounts();

			Authorize(Assembly.GetCallingAssembly().FullName);
	
			try
			{
				fs = new FileStream(FName,FileMode.Open);

				xreader = new XmlTextReader(fs);
				xreader.XmlResolver = null;
				s = new STool.Stat("Reading file " + Path.GetFileName(FName) + "...", (int)fs.Length);

				cnts.Reset();

				while(xreader.Read())
				{
					try
					{
					switch (xreader.NodeType)
					{
						case XmlNodeType.Element:
							if (xreader.Name == "wpt")
							{
								wx = ReadGPXCacheWPT(ref xreader, ref cnts, CWs);
								if(wx != null)
								{
									if(wx.ID < 0)
										wx.SetID(CWs.NextID());
									aryW.Add(wx);
								}
            
								if(s.SetProgressValue((int)fs.Position))
								{
									throw new STool.ProgressException();
								}
							}
							break;
						case XmlNodeType.EndElement:
							if (xreader.Name == "gpx")
							{
								if(aryW.Count > 0)
								{
									try{s.Close();}catch{}
									foreach(SDS.CacheWaypointX cwx in aryW)
									{
										CWs.Add(cwx);
									}
									CWs.UpdateCacheWaypointRecords(aryW);
								}
							}
							break;
					}
					}
					catch(STool.ProgressException pe)
					{
						throw;
					}
					catch(Exception e)
					{
						if(!cnts.HadError)
						{
							cnts.HadError = true;
							cnts.ErrorText = "Error processing GPX cache waypoint records.\r\n" + e.Message;
						}
					}
				}
			}
			catch(STool.ProgressException pe)
			{
				throw;
			}
			catch(Exception e)
			{
				if(!cnts.HadError)
				{
					cnts.HadError = true;
					cnts.ErrorText = "Error processing GPX cache waypoint file.\r\n" + e.Message;
				}
			}
			finally
			{
				try{s.Close();}catch{}
				try{fs.Close();}catch{}
			}

			return cnts;
		}

		/// <summary>
		/// Reads one wpt as a cache waypoint. The stored lookup runs at the wpt end tag, after the
		/// name child has set the code, so a match takes over the stored ID and IOffset and
		/// anything else is counted as inserted.
		/// </summary>
		private static SDS.CacheWaypointX ReadGPXCacheWPT(ref XmlTextReader XR, ref ImportCounts Cnts, SDS.CacheWaypoints CWs)
		{
			SDS.CacheWaypointX cw = new SDS.CacheWaypointX();
			SDS.CacheWaypoint_ cw0 = new SDS.CacheWaypoint_(cw);

			STool.stool.DoublePoint p;

			Cnts.TotalCacheWaypoints = Cnts.TotalCacheWaypoints + 1;

			XR.MoveToAttribute("lat");
			p.Y = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);
			XR.MoveToAttribute("lon");
			p.X = double.Parse(XR.Value, System.Globalization.CultureInfo.InvariantCulture);
			cw.CacheWaypoint.Position = p;


			while(XR.Read())
			{
				switch (XR.NodeType)
				{
					case XmlNodeType.Element:
						if (XR.Name == "name")
						{
							cw.Code = GetXMLString(ref XR, 0);
						}
						else if (XR.Name == "cmt")
						{
							cw.CacheWaypoint.Comment = GetXMLString(ref XR, 0);
						}
						else if (XR.Name == "desc")
						{
							cw.CacheWaypoint.Description = GetXMLString(ref XR, 0);
						}
						else if (XR.Name == "sym")
						{
							cw.CacheWaypoint.Type = GetXMLString(ref XR, 0);
						}
						break;
					case XmlNodeType.EndElement:
						if (XR.Name == "wpt")
						{

							SDS.CacheWaypointX foundcw = CWs.FindCacheWaypointByCode(cw.Code);
							if(foundcw != null)
							{
								cw.SetID(foundcw.ID);
								cw.IOffset = foundcw.IOffset;
							}
							else
								Cnts.InsertedCacheWaypoints = Cnts.InsertedCacheWaypoints + 1;

							return cw;
						}
						break;
				}
			}

			return cw;
		}





		/// <summary>
		/// Orders logs newest first by negating the date comparison, and equal dates give 0.
		/// ArrayList.Sort is not stable, so logs with the same date may change order. Both
		/// arguments must be LogX or the cast throws.
		/// </summary>
		public class LogSortComparer : IComparer  
		{
			public int Compare( Object x , Object y )  
			{
				SDS.LogX l1 = (SDS.LogX)x;
				SDS.LogX l2= (SDS.LogX)y;
				DateTime dt1 = l1.LogDate;
				DateTime dt2 = l2.LogDate;
        
				int w1 = dt1.CompareTo(dt2);
				return w1 * -1;
			}
		}
	}
}
