using System;

namespace SExport
{
    /// <summary>
    /// Exception for the SExport stuff
    /// </summary>
    public class SExportException : Exception
    {
        /// <summary>
        /// Smache export default exception
        /// </summary>
        public SExportException() : base("Smache data export exception.") { }

        /// <summary>
        /// Smache export exception with a custom exception message
        /// </summary>
        /// <param name="auxMessage">The Exception message</param>
        public SExportException(string auxMessage)
            : base("Smache data export exception.\r\n" + auxMessage) { }

        /// <summary>
        /// Smache export exception based on an inner exception
        /// </summary>
        /// <param name="ex">Inner Exception</param>
        public SExportException(Exception ex)
            : base("Smache data export exception: \r\n" + ex.Message) { }

        /// <summary>
        /// Smache export exception based on an inner exception, and an extra message
        /// </summary>
        /// <param name="ex">Inner Exception</param>
        /// <param name="auxMessage">The Exception message</param>
        public SExportException(Exception ex, string auxMessage)
            : base("Smache data export exception: \r\n" + auxMessage + "\r\n" + ex.Message) { }
    }

    /// <summary>
    /// Exception thrown when there's an authorization error
    /// </summary>
    public class SExportAuthorizeException : Exception
    {

        /// <summary>
        /// Smache export authorize exception
        /// </summary>
        public SExportAuthorizeException() :
            base("You are not authorized to use this library. (SExport.dll)") { }
    }

    /// <summary>
    /// Counters for the result of an import
    /// </summary>
    public struct ImportCounts
    {
        /// <summary>
        /// How many Files read?
        /// </summary>
        public int Files;

        /// <summary>
        /// How many Cache records inserted?
        /// </summary>
        public int InsertedCaches;

        /// <summary>
        /// How many Cache records updated?
        /// </summary>
        public int UpdatedCaches;
		
		/// <summary>
        /// How many Cache records read?
        /// </summary>
        public int TotalCaches;

        /// <summary>
        /// How many Log records deleted?
        /// </summary>
        public int DeletedLogs;

        /// <summary>
        /// How many Log records inserted?
        /// </summary>
        public int InsertedLogs;

        /// <summary>
        /// How many Log records updated?
        /// </summary>
        public int UpdatedLogs;
		
		/// <summary>
        /// How many Log records read?
        /// </summary>
        public int TotalLogs;

        /// <summary>
        /// How many Bug records deleted?
        /// </summary>
        public int DeletedBugs;

        /// <summary>
        /// How many Bug records inserted?
        /// </summary>
        public int InsertedBugs;

        /// <summary>
        /// How many Bug records updated?
        /// </summary>
        public int UpdatedBugs;

		/// <summary>
        /// How many Bug records read?
        /// </summary>
	    public int TotalBugs;
		
		/// <summary>
		/// How many Additional Waypoint twins were inserted?
		/// </summary>
        public int InsertedWaypoints;

		/// <summary>
        /// Total additional Waypoints in all the "twin" files
        /// </summary>
	    public int TotalWaypoints;

		/// <summary>
        /// How many Cache_Waypoint records inserted?
        /// </summary>
        public int InsertedCacheWaypoints;

        /// <summary>
        /// How many Cache_Waypoint records updated?
        /// </summary>
        public int UpdatedCacheWaypoints;

		/// <summary>
        /// How many Cache-Waypoint records read?
        /// </summary>
	    public int TotalCacheWaypoints;
		
		
		/// <summary>
        /// Error? (will be false unless the import did an exit (return) inside a Catch statement
        /// </summary>
        public bool HadError;
        /// <summary>
        /// Error description, when HadError is true
        /// </summary>
        public string ErrorText;

        /// <summary>
        /// Reset all values
        /// </summary>
        public void Reset()
        {
            // Reset mutates in place like Add, so it has no effect when called on a copy of the
            // struct.
            Files = 0;

            InsertedCaches = 0;
            UpdatedCaches = 0;
			TotalCaches = 0;

            // Only logs and bugs have a Deleted counter. Caches and waypoints have none to reset
            // or sum.
            DeletedLogs = 0;
            InsertedLogs = 0;
            UpdatedLogs = 0;
			TotalLogs = 0;					

            DeletedBugs = 0;
            InsertedBugs = 0;
            UpdatedBugs = 0;
			TotalBugs = 0;
			
			// Waypoints have no Updated counter, only inserted and total.
			InsertedWaypoints = 0;
			TotalWaypoints = 0;			

			InsertedCacheWaypoints = 0;
            UpdatedCacheWaypoints = 0;
			TotalCacheWaypoints = 0;
			
            HadError = false;
            // A struct built with default or new has ErrorText null, not empty. Only after Reset
            // is it "", so readers should handle both.
            ErrorText = "";
        }

        /// <summary>
        /// Add another counts struct
        /// </summary>
        /// <param name="Cnt">Counts struct to add</param>
        public void Add(ImportCounts Cnt)
        {
            // Add changes this value in place because ImportCounts is a struct. Calling it on a
            // copy, such as one returned by a property or held in a readonly field, updates only
            // that copy and the caller's totals stay unchanged.
            Files += Cnt.Files;

            InsertedCaches += Cnt.InsertedCaches;
            UpdatedCaches += Cnt.UpdatedCaches;
			// Totals are summed on their own, not worked out from inserted plus updated. Adding
			// {Inserted 2, Updated 1, Total 5} to {1, 0, 3} gives {3, 1, 8}.
			TotalCaches   += Cnt.TotalCaches;

            DeletedLogs += Cnt.DeletedLogs;
            InsertedLogs += Cnt.InsertedLogs;
            UpdatedLogs += Cnt.UpdatedLogs;
			TotalLogs += Cnt.TotalLogs;

            DeletedBugs += Cnt.DeletedBugs;
            InsertedBugs += Cnt.InsertedBugs;
            UpdatedBugs += Cnt.UpdatedBugs;
			TotalBugs  += Cnt.TotalBugs;

			// This follows the same field list as Reset. A counter added to the struct must be
			// added in both methods, or it will not be cleared or summed.
			InsertedWaypoints += Cnt.InsertedWaypoints;
			TotalWaypoints += Cnt.TotalWaypoints;	

			InsertedCacheWaypoints += Cnt.InsertedCacheWaypoints;
			UpdatedCacheWaypoints += Cnt.UpdatedCacheWaypoints;
			TotalCacheWaypoints += Cnt.TotalCacheWaypoints;
		}
	
	}

}
