using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Net;
using System.Net.Sockets;
using Ozeki.MediaGateway.Provider.Common.NetworkPackets;
using System.IO;


namespace WPClientSDK.SocketClient
{
    public class SocketCommunicator
    {
        private Socket clientSocket = null;
        private SocketEventArgsPool socketEventArgsPool;
        private string clientD;
        private IPEndPoint remoteIpEndPoint;


        public event EventHandler<GenericEventArgs<SLPacket>> PacketReceivedOnSocket;
        public event EventHandler CloseConnection;

        private MemoryStream ms;
        private byte[] forPckLength;

        public SocketCommunicator(string parclientID)
        {
            //Set available and not available socket sates in the pool
            socketEventArgsPool = new SocketEventArgsPool(NetworkOperationCompleted, 80000, 50, 50);

            this.clientD = parclientID;
            ms = new MemoryStream();
            forPckLength = new byte[4];

        }

        public void Connect(string serveraddress, params object[] parameters)
        {
            string[] hostPort = GetHostPort(serveraddress);
            if (hostPort == null)
            {
                return;
            }

            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            clientSocket.ReceiveBufferSize = clientSocket.SendBufferSize = 80000;

            if (hostPort[0].ToLower() == "localhost")
            {
                hostPort[0] = "127.0.0.1";
            }

            IPAddress hostIp;
            if (!IPAddress.TryParse(hostPort[0], out hostIp))
            {
                //Throw exception , wrong format of ip address
                throw new FormatException("Invalid ip-adress fomat.");
            }

            //EndPoint consist an ip adress and a port number
            SocketAsyncEventArgs completeArgs = new SocketAsyncEventArgs
            {
                RemoteEndPoint = new IPEndPoint(hostIp, int.Parse(hostPort[1])),
            };

            //And we need an identification for the server
            completeArgs.UserToken = parameters;
            completeArgs.Completed += OnConncetCompleted;
            //Connects the client async to the server
            clientSocket.ConnectAsync(completeArgs);
        }

        private void OnConncetCompleted(object sender, SocketAsyncEventArgs e)
        {

            if (e.SocketError == SocketError.Success)
            {
                WPClientSDK.Log.Logger.Instance.LogEvent(WPClientSDK.Log.LogCodes.TempDebug, "Socket client Connected Successfully!");

                remoteIpEndPoint = (IPEndPoint)e.RemoteEndPoint;

                //Send the identification parameters to the server
                SendIdentificaton(e.UserToken);

            }
            else
            {
                WPClientSDK.Log.Logger.Instance.LogEvent(WPClientSDK.Log.LogCodes.TempDebug, "Socket client can't Conncet to the server!" + Environment.NewLine + e.SocketError.ToString());
                OnCloseConnection();
            }

            try
            {
                e.Dispose();
            }
            catch { }
        }


        /// <summary>
        /// Asynchronous operation completed notification, calls the appopriate operation completed methhod
        /// </summary>
        private void NetworkOperationCompleted(object sender, SocketAsyncEventArgs e)
        {
            switch (e.LastOperation)
            {
                case SocketAsyncOperation.Send:
                case SocketAsyncOperation.SendTo:
                    OnSendCompleted(this, e);
                    break;
                case SocketAsyncOperation.ReceiveFrom:
                case SocketAsyncOperation.Receive:
                    this.OnReceiveCompleted(e);
                    break;
                default: return;
            }
        }

        /// <summary>
        /// The Start Receiving method is called asynchronously and it passes up to the buffer from the socket, param socketEventArgs is a state object and contains the buffer
        /// </summary>
        public void StartReceiving(SocketAsyncEventArgs socketEventArgs)
        {

            if (!clientSocket.ReceiveAsync(socketEventArgs))//Returns true if the I/O operation is pending. The Completed event on the e parameter will be raised upon completion of the operation. Returns false if the I/O operation completed synchronously. The Completed event on the e parameter will Not be raised and e may be inspected immediately upon return from this method.
            {
                this.NetworkOperationCompleted(this, socketEventArgs);
            }
        }


        /// <summary>
        /// Receiving process completed
        /// read datas after receive completed event, will raise (The received data can be read from the e.Buffer property
        /// and the if statement tests whether the remote host closed the connection)
        /// here we receive the Commands
        /// </summary>
        private void OnReceiveCompleted(SocketAsyncEventArgs e)
        {
            if (e.LastOperation != SocketAsyncOperation.ReceiveFrom && e.LastOperation != SocketAsyncOperation.Receive)
                return;
            //Server dont send back Identification request, and its ok that the hello msg received to the server is closed
            if (e.UserToken != null)
            {
                //Identification is received from the server, we dont need the eventargss any more
                this.socketEventArgsPool.RemoveReceiveSocketEventArgs(e);
                return;
            }

            if (e.BytesTransferred > 0 && e.SocketError == SocketError.Success)
            {
                //read the first four byte, which means the whole packet length
                this.ms.Seek(0, SeekOrigin.End);
                ms.Write(e.Buffer, 0, e.BytesTransferred);
                this.ms.Seek(0, SeekOrigin.Begin);

                List<byte[]> recivedPackets = new List<byte[]>();
                //take every whole packet, the bytes of an unfinished one stay for the next receive
                while (ms.Length - ms.Position >= 4)
                {
                    ms.Read(forPckLength, 0, 4);
                    this.ms.Seek(4 * -1, SeekOrigin.Current);
                    int pcklength = BitConverter.ToInt32(forPckLength, 0);
                    if (pcklength <= 0 || ms.Length - ms.Position < pcklength)
                    {
                        break;
                    }
                    byte[] recived = new byte[pcklength];
                    ms.Read(recived, 0, pcklength);
                    recivedPackets.Add(recived);
                }
                MemoryStream rest = new MemoryStream();
                ms.CopyTo(rest);
                ms.Close();
                ms = rest;

                //wait for the new package
                StartReceiving(e);
                if (PacketReceivedOnSocket != null)
                {
                    foreach (byte[] recived in recivedPackets)
                    {
                        SLPacket packet = PacketProvider.Decode(recived);
                        if (packet != null)
                        {
                            PacketReceivedOnSocket(this, new GenericEventArgs<SLPacket>(packet));
                        }
                    }
                }

            }

            else
            {
                OnCloseConnection();
            }
        }


        /// <summary>
        /// Send a serialized SLPacket to a server
        /// </summary>
        /// <param name="buffer"></param>
        public void Send_Bytes(byte[] buffer)
        {
            if(buffer==null){
                return;
            }
            
            clientSocket.NoDelay = true;

            SocketAsyncEventArgs sendSockArgs = socketEventArgsPool.CreateSendSocketEventArgs(buffer, remoteIpEndPoint);
            if (clientSocket.Connected)
            {
                clientSocket.SendAsync(sendSockArgs);
            }
            else
            {
                OnCloseConnection();
            }
          
        }

        private void OnSendCompleted(object sender, SocketAsyncEventArgs e)
        {
            
            this.socketEventArgsPool.RemoveSendSocketEventArgs(e);
            if (e.SocketError != SocketError.Success)
            {
                OnCloseConnection();
            }
        }

        private void SendIdentificaton(params object[] parameters)
        {
            Send_Bytes(PacketProvider.CreateEncodedStandardData("Connect", MethodLocation.ServerConnection, "", (object[])parameters[0]));

            //wait for Receiving
            this.StartReceiving(this.socketEventArgsPool.CreateReceiveSocketEventArgs(remoteIpEndPoint));
        }


        public void Close()
        {
            try
            {          
                socketEventArgsPool.Dispose();
                clientSocket.Close();
            }
            catch (Exception) { }
        }


        private string[] GetHostPort(string serverAddress)
        {
            string[] hostPort = null;
            try
            {
                //serveradress: 203.0.113.1:9009
                string[] hostD = serverAddress.Split(':');
                if (hostD != null && hostD.Length >= 2)
                {
                    string[] pd = hostD[1].Split('/');
                    if (pd != null && pd.Length >= 1)
                    {
                        hostPort = new string[2];
                        hostPort[0] = hostD[0];
                        hostPort[1] = pd[0];
                    }
                }
                return hostPort;
            }
            catch (Exception) { return null; }
        }
        private void OnCloseConnection()
        {
            Close();
            if (CloseConnection != null)
                CloseConnection(this, new EventArgs());
        }
    }
}
