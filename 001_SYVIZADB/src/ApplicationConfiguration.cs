using System;
using System.Configuration;

namespace SYVIZA.SystemFramework
{
    /// <summary>
    /// The application's settings that the libraries read.
    /// </summary>
    public class ApplicationConfiguration
    {
        /// <summary>
        /// The appSettings value "DataBaseType" ("Sql Server", "Oracle", "OleDb" or "ODBC"), or null
        /// where none is set.
        /// </summary>
        public static string DataBaseType
        {
            get { return ConfigurationManager.AppSettings["DataBaseType"]; }
        }
    }
}
