/*
 * Keeps an ordered list of recently used caches, newest first, stored in a fixed 48-byte block of
 * twelve 4-byte cache IDs.
 */
using System;
using System.Collections;

namespace SDS
{
	public class RecentPair
	{
		public int ID;
		public string GCID;
		public string Name;
		public RecentPair()
		{
			ID = 0;
			GCID = "";
			Name = "";
		}
	}
	public class RecentList : IEnumerable
	{
		ArrayList vList;

		public RecentList()
		{
			vList = new ArrayList();
		}
		/// <summary>
		/// Reads all twelve slots; a slot whose ID the shared caches return null for is dropped.
		/// </summary>
		public RecentList(byte[] FileData, Caches Cs)
		{
			if (Locations.Authorized == false)
			{
				throw new SDSAuthorizedException();
			}
			RecentPair rp;
			CacheX tCx;
			vList = new ArrayList();
			for (int i = 0; i < 12; i++)
			{
				rp = new RecentPair();
				rp.ID = BitConverter.ToInt32(FileData, i * 4);
				tCx = Cs[rp.ID];
				if(tCx != null)
				{
					if (tCx.Status == Caches.LoadStatus.Cache || tCx.Status == Caches.LoadStatus.Detail)
					{
						rp.GCID = tCx.Cache.CacheID;
						rp.Name = tCx.Cache.Name;
					}
					vList.Add(rp);
				}
			}
		}
		public IEnumerator GetEnumerator()
		{
			return vList.GetEnumerator();
		}
		public RecentPair this[int Index]
		{
			get
			{
				return (RecentPair)vList[Index];
			}
		}
		/// <summary>
		/// Puts the cache first and drops any older entry with the same ID. The counter starts at 1
		/// and counts every old entry visited, including a skipped duplicate, so with RecentCnt 3
		/// and [A,B,C,D], adding E gives [E,A,B].
		/// </summary>
		public void Add(Cache_ C, int RecentCnt)
		{
			int i = 1;
			ArrayList vlist = new ArrayList();
			RecentPair rp = new RecentPair();

			rp.GCID = C.CacheID;
			rp.Name = C.Name;
			rp.ID = C.ID;
			vlist.Add(rp);
			foreach (RecentPair p in vList)
			{
				if (p.ID != rp.ID)
				{
					vlist.Add(p);
				}
				i++;
				if (i == RecentCnt)
				{
					break;
				}
			}
			vList = vlist;
		}
		public void Shrink(int RecentCnt)
		{
			ArrayList al = new ArrayList();
			int i = 0;

			foreach (RecentPair rp in vList)
			{
				i++;
				if (i > RecentCnt)
				{
					break;
				}
				al.Add(rp);
			}
			vList = al;
		}
		public int Count
		{
			get
			{
				return vList.Count;
			}
		}
		public byte[] FileString
		{
			get
			{
				byte[] FS = new byte[48];

				for (int i = 0; i < 12; i++)
				{
					// Slots past the end of the list are written as 0.
					BitConverter.GetBytes(vList.Count > i ? ((RecentPair)vList[i]).ID : 0).CopyTo(FS, i * 4);
				}
				return FS;
			}
		}
	}
}
