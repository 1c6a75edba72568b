// Stand-in for OpenNETCF.IO.Serial Port, DetailedPortSettings and BaudRates (the serial port of the
// Smart Device Framework). The GPS receiver is a device: this stand-in opens the port name as a file
// (a trailing ':' stripped), so a pseudo-terminal such as one made by socat stands for the receiver,
// and buffers what arrives on a background reader.
using System;
using System.IO;
using System.Threading;

namespace OpenNETCF.IO.Serial
{
	public enum BaudRates
	{
		CBR_110 = 110, CBR_300 = 300, CBR_600 = 600, CBR_1200 = 1200, CBR_2400 = 2400,
		CBR_4800 = 4800, CBR_9600 = 9600, CBR_14400 = 14400, CBR_19200 = 19200,
		CBR_38400 = 38400, CBR_57600 = 57600, CBR_115200 = 115200
	}

	public class DetailedPortSettings
	{
		public BaudRates BaudRate = BaudRates.CBR_4800;
	}

	public class Port
	{
		private readonly string portName;
		private readonly MemoryStream received = new MemoryStream();
		private FileStream stream;
		private Thread reader;
		private volatile bool open;

		public DetailedPortSettings Settings;
		public int RThreshold;
		public int InputLen;

		public Port(string portName, DetailedPortSettings settings)
		{
			this.portName = portName.TrimEnd(':');
			Settings = settings;
		}

		public bool IsOpen { get { return open; } }

		public bool Open()
		{
			stream = new FileStream(portName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
			open = true;
			reader = new Thread(Read);
			reader.IsBackground = true;
			reader.Start();
			return true;
		}

		private void Read()
		{
			byte[] buffer = new byte[512];
			try
			{
				int n;
				while (open && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
					lock (received) received.Write(buffer, 0, n);
			}
			catch (IOException) {}
			catch (ObjectDisposedException) {}
		}

		public int InBufferCount
		{
			get { lock (received) return (int)received.Length; }
		}

		/// <summary>Takes up to InputLen buffered bytes (all of them when InputLen is 0).</summary>
		public byte[] Input
		{
			get
			{
				lock (received)
				{
					byte[] all = received.ToArray();
					int n = InputLen <= 0 ? all.Length : Math.Min(InputLen, all.Length);
					byte[] result = new byte[n];
					Array.Copy(all, result, n);
					received.SetLength(0);
					received.Write(all, n, all.Length - n);
					return result;
				}
			}
		}

		public bool Close()
		{
			open = false;
			if (stream != null) stream.Dispose();
			return true;
		}
	}
}
