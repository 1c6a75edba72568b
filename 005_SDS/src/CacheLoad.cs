/*
 * Keeps cache objects in three tables (Loaded, Unavailable and Ignored), each keyed by the cache
 * ID as text, and answers lookups, lists and counts across them. The int overloads convert the ID
 * with ToString, so the string indexer expects the same decimal form. Lookups check Loaded first,
 * then Unavailable, then Ignored, and give null when no table holds the ID.
 */
using System.Windows.Forms;
using System.Collections;


namespace SDS
{
	public class CacheLoad
	{
		public Hashtable Loaded;
		public Hashtable Unavailable;
		public Hashtable Ignored;

		public CacheLoad()
		{
			Loaded = new Hashtable();
			Unavailable = new Hashtable();
			Ignored = new Hashtable();
		}

		/// <summary>
		/// Forwards to the string indexer, so ID 42 is looked up under the key "42".
		/// </summary>
		public CacheX this[int CacheID]
		{
			get
			{
				return this[CacheID.ToString()];
			}
		}


		public CacheX this[string CacheID]
		{
			get
			{
				if (Loaded.ContainsKey(CacheID.ToString()))
				{
					return (CacheX)Loaded[CacheID.ToString()];
				}
				else if (Unavailable.ContainsKey(CacheID.ToString()))
				{
					return (CacheX)Unavailable[CacheID.ToString()];
				}
				else if (Ignored.ContainsKey(CacheID.ToString()))
				{
					return (CacheX)Ignored[CacheID.ToString()];
				}
				else
				{
					return null;
				}
			}
		}


		/// <summary>
		/// Returns the table that holds the ID, using the same Loaded, Unavailable, Ignored order
		/// as the indexer, or null if no table holds it.
		/// </summary>
		public Hashtable GetList(int CacheID)
		{
			if (Loaded.ContainsKey(CacheID.ToString()))
			{
				return Loaded;
			}
			else if (Unavailable.ContainsKey(CacheID.ToString()))
			{
				return Unavailable;
			}
			else if(Ignored.ContainsKey(CacheID.ToString()))
			{
				return Ignored;
			}
			else
			{
				return null;
			}
		}


		public ArrayList NonIgnoredList()
		{
			// Loaded entries come first, then unavailable ones. Within each table the order is
			// whatever the Hashtable yields.
			ArrayList x = new ArrayList(Loaded.Values);

			x.AddRange(Unavailable.Values);

			return x;
		}


		public ArrayList FullList()
		{
			ArrayList x = new ArrayList(Loaded.Values);

			x.AddRange(Unavailable.Values);
			x.AddRange(Ignored.Values);

			return x;
		}


		public int Count
		{
			get 
			{
				return Loaded.Count + Unavailable.Count + Ignored.Count;
			}
		}


		public int NonIgnoredCount
		{
			get
			{
				return Loaded.Count + Unavailable.Count;
			}
		}

		/// <summary>
		/// ContainsValue scans every value in each table, so this check is linear in the number of
		/// entries, unlike Contains(int).
		/// </summary>
		public bool Contains(CacheX TheCache)
		{
			return (Loaded.ContainsValue(TheCache) || Unavailable.ContainsValue(TheCache) || Ignored.ContainsValue(TheCache));
		}


		public bool Contains(int CacheID)
		{
			return (Loaded.ContainsKey(CacheID.ToString()) || Unavailable.ContainsKey(CacheID.ToString()) || Ignored.ContainsKey(CacheID.ToString()));
		}
	}

}
