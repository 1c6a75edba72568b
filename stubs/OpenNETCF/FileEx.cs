// Stand-in for OpenNETCF.IO.FileEx (file helpers of the Smart Device Framework): hands on to
// System.IO.File.
using System;
using System.IO;

namespace OpenNETCF.IO
{
	public sealed class FileEx
	{
		public static void SetLastAccessTime(string path, DateTime time) { File.SetLastAccessTime(path, time); }
		public static void SetLastWriteTime(string path, DateTime time) { File.SetLastWriteTime(path, time); }
		public static FileAttributes GetAttributes(string path) { return File.GetAttributes(path); }
		public static void SetAttributes(string path, FileAttributes attributes) { File.SetAttributes(path, attributes); }
	}
}
