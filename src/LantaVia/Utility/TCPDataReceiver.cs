using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LantaVia.Utility
{
    /// <summary>
    /// Reads string data of TcpClient
    /// </summary>
    internal class TcpClientReceiver
    {
        /// <summary>
        /// Marks the end of a TCP message, so the reader can tell that all data has been received.
        ///
        /// Suggest use a ASCII string with english charcter for this END FLAG
        /// </summary>
        internal const string TCPDATAENDFLAG = "__END__";

        private Exception ReceiverException;
        private ManualResetEvent receiveDone = new ManualResetEvent(false);
        private String response = String.Empty;

        public class StateObject
        {
            // Client socket.
            public Socket workSocket = null;

            // Size of receive buffer.
            public const int BufferSize = 256;

            // Receive buffer.
            public byte[] buffer = new byte[BufferSize];

            public string LastContent = string.Empty;

            // Decoder that keeps partial characters between chunks.
            public Decoder decoder = Encoding.UTF8.GetDecoder();

            // Decoded characters of the current chunk.
            public char[] chars = new char[Encoding.UTF8.GetMaxCharCount(BufferSize)];

            // Received data string.
            public StringBuilder sb = new StringBuilder();
        }

        /// <summary>
        /// Get TCP String In TCPDataEndFlag
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public string GetReceiver(TcpClient client)
        {
            Receive(client.Client);
            // This blocks until the callback chain sets the event, which happens on the flag, on
            // close, or on an exception.
            receiveDone.WaitOne();

            if (ReceiverException != null)
            {
                // An exception caught on the callback thread is rethrown here, on the caller's
                // thread.
                throw ReceiverException;
            }

            return response;
        }

        private void Receive(Socket client)
        {
            try
            {
                // Create the state object.
                StateObject state = new StateObject();
                state.workSocket = client;

                // Begin receiving the data from the remote device.
                client.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0,
                    new AsyncCallback(ReceiveCallback), state);
            }
            catch (Exception e)
            {
                ReceiverException = e;
                receiveDone.Set();
            }
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the state object and the client socket
                // from the asynchronous state object.
                StateObject state = (StateObject)ar.AsyncState;
                Socket client = state.workSocket;

                // Read data from the remote device.
                int bytesRead = client.EndReceive(ar);
                bool isFinished = false;

                if (bytesRead > 0)
                {
                    // There  might be more data, so store the data received so far.
                    string newContent = new string(state.chars, 0, state.decoder.GetChars(state.buffer, 0, bytesRead, state.chars, 0));
                    state.sb.Append(newContent);

                    //Check if last buffer end with special external string, for cross boundary compartment.
                    if ((state.LastContent + newContent).EndsWith(TCPDATAENDFLAG))
                    {
                        isFinished = true;
                    }
                    else
                    {
                        state.LastContent = newContent;
                    }
                }
                else
                {
                    // Zero bytes means the remote side closed the connection, and whatever has
                    // been gathered is returned.
                    isFinished = true;
                }

                if (isFinished)
                {
                    // A single received character is not copied into response, so response stays
                    // String.Empty.
                    if (state.sb.Length > 1)
                    {
                        response = state.sb.ToString();
                    }
                    if (!string.IsNullOrEmpty(response)
                        && response.Length >= TCPDATAENDFLAG.Length)
                    {
                        // This drops the last TCPDATAENDFLAG.Length characters (7). The condition
                        // checks only the length, not that those characters are the flag.
                        response = response.Substring(0, response.Length - TCPDATAENDFLAG.Length);
                    }

                    receiveDone.Set();
                }
                else
                {
                    // Get the rest of the data.
                    client.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0,
                        new AsyncCallback(ReceiveCallback), state);
                }
            }
            catch (Exception e)
            {
                ReceiverException = e;
                receiveDone.Set();
            }
        }
    }

    public static class TcpClientExtensions
    {
        /// <summary>
        /// Get TcpClient Data, block until get all data.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public static string GetTcpData(this TcpClient client)
        {
            // A new receiver is made per call, so its event and response are never reused between
            // messages.
            return new TcpClientReceiver().GetReceiver(client);
        }

        public static void SendTcpData(this TcpClient client, string requestString)
        {
            // The flag is appended so the peer's reader can tell where the message ends.
            requestString = requestString + TcpClientReceiver.TCPDATAENDFLAG;
            byte[]
            byteData = Encoding.UTF8.GetBytes(requestString);

            try
            {
                client.Client.Send(byteData);
                // The socket is closed after one send, so each connection gets exactly one reply.
                client.Client.Close();

                DrawRoomScript.drawRoomScript.readScanningStatusStr = "SendTcpData end timer = " + ShareMethods.GetCurTime(null);
            }
            catch (Exception ex)
            {
                DrawRoomScript.drawRoomScript.readScanningStatusStr = "SendTcpData error = "+ex.Message;
            }
            
        }
    }
}
