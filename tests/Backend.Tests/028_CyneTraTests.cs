/*
 * Tests CyneTra's helpers one behaviour at a time: parameters read from a query-style string or a
 * saved file with case-blind keys, validation that falls back to defaults and appends numbered
 * warnings or errors to a StringBuilder, a threaded message queue, a logger that rotates and zips
 * its file, and the string and GSM byte conversions. Tests that touch the disk use fresh temp
 * names made from a Guid and delete them afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using CyneTra;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Needs no server or database, so it runs outside the shared test collections.
    /// </summary>
    public class CyneTraTests
    {
        [Fact]
        public void HashtableKeysMatchWithoutCaseAndKeepTheirCase()
        {
            ozHashtable settings = new ozHashtable();
            // Pairs are split on '&' and values URL-decoded; "empty" has no '=' and is still
            // stored, with an empty value.
            settings.FromUnparsedParams("PASSWORDHTTP=a%26b%3Dc&Port=8080&empty");

            // The lookup finds PASSWORDHTTP under the spelling PasswordHTTP, and the value is
            // decoded: %26 becomes & and %3D becomes =, giving "a&b=c".
            OzValueProperties password = OzValueValidator.CheckValue(null, "PasswordHTTP", settings, null, "", true, true);
            Assert.Equal("a&b=c", password.GetStringParamValue);
            // A key stored without a value and a key never stored both read as "", so GetString
            // can't tell them apart.
            Assert.Equal("", settings.GetString("EMPTY"));
            Assert.Equal("", settings.GetString("missing"));
            // Lookups ignore case, but Keys keeps each key as it was written.
            Assert.Contains("PASSWORDHTTP", new ArrayList(settings.Keys).ToArray());
        }

        [Fact]
        public void HashtableSaveAndLoadRoundTrip()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rec");
            ozHashtable table = new ozHashtable();
            // The value holds '=', '&' and a line break, all of which could act as separators in
            // the saved file; the round trip must keep them.
            table["Name"] = "a=b&c\nd";
            string error;
            Assert.True(table.Save(file, out error), error);
            ozHashtable loaded = new ozHashtable();
            Assert.True(loaded.Load(file, out error), error);
            // The value is read back under a lower-case key after loading into a new table.
            Assert.Equal("a=b&c\nd", loaded.GetString("name"));
            File.Delete(file);
        }

        [Fact]
        public void CheckValueMissingUsesDefaultOrReportsError()
        {
            StringBuilder error = new StringBuilder();
            // With Port missing and 80 as default, the test expects the default back and a warning
            // in the builder rather than an error.
            OzValueProperties port = OzValueValidator.CheckValue(null, "Port", new ozHashtable(), null, 80, true, true, false,
                                                                 OzValueValidator.ValueCheckGeneral, false, error);
            Assert.Equal(80, port.GetInt32ParamValue);
            Assert.Contains("WARNING 2810", error.ToString());

            error.Length = 0;
            // Unlike the Port call, this one passes false after the default and uses the URL
            // check, and the missing value becomes error 1801 naming the parameter.
            OzValueValidator.CheckValue(null, "TargetURL", new ozHashtable(), null, "http://x/", false, true, false,
                                        OzValueValidator.ValueCheckUrl, false, error);
            Assert.StartsWith("ERROR 1801: Cannot find value for mandatory parameter 'TargetURL'.", error.ToString());

            error.Length = 0;
            // An optional value that is missing and has an empty default reads as 0 and adds no
            // message.
            OzValueProperties optional = OzValueValidator.CheckValueOptDef(null, "tProxyPort", new ozHashtable(), "", error);
            Assert.Equal(0, optional.GetInt32ParamValue);
            Assert.Equal("", error.ToString());
        }

        [Fact]
        public void CheckValueListAcceptsListedValuesOnly()
        {
            ArrayList methods = new ArrayList { "Get", "Post" };
            ozHashtable settings = new ozHashtable();
            settings["RequestMethod"] = "POST";
            StringBuilder error = new StringBuilder();
            // "POST" matches "Post" without regard to case, and the list's own spelling is
            // returned.
            OzValueProperties method = OzValueValidator.CheckValue(null, "RequestMethod", settings, methods, "Get", false, false, false,
                                                                   OzValueValidator.ValueCheckGeneral, false, error);
            Assert.Equal("Post", method.GetStringParamValue);
            Assert.Equal("", error.ToString());

            settings["RequestMethod"] = "PUT";
            // "PUT" is not in the list, so the default "Get" is used and the warning names every
            // allowed value; the builder was still empty after the first call.
            method = OzValueValidator.CheckValue(null, "RequestMethod", settings, methods, "Get", true, false, false,
                                                 OzValueValidator.ValueCheckGeneral, false, error);
            Assert.Equal("Get", method.GetStringParamValue);
            Assert.Contains("WARNING 2811", error.ToString());
            Assert.Contains("Allowed values are: Get, Post.", error.ToString());
        }

        [Fact]
        public void CheckValueRangeFallsBackToDefault()
        {
            // The two entries are the lower and upper bounds of the range.
            ArrayList range = new ArrayList { 1, 65536 };
            ozHashtable settings = new ozHashtable();
            StringBuilder error = new StringBuilder();

            // The leading space is ignored: " 8080" reads as 8080, inside 1..65536, with no
            // message.
            settings["Port"] = " 8080";
            Assert.Equal(8080, OzValueValidator.CheckValue(null, "Port", settings, range, 80, true, true, false,
                                                           OzValueValidator.ValueCheckBypassInt32MinMax, true, error).GetInt32ParamValue);
            Assert.Equal("", error.ToString());

            // 70000 is above 65536, so the default 80 comes back with a warning that names the
            // upper bound.
            settings["Port"] = "70000";
            Assert.Equal(80, OzValueValidator.CheckValue(null, "Port", settings, range, 80, true, true, false,
                                                         OzValueValidator.ValueCheckBypassInt32MinMax, true, error).GetInt32ParamValue);
            Assert.Contains("WARNING 2808", error.ToString());
            Assert.Contains("less than or equal to '65536'", error.ToString());

            error.Length = 0;
            // A value that is not a number falls back to 80 with exactly one warning line; the
            // range check adds no second line.
            settings["Port"] = "abc";
            Assert.Equal(80, OzValueValidator.CheckValue(null, "Port", settings, range, 80, true, true, false,
                                                         OzValueValidator.ValueCheckBypassInt32MinMax, true, error).GetInt32ParamValue);
            Assert.StartsWith("WARNING 2801", error.ToString());
            Assert.Single(error.ToString().Split(new[] { CyneTraStrings.Eol }, StringSplitOptions.RemoveEmptyEntries));

            error.Length = 0;
            // With a bound of 0 and the Greater check, "0" is rejected, and the test expects error
            // 1806 first in the builder.
            settings["Count"] = "0";
            OzValueValidator.CheckValue(null, "Count", settings, new ArrayList { 0 }, 5, false, true, false,
                                        OzValueValidator.ValueCheckBypassInt32Greater, true, error);
            Assert.StartsWith("ERROR 1806", error.ToString());
        }

        [Fact]
        public void CheckValueOnOffReadsFormCheckboxes()
        {
            ozHashtable settings = new ozHashtable();
            // A form can post several values for one checkbox; "off,on" reads as on.
            settings["SMTPAuth"] = "off,on";
            settings["SMTPSsl"] = "off";
            Assert.True(OzValueValidator.CheckValueOnOffOff(null, "SMTPAuth", settings).GetBoolParamValue);
            Assert.False(OzValueValidator.CheckValueOnOffOn(null, "SMTPSsl", settings).GetBoolParamValue);
            // A missing key gives the default named by the method's suffix: OnOffOn gives true,
            // OnOffOff gives false.
            Assert.True(OzValueValidator.CheckValueOnOffOn(null, "ZipRotatedFiles", settings).GetBoolParamValue);
            Assert.False(OzValueValidator.CheckValueOnOffOff(null, "ZipRotatedFiles", settings).GetBoolParamValue);
        }

        /// <summary>
        /// Records the ids of handled messages so the test can check which ran and in what order.
        /// </summary>
        private class Recorder : OzThreadModule
        {
            public readonly List<int> Handled = new List<int>();

            public Recorder() : base("Recorder") {}

            protected override void OnMessage(OzThreadMessage threadMessage)
            {
                // Only positive ids are recorded, so ids 0 or below, from any sender, don't appear
                // in Handled.
                if (threadMessage.MessageId > 0)
                {
                    lock (Handled)
                    {
                        Handled.Add(threadMessage.MessageId);
                    }
                }
                // Recording is added in front of the base handling, which still receives every
                // message.
                base.OnMessage(threadMessage);
            }
        }

        [Fact]
        public void ThreadModuleDeliversPostedMessagesInOrderAndStops()
        {
            Recorder recorder = new Recorder();
            // Posted before the module starts, id 1 waits in the queue and is still handled first.
            recorder.PostMessage(this, 1);
            recorder.StartAndWait();
            recorder.PostMessage(this, 2, "p1");
            // Id 3 is not yet queued, so this post goes through like a normal one.
            recorder.PostMessageIfNotInQueue(this, 3, null, null);
            recorder.PostMessage(this, 4, "p1", "p2");
            recorder.StopAndWait();
            // Posted after stopping, id 5 must never be handled; the short sleep gives it time to
            // show up if it were.
            recorder.PostMessage(this, 5);
            Thread.Sleep(100);
            Assert.Equal(new[] { 1, 2, 3, 4 }, recorder.Handled.ToArray());
        }

        [Fact]
        public void LoggerWritesAndRotatesItsFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ozlog" + Guid.NewGuid().ToString("N"));
            ozHashtable settings = new ozHashtable();
            settings["LogDirectory"] = dir;
            // A size limit of 1, checked after every line, forces several rotations over 40 lines;
            // a history count of 50 is above the 40 rotations these lines could cause, so no line
            // is lost.
            settings["LogMaxFileSize"] = "1";
            settings["LogLinesBeforeCheckSize"] = "1";
            settings["LogHistoryCount"] = "50";
            // The third argument names the log file: the test reads driver.txt in the log
            // directory.
            OzLogger logger = new OzLogger("Backend", "1.0", "driver");
            logger.Init(settings);
            logger.StartAndWait();
            for (int i = 0; i < 40; i++)
            {
                logger.Log("line " + i + " of the test log, long enough to fill a kilobyte soon");
            }
            logger.StopAndWait();

            // Rotated files are zipped (ZipRotatedFiles is on by default); together with the
            // current file they hold every line.
            StringBuilder all = new StringBuilder(File.ReadAllText(Path.Combine(dir, "driver.txt"), Encoding.Unicode));
            // At least two rotations took place, since the second zipped file exists.
            Assert.True(File.Exists(Path.Combine(dir, "driver.txt.2.zip")));
            foreach (string zipFile in Directory.GetFiles(dir, "driver.txt.*.zip"))
            {
                using (ZipArchive zip = ZipFile.OpenRead(zipFile))
                using (StreamReader reader = new StreamReader(zip.GetEntry("driver.txt").Open(), Encoding.Unicode))
                {
                    all.Append(reader.ReadToEnd());
                }
            }
            // The start line carries the name and version given to the constructor.
            Assert.Contains("Logging started. (Backend) 1.0", all.ToString());
            for (int i = 0; i < 40; i++)
            {
                Assert.Contains(" - line " + i + " of the test log", all.ToString());
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void HexAndUrlHelpers()
        {
            Assert.Equal("0141FF", CyneTraStrings.ToHexString("\u0001A\u00FF"));
            Assert.Equal("\u0001A\u00FF", CyneTraStrings.FromHexString("0141ff"));
            Assert.Equal("00E9", CyneTraStrings.ToWideHexString("\u00E9"));
            // Each character becomes one byte, so "éA" gives E9 41.
            Assert.Equal(new byte[] { 0xE9, 0x41 }, CyneTraStrings.StringToByteArray("\u00E9A"));
            Assert.Equal("\u0000\u00E9", CyneTraStrings.String2Ucs2("\u00E9"));

            // 340000 is 0x053020 and fits in three bytes, so the test expects three characters
            // before "rest".
            string encoded = CyneTraStrings.LittleEndianEncode(340000) + "rest";
            Assert.Equal(3 + 4, encoded.Length);
            // SplitUIntVal reads the encoded number and removes its characters from the ref
            // string, leaving "rest".
            Assert.Equal(340000u, CyneTraStrings.SplitUIntVal(ref encoded));
            Assert.Equal("rest", encoded);

            // GetMessage puts the value in place of PARAM as it is; &, = and the space come
            // through unescaped.
            OzErrorLog errorLog = new OzErrorLog(null);
            Assert.Equal("ERROR 1801: Cannot find value for mandatory parameter 'a&b=c d'.",
                         errorLog.GetMessage(OzErrorLog.CONFIG_VALUEERROR_MAN_NULL_NODEF, "PARAM", "a&b=c d"));
        }

        /// <summary>
        /// Worked examples of the GSM relative validity byte: 30 min gives (5+1)×5 min; 1 h gives
        /// 11 for 12×5 min; 12 h 30 gives 144 for 12 h plus one 30-min step; 24 h gives 167 for 12
        /// h plus 24 steps; 48 h gives 168 for 2 days; 35 days gives 197 for 5 weeks.
        /// </summary>
        [Theory]
        [InlineData(0, 30, 0, 5)]
        [InlineData(1, 0, 0, 11)]
        [InlineData(12, 30, 0, 144)]
        [InlineData(24, 0, 0, 167)]
        [InlineData(48, 0, 0, 168)]
        [InlineData(0, 0, 35, 197)]
        public void GsmValidityPeriodByte(int hours, int minutes, int days, byte expected)
        {
            // The TimeSpan takes days first, unlike the order of the theory's parameters.
            TimeSpan period = new TimeSpan(days, hours, minutes, 0);
            byte gsm = CyneTraGsm.ValidityPeriodToGsmByte(period);
            Assert.Equal(expected, gsm);
            // Every sample period can be encoded exactly, so decoding the byte gives back the same
            // TimeSpan.
            Assert.Equal(period, CyneTraGsm.RelativeValidityPeriodFromGsmByte(gsm));
        }
    }
}
