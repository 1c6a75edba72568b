// Stand-in for OpenNETCF.Diagnostics.Process (process start of the Smart Device Framework):
// hands on to System.Diagnostics.Process.
using System;

namespace OpenNETCF.Diagnostics
{
	public sealed class Process
	{
		public static void Start(string fileName, string arguments)
		{
			System.Diagnostics.Process.Start(fileName, arguments);
		}
	}
}
