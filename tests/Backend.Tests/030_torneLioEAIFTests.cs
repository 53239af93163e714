using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CyneTra;
using ozConnectionAPI;
using quareZo;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The EAIF connection started as the server starts a driver (DoInit, OnConfigure, OnConnect),
    /// its MMSC the stand-in in stubs/MMSC.
    /// </summary>
    public class TorneLioEaifTests : IClassFixture<MmscStub>, IDisposable
    {
        /// <summary>
        /// The server's side of one connection: its folders, and what the connection hands over.
        /// </summary>
        private class Host : IConnection
        {
            public readonly BlockingCollection<OzConnectionSMS> Received = new BlockingCollection<OzConnectionSMS>();
            public readonly BlockingCollection<OzConnectionDeliveryReport> Reports = new BlockingCollection<OzConnectionDeliveryReport>();
            public string Dir;

            public OzLogger Logwriter { get; } = new OzLogger("Backend.Tests", "1", "torneLioEAIF");
            public bool CanLogComm { get { return true; } }
            public bool CanLogMsgs { get { return true; } }
            public string NiceName { get { return "EAIF"; } }
            public string PhoneNum { get { return ""; } }
            public string ProductName { get { return "Backend.Tests"; } }
            public string ProductVersion { get { return "1"; } }
            public string ProductUrl { get { return ""; } }
            public string ExeDir { get { return Dir; } }
            public string InstanceDir { get { return Dir; } }
            public string InstanceId { get { return "eaif"; } }
            public bool DeliveryReportRequest { get; set; }
            public int SubmitTimeout { get; set; }
            public int SubmitTimeoutAct { get { return 1; } }
            public int WindowSize { get; set; }
            public bool PollingEnabled { get { return false; } }
            public IEnumerable<string> SentMessageId { get { return new string[0]; } }
            public void StartPolling(int intervalSeconds) { }
            public void StopPolling() { }
            public void MessageReceived(OzConnectionSMS sms) { Received.Add(sms); }
            public void DeliveryReportReceived(OzConnectionDeliveryReport report) { Reports.Add(report); }
            public void OnSubmitAccepted(OzConnectionSMS sms) { }
            public void OnSubmitRejected(OzConnectionSMS sms) { }
            public void RequestDisconnection() { }
            public void ConnectionBrokenRequestReconnect() { }
            public bool ConnectionStateConnnected() { return true; }
            public string Encrypt(string plainText) { return OzCypher.Encrypt(plainText, true); }
            public string Decrypt(string cipherText) { return OzCypher.Decrypt(cipherText, true); }
        }

        private readonly MmscStub mmsc;
        private readonly Host host = new Host { Dir = Path.Combine(Path.GetTempPath(), "eaif" + Guid.NewGuid().ToString("N")) };
        private readonly torneLioEAIF.Main plugin = new torneLioEAIF.Main();
        private readonly string listener = "http://127.0.0.1:" + MmscStub.FreePort() + "/";
        private readonly byte[] picture = { 0x89, 0x50, 0x4E, 0x47, 0x00, 0x0D, 0x80, 0xFF };
        private readonly string picturePath;

        public TorneLioEaifTests(MmscStub mmsc)
        {
            this.mmsc = mmsc;
            Directory.CreateDirectory(host.Dir);
            picturePath = Path.Combine(host.Dir, "picture.png");
            File.WriteAllBytes(picturePath, picture);

            plugin.DoInit(host);
            ozHashtable settings = new ozHashtable();
            settings.Add("tbListeningAddress", listener);
            settings.Add("TbTerminatingAA", mmsc.Url + "eaif");
            StringBuilder error = new StringBuilder();
            plugin.OnConfigure(settings, error);
            Assert.Equal(1, plugin.OnConnect());
        }

        public void Dispose()
        {
            plugin.OnDisconnect();
        }

        private string MmsXml(string text)
        {
            return "<MMS><subject>Greetings</subject><messagetext>" + text + "</messagetext>"
                + "<attachment><filename>" + picturePath + "</filename><content-type>image/png</content-type></attachment></MMS>";
        }

        private OzConnectionSMS Submit()
        {
            OzConnectionSMS sms = new OzConnectionSMS { MessageId = Guid.NewGuid().ToString("N"), Sender = "+3610000001", Receiver = "+3620000002", MessageType = "MMS:XML", MessageData = MmsXml("to the MMSC") };
            int errorCode = 0;
            string errorMessage = "";
            Assert.Equal(0, plugin.OnSubmit(sms, ref errorCode, ref errorMessage));
            return sms;
        }

        [Fact]
        public void SubmitIsPostedToTheMmsc()
        {
            OzConnectionSMS sms = Submit();
            Assert.Contains(sms.MessageId + " stored eaif +3620000002/TYPE=PLMN\n", mmsc.Messages());
        }

        [Fact]
        public void MmsEncodedByQuareZoArrivesDecoded()
        {
            string pdu, error;
            Assert.True(new MMSMessage(host.Dir, "+3610000001", "+3620000002", MmsXml("from a phone")).encode(out pdu, out error), error);
            mmsc.Post("mms", CyneTraStrings.StringToByteArray(pdu));
            string id = mmsc.Messages().TrimEnd('\n').Split('\n').Last().Split(' ')[0];

            Assert.Equal("204\n", Encoding.ASCII.GetString(mmsc.Post("deliver?id=" + id + "&to=" + listener, new byte[0])));

            OzConnectionSMS sms;
            Assert.True(host.Received.TryTake(out sms, 10000));
            Assert.Equal("MMS:XML", sms.MessageType);
            Assert.Equal("+3610000001", sms.Sender);
            Assert.Equal("+3620000002", sms.Receiver);
            Assert.Equal(id, sms.CallbackId);
            XElement mms = XElement.Parse(sms.MessageData);
            Assert.Equal("Greetings", mms.Element("subject").Value);
            Assert.Equal("from a phone", mms.Element("messagetext").Value.Trim());
            XElement png = mms.Descendants("attachment").Single(a => a.Element("contenttype").Value == "image/png");
            Assert.Equal(picture, File.ReadAllBytes(png.Element("filename").Value));
        }

        [Fact]
        public void DeliveryReportReachesTheServer()
        {
            OzConnectionSMS sms = Submit();
            Assert.Equal("204\n", Encoding.ASCII.GetString(mmsc.Post("report?id=" + sms.MessageId + "&to=" + listener, new byte[0])));

            OzConnectionDeliveryReport report;
            Assert.True(host.Reports.TryTake(out report, 10000));
            Assert.Equal(sms.CallbackId, report.ReferenceMessageId);
            Assert.Equal("+3620000002", report.Receiver);
            Assert.Equal(DeliveryStatus.Sended, report.StatusCode);
        }
    }
}
