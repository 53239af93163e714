/*
 * Starts private database servers for the tests below and shares them through an xUnit collection
 * fixture. The TestDatabases constructor initialises both data directories, starts the servers,
 * creates oztest and appends it to both connection strings; Dispose shuts the servers down and
 * deletes the temp directory. ozDatabaseTests creates and fills one inbox table per server on
 * first use, then checks query results, single values and the HTML, CSV and XML renderings of
 * ozSQL. ozDataStoreTests checks that a record-file store and a MariaDB-backed store keep inserts,
 * updates and deletes for a new instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using ozDatabase;
using Xunit;

/// <summary>
/// A private MariaDB and PostgreSQL on 127.0.0.1 (free ports, data in a temp dir), each holding an
/// empty database "oztest", reached through ODBC with the connection strings below. A test class
/// uses them with [Collection(TestDatabases.Collection)] and a TestDatabases constructor argument;
/// they are started once and stopped when the last such class has run.
/// </summary>
public class TestDatabases : IDisposable {
  /// <summary>
  /// The attribute on each test class and the collection definition must use this same name to
  /// share one fixture instance.
  /// </summary>
  public const String Collection = "Databases";
  /// <summary>
  /// Both strings end in "Database=" until the constructor appends oztest, after which every test
  /// reaches the oztest database.
  /// </summary>
  public readonly String MariaDb, PostgreSql;
  readonly String dir = Path.Combine(Path.GetTempPath(), "ozdb-" + Guid.NewGuid().ToString("N"));
  /// <summary>
  /// Running as root changes how both servers start: MariaDB gets --user=root and the PostgreSQL
  /// tools run through runuser.
  /// </summary>
  readonly Boolean root = Environment.UserName == "root";
  /// <summary>
  /// The newest PostgreSQL version folder is picked by number, so 15 wins over 9, which a string
  /// sort would rank last; a folder whose name is not a number makes Int32.Parse throw.
  /// </summary>
  readonly String pgBin = Directory.GetDirectories("/usr/lib/postgresql")
    .OrderBy(d => Int32.Parse(Path.GetFileName(d))).Last() + "/bin/";
  /// <summary>
  /// Kept so Dispose can shut the server down or kill it; it stays null if setup failed before the
  /// start.
  /// </summary>
  Process mariadbd;

  public TestDatabases() {
    Directory.CreateDirectory(dir);
    String my = Path.Combine(dir, "my"), pg = Path.Combine(dir, "pg"), asRoot = root ? " --user=root" : "";
    Int32 myPort = ConnectionServer.FreePort(), pgPort = ConnectionServer.FreePort();
    MariaDb = "Driver={MariaDB Unicode};Server=127.0.0.1;Port=" + myPort + ";Uid=root;Pwd=;Database=";
    PostgreSql = "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=" + pgPort + ";Uid=postgres;Pwd=;Database=";
    try {
      // --no-defaults ignores any system option files, and normal root authentication lets root
      // log in over TCP with the empty password used in the connection string.
      Run("mariadb-install-db", "--no-defaults --auth-root-authentication-method=normal --skip-test-db --datadir=" + my + asRoot);
      // The server is not awaited here; Sql retries until it accepts connections.
      mariadbd = Process.Start(new ProcessStartInfo("/usr/sbin/mariadbd", "--no-defaults --bind-address=127.0.0.1 --port=" + myPort +
        " --datadir=" + my + " --socket=" + my + "/sock --log-error=" + my + "/err.log" + asRoot) { UseShellExecute = false });
      Directory.CreateDirectory(pg);
      if (root)
        Run("chown", "postgres " + pg);
      // -A trust lets local connections in without a password, matching the empty Pwd.
      RunPg("initdb", "-A trust -U postgres -D " + pg);
      // -w makes pg_ctl wait until the server is up, and -k puts its Unix socket in the data
      // folder.
      RunPg("pg_ctl", "-w -D " + pg + " -l " + pg + "/log -o \"-p " + pgPort + " -c listen_addresses=127.0.0.1 -k " + pg + "\" start");
      Sql(MariaDb, "CREATE DATABASE oztest");
      // PostgreSQL needs an existing database to connect to, so oztest is created from the
      // postgres database.
      Sql(PostgreSql + "postgres", "CREATE DATABASE oztest");
      MariaDb += "oztest;";
      PostgreSql += "oztest;";
    } catch {
      Dispose();
      throw;
    }
  }

  /// <summary>Runs one statement, waiting up to 30 s for the server to take connections.</summary>
  public static void Sql(String connectionString, String sql) {
    // A failure is retried only while i < 60, with a 500 ms pause each time, giving 61 tries over
    // about 30 s; the last failure propagates.
    for (Int32 i = 0; ; i++) {
      try {
        using (OdbcConnection c = new OdbcConnection(connectionString)) {
          c.Open();
          new OdbcCommand(sql, c).ExecuteNonQuery();
          return;
        }
      } catch (OdbcException) when (i < 60) {
        Thread.Sleep(500);
      }
    }
  }

  public void Dispose() {
    if (mariadbd != null) {
      // Errors are ignored, since the server may never have come up; after 20 s the process is
      // killed.
      try { Sql(MariaDb, "SHUTDOWN"); } catch (Exception) { }
      if (!mariadbd.WaitForExit(20000))
        mariadbd.Kill();
    }
    // postmaster.pid is there only while PostgreSQL runs, so stop is skipped if it never started;
    // otherwise pg_ctl would fail and Run would throw before the folder is deleted.
    if (File.Exists(Path.Combine(dir, "pg", "postmaster.pid")))
      RunPg("pg_ctl", "-w -m fast -D " + Path.Combine(dir, "pg") + " stop");
    Directory.Delete(dir, true);
  }

  // PostgreSQL refuses to run as root, so its tools then run as the postgres user.
  void RunPg(String tool, String args) {
    if (root)
      Run("runuser", "-u postgres -- " + pgBin + tool + " " + args);
    else
      Run(pgBin + tool, args);
  }

  static void Run(String file, String args) {
    ProcessStartInfo psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
    using (Process p = Process.Start(psi)) {
      // Standard output is read asynchronously while standard error is read to its end, so a full
      // pipe on either side cannot stall the child.
      String output = p.StandardOutput.ReadToEndAsync().Result + p.StandardError.ReadToEnd();
      p.WaitForExit();
      // A non-zero exit throws with the command line and all output in the message.
      if (p.ExitCode != 0)
        throw new Exception(file + " " + args + " failed: " + output);
    }
  }
}

/// <summary>
/// Binds TestDatabases to the collection, so every class in it gets the same instance.
/// </summary>
[CollectionDefinition(TestDatabases.Collection)]
public class TestDatabasesCollection : ICollectionFixture<TestDatabases> { }

[Collection(TestDatabases.Collection)]
public class ozDatabaseTests {
  /// <summary>
  /// xUnit makes a new class instance for each test, so the record of which servers already hold
  /// the inbox table must be static; the lock guards it.
  /// </summary>
  static readonly HashSet<String> seeded = new HashSet<String>();
  readonly TestDatabases dbs;

  public ozDatabaseTests(TestDatabases dbs) {
    this.dbs = dbs;
  }

  // A connected ozSQL as 012/013/023 make one ("Odbc" from their settings), on a table of two
  // messages made once per server.
  ozSQL Open(String server) {
    ozSQL db = new ozSQL(ozSQL.getConnectionType("Odbc"), server == "MariaDb" ? dbs.MariaDb : dbs.PostgreSql, null, new object());
    Assert.True(db.connect());
    String err;
    lock (seeded) {
      // Add is true only the first time for a server, so the table is created and filled once per
      // run; the fixture's database is new each run, so CREATE does not collide.
      if (seeded.Add(server)) {
        Assert.True(db.mExec("CREATE TABLE inbox (id int, username varchar(20), msg varchar(100))", out err), err);
        // 'hi <b>' lets the later tests check how each output format handles markup characters.
        Assert.True(db.mExec("INSERT INTO inbox VALUES (1, 'ann', 'hi <b>'), (2, 'bob', 'x y')", out err), err);
      }
    }
    return db;
  }

  [Theory, InlineData("MariaDb"), InlineData("PostgreSql")]
  public void ExecReturnsRowsAndColumnsAndReportsFailure(String server) {
    ozSQL db = Open(server);
    ArrayList rs;
    String[] cols;
    String err;
    // Each row comes back as a string array in column order, and cols holds the column names.
    Assert.True(db.mExec("SELECT username, msg FROM inbox ORDER BY id", out rs, out cols, out err), err);
    Assert.Equal(new[] { "username", "msg" }, cols);
    Assert.Equal(new[] { "ann", "hi <b>" }, (String[])rs[0]);
    Assert.Equal(new[] { "bob", "x y" }, (String[])rs[1]);

    List<List<String>> limited = new List<List<String>>();
    // With 1 passed after the SQL text, only one of the two rows comes back.
    Assert.True(db.mExec("SELECT id FROM inbox ORDER BY id", 1, limited, new List<String>(), out err), err);
    Assert.Single(limited);

    Assert.False(db.mExec("SELECT nothing FROM nowhere", out err));
    // A failing statement returns false, and the message starts with the fixed text the test
    // expects.
    Assert.StartsWith("[ memory ]ERROR 6003: Cannot execute SQL command.", err);
    Assert.True(db.disConnect());
    Assert.False(db.connected);
  }

  [Theory, InlineData("MariaDb"), InlineData("PostgreSql")]
  public void GetReadsOneValue(String server) {
    ozSQL db = Open(server);
    String name, err;
    Int32 count;
    Assert.True(db.mGet("SELECT username FROM inbox WHERE id = 2", out name, out err), err);
    Assert.Equal("bob", name);
    Assert.True(db.mGet("SELECT count(*) FROM inbox", out count, out err), err);
    Assert.Equal(2, count);
    // A query that finds no row returns false.
    Assert.False(db.mGet("SELECT username FROM inbox WHERE id = 3", out name, out err));
    db.disConnect();
  }

  [Theory, InlineData("MariaDb"), InlineData("PostgreSql")]
  public void PrintSqlWritesHtmlTable(String server) {
    ozSQL db = Open(server);
    // The callback is applied to the header names (USERNAME, MSG), true adds a row of text inputs
    // named p_ plus the column, and values are HTML-escaped, so <b> becomes &lt;b&gt;.
    String html = db.printSQL("SELECT username, msg FROM inbox ORDER BY id", s => s.ToUpperInvariant(), true);
    Assert.Equal("<table border=1><tr bgcolor=#cecece><td>USERNAME</td><td>MSG</td></tr>" +
      "<tr><td><input type='text' name='p_username' value='' size='10'></td><td><input type='text' name='p_msg' value='' size='10'></td></tr>" +
      "<tr><td>ann</td><td>hi &lt;b&gt;</td></tr><tr><td>bob</td><td>x y</td></tr></table>", html);
    db.disConnect();
  }

  [Theory, InlineData("MariaDb"), InlineData("PostgreSql")]
  public void PrintSqlToCsvWritesHeaderAndRows(String server) {
    ozSQL db = Open(server);
    String nl = Environment.NewLine;
    // Header cells end in "; " with a space, row cells in ";" without one, and each line ends in a
    // newline; values are not escaped.
    Assert.Equal("username; msg; " + nl + "ann;hi <b>;" + nl + "bob;x y;" + nl,
      db.PrintSqlToCsv("SELECT username, msg FROM inbox ORDER BY id", true));
    db.disConnect();
  }

  [Theory, InlineData("MariaDb"), InlineData("PostgreSql")]
  public void PrintSqlToXmlWritesOneElementPerRow(String server) {
    ozSQL db = Open(server);
    StringWriter sw = new StringWriter();
    XmlTextWriter xm = new XmlTextWriter(sw);
    xm.WriteStartElement("messages");
    // An empty result means no error; rows are written inside the caller's open element, and the
    // writer escapes <b> itself.
    Assert.Equal("", db.PrintSqlToXml("SELECT username, msg FROM inbox ORDER BY id", "message", xm));
    xm.WriteEndElement();
    Assert.Equal("<messages><message><username>ann</username><msg>hi &lt;b&gt;</msg></message>" +
      "<message><username>bob</username><msg>x y</msg></message></messages>", sw.ToString());
    db.disConnect();
  }
}

[Collection(TestDatabases.Collection)]
public class ozDataStoreTests {
  readonly TestDatabases dbs;

  public ozDataStoreTests(TestDatabases dbs) {
    this.dbs = dbs;
  }

  /// <summary>
  /// Builds a two-field record under upper-case keys, which the stores read back under the same
  /// names.
  /// </summary>
  static ozRecord Record(String name, String phone) {
    ozRecord rec = new ozRecord();
    rec["NAME"] = name;
    rec["PHONE"] = phone;
    return rec;
  }

  [Theory]
  [InlineData("/")]
  [InlineData("")]
  public void RecordFileStoreKeepsRecordsAcrossInstances(String separator) {
    // The store folder is given with and without a trailing slash; both must work.
    String dir = Path.Combine(Path.GetTempPath(), "ozrec-" + Guid.NewGuid().ToString("N")) + separator;
    try {
      ozDataStoreRecordFile store = new ozDataStoreRecordFile(dir, null);
      String id1, id2, err;
      Assert.True(store.insert(Record("ann", "+4511"), out id1, out err), err);
      Assert.True(store.insert(Record("bob", "+4522"), out id2, out err), err);
      Assert.True(store.update(Record("ann", "+4533"), id1, out err), err);
      Assert.True(store.delete(id2, out err), err);

      // A new instance reads only from disk, so what it finds proves the first store persisted its
      // changes.
      ozDataStore reopened = new ozDataStoreRecordFile(dir, null);
      Assert.Equal(1, reopened.recordCount());
      ozRecord rec;
      String id;
      Assert.True(reopened.getFirst(out rec, out id, out err));
      // The updated record keeps its first id and new phone, and the deleted one can no longer be
      // read.
      Assert.Equal(id1, id);
      Assert.Equal("+4533", rec["PHONE"]);
      Assert.False(reopened.getNext(out rec, out id, out err));
      Assert.False(reopened.getRecord(out rec, id2, out err));
    } finally {
      Directory.Delete(dir, true);
    }
  }

  [Fact]
  public void SqlStoreKeepsRecordsInMariaDbTable() {
    // The MySQL server type drives the MariaDB instance, with CONTACT as the table name.
    ozDataStoreSQL store = new ozDataStoreSQL(null, ozDataStoreSQL.ServerType.MySQL, "CONTACT", null);
    Assert.Equal(ozDataStore.ConnectionState.CONNECTED, store.connect(ozSQL.CONNECTION_TYPE_ODBC, dbs.MariaDb));
    Dictionary<String, String> columns = new Dictionary<String, String> { { "NAME", "varchar(40)" }, { "PHONE", "varchar(20)" } };
    String id1, id2, err;
    // updateDBD creates the table with the given columns on first use; on the second store it must
    // accept the table already there.
    Assert.True(store.updateDBD(columns, out err), err);
    // The apostrophe in O'Brien checks that values with quotes are stored and read back intact.
    Assert.True(store.insert(Record("O'Brien", "+4511"), out id1, out err), err);
    Assert.True(store.insert(Record("bob", "+4522"), out id2, out err), err);
    // Each insert gets its own id.
    Assert.NotEqual(id1, id2);
    Assert.True(store.update(Record("O'Brien", "+4533"), id1, out err), err);
    Assert.True(store.delete(id2, out err), err);

    // A second start finds the table made by the first.
    ozDataStoreSQL restarted = new ozDataStoreSQL(null, ozDataStoreSQL.ServerType.MySQL, "CONTACT", null);
    restarted.connect(ozSQL.CONNECTION_TYPE_ODBC, dbs.MariaDb);
    Assert.True(restarted.updateDBD(columns, out err), err);
    Assert.Equal(1, restarted.recordCount());
    ozRecord rec;
    String id;
    Assert.True(restarted.getFirst(out rec, out id, out err), err);
    Assert.Equal(id1, id);
    Assert.Equal("O'Brien", rec["NAME"]);
    Assert.True(restarted.getRecord(out rec, id1, out err), err);
    Assert.Equal("+4533", rec["PHONE"]);
    Assert.False(restarted.getNext(out rec, out id, out err));
    Assert.False(restarted.getRecord(out rec, id2, out err));
  }
}
