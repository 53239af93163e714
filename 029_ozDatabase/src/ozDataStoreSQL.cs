using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ozDatabase
{
    /// <summary>
    /// Data store kept in an SQL database table.
    /// </summary>
    public class ozDataStoreSQL : ozDataStore
    {
        public enum ServerType
        {
            SQLServer = 0,
            MySQL = 1,
            Oracle = 2
        }

        private class recordFile
        {
            public recordFile()
            {
            }
        }

        ozSQL fDB;
        String fTableName;
        ServerType sqlType;
        int cursor = 0;

        String[] columnames;
        System.Collections.ArrayList SelectResultSet;


        public ozDataStoreSQL(ozSQL dbconn, ServerType sqlformat, String tablename, CyneTra.OzLogger defaultLogger)
        {
            sqlType = sqlformat;
            fDB = dbconn;
                fTableName = tablename;
            logger = defaultLogger;
        }

        public override ConnectionState connect(String connectionSTring)
        {
            return ConnectionState.CONNECTED;
        }

        public ConnectionState connect(int connectionType, String connectionString)
        {

            fDB = new ozSQL(connectionType, connectionString, logger, new object());
            if (fDB.connect())
            {
                return ConnectionState.CONNECTED;
            }
            else
            {
                return ConnectionState.NOT_CONNECTED;
            }
        }

        /// <summary>
        /// Return the number of records in the datastore
        /// </summary>
        /// <returns></returns>
        public override int recordCount()
        {
            int result;
            String msg;
            String SQL = "SELECT count(*) FROM " + fTableName;
            if (!fDB.mGet(SQL, out result, out msg))
            {
                error.Report(ozError.ERROR_CANNOT_EXECUTE_SQL, "SQL", SQL, "MSG", msg);
                return -1;
            }
            return result;
        }


        /// <summary>
        /// Insert a record in the data store
        /// </summary>
        /// <param name="record"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public override bool insert(ozRecord record, out String id, out String errorMessage)
        {
            StringBuilder SQL = new StringBuilder();

            SQL.Append("INSERT INTO " + fTableName + " (");
            bool firstitem = true;
            StringBuilder values = new StringBuilder();
            foreach (String key in record.items.Keys)
            {
                if (firstitem)
                {
                    firstitem = false;
                }
                else
                {
                    SQL.Append(",");
                    values.Append(",");
                }
                SQL.Append(key);
                // Every value is written as a quoted string literal, including numbers, so the
                // database has to convert them to the column type. A null value is written as ''
                // and not as NULL.
                values.Append("'" + quoteValue(record[key]) + "'");
            }
            SQL.Append(") VALUES (" + values.ToString() + ")");

            bool result = fDB.mExec(SQL.ToString(), out errorMessage);
            if (result)
            {
                // @@IDENTITY gives the last identity value made on this connection, from any
                // table, so a trigger that inserts elsewhere can change it. It works only on
                // servers that know this variable.
                String SQLID = "SELECT @@IDENTITY AS id";
                return fDB.mGet(SQLID, out id, out errorMessage);
            }
            else
            {
                // A failed insert returns id "0"; a successful one returns the id read back as a
                // string.
                id ="0";
                return result;
            }
        }

        /// <summary>
        /// Reset the pseudo cursor (list of fetched records) to the beginning.
        /// The next call to getNext will return the first record.
        /// </summary>
        public override bool moveToFirst(out String errorMessage)
        {
            // The cursor starts at -1 because getNext increments before it reads, so the first
            // getNext reads row 0. The whole table is loaded into SelectResultSet at once.
            cursor = -1;
            String SQL = "SELECT * FROM " + fTableName;
            return fDB.mExec(SQL, out SelectResultSet, out columnames, out errorMessage);
        }


        /// <summary>
        /// Get the next string from the pseudo cursor 
        /// (list obtained with getRecords.)
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        public override bool getNext(out ozRecord rec, out String id, out string errorMessage)
        {
            errorMessage = "";
            cursor++;
            // getNext needs moveToFirst to have run first, or SelectResultSet is null. Once the
            // end is reached, every later call returns false, since cursor keeps growing.
            if (cursor >= SelectResultSet.Count)
            {
                rec = null;
                id = "";
                return false;
            }
            rec = new ozRecord();
            rec.fromStringArrays(columnames, (String[])SelectResultSet[cursor]);
            // The id column is named after the table, for example table CUSTOMER gives
            // CUSTOMER_ID. This matches the column created in updateDBD.
            id = rec[fTableName + "_ID"];
            return true;
        }

        /// <summary>
        /// Get the record by id
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public override bool getRecord(out ozRecord rec, String id, out String errorMessage)
        {
            rec = new ozRecord();
            // The id is checked as an integer and then put into the SQL unquoted. This keeps text
            // ids from changing the statement.
            if (!isValidId(id))
            {
                errorMessage = "Invalid record id: " + id;
                return false;
            }
            String SQL = "SELECT * FROM " + fTableName +
                " WHERE " + fTableName + "_ID=" + id;
            System.Collections.ArrayList result;
            String[] columns;
            bool resOp = fDB.mExec(SQL, out result, out columns, out errorMessage);
            // A query that runs but finds no row is also reported as false, so the caller cannot
            // tell "not found" from a failure by the return value alone.
            if (resOp && (result.Count > 0))
            {
                String[] values = (String[])result[0];

                for (int i = 0; i < columns.Length; i++)
                {
                    // Values are matched to columns by position. Add throws if the result has two
                    // columns with the same name.
                    rec.items.Add(columns[i], values[i]);
                }
            }
            else
            {
                resOp= false;
            }
            return resOp;

        }


        /// <summary>
        /// Update the record
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public override bool update(ozRecord rec, String id, out String errorMessage)
        {
            if (!isValidId(id))
            {
                errorMessage = "Invalid record id: " + id;
                return false;
            }
            StringBuilder SQL = new StringBuilder();
            // A record with no items gives "UPDATE t SET WHERE ...", which the database rejects.
            SQL.Append("UPDATE " + fTableName + " SET");
            bool firstitem = true;
            foreach (String key in rec.items.Keys)
            {
                if (firstitem)
                {
                    firstitem = false;
                }
                else
                {
                    SQL.Append(",");
                }
                SQL.Append(" " + key + "='" + quoteValue(rec[key]) + "'");
            }
            SQL.Append(" WHERE " + fTableName + "_ID=" +id);

            return fDB.mExec(SQL.ToString(), out errorMessage);
        }

        /// <summary>
        /// delete the record
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override bool delete(String id, out String errorMessage)
        {
            if (!isValidId(id))
            {
                errorMessage = "Invalid record id: " + id;
                return false;
            }
            return fDB.mExec("DELETE FROM " + fTableName +
                " WHERE " + fTableName + "_ID=" + id, out errorMessage);
        }

        /// <summary>
        /// Create the table if it doesn't exist
        /// </summary>
        /// <param name="columnDefinitions"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public override bool updateDBD(Dictionary<string, string> columnDefinitions, out string errorMessage)
        {
            if (!tableExists())
            {
                StringBuilder SQL = new StringBuilder();
                SQL.Append("CREATE TABLE " + fTableName + " (");
                // Only SQL Server and MySQL get an id column. For Oracle the statement starts with
                // a bare "(", and the comma before the first column then makes the SQL invalid.
                switch (sqlType)
                {
                    case ServerType.SQLServer:
                        SQL.Append(fTableName + "_ID int IDENTITY (1,1)");
                        break;
                    case ServerType.MySQL:
                        SQL.Append(fTableName + "_ID int not null auto_increment primary key");
                        break;
                }

                foreach (String col in columnDefinitions.Keys)
                {
                    // Each column is preceded by a comma, which relies on the id column having
                    // already been written first.
                    SQL.Append(",\r\n");
                    SQL.Append(col + " ");
                    SQL.Append(getDBColumnType(columnDefinitions[col]));
                }
                SQL.Append(")");
                return fDB.mExec(SQL.ToString(), out errorMessage);
            }
            else
            {
                errorMessage= "";
                return true;
            }
        }

        /// <summary>
        /// Return whether the specific table exits or not
        /// </summary>
        /// <returns></returns>
        private bool tableExists()
        {
            String error;
            // sysobjects with type 'U' (user table) is a SQL Server catalog. Other servers are
            // asked for no rows of the table, which fails only when the table is missing.
            if (sqlType != ServerType.SQLServer)
            {
                return fDB.mExec("SELECT 1 FROM " + fTableName + " WHERE 1=0", out error);
            }
            String SQL = "SELECT name FROM sysobjects WHERE name = '" + fTableName +
                   "' AND type = 'U'";
            System.Collections.ArrayList result;
            // The return value and the error are ignored. If the query fails and leaves result
            // null, reading Count throws.
            fDB.mExec(SQL, out result, out error);
            if (result.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// translate Entity column type definition to the proper physical one for the current DB
        /// </summary>
        /// <param name="entityColumnTypeName"></param>
        /// <returns></returns>
        private string getDBColumnType(string entityColumnTypeName)
        {
            // The entity type name is passed through as is, so callers must give a type the target
            // database accepts.
            return entityColumnTypeName;
        }

        /// <summary>
        /// Escape a value for use inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string quoteValue(string value)
        {
            // A null becomes an empty string, so a null field is stored as '' and not as NULL.
            if (value == null)
            {
                return "";
            }
            // Doubling the single quotes lets the value stay inside its '...' literal. For
            // example, O'Brien becomes O''Brien.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Check that a record id is an integer value
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static bool isValidId(string id)
        {
            long parsed;
            // Leading and trailing spaces and a leading sign are accepted by NumberStyles.Integer,
            // so " -5" passes. Null or empty fails, and so does a value outside the long range.
            return long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed);
        }

    }
}
