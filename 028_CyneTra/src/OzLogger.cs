/*
 * Log, PrintTable, the HTTP helpers, SetHeader and Stop only post messages to the module's own
 * queue, and OnMessage handles them on the logger thread. LogToFile writes UTF-16 lines and folds
 * consecutive lines that differ only in their leading timestamp into a "(Repeated N times)" line.
 * It can also echo lines to the console and OnLogWrite, and it keeps the newest 100 entries in
 * memory for ReadLogCache. Every few lines the file size is checked, and an oversized file is
 * shifted into numbered, optionally zipped, history files. Init reads the settings and opens the
 * file in append mode, and Execute runs the message loop until Stopped is set.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using ozSupportedHttp;

namespace CyneTra
{
    public class OzLogger : OzThreadModule
    {
        private const int WM_LOG_BASE = 4000;

        /// <summary>
        /// These are message ids for this module's queue, offset from WM_LOG_BASE. OnMessage
        /// decides which of them are handled here and passes the rest to the base class.
        /// </summary>
        public const int WM_LOG_ADD = WM_LOG_BASE + 195;
        public const int WM_LOG_LISTLATEST = WM_LOG_BASE + 196;
        public const int WM_LOG_CLOSE = WM_LOG_BASE + 197;
        public const int WM_LOG_READ_LOGCACHE_TOHTML = WM_LOG_BASE + 198;
        public const int WM_LOG_READ_LOGCACHE = WM_LOG_BASE + 199;
        public const int WM_LOG_SETHEADER = WM_LOG_BASE + 204;

        /// <summary>
        /// When true, Log stamps every line of a message with OzDateTimeLazy.NowString via
        /// AddDateFormat. When false, the prefix is added once, in front of the unchanged text.
        /// </summary>
        public bool LogDate { get; set; }
        public bool LogToConsole;
        /// <summary>
        /// Called on the logger thread with each line as it goes to the file, including flushed
        /// repeat summaries.
        /// </summary>
        public OnLogWriteType OnLogWrite;
        public string LogDirectory;
        /// <summary>
        /// Kilobytes; CheckFileSizeAndRotate compares the file length against this value times
        /// 1024.
        /// </summary>
        public int LogMaxFileSize;
        public int LogHistoryCount;
        public int LogLinesBeforeCheckSize;
        public string Filename { get; private set; }


        /// <summary>
        /// Only the base name plus .txt, without LogDirectory, even when fn is a full path that
        /// Init uses unchanged.
        /// </summary>
        public string ShortFilename
        {
            get
            {
                return fn + ".txt";
            }
        }

        private readonly string productname = "";
        private readonly string productversion = "";
        private readonly string osversion = "";
        private readonly string fn = "";

        /// <summary>
        /// These are passed as defaults to the checks in Configure. 8000 KB means rotation starts
        /// above 8,192,000 bytes, 8 history files are kept, and the size is checked after more than
        /// 20 written lines.
        /// </summary>
        public int DefaultLogMaxFileSize = 8000; // in Kbytes
        public int DefaultLogHistoryCount = 8;
        public int DefaultLogLinesBeforeCheckSize = 20;
        /// <summary>
        /// Starts far above the default LogLinesBeforeCheckSize, so the first message handled by
        /// LogToFile runs CheckFileSizeAndRotate. That call also runs Init with empty settings if
        /// no file is open yet.
        /// </summary>
        private int writtenLines = int.MaxValue - 10000;

        /// <summary>
        /// Holds the last message written or folded, with its timestamp; CompareWoDate checks each
        /// new message against it to detect repeats.
        /// </summary>
        private string lastLogMsg = "";

        private StreamWriter sw;
        private FileInfo fi;

        public bool ZipRotatedFiles { get; private set; }
        public OzErrorLog Error;

        private const int LogCacheSize = 100;
        /// <summary>
        /// Holds at most LogCacheSize (100) strings, oldest first. Each ends in CyneTraStrings.Eol,
        /// and the last one may be rewritten in place to update a repeat count.
        /// </summary>
        private readonly ArrayList logCache = new ArrayList();
        private int lastLogCount;
        /// <summary>
        /// Extra text written after the rotation banner in each new file; it is set on the logger
        /// thread through WM_LOG_SETHEADER.
        /// </summary>
        private string logFileHeader = "";

        /// <summary>
        /// Only stores the names and the OS string, and names the base module "Logger: " plus fn.
        /// No file is opened until Init or the first size check.
        /// </summary>
        public OzLogger( string productName, string productVersion, string fn )
            : base( string.Concat( "Logger: ", fn ) )
        {
            Filename = "";
            LogDate = true;

            productname = productName;
            productversion = productVersion;
            osversion = CyneTraWindows.OzGetOsVersion( true );
            this.fn = fn;

            Error = new OzErrorLog( this );
        }

        public void Init( ozHashtable settings )
        {
            Configure( settings );

            // Both slash kinds become CyneTraStrings.FileSep, so a directory written with either
            // separator ends up using FileSep.
            LogDirectory = LogDirectory
                .Replace( "\\", CyneTraStrings.FileSep )
                .Replace( "/", CyneTraStrings.FileSep );

            // The unanchored pattern finds a letter followed by a colon anywhere in fn. If found,
            // fn is taken as a full path and used unchanged, with no .txt added. Otherwise fn
            // "server" gives LogDirectory, FileSep and "server.txt" joined.
            Regex r = new Regex( "[A-Za-z][:]" );
            Match m = r.Match( fn );
            if ( m.Success )
            {
                Filename = fn;
            }
            else
            {
                Filename = string.Concat( LogDirectory, CyneTraStrings.FileSep, fn, ".txt" );
            }

            string msg;
            // A failed directory creation sets Stopped, but the open below is still tried and
            // reports its own failure.
            if ( !CyneTraWindows.OzCreateDirIfNe( LogDirectory, out msg ) )
            {
                LogEvent( string.Concat( "Unable to create directory '", LogDirectory, "'. ", msg ),
                         System.Diagnostics.EventLogEntryType.Error, 11 );
                Stopped = true;
            }

            // Appending keeps earlier content of the same file; only rotation reopens with
            // truncation.
            OpenLogFile( Filename, true );

            Log( string.Concat( "Logging started. (", productname, ") ", productversion, " - running on: ", osversion ) );
        }

        private void Configure( ozHashtable settings )
        {
            string errorStr = string.Empty;
            Configure( settings, ref errorStr );
        }

        /// <summary>
        /// Each value goes through OzValueValidator.CheckValue with the setting name, the settings
        /// table and a default, and the result is read back from the returned OzValueProperties.
        /// </summary>
        private void Configure( ozHashtable settings, ref string errorStr )
        {
            if ( errorStr == null )
            {
                errorStr = "";
            }

            // The default directory is the result of OzExeDir with "Logs" appended directly.
            OzValueProperties ovp = OzValueValidator.CheckValue( this, "LogDirectory", settings,
                                                                 null,
                                                                 CyneTraWindows.OzExeDir() + "Logs", true,
                                                                 true,
                                                                 valuecheck_function: OzValueValidator.ValueCheckGeneral );
            LogDirectory = ovp.GetStringParamValue;

            ArrayList valueList;
            ArrayList tempValueList = new ArrayList();
            // The same one-element list holding 0 is handed to all three integer checks.
            // LogHistoryCount uses the GreaterEqual check, while the size and line counts use
            // Greater.
            tempValueList.Add( 0 );
            valueList = tempValueList;

            ovp = OzValueValidator.CheckValue( this,
                                               "LogMaxFileSize",
                                               settings,
                                               valueList,
                                               DefaultLogMaxFileSize,
                                               true,
                                               true,
                                               bypassCheck_param: true,
                                               valuecheck_function: OzValueValidator.ValueCheckBypassInt32Greater );
            LogMaxFileSize = ovp.GetInt32ParamValue;

            ovp = OzValueValidator.CheckValue( this,
                                               "LogHistoryCount",
                                               settings,
                                               valueList,
                                               DefaultLogHistoryCount,
                                               true,
                                               true,
                                               bypassCheck_param: true,
                                               valuecheck_function: OzValueValidator.ValueCheckBypassInt32GreaterEqual );
            LogHistoryCount = ovp.GetInt32ParamValue;

            ovp = OzValueValidator.CheckValue( this,
                                               "LogLinesBeforeCheckSize",
                                               settings,
                                               valueList,
                                               DefaultLogLinesBeforeCheckSize,
                                               true,
                                               true,
                                               bypassCheck_param: true,
                                               valuecheck_function: OzValueValidator.ValueCheckBypassInt32Greater );
            LogLinesBeforeCheckSize = ovp.GetInt32ParamValue;

            // On/off setting; RotateLogs reads it at each rotation.
            ovp = OzValueValidator.CheckValueOnOffOn( this, "ZipRotatedFiles", settings, null );
            ZipRotatedFiles = ovp.GetBoolParamValue;
        }


        public void Log( string logmessage )
        {
            Log( "", logmessage );
        }

        /// <summary>
        /// NUL characters in the message body become spaces before posting. Formatting happens here
        /// on the caller's thread, so the timestamp is the time of the call, not of the file write.
        /// </summary>
        public void Log( string prefix, string logmessage )
        {
            if ( LogDate )
            {
                PostMessage( this, WM_LOG_ADD, AddDateFormat( prefix, logmessage.Replace( '\0', ' ' ) ), null );
            }
            else
            {
                PostMessage( this, WM_LOG_ADD, prefix + logmessage.Replace( '\0', ' ' ) );
            }
        }

        /// <summary>
        /// With prefix "&lt;- " and text "a\r\nb\n", the breaks are normalized and the trailing one
        /// is trimmed. The result is "T - &lt;- a", a new line, then "T - &lt;- b", where T is the
        /// current time string.
        /// </summary>
        private static string AddDateFormat( string prefix, string logmessage )
        {
            string datetimestring = OzDateTimeLazy.NowString;

            // Environment.NewLine is replaced first so a CRLF pair becomes one placeholder, not
            // two. Lone CR or LF characters then become placeholders as well, and all of them turn
            // back into Environment.NewLine.
            logmessage = logmessage.Replace( Environment.NewLine, "__NL__" );
            logmessage = logmessage.Replace( '\r'.ToString(), "__NL__" );
            logmessage = logmessage.Replace( '\n'.ToString(), "__NL__" );
            logmessage = logmessage.Replace( "__NL__", Environment.NewLine );

            // Trimming trailing break characters avoids an empty stamped line at the end; every
            // remaining break is followed by the timestamp and prefix.
            logmessage = logmessage.TrimEnd( Environment.NewLine.ToCharArray() )
                .Replace( Environment.NewLine, Environment.NewLine + datetimestring + " - " + prefix );
            return datetimestring + " - " + prefix + logmessage;
        }

        /// <summary>
        /// A null or negative count appends the whole cache; otherwise only the newest
        /// messageParam2 entries are appended, with '&lt;' escaped, to the caller's builder.
        /// </summary>
        public void LogReadLogCacheToHtml( StringBuilder messageParam1, int? messageParam2 = -1 )
        {
            if ( messageParam2 == null || messageParam2 < 0 )
            {
                ReadLogCache( LogFormat.Html, messageParam1 );
            }
            else
            {
                ReadLogCache( LogFormat.Html, messageParam1, messageParam2.Value );
            }
        }

        /// <summary>
        /// Runs on the logger thread, and the caller's StringBuilder in the cache-read messages is
        /// filled here. The casts require the sender to put a string, a StringBuilder and an int in
        /// the parameters.
        /// </summary>
        protected override void OnMessage( OzThreadMessage threadMessage )
        {
            switch ( threadMessage.MessageId )
            {
                case WM_LOG_ADD:
                    LogToFile( (string)threadMessage.MessageParam1 );
                    break;

                case WM_LOG_CLOSE:
                    Close();
                    break;
                case WM_LOG_SETHEADER:
                    logFileHeader = (string)threadMessage.MessageParam1;
                    break;
                case WM_LOG_READ_LOGCACHE_TOHTML:
                    LogReadLogCacheToHtml( (StringBuilder)threadMessage.MessageParam1,
                                           (int)threadMessage.MessageParam2 );
                    break;
                case WM_LOG_READ_LOGCACHE:
                    StringBuilder sb = (StringBuilder)threadMessage.MessageParam1;
                    int maxlines = (int)threadMessage.MessageParam2;
                    LogReadLogCache( sb, maxlines );
                    break;
                default:
                    base.OnMessage( threadMessage );
                    break;
            }
        }

        /// <summary>
        /// A message equal to lastLogMsg after its timestamp is not written yet; it is only counted
        /// and shown in the cache. The next different message first writes the held line, then
        /// itself. Trace A, A, A, B: the file gets A, then "A(Repeated 2 times)" with the third A's
        /// timestamp, then B.
        /// </summary>
        private void LogToFile( string msg )
        {
            try
            {
                // The size is checked before writing, roughly every LogLinesBeforeCheckSize + 1
                // file lines, since writtenLines grows per file line and is reset after each
                // check.
                if ( writtenLines > LogLinesBeforeCheckSize )
                {
                    CheckFileSizeAndRotate();
                    writtenLines = 0;
                }
                string logMsg;

                if ( CompareWoDate( lastLogMsg, msg ) == 0 )
                {
                    lastLogCount++;
                    lastLogMsg = msg;
                    // The second copy gets its own cache entry; from the third copy on, that entry
                    // is overwritten with the running count.
                    if ( lastLogCount > 1 )
                    {
                        UpdateLogCache(lastLogMsg + "(Repeated " + lastLogCount + " times)" + CyneTraStrings.Eol, true );
                    }
                    if ( lastLogCount == 1 )
                    {
                        UpdateLogCache( lastLogMsg + CyneTraStrings.Eol );
                    }
                }
                else
                {
                    // The held repeat is flushed before the new message. More than one copy
                    // becomes a single summary line, and exactly one copy is written as it was;
                    // either way it replaces the cache entry made while counting.
                    if ( lastLogCount > 1 )
                    {
                        logMsg = string.Concat( lastLogMsg, "(Repeated ", lastLogCount, " times)" );
                        if ( LogToConsole )
                        {
                            Console.WriteLine( logMsg );
                        }
                        if ( OnLogWrite != null )
                        {
                            OnLogWrite( logMsg );
                        }

                        sw.WriteLine( logMsg );
                        sw.Flush();
                        writtenLines++;
                        UpdateLogCache( logMsg + CyneTraStrings.Eol, true );
                    }
                    else if ( lastLogCount == 1 )
                    {
                        if ( LogToConsole )
                        {
                            Console.WriteLine( lastLogMsg );
                        }
                        if ( OnLogWrite != null )
                        {
                            OnLogWrite( lastLogMsg );
                        }
                        sw.WriteLine( lastLogMsg );
                        sw.Flush();
                        writtenLines++;
                        UpdateLogCache( lastLogMsg + CyneTraStrings.Eol, true );
                    }
                    if ( LogToConsole )
                    {
                        Console.WriteLine( msg );
                    }

                    if ( OnLogWrite != null )
                    {
                        OnLogWrite( msg );
                    }
                    // Without an open writer at this point, the new message is not written and the
                    // module stops.
                    if ( sw == null )
                    {
                        LogEvent( string.Concat( "Cannot write file: ", Filename, Environment.NewLine, "File is not opened." ),
                                 System.Diagnostics.EventLogEntryType.Error, 20 );
                        Stopped = true;
                        Close();
                        return;
                    }

                    sw.WriteLine( msg );
                    UpdateLogCache( msg + CyneTraStrings.Eol );
                    sw.Flush();
                    writtenLines++;
                    // Resetting the count makes this message the baseline for the next repeat
                    // check.
                    lastLogCount = 0;
                    lastLogMsg = msg;
                }
            }
            catch ( Exception e )
            {
                // Any failure while writing stops the message loop and closes the writer.
                LogEvent( string.Concat( "Cannot write file: ", Filename, Environment.NewLine, e ),
                         System.Diagnostics.EventLogEntryType.Error, 20 );
                Stopped = true;
                Close();
            }
        }

        /// <summary>
        /// Compares only the text after the first " - ", which AddDateFormat places after the
        /// timestamp, so "10:01 - x" and "10:02 - x" give 0. If only one string has " - ", only
        /// that one is cut; if neither has it, both are compared whole. LogToFile only tests for 0.
        /// </summary>
        private static int CompareWoDate( string s1, string s2 )
        {
            int index1 = s1.IndexOf( " - " );
            int index2 = s2.IndexOf( " - " );
            if ( index1 != -1 && index2 != -1 )
            {
                return s1.Substring( s1.IndexOf( " - " ) + 3 ).CompareTo( s2.Substring( s2.IndexOf( " - " ) + 3 ) );
            }
            if ( index2 != -1 )
            {
                return s1.CompareTo( s2.Substring( s2.IndexOf( " - " ) + 3 ) );
            }
            if ( index1 != -1 )
            {
                return s1.Substring( s1.IndexOf( " - " ) + 3 ).CompareTo( s2 );
            }
            return s1.CompareTo( s2 );
        }

        private void CheckFileSizeAndRotate()
        {
            // With no FileInfo, Init runs with an empty settings table, so the defaults apply and
            // the file is opened in append mode. If that still leaves no FileInfo, nothing is
            // rotated.
            if ( fi == null )
            {
                Init( new ozHashtable() );
            }
            if ( fi == null )
            {
                return;
            }
            // Refresh is needed because FileInfo keeps the length from when it was created or last
            // refreshed.
            fi.Refresh();
            // With the default 8000, this rotates once the file exceeds 8,192,000 bytes.
            if ( fi.Length > LogMaxFileSize * 1024 ) // LogMaxFileSize is in Kbyte
            {
                // The writer is closed before the file is moved. RotateLogs then opens a new file,
                // and FlushHeader writes the banner into it.
                Close();
                RotateLogs( ZipRotatedFiles );
                FlushHeader();
            }
        }

        /// <summary>
        /// Writes the rotation banner plus any SetHeader text straight to the new file, bypassing
        /// LogToFile, so it is not cached, counted or folded. Write errors are ignored.
        /// </summary>
        private void FlushHeader()
        {
            string strHeader = string.Concat( "Rotated log file. (", productname, " ", productversion,
                                              " - running on: ", osversion, ")", Environment.NewLine, logFileHeader );
            if ( string.IsNullOrEmpty( strHeader ) )
            {
                return;
            }
            try
            {
                sw.WriteLine( LogDate ? AddDateFormat( "", strHeader ) : strHeader );
                sw.Flush();
            }
            catch ( Exception )
            {
            }
        }

        /// <summary>
        /// With LogHistoryCount 3 and no zip, Filename.3 is deleted, .2 moves to .3, .1 to .2 and
        /// the live file to .1, and then an empty live file is opened. Each target is deleted
        /// before its move because File.Move throws when the destination exists.
        /// </summary>
        private void RotateLogs( bool useZip )
        {
            string ending = useZip ? ".zip" : "";

            string lastFile = string.Concat( Filename, ".", LogHistoryCount, ending );
            if ( File.Exists( lastFile ) )
            {
                DeleteFile( lastFile );
            }
            // With zip on, each plain history file is zipped to its .zip and the plain copy is
            // deleted before shifting. Plain files left by runs without zip are therefore turned
            // into zips as they move.
            for ( int i = LogHistoryCount - 1; i > 0; i-- )
            {
                string fileX = string.Concat( Filename, ".", i );

                if ( useZip && File.Exists( fileX ) )
                {
                    Zip( fileX );
                    DeleteFile( fileX );
                }

                string fileXplusOne = string.Concat( Filename, ".", i + 1 );
                if ( File.Exists( fileXplusOne ) )
                {
                    DeleteFile( fileXplusOne );
                }
                if ( File.Exists( fileXplusOne + ".zip" ) )
                {
                    DeleteFile( fileXplusOne + ".zip" );
                }

                if ( File.Exists( fileX ) )
                {
                    MoveFile( fileX, fileXplusOne );
                }
                if ( File.Exists( fileX + ".zip" ) )
                {
                    MoveFile( fileX + ".zip", fileXplusOne + ".zip" );
                }
            }
            // The live file is zipped into Filename.zip; if no zip appears, ending goes back to
            // empty and the plain file is moved instead. After a successful zip, the plain live
            // file stays in place and the reopen below truncates it.
            if ( useZip )
            {
                Zip( Filename );
                if ( !File.Exists( Filename + ".zip" ) )
                {
                    ending = "";
                }
            }

            // With LogHistoryCount 0 nothing is moved, so the reopen with append false discards
            // the current content.
            if ( LogHistoryCount > 0 )
            {
                MoveFile( Filename + ending, Filename + ".1" + ending );
            }

            OpenLogFile( Filename, false );
        }

        /// <summary>
        /// Creates fileName.zip with one Deflate entry named after the file without its directory.
        /// On any failure the partial zip is deleted, so callers can test File.Exists on the .zip
        /// for success.
        /// </summary>
        private static void Zip( string fileName )
        {
            try
            {
                using ( ZipStorer zipStorer = ZipStorer.Create( fileName + ".zip", "" ) )
                {
                    FileInfo fileInfo = new FileInfo( fileName );
                    zipStorer.AddFile( ZipStorer.Compression.Deflate, fileName, fileInfo.Name, string.Empty );
                }
            }
            catch ( Exception )
            {
                try
                {
                    File.Delete( fileName + ".zip" );
                }
                catch ( Exception )
                {
                }
            }
        }

        /// <summary>
        /// Both fields are cleared first, so a failed open leaves sw and fi null, which LogToFile,
        /// Close and CheckFileSizeAndRotate test for. The file is written as UTF-16
        /// (Encoding.Unicode).
        /// </summary>
        private void OpenLogFile( string newFilename, bool append )
        {
            sw = null;
            fi = null;
            try
            {
                sw = new StreamWriter( newFilename, append, Encoding.Unicode );
                fi = new FileInfo( newFilename );
            }
            catch ( Exception e )
            {
                LogEvent( string.Concat( "Cannot open file: ", newFilename, Environment.NewLine, e ),
                         System.Diagnostics.EventLogEntryType.Error, 10 );
                Stopped = true;
            }
        }

        /// <summary>
        /// A failure is passed to LogEvent and stops the message loop.
        /// </summary>
        private void DeleteFile( string filename )
        {
            try
            {
                File.Delete( filename );
            }
            catch ( Exception e )
            {
                LogEvent( string.Concat( "Cannot delete file: ", filename, Environment.NewLine, e ),
                         System.Diagnostics.EventLogEntryType.Error, 40 );
                Stopped = true;
            }
        }

        /// <summary>
        /// A failure, including an existing destination, is passed to LogEvent and stops the
        /// message loop.
        /// </summary>
        private void MoveFile( string filename1, string filename2 )
        {
            try
            {
                File.Move( filename1, filename2 );
            }
            catch ( Exception e )
            {
                LogEvent( string.Concat( "Cannot move file: ", filename1, " to ", filename2, Environment.NewLine, e ),
                         System.Diagnostics.EventLogEntryType.Error, 50 );
                Stopped = true;
            }
        }

        /// <summary>
        /// Both the final line and the close request are queued before base.Stop, so the close
        /// comes after the last message in the queue.
        /// </summary>
        public override void Stop()
        {
            Log( "Logging stopped." );
            PostMessage( this, WM_LOG_CLOSE );
            base.Stop();
        }

        /// <summary>
        /// A missing writer is only reported, without stopping the module; only an exception while
        /// closing stops it. The sw reference is kept after closing.
        /// </summary>
        public void Close()
        {
            try
            {
                if ( sw == null )
                {
                    LogEvent( string.Concat( "Cannot close file: ", Filename, Environment.NewLine, "File is not opened." ),
                             System.Diagnostics.EventLogEntryType.Error, 30 );
                }
                else
                {
                    sw.Close();
                }
            }
            catch ( Exception e )
            {
                LogEvent( string.Concat( "Cannot close file: ", Filename, Environment.NewLine, e ),
                         System.Diagnostics.EventLogEntryType.Error, 30 );
                Stopped = true;
            }
        }

        /// <summary>
        /// Thread body: it clears Stopped, including a stop set earlier by Init, and signals
        /// ModuleStarted. It then calls GetMessages until a handler or a failure sets Stopped, and
        /// finally signals ModuleStopped.
        /// </summary>
        protected override void Execute()
        {
            Stopped = false;

            try
            {
                ModuleStarted.Set();
            }
            catch ( Exception e )
            {
                LogEvent( string.Concat( "Logger/execute/moduleStarted.Set : FAILURE", Environment.NewLine, e ),
                          System.Diagnostics.EventLogEntryType.Error, 58 );
                Stopped = true;
            }

            while ( !Stopped )
            {
                try
                {
                    GetMessages();
                }
                catch ( Exception e )
                {
                    LogEvent( string.Concat( "Logger/execute/getMessage : FAILURE", Environment.NewLine, e ),
                             System.Diagnostics.EventLogEntryType.Error, 60 );
                    Stopped = true;
                }
            }
            try
            {
                ModuleStopped.Set();
            }
            catch ( Exception e )
            {
                LogEvent( string.Concat( "Logger/execute/moduleStopped.Set : FAILURE", Environment.NewLine, e ),
                          System.Diagnostics.EventLogEntryType.Error, 59 );
                Stopped = true;
            }
        }

        public void LogEvent( string msg, System.Diagnostics.EventLogEntryType eletype, int id )
        {
        }

        /// <summary>
        /// Builds a table of the differences between newtable and oldtable. It stamps the title and
        /// each table line with DateTime.Now.ToString() and " - " itself and posts straight to
        /// WM_LOG_ADD, so LogDate and AddDateFormat do not apply. The trailing Eol is trimmed first
        /// to avoid an empty stamped line.
        /// </summary>
        public void PrintTableDiff( string title, ozHashtable newtable, ozHashtable oldtable )
        {
            try
            {
                OzDisplayTable odt = new OzDisplayTable();
                odt.FromHashtableDiffWithoutLoc( newtable, oldtable );

                StringBuilder sb = new StringBuilder( "" );
                odt.Print( sb );
                PostMessage( this,
                             WM_LOG_ADD,
                             string.Concat( DateTime.Now.ToString(), " - ", title, Environment.NewLine, DateTime.Now.ToString(),
                                            " - ",
                                            sb.ToString()
                                                .TrimEnd( CyneTraStrings.Eol.ToCharArray() )
                                                .Replace( CyneTraStrings.Eol, Environment.NewLine + DateTime.Now.ToString() + " - " ) ) );
            }
            catch ( Exception e )
            {
                LogEvent( string.Concat( "Logger/printTable : FAILURE", Environment.NewLine, e ),
                          System.Diagnostics.EventLogEntryType.Error, 57 );
                Stopped = true;
            }
        }

        /// <summary>
        /// Uses the same output path as PrintTableDiff; locationinfo picks FromHashtable or
        /// FromHashtableWithoutLoc to build the table.
        /// </summary>
        public void PrintTable( string title, ozHashtable table, bool locationinfo )
        {
            try
            {
                OzDisplayTable odt = new OzDisplayTable();
                if ( locationinfo )
                {
                    odt.FromHashtable( table );
                }
                else
                {
                    odt.FromHashtableWithoutLoc( table );
                }

                StringBuilder sb = new StringBuilder( "" );
                odt.Print( sb );
                PostMessage( this,
                             WM_LOG_ADD,
                             string.Concat( DateTime.Now.ToString(), " - ", title, Environment.NewLine, DateTime.Now.ToString(),
                                            " - ",
                                            sb.ToString()
                                                .TrimEnd( CyneTraStrings.Eol.ToCharArray() )
                                                .Replace( CyneTraStrings.Eol, Environment.NewLine + DateTime.Now.ToString() + " - " ) ) );
            }
            catch ( Exception e )
            {
                LogEvent( string.Concat( "Logger/printTable : FAILURE", Environment.NewLine, e ),
                          System.Diagnostics.EventLogEntryType.Error, 57 );
                Stopped = true;
            }
        }

        /// <summary>
        /// Appends one entry and drops the oldest until at most LogCacheSize remain. With
        /// overwriteLastLine the newest entry is removed first, so "A(Repeated 2 times)" is
        /// replaced by "A(Repeated 3 times)" without growing the cache.
        /// </summary>
        private void UpdateLogCache( string logCacheEntry, bool overwriteLastLine = false )
        {
            if ( overwriteLastLine && logCache.Count > 0 )
            {
                logCache.RemoveAt( logCache.Count - 1 );
            }
            logCache.Add( logCacheEntry );
            while ( logCache.Count > LogCacheSize )
            {
                logCache.RemoveAt( 0 );
            }
        }

        private enum LogFormat
        {
            Html = 1,
            Text = 2
        }

        private void ReadLogCache( LogFormat logFormat, StringBuilder sb )
        {
            ReadLogCache( logFormat, sb, logCache.Count );
        }

        /// <summary>
        /// Appends the newest maxlines entries, oldest first. A count above the cache size is
        /// clamped, so 500 with 100 cached starts at index 0, and 0 appends nothing. In HTML form
        /// only '&lt;' is escaped.
        /// </summary>
        private void ReadLogCache( LogFormat logFormat, StringBuilder sb, int maxlines )
        {
            if ( maxlines > logCache.Count )
            {
                maxlines = logCache.Count;
            }

            for ( int i = logCache.Count - maxlines; i < logCache.Count; i++ )
            {
                string s = logCache[i].ToString();
                if ( logFormat == LogFormat.Html )
                {
                    s = s.Replace( "<", "&lt;" );
                }
                sb.Append( s );
            }
        }


        /// <summary>
        /// Re-reads the settings only; Filename and the open file stay as they are, so a new
        /// LogDirectory has no effect until Init runs again. New size, count and zip values apply
        /// at the next check or rotation.
        /// </summary>
        public void Reconfigure( ozHashtable preferences )
        {
            Configure( preferences );
        }


        public void LogHttpRequest( ozSupportedHttpListenerContext context )
        {
            StringBuilder log = new StringBuilder();
            LogHttpRequest( context, log );
        }

        /// <summary>
        /// Reads the whole body as text. If it is not empty, the stream is rewound, the text is
        /// written back and the stream is rewound again. Setting Position requires a seekable input
        /// stream.
        /// </summary>
        public void LogHttpRequest( ozSupportedHttpListenerContext context, StringBuilder log )
        {
            //get the post data (if any)
            string postData = "";

            if ( context.Request.InputStream != Stream.Null )
            {
                StreamReader sr = new StreamReader( context.Request.InputStream );
                postData = sr.ReadToEnd();
                if ( postData.Length > 0 )
                {
                    context.Request.InputStream.Position = 0; //position back to the beginning of the stream
                    StreamWriter sw = new StreamWriter( context.Request.InputStream ); //write the data back into it
                    sw.Write( postData );
                    context.Request.InputStream.Position = 0;
                }
            }

            LogHttpRequest( context, log, postData );
        }

        /// <summary>
        /// Clears the caller's builder and logs the sender line alone, then appends the request
        /// line and headers to the same builder, so the "&lt;- " entry repeats the sender line. The
        /// second entry holds User-Agent and the body and is skipped when both are empty.
        /// </summary>
        public void LogHttpRequest( ozSupportedHttpListenerContext context, StringBuilder log, string postQueryString )
        {
            //write the Request header
            log.Remove( 0, log.Length );
            log.Append( "HTTP request received from " + context.Request.RemoteEndPoint + Environment.NewLine );
            Log( log.ToString() );
            log.Append( context.Request.HttpMethod + ' ' + context.Request.RawUrl + " HTTP/" + context.Request.ProtocolVersion + Environment.NewLine );
            log.Append( context.Request.Headers.ToString() );
            if ( log.Length > 0 )
            {
                Log( "<- ", log.ToString() );
            }

            //write the Request body (if any)
            log.Remove( 0, log.Length );
            if ( !string.IsNullOrEmpty( context.Request.UserAgent ) )
            {
                log.Append( "User-Agent: " + context.Request.UserAgent + Environment.NewLine );
            }
            if ( postQueryString != "" )
            {
                log.Append( Environment.NewLine + postQueryString );
            }
            if ( log.Length > 0 )
            {
                Log( "<- ", log.ToString() );
            }
        }

        /// <summary>
        /// Server-side response: the status line and headers are logged under "-&gt;" after the
        /// "Returning" line, as in LogHttpRequest. The second entry always starts with a Date line
        /// in UTC, RFC 1123 form ("R"), followed by the response text.
        /// </summary>
        public void LogHttpResponse( ozSupportedHttpListenerContext context, StringBuilder log, string responsemsg )
        {
            //write the Response header
            log.Remove( 0, log.Length );
            log.Append( "Returning HTTP response to " + context.Request.RemoteEndPoint + Environment.NewLine );
            Log( log.ToString() );
            log.Append( "HTTP/" + context.Response.ProtocolVersion + " " + context.Response.StatusCode + " " + context.Response.StatusDescription + Environment.NewLine );
            log.Append( context.Response.Headers.ToString() );
            Log( "-> ", log.ToString() );

            //write the Response body (if any)
            log.Remove( 0, log.Length );
            log.Append( "Date: " + DateTime.Now.ToUniversalTime().ToString( "R" ) + Environment.NewLine );
            log.Append( responsemsg );
            Log( "-> ", log.ToString() );
        }

        /// <summary>
        /// Outgoing client request, logged under "-&gt;". The request line, headers and postData
        /// form one entry, and a non-empty postQueryString forms a second.
        /// </summary>
        public void LogHttpRequest( System.Net.HttpWebRequest request, StringBuilder log, string postData, string postQueryString )
        {
            //write the Request header
            log.Remove( 0, log.Length );
            log.Append( request.Method + ' ' + request.RequestUri.PathAndQuery + " HTTP/" + request.ProtocolVersion + Environment.NewLine );
            log.Append( request.Headers.ToString() );
            log.Append( postData );
            Log( "-> ", log.ToString() );

            //write the Request body (if any)
            log.Remove( 0, log.Length );
            if ( postQueryString != "" )
            {
                log.Append( Environment.NewLine + postQueryString );
            }
            if ( log.Length > 0 )
            {
                Log( "-> ", log.ToString() );
            }
        }

        /// <summary>
        /// Incoming client response, logged under "&lt;-". The status line with the numeric code
        /// and the headers form one entry, and the body is a second entry unless it is null or
        /// empty.
        /// </summary>
        public void LogHttpResponse( System.Net.HttpWebResponse response, StringBuilder log, string resultmsg )
        {
            //write the Response header
            log.Remove( 0, log.Length );
            log.Append( "HTTP/" + response.ProtocolVersion + " " + (int)response.StatusCode + " " + response.StatusDescription + Environment.NewLine );
            log.Append( response.Headers.ToString() );
            Log( "<- ", log.ToString() );

            //write the Response body (if any)
            log.Remove( 0, log.Length );
            if ( string.IsNullOrEmpty( resultmsg ) )
            {
                return;
            }
            log.Append( resultmsg );
            Log( "<- ", log.ToString() );
        }

        /// <summary>
        /// Queued so the header changes on the logger thread; FlushHeader writes it only after the
        /// next rotation.
        /// </summary>
        public void SetHeader( string headerString )
        {
            PostMessage( this, WM_LOG_SETHEADER, headerString );
        }

        /// <summary>
        /// Plain-text form of LogReadLogCacheToHtml: a null or negative count appends the whole
        /// cache, otherwise the newest entries, without escaping.
        /// </summary>
        public void LogReadLogCache( StringBuilder messageParam1, int? messageParam2 = -1 )
        {
            if ( messageParam2 == null || messageParam2 < 0 )
            {
                ReadLogCache( LogFormat.Text, messageParam1 );
            }
            else
            {
                ReadLogCache( LogFormat.Text, messageParam1, messageParam2.Value );
            }
        }
    }
}
