/*
 * Checks the SDK's socket client against a bare TcpListener that acts as the gateway, and the
 * SDK's own concurrent collections under Parallel.For. The socket test reads the client's packets
 * with ReadPacket and writes packets built by PacketProvider in awkward chunks. What the client
 * raises is collected through a BlockingCollection, so the test thread can wait on events raised
 * elsewhere.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Ozeki.MediaGateway.Provider.Common.NetworkPackets;
using WPClientSDK;
using WPClientSDK.SocketClient;
using Xunit;

public class WPClientSDKTests
{
    // The gateway's side: reads one length-prefixed packet from the stream.
    static SLStandardDataPacket ReadPacket(NetworkStream stream)
    {
        // The first four bytes hold the whole packet's length, those four included. For a value of
        // 30, 26 more bytes follow.
        byte[] head = ReadExactly(stream, 4);
        byte[] packet = new byte[BitConverter.ToInt32(head, 0)];
        // The head is copied back in because Decode is given the complete packet, length included.
        head.CopyTo(packet, 0);
        ReadExactly(stream, packet.Length - 4).CopyTo(packet, 4);
        return (SLStandardDataPacket)PacketProvider.Decode(packet);
    }

    static byte[] ReadExactly(NetworkStream stream, int count)
    {
        byte[] buffer = new byte[count];
        for (int read = 0; read < count; )
        {
            // Read may return fewer bytes than asked, so it loops. A return of 0 means the peer
            // closed, and the test fails.
            int n = stream.Read(buffer, read, count - read);
            Assert.True(n > 0, "connection closed");
            read += n;
        }
        return buffer;
    }

    [Fact]
    public void SocketClientIdentifiesThenReceivesAndSendsPackets()
    {
        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        SocketCommunicator client = new SocketCommunicator("client1");
        try
        {
            BlockingCollection<SLStandardDataPacket> received = new BlockingCollection<SLStandardDataPacket>();
            ManualResetEventSlim closed = new ManualResetEventSlim();
            client.PacketReceivedOnSocket += (s, e) => received.Add((SLStandardDataPacket)e.Item);
            client.CloseConnection += (s, e) => closed.Set();

            client.Connect("localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/app", "user", "secret");
            listener.Server.ReceiveTimeout = 10000;
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                NetworkStream stream = peer.GetStream();
                stream.ReadTimeout = 10000;

                // The client's first packet is Connect, with the user and password as its
                // parameters.
                SLStandardDataPacket connect = ReadPacket(stream);
                Assert.Equal("Connect", connect.MethodName);
                Assert.Equal(MethodLocation.ServerConnection, connect.MethodLocation);
                Assert.Equal(new object[] { "user", "secret" }, connect.Parameters);

                // two packets in one write, then one split over two writes
                byte[] first = PacketProvider.CreateEncodedStandardData("OnStreamStateChanged", MethodLocation.ClientMediaStream, "stream1", new object[] { "ez szöveg", 20 });
                byte[] second = PacketProvider.CreateEncodedStandardData("Second", MethodLocation.ClientMediaConnection, "", null);
                byte[] third = PacketProvider.CreateEncodedStandardData("Third", MethodLocation.ClientMediaConnection, "", new object[] { new byte[] { 1, 2, 3 } });
                // Two packets go in one write and the third is split at byte 10 with a pause. The
                // client must both separate packets and join partial reads.
                stream.Write(first.Concat(second).ToArray(), 0, first.Length + second.Length);
                stream.Write(third, 0, 10);
                Thread.Sleep(200);
                stream.Write(third, 10, third.Length - 10);

                SLStandardDataPacket packet;
                Assert.True(received.TryTake(out packet, 10000), "packet 1");
                Assert.Equal("OnStreamStateChanged", packet.MethodName);
                Assert.Equal("stream1", packet.StreamId);
                Assert.Equal(new object[] { "ez szöveg", 20 }, packet.Parameters);
                Assert.True(received.TryTake(out packet, 10000), "packet 2");
                Assert.Equal("Second", packet.MethodName);
                Assert.True(received.TryTake(out packet, 10000), "packet 3");
                Assert.Equal("Third", packet.MethodName);
                Assert.Equal(new byte[] { 1, 2, 3 }, packet.Parameters[0]);

                client.Send_Bytes(PacketProvider.CreateEncodedStandardData("Publish", MethodLocation.ClientMediaStream, "stream2", new object[] { 7 }));
                SLStandardDataPacket sent = ReadPacket(stream);
                Assert.Equal("Publish", sent.MethodName);
                Assert.Equal("stream2", sent.StreamId);
                // Sequence numbers grow from the Connect packet on.
                Assert.True(sent.SeqNumber > connect.SeqNumber);
            }
            // Disposing peer closes the gateway side, and the client must report that through
            // CloseConnection.
            Assert.True(closed.Wait(10000), "the peer's close was not reported");
        }
        finally
        {
            // Runs even if an assertion failed, so the client and the port are released.
            client.Close();
            listener.Stop();
        }
    }

    [Fact]
    public void RefusedConnectIsReportedAsClosed()
    {
        SocketCommunicator client = new SocketCommunicator("client1");
        ManualResetEventSlim closed = new ManualResetEventSlim();
        client.CloseConnection += (s, e) => closed.Set();
        // Nothing listens on a free port, so the connect is refused. The test expects that to be
        // reported through CloseConnection.
        client.Connect("localhost:" + ConnectionServer.FreePort() + "/app", "user", "secret");
        Assert.True(closed.Wait(10000));
    }

    [Fact]
    public void ConcurrentCollectionsKeepEveryItemAcrossThreads()
    {
        var queue = new WPClientSDK.Utils.ConcurrentQueue<int>();
        var set = new WPClientSDK.Utils.ConcurrentHashSet<int>();
        // Each of the 4000 numbers is enqueued once, and each i % 1000 is added four times, from
        // many threads.
        Parallel.For(0, 4000, i =>
        {
            queue.Enqueue(i);
            set.TryAdd(i % 1000);
        });
        Assert.Equal(4000, queue.Count);
        Assert.Equal(1000, set.Count);
        // A duplicate TryAdd returns false.
        Assert.False(set.TryAdd(5));
        Assert.Equal(Enumerable.Range(0, 1000), set.OrderBy(i => i));

        int sum = 0, item;
        Parallel.For(0, 4, t =>
        {
            int n;
            // Four workers drain the queue together, so each item must be taken exactly once.
            while (queue.TryDequeue(out n))
            {
                Interlocked.Add(ref sum, n);
            }
        });
        // 0 + 1 + ... + 3999 = 3999 * 4000 / 2 = 7998000, so a lost or repeated item changes the
        // sum.
        Assert.Equal(3999 * 4000 / 2, sum);
        Assert.False(queue.TryDequeue(out item));
        // A failed TryDequeue leaves item at 0.
        Assert.Equal(0, item);
        Assert.Throws<InvalidOperationException>(() => queue.Dequeue());

        var dictionary = new WPClientSDK.Utils.ConcurrentDictionary<string, int>();
        Assert.True(dictionary.TryAdd("a", 1));
        // The second TryAdd for "a" returns false and keeps the value 1.
        Assert.False(dictionary.TryAdd("a", 2));
        int value;
        Assert.True(dictionary.TryGetValue("a", out value));
        Assert.Equal(1, value);
    }
}
