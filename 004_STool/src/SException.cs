/*
 * Declares three exception types that differ only in the fixed message each one builds.
 * SToolException's overloads add caller text or another exception's message after a common prefix,
 * with each part joined by "\r\n".
 */
using System;
using System.Windows.Forms;



namespace STool
{
    #region ProgressException

    public class ProgressException : Exception
    {
        public ProgressException() : base("Process was cancelled.") { }

    } 
    #endregion

    #region SToolException

    public class SToolException : Exception
    {
        public SToolException() : base("Smache tool exception.") { }
        /// <summary>
        /// With auxMessage "bad file", Message becomes "Smache tool exception.\r\nbad file".
        /// </summary>
        public SToolException(string auxMessage) : base("Smache tool exception.\r\n" + auxMessage) { }
        /// <summary>
        /// ex is not passed to the base constructor, so only its Message text is carried over and
        /// InnerException stays unset.
        /// </summary>
        public SToolException(Exception ex) : base("Smache tool exception: \r\n" + ex.Message) { }
        /// <summary>
        /// The caller's text comes before ex.Message, each on its own line below the prefix.
        /// </summary>
        public SToolException(Exception ex, string auxMessage) : base("Smache tool exception: \r\n" + auxMessage + "\r\n" + ex.Message) { }
    } 
    #endregion

    #region SToolAuthorizeException

    public class SToolAuthorizeException : Exception
    {
        public SToolAuthorizeException() : base("You are not authorized to use this library. (STool.dll)") { }
    } 
    #endregion

}
