/*
 * Loads and saves a SQL Server connection's settings in a registry key and checks them against a
 * live server, in two matching halves: GetConnectionString rebuilds a connection string from named
 * values, and SetConnectionString writes the same names back, with the password passed through
 * Encrypt in each direction. GetDatabases and GetServers fill pick lists. GetDatabases runs a
 * query over a catalog-less connection. GetServers asks the ODBC driver manager for the server
 * list through SQLBrowseConnect. TryConnection and IsValidConnection test a string by opening a
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using Microsoft.Win32;

namespace Preference.PrefDataSourceNet
{
   public static class DataProvider
   {
      /// <summary>
      /// Handle types, the attribute id and return codes passed to or checked against the ODBC
      /// calls below; SQL_NEED_DATA is what SQLBrowseConnect returns while the browse still lacks
      /// attributes, which is the case GetServers relies on.
      /// </summary>
      private const short SQL_HANDLE_ENV = 1;
      private const short SQL_HANDLE_DBC = 2;

      private const int SQL_ATTR_ODBC_VERSION = 200;
      private const int SQL_OV_ODBC3 = 3;

      private const short SQL_SUCCESS = 0;
      private const short SQL_NEED_DATA = 99;

      /// <summary>
      /// Initial size of the browse result buffer; GetServers grows it when the driver reports a
      /// longer result.
      /// </summary>
      private const short DEFAULT_RESULT_SIZE = 1024;
      /// <summary>
      /// The browse request names only the driver, so the driver's first reply lists the servers as
      /// the next attribute to choose.
      /// </summary>
      private const string SQL_DRIVER_STR = "DRIVER=SQL SERVER";

      [DllImport("odbc32.dll")]
      private static extern short SQLAllocHandle(short hType, IntPtr inputHandle, out IntPtr outputHandle);

      [DllImport("odbc32.dll")]
      private static extern short SQLSetEnvAttr(IntPtr henv,
         int attribute, IntPtr valuePtr, int strLength);

      [DllImport("odbc32.dll")]
      private static extern short SQLFreeHandle(
         short hType,
         IntPtr handle);

      [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
      private static extern short SQLBrowseConnect(IntPtr hconn,
         StringBuilder inString, short inStringLength, StringBuilder outString,
         short outStringLength, out short outLengthNeeded);

      /// <summary>
      /// Returns null when the key has no "Server" value; once "Server" exists, the "Database",
      /// "TrustedConnection", "User" and "Password" values are read without null checks, so they
      /// must all be present, as SetConnectionString always writes them together.
      /// </summary>
      public static string GetConnectionString(RegistryKey registryKey)
      {
         SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();

         if (registryKey.GetValue("Server") != null)
         {
            builder.DataSource = registryKey.GetValue("Server").ToString();
            builder.InitialCatalog = registryKey.GetValue("Database").ToString();
            // TrustedConnection is stored as a DWord, so any nonzero number reads back as true.
            builder.IntegratedSecurity = Convert.ToBoolean(registryKey.GetValue("TrustedConnection"));
            builder.UserID = registryKey.GetValue("User").ToString();

            // Decrypt the registry
            string strEncryptedPassword = registryKey.GetValue("Password").ToString();

            // An empty stored password skips Base64 decoding and decryption, mirroring
            // SetConnectionString, which stores an empty password without encrypting it.
            if (!string.IsNullOrEmpty(strEncryptedPassword))
               strEncryptedPassword = Encrypt.DecryptString(strEncryptedPassword);

            builder.Password = strEncryptedPassword;

            return builder.ToString();
         }
         else
            return null;
      }

      /// <summary>
      /// Lists the user databases the login can reach on the server named in the string, leaving
      /// out system and sample databases; connection or query errors propagate to the caller.
      /// </summary>
      public static string[] GetDatabases(string strConnectionString)
      {
         List<string> arrDatabases = new List<string>();
         SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(strConnectionString);
         // The catalog is cleared so the connection opens on the login's default database, letting
         // this work before a database has been chosen.
         builder.InitialCatalog = string.Empty;

         using (SqlConnection connection = new SqlConnection(builder.ToString()))
         {
            // has_dbaccess(name)=1 keeps only databases the current login may use.
            const string SQL_STRING =
               "SELECT name FROM master..sysdatabases WHERE "
               + "has_dbaccess(name)=1 AND name NOT IN (N'master'," +
               "N'tempdb',N'model'," +
               "N'msdb',N'pubs', " +
               "N'Northwind'," +
               "N'AdventureWorks'," +
               "N'AdventureWorksDW'," +
               "N'ReportServer'," +
               "N'ReportServerTempDB')";

            using (SqlCommand command = new SqlCommand(SQL_STRING, connection))
            {
               connection.Open();
               using (SqlDataReader reader = command.ExecuteReader())
               {
                  while (reader.Read())
                  {
                     arrDatabases.Add(reader.GetString(0));
                  }
               }
               connection.Close();
            }
         }

         return arrDatabases.ToArray();
      }

      /// <summary>
      /// Returns the available SQL servers on the network.
      /// </summary>
      public static string[] GetServers()
      {
         string[] arrServers = null;

         string strServers = string.Empty;

         IntPtr henv = IntPtr.Zero;
         IntPtr hconn = IntPtr.Zero;

         StringBuilder sbConnectionString = new StringBuilder(SQL_DRIVER_STR);

         // sbConnectionStringOut will contain the datasource names (server names) 
         // we're interested in after we call SQLBrowseConnect
         StringBuilder sbConnectionStringOut = new
            StringBuilder(DEFAULT_RESULT_SIZE);

         short sBrowseResultLength = 0;

         // Despite its name, this is the length of the input request string, passed as
         // SQLBrowseConnect's input length.
         short stringOutLen = (short)sbConnectionString.Length;

         try
         {
            // Allocate an environment handle
            if (SQL_SUCCESS == SQLAllocHandle(SQL_HANDLE_ENV, henv, out henv))
            {
               // Notify ODBC that this is an ODBC 3.0 app.
               if (SQL_SUCCESS == SQLSetEnvAttr(henv, SQL_ATTR_ODBC_VERSION, (IntPtr)SQL_OV_ODBC3, 0))
               {
                  // Allocate a connection handle
                  if (SQL_SUCCESS == SQLAllocHandle(SQL_HANDLE_DBC, henv, out hconn))
                  {
                     // PInvoke SQLBrowseConnect to start the browse connect process. See the ODBC
                     // Programmers Reference on MSDN for details. Basically, you keep calling 
                     // SQLBrowseConnect with the string you get returned until you get back a string 
                     // starting with "Ready:" or an error. SQLBrowseConnect returns SQL_NEED_DATA 
                     // for "try again, there's more info"
                     if (SQL_NEED_DATA == SQLBrowseConnect(hconn, sbConnectionString,
                        stringOutLen, sbConnectionStringOut, DEFAULT_RESULT_SIZE,
                        out sBrowseResultLength))
                     {
                        // if the result didn't fit in the default buffer, allocate a 
                        // bigger one and call again
                        if (DEFAULT_RESULT_SIZE <= sBrowseResultLength)
                        {
                           // sBrowseResultLength is the full length the driver needed; one extra
                           // character holds the terminator, so a 1500-character result gets a
                           // 1501-character buffer for the second call.
                           sbConnectionStringOut.Capacity = sBrowseResultLength + 1;

                           // Call w/ new buffer 
                           if (SQL_NEED_DATA != SQLBrowseConnect(hconn,
                              sbConnectionString, stringOutLen, sbConnectionStringOut,
                              (short)(sBrowseResultLength + 1), out sBrowseResultLength))
                           {
                              throw new ApplicationException(
                                 "Unabled to aquire SQL Servers from ODBC driver.");
                           }
                        }

                        strServers = sbConnectionStringOut.ToString();

                        // result string format specified in ODBC Prog. Ref on MSDN
                        int iStart = strServers.IndexOf("{") + 1;
                        int iLength = strServers.IndexOf("}") - iStart;

                        // A reply without a brace pair, or with empty braces, counts as no
                        // servers.
                        if (iStart > 0 && iLength > 0)
                        {
                           strServers = strServers.Substring(iStart, iLength);
                        }
                        else
                        {
                           strServers = string.Empty;
                        }
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // Failures are reported here and turned into an empty list, so GetServers itself never
            // throws to its caller.
            MessageBox.Show(ex.Message, "Adquire SQL Server List Error");
            strServers = string.Empty;
         }
         finally
         {
            // Handles are freed connection first, then environment, because the connection handle
            // was allocated from the environment handle.
            if (hconn != IntPtr.Zero)
            {
               SQLFreeHandle(SQL_HANDLE_DBC, hconn);
            }
            if (henv != IntPtr.Zero)
            {
               SQLFreeHandle(SQL_HANDLE_ENV, henv);
            }
         }

         if (strServers.Length > 0)
         {
            // "A,B" splits into { "A", "B" }.
            arrServers = strServers.Split(",".ToCharArray());
         }

         return arrServers;
      }

      /// <summary>
      /// Turns every failure into false, including the exception TryConnection's Open throws when
      /// the server refuses the connection.
      /// </summary>
      public static bool IsValidConnection(string strConnectionString)
      {
         try
         {
            using (SqlConnection connection = new SqlConnection(strConnectionString))
            {
               return TryConnection(strConnectionString);
            }
         }
         catch
         {
            return false;
         }
      }

      /// <summary>
      /// A null or empty string deletes all five values instead of writing blanks, so
      /// GetConnectionString then returns null for that key.
      /// </summary>
      public static void SetConnectionString(
         RegistryKey registryKey,
         string strSqlConnectionString)
      {
         SqlConnectionStringBuilder builder = null;
         if (!string.IsNullOrEmpty(strSqlConnectionString))
         {
            builder = new SqlConnectionStringBuilder(strSqlConnectionString);
            registryKey.SetValue("Server", builder.DataSource);
            registryKey.SetValue("Database", builder.InitialCatalog);
            // Stored as a DWord so GetConnectionString can read it back with Convert.ToBoolean.
            registryKey.SetValue("TrustedConnection", builder.IntegratedSecurity, RegistryValueKind.DWord);
            registryKey.SetValue("User", builder.UserID);

            string strPassword = builder.Password;

            // Encrypt Password only
            if (!string.IsNullOrEmpty(strPassword))
               strPassword = Encrypt.EncryptString(strPassword);

            // The password is the only value stored encrypted; an empty one is written as-is.
            registryKey.SetValue("Password", strPassword);
         }
         else
         {
            DeleteRegistryValue(registryKey, "Server");
            DeleteRegistryValue(registryKey, "Database");
            DeleteRegistryValue(registryKey, "TrustedConnection");
            DeleteRegistryValue(registryKey, "User");
            DeleteRegistryValue(registryKey, "Password");
         }
      }

      /// <summary>
      /// Returns false without contacting the server when the string lacks a data source or
      /// database; otherwise returns true on a successful open, and a failed open throws instead of
      /// returning false.
      /// </summary>
      public static bool TryConnection(string strConnectionString)
      {
         using (SqlConnection connection = new SqlConnection(strConnectionString))
         {
            if (string.IsNullOrEmpty(connection.DataSource) || string.IsNullOrEmpty(connection.Database))
               return false;

            connection.Open();
            connection.Close();
            return true;
         }
      }

      /// <summary>
      /// Checks first because DeleteValue(name) throws when the value does not exist, so clearing a
      /// key that was never written still succeeds.
      /// </summary>
      private static void DeleteRegistryValue(RegistryKey registryKey, string strValue)
      {
         object value = registryKey.GetValue(strValue);
         if (value != null)
            registryKey.DeleteValue(strValue);
      }
   }
}
