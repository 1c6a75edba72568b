// Stand-in for OpenNETCF.Win32.Registry and RegistryKey (the device registry of the Smart Device
// Framework). Hands on to Microsoft.Win32's registry, which Mono keeps in files, so values persist
// across runs and keep their types (string, int, byte[]).
using System;

namespace OpenNETCF.Win32
{
	public sealed class Registry
	{
		public static readonly RegistryKey CurrentUser = new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
		public static readonly RegistryKey ClassesRoot = new RegistryKey(Microsoft.Win32.Registry.ClassesRoot);
		public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
	}

	public sealed class RegistryKey
	{
		private readonly Microsoft.Win32.RegistryKey key;

		internal RegistryKey(Microsoft.Win32.RegistryKey key)
		{
			this.key = key;
		}

		private static RegistryKey Wrap(Microsoft.Win32.RegistryKey key)
		{
			return key == null ? null : new RegistryKey(key);
		}

		public RegistryKey CreateSubKey(string subkey) { return Wrap(key.CreateSubKey(subkey)); }
		public RegistryKey OpenSubKey(string name) { return Wrap(key.OpenSubKey(name)); }
		public RegistryKey OpenSubKey(string name, bool writable) { return Wrap(key.OpenSubKey(name, writable)); }
		public string[] GetValueNames() { return key.GetValueNames(); }
		public string[] GetSubKeyNames() { return key.GetSubKeyNames(); }
		public object GetValue(string name) { return key.GetValue(name); }
		public object GetValue(string name, object defaultValue) { return key.GetValue(name, defaultValue); }
		public void SetValue(string name, object value) { key.SetValue(name, value); }
		public void Close() { key.Close(); }
	}
}
