using System;
using System.Windows.Forms;

namespace STool
{
    #region STool

    /// <summary>
    /// Contains a bunch of general tools.
    /// </summary>
    public class stool
    {
        public const string DLLVersion = "0.2";
        /// <summary>
        /// The distance methods work in meters inside and convert to one of these units only at the
        /// end.
        /// </summary>
        public enum DistanceUnits { Feet, Miles, Meters, Kilometers, Yards };
        /// <summary>
        /// Month-first pattern. DATEFORMAT returns it when the system short date starts with the
        /// month.
        /// </summary>
        public const string DATEFORMATX = "M/d/yy";
        public const string NOMAP = "Total Caches";

        #region Coordinate Structure

        public struct DoublePoint
        {
            public double X;
            public double Y;
        }
        #endregion

        #region Number/Letter Conversion

        /// <summary>
        /// This function converts Decimal Degrees to Degrees : Decimal minutes
        /// </summary>
        public static string DDtoDM(double DD, int RoundNumber, bool AddSymbols)
        {
            // Get the Minutes
            double MM = (DD % 1) * 60;
            // A negative RoundNumber leaves the value unrounded, and the same holds in every
            // converter below.
            if (RoundNumber >= 0)
                MM = System.Math.Round(MM, RoundNumber);
            if (AddSymbols)
                return (DD < 0 ? "-" : "") + Math.Abs(Fix(DD)) + "° " + System.Math.Abs(MM) + "'";
            else
                return (DD < 0 ? "-" : "") + Math.Abs(Fix(DD)) + " " + System.Math.Abs(MM);
        }

        /// <summary>
        /// This function converts Decimal Degrees to Degrees : Minutes : Seconds
        /// </summary>
        public static string DDtoDMS(double DD, int RoundNumber, bool AddSymbols)
        {
            // The seconds come from the part of the minutes after the point. Only the seconds are
            // rounded; the minutes are cut to a whole number with Fix.
            double MM = (DD % 1) * 60;
            double SS = (MM % 1) * 60;
            if (RoundNumber >= 0)
                SS = Math.Round(SS, RoundNumber);
            if (AddSymbols)
                return (DD < 0 ? "-" : "") + Math.Abs(Fix(DD)) + "° " + System.Math.Abs(stool.Fix(MM)) + "' " + System.Math.Abs(SS) + "\"";
            else
                return (DD < 0 ? "-" : "") + Math.Abs(Fix(DD)) + " " + System.Math.Abs(stool.Fix(MM)) + " " + System.Math.Abs(SS);

        }

        /// <summary>
        /// This function converts Degrees : Decimal minutes to Decimal degrees
        /// </summary>
        public static string DMtoDD(string DM, int RoundNumber, bool AddSymbols)
        {
            double DD = 0;
            double MM = 0;
            double Val;
            int Sign;

            bool CoordIsNeg = false;
            // A W or S anywhere in the text makes the result negative, and so does a minus sign on
            // the degrees.
            if ((DM.ToUpper().IndexOf("W") >= 0) || (DM.ToUpper().IndexOf("S") >= 0))
                CoordIsNeg = true;
            // The letters have to be removed before splitting, or "N47 30.5" would not parse as a
            // number.
            DM = NoDirection(DM);

            string[] Parts = DM.Split(" ".ToCharArray());

            if (Parts.Length >= 1)
            {
                DD = double.Parse(Parts[0]);
                if (Parts.Length >= 2)
                    MM = double.Parse(Parts[1]);
            }

            if ((DD < 0) || CoordIsNeg || DM.StartsWith("-"))
                Sign = -1;
            else
                Sign = 1;
            // Example: "N 47 30.5" becomes 47 + 30.5 / 60 = 47.508333.
            Val = Sign * (System.Math.Abs(DD) + (System.Math.Abs(MM) / 60));
            if (RoundNumber >= 0)
                Val = Math.Round(Val, RoundNumber);
            if (AddSymbols)
                return Val.ToString() + "°";
            else
                return Val.ToString();
        }

        /// <summary>
        /// This function converts Degrees : Minutes : Seconds to Decimal degrees
        /// </summary>
        public static string DMStoDD(string DMS, int RoundNumber, bool AddSymbols)
        {
            double DD = 0;
            double MM = 0;
            double SS = 0;
            double Val;
            int Sign;

            bool CoordIsNeg = false;
            if ((DMS.ToUpper().IndexOf("W") >= 0) || (DMS.ToUpper().IndexOf("S") >= 0))
                CoordIsNeg = true;
            DMS = NoDirection(DMS);

            string[] Parts = DMS.Split(" ".ToCharArray());

            if (Parts.Length >= 1)
            {
                DD = double.Parse(Parts[0]);
                if (Parts.Length >= 2)
                {
                    MM = double.Parse(Parts[1]);
                    if (Parts.Length >= 3)
                        SS = double.Parse(Parts[2]);
                }
            }

            if ((DD < 0) || CoordIsNeg || DMS.StartsWith("-"))
                Sign = -1;
            else
                Sign = 1;
            // Seconds are turned into minutes first, then minutes into degrees. For example, 47 30
            // 30 gives 47 + (30 + 0.5) / 60 = 47.508333.
            Val = Sign * (System.Math.Abs(DD) + ((System.Math.Abs(MM) + (System.Math.Abs(SS) / 60)) / 60));
            
            if (RoundNumber >= 0)
                Val = Math.Round(Val, RoundNumber);
            if (AddSymbols)
                return Val.ToString() + "°";
            else
                return Val.ToString();
        }

        /// <summary>
        /// This function converts Degrees : Decimal minutes to Degrees : Minutes : Seconds
        /// </summary>
        public static string DMtoDMS(string DM, int RoundNumber, bool AddSymbols)
        {
            double DD = 0;
            double MM = 0;

            bool CoordIsNeg = false;
            if ((DM.ToUpper().IndexOf("W") >= 0) || (DM.ToUpper().IndexOf("S") >= 0))
                CoordIsNeg = true;
            DM = NoDirection(DM);

            string[] Parts = DM.Split(" ".ToCharArray());

            if (Parts.Length >= 1)
            {
                // The degrees part goes through int.Parse, so it must be a whole number, or a
                // FormatException is thrown.
                DD = int.Parse(Parts[0]) * (CoordIsNeg ? -1 : 1);
                if (Parts.Length >= 2)
                    MM = double.Parse(Parts[1]);
            }

            // Only the part of the minutes after the point becomes seconds. For example, 30.5
            // minutes gives 30' and 30".
            double SSa = (MM % 1) * 60;
            if (RoundNumber >= 0)
                SSa = Math.Round(SSa, RoundNumber);
            if (AddSymbols)
                return (CoordIsNeg || DM.StartsWith("-") ? "-" : "") + Math.Abs(Fix(DD)) + "° " + System.Math.Abs(stool.Fix(MM)) + "' " + System.Math.Abs(SSa) + "\"";
            else
                return (CoordIsNeg || DM.StartsWith("-") ? "-" : "") + Math.Abs(Fix(DD)) + " " + System.Math.Abs(stool.Fix(MM)) + " " + System.Math.Abs(SSa);
        }

        /// <summary>
        /// This function converts Degrees : Minutes : Seconds to Degrees : Decimal minutes
        /// </summary>
        public static string DMStoDM(string DMS, int RoundNumber, bool AddSymbols)
        {
            double DD = 0;
            double MM = 0;
            double SS = 0;

            bool CoordIsNeg = false;
            if ((DMS.ToUpper().IndexOf("W") >= 0) || (DMS.ToUpper().IndexOf("S") >= 0))
                CoordIsNeg = true;
            DMS = NoDirection(DMS);

            string[] Parts = DMS.Split(" ".ToCharArray());

            if (Parts.Length >= 1)
            {
                DD = int.Parse(Parts[0]) * (CoordIsNeg ? -1 : 1);
                if (Parts.Length >= 2)
                {
                    MM = double.Parse(Parts[1]);
                    if (Parts.Length >= 3)
                        SS = double.Parse(Parts[2]);
                }
            }

            // Example: 30 minutes and 30 seconds give 30 + 30 / 60 = 30.5 minutes.
            MM = MM + (SS / 60);
            if (RoundNumber >= 0)
                MM = Math.Round(MM, RoundNumber);
            if (AddSymbols)
                return (CoordIsNeg || DMS.StartsWith("-") ? "-" : "") + Math.Abs(DD) + "° " + Math.Abs(MM) + "'";
            else
                return (CoordIsNeg || DMS.StartsWith("-") ? "-" : "") + Math.Abs(DD) + " " + Math.Abs(MM);
        }

        /// <summary>
        /// This function will get rid of any letters ann symbols within a coordinate
        /// </summary>
        public static string NoDirection(string Coord)
        {
            // Every letter N, S, E and W, in either case, is removed along with the degree and
            // quote signs. The sign has to be read from the text before this call, because the
            // letters are gone afterwards.
            Coord = Coord.Replace("W", " ");
            Coord = Coord.Replace("w", " ");
            Coord = Coord.Replace("S", " ");
            Coord = Coord.Replace("s", " ");
            Coord = Coord.Replace("N", " ");
            Coord = Coord.Replace("n", " ");
            Coord = Coord.Replace("E", " ");
            Coord = Coord.Replace("e", " ");
            Coord = Coord.Replace("°", " ");
            Coord = Coord.Replace("\"", " ");
            Coord = Coord.Replace("'", " ");
            // Runs of spaces are reduced to single spaces, so that Split returns exactly one part
            // for each number.
            while (Coord.IndexOf("  ") >= 0)
                Coord = Coord.Replace("  ", " ");
            return Coord.Trim();
        }
        #endregion

        #region Various Distance Calculations
        /// <summary>
        /// This function calculates the distance between 2 lat/long points
        /// </summary>
        public static double LatLongDist(double Lat1, double Lon1, double Lat2, double Lon2, DistanceUnits OutUnits)
        {
            // The distance is always worked out in meters first and then converted. Any unit not
            // handled below comes back in meters.
            double DistMeters = LatLongDist(Lat1, Lon1, Lat2, Lon2);
            switch (OutUnits)
            {
                case DistanceUnits.Yards:
                    return ToYards(DistMeters);
                case DistanceUnits.Miles:
                    return ToMiles(DistMeters);
                case DistanceUnits.Feet:
                    return ToFeet(DistMeters);
                case DistanceUnits.Kilometers:
                    return ToKilometers(DistMeters);
                default:
                    return DistMeters;
            }
        }

        /// <summary>
        /// This function calculates the distance between 2 lat/long points
        /// </summary>
        public static double LatLongDist(double Lat1, double Lon1, double Lat2, double Lon2)
        {
            try
            {
                double lat1f, lon1f, lat2f, lon2f;
                // Earth radius in kilometers for the haversine formula. Multiplying by 1000 at the
                // end gives meters.
                double R = 6372;
                // Dividing by 360 / 2π turns degrees into radians.
                lat1f = Lat1 / (360 / (2 * System.Math.PI));
                lon1f = Lon1 / (360 / (2 * System.Math.PI));
                lat2f = Lat2 / (360 / (2 * System.Math.PI));
                lon2f = Lon2 / (360 / (2 * System.Math.PI));
                double dLat = lat2f - lat1f;
                double dLon = lon2f - lon1f;

                double a = System.Math.Pow(System.Math.Sin(dLat / 2), 2) + System.Math.Cos(lat1f) * System.Math.Cos(lat2f) * System.Math.Pow(System.Math.Sin(dLon / 2), 2);
                double c = 2 * System.Math.Atan2(System.Math.Sqrt(a), System.Math.Sqrt(1 - a));
                // Example: two points one degree of latitude apart give 6372 * 0.0174533 * 1000 ≈
                // 111,212 m.
                return R * c * 1000;
            }
            catch
            {
                // Any exception gives a distance of 0.
                return 0;
            }
        }

        public static double GetAngle(double Lat1, double Lon1, double Lat2, double Lon2)
        {
            try
            {
                // The result is the heading plus 90, as the compass's north needle takes it:
                // north gives 90, east 180, south 270 and west 0.
                // Xdir is the east-west leg measured along Lat1 and Ydir is the north-south leg
                // along Lon1. Both are distances in feet and never negative, so the quadrant has
                // to come from comparing the coordinates below.
                double Xdir = LatLongDist(Lat1, Lon1, Lat1, Lon2, stool.DistanceUnits.Feet);
                double Ydir = LatLongDist(Lat1, Lon1, Lat2, Lon1, stool.DistanceUnits.Feet);
                // The Atan call below would divide by zero here, so equal longitudes are handled
                // first.
                if (Xdir == 0)
                {
                    if (Lat1 < Lat2)
                        return 90;
                    else
                        return 270;
                }
                if (Ydir == 0)
                {
                    if (Lon1 < Lon2)
                        return 180;
                    else
                        return 0;
                }
                // 57.2957... is degrees per radian. The int cast cuts the angle down to whole
                // degrees, in the range 0 to 90.
                double offset = (int)(Math.Atan(Ydir / Xdir) * 57.29577951308232);
                if (Lat1 < Lat2)
                {
                    if (Lon1 < Lon2)
                        offset = 180 - offset;
                }
                else
                {
                    if (Lon1 < Lon2)
                        offset = 180 + offset;
                    else
                        offset = 360 - offset;
                }
                // When Lat1 < Lat2 and Lon1 >= Lon2, the offset is returned unchanged.
                return offset;
            }
            catch
            {
                // -721 lies outside any angle, so callers can tell a failure apart from a result.
                return -721;
            }
        }
        #endregion

        #region Distance Conversion
        public static double FeetToMeters(double Feet)
        {
            // The factor is feet per meter, and MilesToMeters uses the same pattern with miles per
            // meter. Each is the reverse of ToFeet or ToMiles.
            return Feet / 3.280839895;
        }

        public static double MilesToMeters(double Miles)
        {
            return Miles / .0006213712;
        }

        /// <summary>
        /// This function converts Meters to Feet
        /// </summary>
        public static double ToFeet(double Meters)
        {
            return Meters * 3.280839895;
        }
        /// <summary>
        /// This function converts Meters to Yards
        /// </summary>
        public static double ToYards(double Meters)
        {
            return Meters * 1.093613298333333;
        }
        /// <summary>
        /// This function converts Meters to Kilometers
        /// </summary>
        public static double ToKilometers(double Meters)
        {
            return Meters / 1000;
        }
        /// <summary>
        /// This function converts Meters to Miles
        /// </summary>
        public static double ToMiles(double Meters)
        {
            return Meters * .0006213712;
        }
        #endregion

        /// <summary>
        /// This function converts a text string into a double degree
        /// This string can be in DD, DM, or DMS
        /// </summary>
        public static double TextToDegree(string Txt)
        {
            // -181 lies outside every valid latitude and longitude, so it marks text that could
            // not be read. It is returned whenever parsing fails.
            double C = -181;
            bool CoordIsNeg = false;

            try
            {
                /// No Need to convert anything
                if (IsNumeric(Txt))
                    return double.Parse(Txt);

                if ((Txt.ToUpper().IndexOf("W") >= 0) || (Txt.ToUpper().IndexOf("S") >= 0))
                    CoordIsNeg = true;
                // Because the letters are stripped here, DMtoDD and DMStoDD see no W or S, and the
                // sign is applied only once, by the multiplication below.
                Txt = NoDirection(Txt);
                string[] Split = Txt.Trim().Split(" ".ToCharArray());
                // The number of parts picks the format: one part is DD, two are DM, three are DMS.
                // Four or more parts leave -181.
                if (Split.Length == 1) // should be numeric
                    C = double.Parse(Txt) * (CoordIsNeg ? -1 : 1);
                else if (Split.Length == 2)
                    C = double.Parse(DMtoDD(Txt, -1, false)) * (CoordIsNeg ? -1 : 1);
                else if (Split.Length == 3)
                    C = double.Parse(DMStoDD(Txt, -1, false)) * (CoordIsNeg ? -1 : 1);
            }
            catch
            {
                C = -181;
            }
            return C;
        }

        /// <summary>
        /// This function checks to see if the sent string is a number
        /// </summary>
        public static bool IsNumeric(string S)
        {
            // Parsing uses the current culture, so which decimal separator is accepted depends on
            // the system setting.
            try
            {
                double.Parse(S);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// This function checks to see if the sent string is a date
        /// </summary>
        public static bool IsDate(string S)
        {
            try
            {
                DateTime.Parse(S);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// This function converts the sent double into an integer by
        /// removing all digits past the decimal point
        /// </summary>
        public static int Fix(double Value)
        {
            // Value % 1 keeps the sign of Value, so subtracting it moves the number toward zero.
            // For example, -122.5 becomes -122.
            double D = Value % 1;
            return (int)(Value - D);
        }

        /// <summary>
        /// This function converts a bool to an int, 0 = false, 1 = true
        /// </summary>
        public static int BoolToInt(bool Value)
        {
            if (Value)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// This funciton simply returns "Yes" or "No" depnding on the truth of the input
        /// </summary>
        public static string YesOrNo(bool Value)
        {
            if (Value)
                return "Yes";
            else
                return "No";
        }

        /// <summary>
        /// This function encodes or decodes a hint by rotating its letters by 13 places
        /// </summary>
        public static string HintEncrypt(string TheHint)
        {
            // ROT13. Running it a second time gives back the original text.
            string Out = "";
            char[] C = TheHint.ToCharArray();
            foreach (char X in C)
            {
                // 65 to 90 is A to Z, and 77 is M. Letters up to M move forward 13 places, and the
                // rest move back 13.
                if ((X >= 65) && (X <= 90))
                {
                    if (X <= 77)
                        Out += (char)(X + 13);
                    else
                        Out += (char)(X - 13);
                }
                else if ((X >= 97) && (X <= 122))
                {
                    if (X <= 109)
                        Out += (char)(X + 13);
                    else
                        Out += (char)(X - 13);
                }
                else
                    Out += X;
            }
            return Out;
        }

        /// <summary>
        /// This function returns the US date formate "M/d/yy" when the system's
        /// short date starts with the month, otherwise the international format "d/M/yy"
        /// </summary>
        public static string DATEFORMAT
        {
            get
            {
                DateTime Now = DateTime.Now;
                string ShortDate = Now.ToShortDateString();
                // The check on the character after the month number matters. If the month is 1 and
                // the short date starts with "12", the leading 1 belongs to the day 12, not the
                // month, and the next character is a digit. The format is worked out again from
                // the current date on every read.
                if (ShortDate.StartsWith(Now.Month.ToString()) && !IsNumeric(ShortDate.Substring(Now.Month.ToString().Length, 1)))
                    return DATEFORMATX;
                return "d/M/yy";
            }
        }
    }

    #endregion
}
