/*
 * Keeps string-keyed records in a store and converts them to and from CyneTra.ozHashtable.
 * ozDataStore defines the store API: its virtual methods report failure or do nothing, and the
 * overloads without out parameters forward to them and drop the extra results.
 * ozDataStoreRecordFile keeps each record in its own ".rec" file under a directory. On connect it
 * loads every such file into an in-memory list, then serves reads from that list and writes
 * changes to both the list and the files. Iteration shares one cursor: moveToFirst resets it and
 * each getNext advances it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ozDatabase {
  public class ozRecord {
    public Dictionary<String, String> items = new Dictionary<String, String>();
    /// <summary>
    /// The getter uses Dictionary indexing, so a missing key throws KeyNotFoundException. The
    /// setter adds a new key or overwrites an existing one.
    /// </summary>
    public String this[String key] {
      get {
        return items[key];
      }
      set {
        if (items.ContainsKey(key))
          items[key] = value;
        else
          items.Add(key, value);
      }
    }
    public CyneTra.ozHashtable toHashtable() {
      CyneTra.ozHashtable ht = new CyneTra.ozHashtable();
      foreach (String key in items.Keys) {
        ht.Add(key, items[key]);
      }
      return ht;
    }

		/// <summary>
		/// Uses Add, so a key already in items throws ArgumentException. Each value is cast to
		/// String, so a value of another type throws InvalidCastException.
		/// </summary>
		public void fromHashtable(CyneTra.ozHashtable ret) {
			foreach (String key in ret.Keys) {
				items.Add(key, (String)ret[key]);
			}
		}

    /// <summary>
    /// The loop runs keys.Length times, so vals must be at least as long. A repeated key throws
    /// because of Add.
    /// </summary>
    public void fromStringArrays(String[] keys, String[] vals) {
      for (Int32 i = 0; i < keys.Length; i++) {
        items.Add(keys[i], vals[i]);
      }
    }
  }

  public class ozDataStore {
    public enum ConnectionState {NOT_CONNECTED, CONNECTED};

    private CyneTra.OzLogger fLogger;
    public CyneTra.OzLogger logger {
      get { return fLogger;}
      // Each assignment builds a new ozError around the logger. Until a logger is set, error stays
      // null, so connect needs the logger first.
      set {
        error = new ozError(value);
        fLogger = value;
      }
    }
    protected ozError error;

    #region constructor & destructor
    public virtual ConnectionState connect(String connectionString) {
      return ConnectionState.NOT_CONNECTED;
    }

    public virtual void disconnect() {
      
    }

    public event ContectionErrorEventHandler onConnectionError;
    /// <summary>
    /// The event is raised only when a handler is attached. When connect runs from the constructor,
    /// no handler can be attached yet, so only error.Report records the failure.
    /// </summary>
    protected void doConnectionError(Int32 errorCode, String errorMessage) {
      if (onConnectionError != null) {
        ConnectionErrorEventArgs e = new ConnectionErrorEventArgs();
        e.ErrorCode = errorCode;
        e.ErrorMessage = errorMessage;
        onConnectionError(this, e);
      }
    }

    #endregion

    #region helper methods
    public virtual Int32 recordCount() {
      return 0;
    }
    #endregion

    #region record methods

    public Boolean insert(ozRecord rec) {
      String dummy1; String dummy2;
      return insert(rec, out dummy1, out dummy2);
    }

    public virtual Boolean insert(ozRecord rec, out String id, out String errorMessage) {
      id = "";
      errorMessage = "Not implemented";
      return false;
    }

    public Boolean update(ozRecord rec, String id) {
      String dummy;
      return update(rec, id, out dummy);
    }

    public virtual Boolean update(ozRecord rec, String id, out String errorMessage) {
      errorMessage = "Not implemented";
      return false;
    }

    public Boolean delete(String id) {
      String dummy;
      return delete(id, out dummy);
    }

    public virtual Boolean delete(String id, out String errorMessage) {
      errorMessage = "Not implemented";
      return false;
    }

    public virtual Boolean moveToFirst(out String errorMessage) {
      errorMessage = "";
      return false;
    }

    /// <summary>
    /// Relies on moveToFirst followed by getNext. The base moveToFirst returns false, so here the
    /// result is an empty record with id "-1".
    /// </summary>
    public virtual Boolean getFirst(out ozRecord rec, out String id, out String errorMessage) {
      if (moveToFirst(out errorMessage))
        return getNext(out rec, out id, out errorMessage);

      rec = new ozRecord();
      id = "-1";
      return false;
    }

    public virtual Boolean getNext(out ozRecord rec, out String id, out String errorMessage) {
      rec = null;
      id = "";
      errorMessage = "";
      return false;
    }
    public virtual Boolean getRecord(out ozRecord rec, String id, out String errormessage) {
      errormessage = "";
      rec = null;
      return false;
    }

    /// <summary>
    /// By default any column definition is accepted, and the method reports success.
    /// </summary>
    public virtual Boolean updateDBD(Dictionary<String, String> columnDefinitions, out String errorMessage) {
      errorMessage = "";
      return true;
    }
    #endregion
  }

  public class ozDataStoreRecordFile : ozDataStore {
    private String fDirectoryName;
    /// <summary>
    /// Index of the record last returned by getNext. moveToFirst sets it to -1, so the next getNext
    /// reads index 0.
    /// </summary>
    private Int32 cursor = 0;

    public ozDataStoreRecordFile(String directory, CyneTra.OzLogger defaultLogger) {
      // Must come before connect, because connect reports errors through the ozError that the
      // logger setter creates.
      logger = defaultLogger;
      connect(directory);
    }

    public override ConnectionState connect(String connectionString) {
      fDirectoryName = connectionString;
      String errorMessage;
      // Creates the directory when it does not exist. A failure ends the connection before any
      // loading is tried.
      if (!CyneTra.CyneTraWindows.OzCreateDirIfNe(connectionString, out errorMessage)) {
        error.Report(ozError.ERROR_CONNECTION_ERROR, "MSG",errorMessage, "CONNSTRING", connectionString);
        doConnectionError(6001, errorMessage);
        return ConnectionState.NOT_CONNECTED;
      }

      if (!loadRecords(out errorMessage)) {
        error.Report(ozError.ERROR_CONNECTION_ERROR, "MSG",errorMessage, "CONNSTRING", connectionString);
        doConnectionError(6001, errorMessage);
        return ConnectionState.NOT_CONNECTED;
      }
      return ConnectionState.CONNECTED;

    }
    private List<recordFile> records = new List<recordFile>();
    private class recordFile {
      public String fileName;
      public String id;
      public CyneTra.ozHashtable data;
    }

    /// <summary>
    /// Searches subdirectories too, and uses each file name without ".rec" as the record id. The
    /// first file whose Load fails stops the loop, and the records added before it stay in the
    /// list.
    /// </summary>
    private Boolean loadRecords(out String errorMessage) {
      try {
        String[] files = new String[0];
        if (Directory.Exists(fDirectoryName))
          files = Directory.GetFiles(fDirectoryName, "*.rec", SearchOption.AllDirectories);

        for (Int32 i = 0; i < files.Length; i++) {
          String id = Path.GetFileNameWithoutExtension(files[i]);
          String fileName = files[i];

          recordFile temp = new recordFile();
          temp.data = new CyneTra.ozHashtable();

          temp.id = id;
          temp.fileName = fileName;

          if (!temp.data.Load(fileName, out errorMessage)) {
            return false;
          }
          records.Add(temp);
        }
      } catch (Exception e) {
        errorMessage = e.Message;
        return false;
      }

      errorMessage = "";
      return true;
    }

    public override Int32 recordCount() {
      return records.Count;
    }

    public override Boolean insert(ozRecord record, out String id, out String errorMessage) {
      recordFile temp = new recordFile();
      temp.data = record.toHashtable();
      // The id is also the file name, so the record can be found again after a reload.
      temp.id =  CyneTra.CyneTraStrings.RandomString();

      id = temp.id;

      // The path is built with Path.Combine, so the directory may end with a separator or not.
      temp.fileName = Path.Combine(fDirectoryName, temp.id + ".rec");

      // Saves before adding to the list, so a failed save leaves the list unchanged.
      if (!temp.data.Save(temp.fileName, out errorMessage))
        return false;

      records.Add(temp);
      return true;
    }

    public override Boolean moveToFirst(out String errorMessage) {
      cursor = -1;
      errorMessage = "";
      return true;
    }
    /// <summary>
    /// Example with 2 records after moveToFirst: the cursor goes -1→0 (record 0), 0→1 (record 1),
    /// then 1→2, which is &gt;= Count, so the call returns false. The returned ozRecord has its own
    /// dictionary, so editing it does not touch the stored data.
    /// </summary>
    public override Boolean getNext(out ozRecord rec, out String id, out String errorMessage) {
      errorMessage = "";
      cursor++;
      if (cursor >= records.Count) {
        rec = null;
        id = "";
        return false;
      }
      rec = new ozRecord();
      rec.fromHashtable(records[cursor].data);
      id = records[cursor].id;
      return true;
    }

    private recordFile findRecord(String id) {
      Int32 i = 0;

      // The post-increment means the body reads index i-1, covering 0 to Count-1. The first record
      // whose id matches is returned.
      while (i++ < records.Count) {
        if (records[i-1].id == id)
          return records[i-1];
      }
      return null;
    }

    public override Boolean getRecord(out ozRecord rec, String id, out String errorMessage) {
      errorMessage = "";

      recordFile record = findRecord(id);
      if (record != null) {
        rec = new ozRecord();
        rec.fromHashtable(record.data);
        return true;
      }
      rec = null;
      return false;
    }

    public override Boolean update(ozRecord rec, String id, out String errorMessage) {
      recordFile record = findRecord(id);

      if (record !=null) {
        // The in-memory data is replaced before Save. If Save fails, the list holds the new values
        // while the file keeps the old ones.
        record.data = rec.toHashtable();
        return record.data.Save(record.fileName, out errorMessage);
      }

      errorMessage = "Cannot file record file";
      return false;
    }

    public override Boolean delete(String id, out String errorMessage) {
      errorMessage = "";
      recordFile record = findRecord(id);

      if (record !=null) {
        try {
          // The record leaves the list before the file is deleted. If File.Delete throws, the list
          // no longer has the record but the file stays, and the method returns false.
          records.Remove(record);
          System.IO.File.Delete(record.fileName);
          return true;
        } catch (Exception e) {
          errorMessage = e.Message;
          return false;
        }
      } else {
        errorMessage = "Cannot file record file";
        return false;
      }
    }

  }
}
