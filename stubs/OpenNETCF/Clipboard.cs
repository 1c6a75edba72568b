// Stand-in for OpenNETCF.Windows.Forms.Clipboard (the device clipboard of the Smart Device
// Framework): hands on to System.Windows.Forms.Clipboard.
using System;

namespace OpenNETCF.Windows.Forms
{
	public sealed class Clipboard
	{
		public static void SetClipboardText(string text) { System.Windows.Forms.Clipboard.SetText(text); }
		public static string GetClipboardText() { return System.Windows.Forms.Clipboard.GetText(); }
	}
}
