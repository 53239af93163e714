using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common; // For abstract base classes
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Xml;
using System.Text.RegularExpressions;
using System.Globalization; // CultureInfo
using System.Net;

using CyneTra;

namespace ozDatabase {
  /// <summary>
  /// Wraps one ADO.NET connection of a chosen provider type and runs SQL against it, returning rows
  /// as strings, HTML, CSV or XML. Every reader runs inside lock(lockObj), so callers sharing one
  /// connection must pass the same lock object.
  /// </summary>
  public class ozSQL {
    #region Properties & Fields

    public const Int32 CONNECTION_TYPE_ODBC = 0;
    public const Int32 CONNECTION_TYPE_OLEDB = 1;
    public const Int32 CONNECTION_TYPE_SQLSERVER = 2;
    public const Int32 CONNECTION_TYPE_MYSQL = 3;
    /// <summary>
    /// Value 4 is not used, and MYSQL (3) has no case in the factory methods, so it falls through
    /// to the OleDb provider.
    /// </summary>
    public const Int32 CONNECTION_TYPE_ORACLE = 5;

    public const Boolean CONNECTION_OPEN = true;
    public const Boolean CONNECTION_CLOSED = false;

    private const Int32 NO_LIMIT = -1;

    public Int32 commandTimeout = 30;

    public String connectionString =
      "Provider=SQLNCLI;Server=YourServer;Database=YourDatabase;UID=YourUsername;PWD=YourPassword;";
    /// <summary>
    /// Starts as 1 (OLEDB) to match the default connection string above, which uses an OLE DB
    /// Provider keyword.
    /// </summary>
    public Int32 connectionStringType = 1; // OLEDB

    object lockObj;
    public onStateChangeType onStateChange;
    public onLogType onLog;
    public onLogType onLogQuery;
    public onDisconnectedType onDisconnected;
    public DbConnection dbConnection = null;
    private Boolean fConnected;
    public Boolean connected {
      get {
        return fConnected;
      }
    }
    public ozError myError;

    #endregion

    #region Shared procedures

    /// <summary>
    /// Matching ignores case, so "sqlserver" and "SqlServer" give the same result. An unknown name
    /// falls back to OLEDB rather than failing, and a null name throws.
    /// </summary>
    public static Int32 ConnectionTypeNameToDBConnectionType(string name) {
      switch (name.ToUpper(CultureInfo.InvariantCulture)) {
        case "OLEDB":
          return CONNECTION_TYPE_OLEDB;
        case "ODBC":
          return CONNECTION_TYPE_ODBC;
        case "ORACLE":
          return CONNECTION_TYPE_ORACLE;
        case "MYSQL":
          return CONNECTION_TYPE_MYSQL;
        case "SQLSERVER":
          return CONNECTION_TYPE_SQLSERVER;
        default:
          return CONNECTION_TYPE_OLEDB;
      }
    }

    /// <summary>
    /// Returns an ArrayList with the available connection types in the system.
    /// </summary>
    /// <returns>ArrayList with available connection types (string).</returns>
    public static ArrayList availableTypes() {
      ArrayList tt = new ArrayList();

      tt.Add("Odbc");
      tt.Add("OleDb");
      tt.Add("Oracle");
      tt.Add("SQLServer");
      return tt;
    }

    #endregion

    /// <summary>
    /// Create a connection object
    /// </summary>
    /// <param name="DBConnectionType">Database connection type (Odbc/OleDb/Sql/Oracle)</param>
    /// <param name="DBConnectionString">Connection String</param>
    /// <param name="logger">Logger used for reporting status messages.</param>
    /// <param name="lockObj">Object used to serialize access to the connection.</param>
    public ozSQL(Int32 DBConnectionType, String DBConnectionString, OzLogger logger, object lockObj) {
      connectionString = DBConnectionString;
      connectionStringType = DBConnectionType;
      myError = new ozError(logger);
      this.lockObj = lockObj;
    }

    /// <summary>
    /// Checks if a given connection string start with the Provider or Driver keywords and
    /// compares it to the connection string type to see in the connection type specified
    /// is probably wrong.  Can't resolve some ambiguities of the type Microsoft.Jet.OLE vs.
    /// SQLNCLI or SQLOLEDB vs. SQLNSS.
    /// </summary>
    /// <param name="connectionString">Connection string</param>
    /// <param name="connectionStringType">Type of connection of [OleDb/Odbc]</param>
    /// <param name="assumedConnectionStringType">Output of assumed connection type from
    /// connection string o [OleDb/Odbc]</param>
    /// <param name="errorMessage">Output of error message if connection types mismatch.</param>
    /// <returns>True if connection types seem to match, false otherwise</returns>
    public static Boolean checkProviderTypeForConnectionString(
      String connectionString,
      Int32 connectionStringType,
      out String assumedConnectionStringType,
      out String errorMessage
    ) {
      return checkProviderTypeForConnectionString(
        connectionString,
        getConnectionTypeName(connectionStringType),
        out assumedConnectionStringType,
        out errorMessage
      );
    }

    public static Boolean checkProviderTypeForConnectionString(
      String connectionString,
      String connectionStringType,
      out String assumedConnectionStringType,
      out String errorMessage
    ) {

      assumedConnectionStringType = "";
      // "driver" is tested first, so a string holding both keywords is taken as ODBC. Matching is
      // by substring, so a value such as a database name containing "provider" also counts.
      if (connectionString.ToLower().Contains("driver")) {
        assumedConnectionStringType = "Odbc";
      } else if (connectionString.ToLower().Contains("provider")) {
        assumedConnectionStringType = "OleDb";
      }
      // When neither keyword is found the assumed type stays empty and the check passes, so SQL
      // Server and Oracle strings without these keywords are never flagged.
      if (
          (assumedConnectionStringType.Length > 0) &&
          (connectionStringType.ToLower() != assumedConnectionStringType.ToLower())
      ) {
        errorMessage =
          "Using " +
          connectionStringType +
          " type of provider instead of assumed tpye " +
          assumedConnectionStringType +
          ".";
        return false;
      }
      errorMessage = "";
      return true;
    }

    /// <summary>
    /// Reconnects to database server.  
    /// Useful for re-establishing a connection if server has timed out or 
    /// if the connection has been idle for too long.
    /// </summary>
    /// <returns>True if connection is established again.</returns>
    public Boolean reconnect() {
      disConnect();
      // Waits two seconds between closing and reopening, which gives the server time to release
      // the old session. This blocks the calling thread for that whole time.
      System.Threading.Thread.Sleep(2000);
      return connect();
    }

    /// <summary>
    /// Connects to database server.
    /// </summary>
    /// <returns>True if connection is established.</returns>
    public Boolean connect() {

      #region create and open connection

      try {
        // A new connection object is made on every call. A connection left in dbConnection is
        // replaced without being disposed, so call disConnect first, as reconnect does.
        dbConnection = getConnectionBaseClass(connectionStringType);
        dbConnection.ConnectionString = connectionString;
        // The handler is attached before Open, so the Closed to Open transition is also raised
        // through onStateChange.
        dbConnection.StateChange += OnStateChange;

        log(myError.Report(ozError.INFO_CONNECTING, "CONNTYPE", getConnectionTypeName(connectionStringType),
                                 "CONNSTRING", hidePasswords(connectionString)));
        dbConnection.Open();
        // fConnected is only set when Open actually leaves the state Open. An exception leaves it
        // false.
        if (dbConnection.State == ConnectionState.Open) {
          log(myError.Report(ozError.INFO_CONNECTION_SUCCESSFUL));
          fConnected = true;
        }
      } catch (Exception e) {
        log(myError.Report(ozError.ERROR_CONNECTION_ERROR, "MSG", e.Message,
                                 "CONNSTRING", hidePasswords(getConnectionTypeAndString())));
        // On failure, the provider check is run only to add a hint to the log. It does not change
        // the result.
        String assumedConnectionStringType;
        String assumeErrorMessage;
        if (
          !checkProviderTypeForConnectionString(
            connectionString,
            connectionStringType,
            out assumedConnectionStringType,
            out assumeErrorMessage
        )) {
          log(assumeErrorMessage);
        }
        fConnected = false;
      }
      return fConnected;
      #endregion
    }

    private void OnDisconnected() {
      log(myError.Report(ozError.INFO_DISCONNECTED));
      if (onDisconnected != null)
        onDisconnected();
    }

    /// <summary>
    /// Event handler for database state change events
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="args">State Change arguments</param>
    private void OnStateChange(object sender, StateChangeEventArgs args) {
      // Both Broken and Closed count as a disconnect. This also fires during a deliberate
      // disConnect, unless the handler was removed first.
      if (((DbConnection)sender).State == ConnectionState.Broken ||
          ((DbConnection)sender).State == ConnectionState.Closed) {
        fConnected = false;
        OnDisconnected();
      }
      if (onStateChange != null)
        onStateChange(sender, args);
      
    }

    /// <summary>
    /// Disconnects from database server
    /// </summary>
    /// <returns>True if connection is disconnected</returns>
    public Boolean disConnect() {
      String dummy;
      return disConnect(out dummy);
    }

    /// <summary>
    /// Disconnects from database server.
    /// </summary>
    /// <returns>True if connection is terminated.</returns>
    public Boolean disConnect(out String errorMessage) {
      if (dbConnection != null) {
        #region close down connection
        try {
          // The handler is only detached when a caller has subscribed to onStateChange. Otherwise
          // Close still raises OnStateChange and onDisconnected.
          if (onStateChange != null && onStateChange != null)
            dbConnection.StateChange -= OnStateChange;

          if (dbConnection.State != ConnectionState.Closed) {
            dbConnection.Close();
            if (dbConnection.State == ConnectionState.Closed)
              fConnected = false;
          }
          // Dispose and the reset to null also run when the connection was already closed, so a
          // second call finds null and returns true.
          dbConnection.Dispose();
          dbConnection = null;
        } catch (Exception e) {
          errorMessage = myError.Report(ozError.ERROR_CANNOT_DISCONNECT, "CONNSTRING", hidePasswords(connectionString),
                                              "MSG", e.Message);
          log(errorMessage);
          return false;
        }
        #endregion
      }
      errorMessage = "";
      return true;
    }

    /// <summary>
    /// Returns an int field from a database query.
    /// </summary>
    /// <param name="SQL">Statement to be executed.</param>
    /// <param name="result">String containing the value requested.</param>
    /// <returns></returns>
    public Boolean mGet(String SQL, out Int32 result, out String errorMessage) {
      result = 0;
      Boolean res;
      String tmp;
      res = mGet(SQL, out tmp, out errorMessage);
      if (res) {
        try {
          // Int32.Parse uses the current culture, and a NULL column arrives here as an empty
          // string. In both cases it throws, and the method returns false with the parse message.
          // A value such as "12.0" also fails.
          Int32 tmpResult = Int32.Parse(tmp);
          result = tmpResult;
        } catch (Exception e) {
          errorMessage = e.Message;
          res = false;
        }
      }
      return res;
    }

    /// <summary>
    /// Returns a String field from a database query.
    /// </summary>
    /// <param name="SQL">Statement to be executed.</param>
    /// <param name="result">String containing the value requested.</param>
    /// <returns></returns>
    public Boolean mGet(String SQL, out String result, out String errorMessage) {
      // Returns false, with result left empty, when the query gives no rows. A NULL in the first
      // column gives true with an empty string.
      result = "";
			ArrayList resultSet;
      Boolean status = false;
      if (
				mExec(SQL,
              out resultSet,
              out errorMessage) && (resultSet.Count > 0)) {
        String[] record = (String[])resultSet[0];
        if (record.Length > 0) {
          result = record[0];
          status = true;
        }
      }
      return status;
    }

    /// <summary>
    /// Calls mExec for SP's
    /// </summary>
    public Boolean mExec(String SQL, out String errorMessage) {
      ArrayList resultSet;
      return mExec(SQL, out resultSet, out errorMessage);
    }
    
    /// <summary>
    /// Calls mExec for SP's
    /// </summary>
		public Boolean mExec(String SQL, out ArrayList resultSet, out String errorMessage) {
			String[] columnames;
      return mExec(SQL, out resultSet, out columnames, out errorMessage);
    }
    
    /// <summary>
    /// Calls mExec for SP's
    /// </summary>
		public Boolean mExec(String SQL, out ArrayList resultSet, out String[] columnames, out String errorMessage) {
      // Copies the generic lists into the older ArrayList of String[] form. Each array holds one
      // row in column order.
      resultSet = new ArrayList();

      List<List<String>> rs = new List<List<String>>();
      List<String> ns = new List<String>();
      Boolean status = mExec(SQL, rs, ns, out errorMessage);

      columnames = new String[ns.Count];
      for (Int32 i = 0; i < ns.Count; i++)
        columnames[i] = ns[i];

      for (Int32 i = 0; i < rs.Count; i++) {
        String[] s = new String[rs[i].Count];
        for (Int32 j = 0; j < rs[i].Count; j++)
          s[j] = rs[i][j];

        resultSet.Add(s);
      }

      return status;
    }

		public Boolean mExec(String SQL, List<List<String>> resultSet, List<String> columnames, out String errorMessage) {
			return mExec(SQL, NO_LIMIT, resultSet, columnames, out errorMessage);
		}

    /// <summary>
    /// Executes a SQL statement and returns result in a list with an entry for
    /// each tuple containing each field.
    /// </summary>
    /// <param name="SQL">Statement to execute against database.</param>
    /// <param name="resultSet">List containing the data returned</param>
    /// <returns></returns>
    public Boolean mExec(String SQL, Int32 limit, List<List<String>> resultSet, List<String> columnames, out String errorMessage) {
			Int32 recordsAffected;
			return mExec(SQL, limit, resultSet, columnames, out recordsAffected, out errorMessage);
		}

		/// <summary>
		/// The caller-supplied lists are appended to and never cleared. Column names are only added
		/// when at least one row is read, so an empty result leaves columnames empty.
		/// </summary>
		public Boolean mExec(String SQL, Int32 limit, List<List<String>> resultSet, List<String> columnames, out Int32 recordsAffected, out String errorMessage) {
			Boolean first = false;
			Int32 recordcount = 0;
			recordsAffected = 0;

			try {
        // The cleaned SQL is what gets logged and executed, so newlines inside string literals in
        // the statement are also turned into spaces.
        SQL = PrepareSQLCommand(SQL);
        log(SQL);

        logQuery(SQL);

        using (DbCommand command = getCommandBaseClass(connectionStringType)) {
          command.CommandTimeout = commandTimeout;
          command.Connection = dbConnection;
          command.CommandText = SQL;
          // The lock covers only execution and reading. Building the command happens outside it.
          lock (lockObj) {
            using (DbDataReader res = command.ExecuteReader()) {
							recordsAffected = res.RecordsAffected;
              // Read() is called before the limit test, so with limit 10 an eleventh row is
              // fetched but then dropped. NO_LIMIT (-1) skips the test.
              while (res.Read() && (limit == NO_LIMIT || recordcount < limit)) {
                recordcount++;
                Int32 count = res.FieldCount;
								if (!first) {
									first = true;
									for (Int32 i = 0; i < res.FieldCount; i++) {
										String columnane = res.GetName(i);
										columnames.Add(columnane);
									}
								}
                // Get all the records
                List<String> rec = new List<String>();
                for (Int32 i = 0; i < count; i++) {
                  // DBNull becomes an empty string, so NULL and '' cannot be told apart. Numbers
                  // and dates are formatted with the current culture.
                  String val = res.GetValue(i).ToString();
                  rec.Add(val);
                }
                resultSet.Add(rec);
              }
            }
          }
        }
      } catch (Exception e) {
        // The SQL text, not the connection string, goes into the error report. Any literal values
        // in the statement will appear in the log.
        errorMessage = myError.Report(ozError.ERROR_CANNOT_EXECUTE_SQL, "SQL", SQL, "MSG", e.Message);
        log(errorMessage);
        return false;
      }
      errorMessage = "";
      return true;
    }

    /// <summary>
    /// Prints a datatable to a HTML table snippet
    /// </summary>
    /// <param name="dt">DataTable to print</param>
    /// <returns>HTML snippet</returns>
    public static String printDataTable(DataTable dt) {
      OzDisplayTable odt = new OzDisplayTable();

      // Get all colums headers
      foreach (DataColumn col in dt.Columns) {
        odt.AddColumn(col.ColumnName);
      }

      // Get all entities
      Int32 row = 0;
      Int32 colIndex = 0;
      foreach (DataRow dr in dt.Rows) {
        colIndex = 0;
        foreach (DataColumn dc in dt.Columns) {
          odt.Add(row, colIndex, dr[dc].ToString());
          colIndex++;
        }
        row++;
      }
      StringBuilder sb = new StringBuilder();
      odt.Print(sb);
      return sb.ToString();
    }

    private String trnone(String tr) {
      return tr;
    }

    public String printSQL(String sql, Boolean filterFields = false) {
      return printSQL(sql, trnone, filterFields);
    }
    /// <summary>
    /// Prints the result from a SQL statement
    /// </summary>
    /// <param name="sql">SQL statement</param>
    /// <param name="filterFields">If true the result print will have text boxes in the header </param>
    /// <returns>HTML snippet</returns>
    public String printSQL(String sql, trType tr, Boolean filterFields = false) {
      // An empty statement returns an empty string with no table. A null statement passes this
      // test and only fails inside the try, where the message goes into the output.
      if (sql != "") {
        // This command is not disposed and has no CommandTimeout set, unlike mExec. The provider's
        // default timeout applies.
        DbCommand command = getCommandBaseClass(connectionStringType);

        command.Connection = dbConnection;
        command.CommandText = sql;
        StringBuilder sb = new StringBuilder();
        try {
          lock (lockObj) {
            using (DbDataReader res = command.ExecuteReader()) {

              sb.Append("<table border=1><tr bgcolor=#cecece>");
              // Write header
              for (Int32 j = 0; j < res.FieldCount; j++) {
                sb.Append("<td>");
                // Column names pass through tr first and are then HTML-encoded, so tr should
                // return plain text, not markup.
                sb.Append(WebUtility.HtmlEncode(tr(res.GetName(j))));
                sb.Append("</td>");
              }
              sb.Append("</tr>");
              // The input names are "p_" plus the column name.
              if (filterFields) {
                sb.Append("<tr>");
                for (Int32 j = 0; j < res.FieldCount; j++) {
                  sb.Append("<td>");
                  sb.Append(String.Format("<input type='text' name='p_{0}' value='' size='10'>", WebUtility.HtmlEncode(res.GetName(j))));
                  sb.Append("</td>");
                }
                sb.Append("</tr>");
              }
              while (res.Read()) {
                sb.Append("<tr>");
                // Get all the records
                for (Int32 i = 0; i < res.FieldCount; i++) {
                  sb.Append("<td>");
                  String s = res.GetValue(i).ToString();
                  sb.Append(WebUtility.HtmlEncode(s));
                  sb.Append("</td>");
                }
                sb.Append("</tr>");
              }
              sb.Append("</table>");
            }
          }
        } catch (Exception e) {
          // An error is appended after any partial table already built, so the caller receives
          // mixed HTML and message text rather than a failure flag.
          sb.Append(WebUtility.HtmlEncode(e.Message));
        }
        return sb.ToString();
      }
      return "";
    }

    public String PrintSqlToCsv(String sql, Boolean header = true) {
      if (String.IsNullOrEmpty(sql)) {
        return "";
      }
      DbCommand command = getCommandBaseClass(connectionStringType);

      command.Connection = dbConnection;
      command.CommandText = sql;
      StringBuilder sb = new StringBuilder();
      try {
        lock (lockObj) {
          using (DbDataReader res = command.ExecuteReader()) {
            // The header uses "; " with a space while data rows use ";". Values are written
            // unquoted, so a value containing ';' or a newline shifts the columns.
            if (header) {
              for (Int32 j = 0; j < res.FieldCount; j++) {
                sb.Append(res.GetName(j));
                sb.Append("; ");
              }
              sb.AppendLine();
            }
            while (res.Read()) {
              for (Int32 i = 0; i < res.FieldCount; i++) {
                String s = res.GetValue(i).ToString();
                sb.Append(s);
                sb.Append(";");
              }
              sb.AppendLine();
            }
          }
        }
      } catch (Exception e) {
        sb.Append(e.Message);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Rows are written into the caller's writer. The returned string holds only an error message,
    /// and is empty on success. Column names are used as element names, so a name that is not a
    /// valid XML name raises an error, which is then returned as text.
    /// </summary>
    public String PrintSqlToXml(String sql, String itemName, XmlTextWriter xm) {
      if (String.IsNullOrEmpty(sql)) {
        return "";
      }
      DbCommand command = getCommandBaseClass(connectionStringType);

      command.Connection = dbConnection;
      command.CommandText = sql;
      StringBuilder sb = new StringBuilder();
      try {
        lock (lockObj) {
          using (DbDataReader res = command.ExecuteReader()) {
            while (res.Read()) {
              xm.WriteStartElement(itemName);
              for (Int32 i = 0; i < res.FieldCount; i++) {
                xm.WriteStartElement(res.GetName(i));
                xm.WriteString(res.GetValue(i).ToString());
                xm.WriteEndElement();
              }
              xm.WriteEndElement();
            }
          }
        }
      } catch (Exception e) {
        sb.Append(e.Message);
      }

      return sb.ToString();
    }

    #region database termination
    private void log(String logEntry) {
      if (onLog != null)
        onLog(logEntry);
    }

    private void logQuery(String logEntry) {
      if (onLogQuery != null)
        onLogQuery(logEntry);
    }
    #endregion

    private static String hidePasswords(String s) {
      if (String.IsNullOrEmpty(s))
        return s;
      // Masks the pwd= or password= value up to the next ';', for log output only. For example
      // "UID=a;PWD=x1;" becomes "UID=a;PWD=*****;". The keyword keeps its original case.
      return Regex.Replace(s, @"(?i)\b(pwd|password)\s*=\s*[^;]*", "$1=*****");
    }

    public String getConnectionTypeAndString() {
      return getConnectionTypeName(connectionStringType) + ";" + connectionString;
    }
    /// <summary>
    /// Unlike ConnectionTypeNameToDBConnectionType, this also accepts "sql" as SQL Server. Unknown
    /// names map to OLEDB.
    /// </summary>
    public static Int32 getConnectionType(String typeName) {
      switch (typeName.ToLower(CultureInfo.InvariantCulture)) {
        case "oledb": return CONNECTION_TYPE_OLEDB;
        case "odbc": return CONNECTION_TYPE_ODBC;
        case "sql": return CONNECTION_TYPE_SQLSERVER;
        case "sqlserver": return CONNECTION_TYPE_SQLSERVER;
        case "mysql": return CONNECTION_TYPE_MYSQL;
        case "oracle": return CONNECTION_TYPE_ORACLE;
        default: return CONNECTION_TYPE_OLEDB;
      }

    }

    public static String getConnectionTypeName(Int32 connectionType) {
      switch (connectionType) {
        case CONNECTION_TYPE_OLEDB: return "OleDb";
        case CONNECTION_TYPE_ODBC: return "ODBC";
        case CONNECTION_TYPE_SQLSERVER: return "SQLServer";
        case CONNECTION_TYPE_MYSQL: return "MySQL";
        case CONNECTION_TYPE_ORACLE: return "Oracle";
        default: return "OleDb";
      }
    }

    public static DbConnection getConnectionBaseClass(String connectionType) {
      return getConnectionBaseClass(getConnectionType(connectionType));
    }
    public static DbConnection getConnectionBaseClass(Int32 connectionType) {
      switch (connectionType) {
        case CONNECTION_TYPE_OLEDB: return new OleDbConnection();
        case CONNECTION_TYPE_ODBC: return new OdbcConnection();
        case CONNECTION_TYPE_SQLSERVER: return new SqlConnection();
        case CONNECTION_TYPE_ORACLE: return new OracleConnection();
        default: return new OleDbConnection();
      }
    }

    public static DbCommand getCommandBaseClass(String connectionType) {
      return getCommandBaseClass(getConnectionType(connectionType));
    }
    public static DbCommand getCommandBaseClass(Int32 connectionType) {
      switch (connectionType) {
        case CONNECTION_TYPE_OLEDB: return new OleDbCommand();
        case CONNECTION_TYPE_ODBC: return new OdbcCommand();
        case CONNECTION_TYPE_SQLSERVER: return new SqlCommand();
        case CONNECTION_TYPE_ORACLE: return new OracleCommand();
        default: return new OleDbCommand();
      }
    }

    /// <summary>
    /// Cleans up a SQL command before execution.
    /// </summary>
    /// <param name="s">SQL command</param>
    /// <returns>Cleaned SQL command</returns>
    private String PrepareSQLCommand(String s) {
      // Remove null chars 0x00 & control chars < 0x20
      s = Regex.Replace(s, @"[\x00-\x1f]", " ");
      // Fix multiple spaces
      s = Regex.Replace(s, @"\s+", " ");

      return s;
    }
  }
}
