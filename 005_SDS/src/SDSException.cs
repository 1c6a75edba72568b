/*
 * Library exception whose message starts with a fixed phrase. Depending on the constructor, an
 * extra message and the inner exception's message follow, each on its own line.
 */
using System;

namespace SDS
{
	public class SDSException : Exception
	{
		public SDSException() : base("Smache data structure exception.")
		{
		}

		public SDSException(string auxMessage) : base("Smache data structure exception.\r\n" + auxMessage)
		{
		}

		public SDSException(Exception ex) : base("Smache data structure exception: " + "\r\n" + ex.Message)
		{
		}

		public SDSException(Exception ex, string auxMessage) : base("Smache data structure exception: " + "\r\n" + auxMessage + "\r\n" + ex.Message)
		{
		}
	}
}
