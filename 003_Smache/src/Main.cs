/// <summary>
/// Holds seven static Hashtable fields that any code in this assembly can read or replace; none is
/// assigned here, so each stays null until other code creates it.
/// </summary>
internal class LookupTables
{
    internal static System.Collections.Hashtable CacheFilterFields;
    internal static System.Collections.Hashtable SettingsTable;
    internal static System.Collections.Hashtable ItemTable;
    internal static System.Collections.Hashtable ErrorTable;
    internal static System.Collections.Hashtable CacheColumnNames;
    internal static System.Collections.Hashtable DetailNames;
    internal static System.Collections.Hashtable ExportPanelNames;
}

namespace Smache
{
    using Microsoft.Win32;
    using Microsoft.WindowsCE.Forms;
    using OpenNETCF.Win32;
    using OpenNETCF.Windows.Forms;
    using STool;
    using System;
    using System.Collections;
    using System.IO.Ports;
    using System.Security.Cryptography;
    using System.Timers;
    using System.Windows.Forms;

    public delegate void AltitudeEventHandler(double Altitude);

    /// <summary>
    /// Takes a code string and returns a bool result, so any method with that shape can be passed
    /// as the check.
    /// </summary>
    public delegate bool CheckCode(string Code);

    /// <summary>
    /// Handlers receive latitude and longitude first, then speed, direction and the fix time as
    /// separate arguments.
    /// </summary>
    public delegate void PositionEventHandler(double Lat, double Lon, double Speed, double Direction, DateTime GPSDate);

    /// <summary>
    /// Carries the position, horizontal and vertical dilution of precision values together with the
    /// satellite count and a status value.
    /// </summary>
    public delegate void StatusEventHandler(double PDOP, double HDOP, double VDOP, int SVCount, GPSData.GPSStatusTypes Status);
}
