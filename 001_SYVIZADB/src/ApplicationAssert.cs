using System;
using System.Diagnostics;

namespace SYVIZA.SystemFramework
{
    /// <summary>
    /// Reports failed conditions to the trace listeners; it never throws, so the caller goes on
    /// with its own error handling.
    /// </summary>
    public class ApplicationAssert
    {
        /// <summary>
        /// When condition holds, writes errorText with the caller's line number to the trace.
        /// </summary>
        public static void CheckCondition(bool condition, string errorText, int lineNumber)
        {
            if (condition) Trace.WriteLine(errorText + " (line " + lineNumber + ")");
        }

        /// <summary>
        /// The line number of the caller's call, or 0 where no debug information is at hand.
        /// </summary>
        public static int LineNumber
        {
            get { return new StackFrame(1, true).GetFileLineNumber(); }
        }
    }
}
