/*
 * Logs a user in over HTTP, then keeps a TCP push connection whose incoming JSON messages are
 * handed to the main form. initSocket uses the user id that metalkLogin stores in
 * HttpUtil.CURRENT_USER_ID to ask for a server address. It then connects, subscribes, and starts
 * both an asynchronous read chain and a heartbeat thread. Each ReceiveCallback splits the stream
 * into lines, passes the unescaped JSON of "$" messages to mainForm.onLineMsgHandle, and queues
 * the next read. close stops the heartbeat and the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace Utils
{
    public class SocketConnect
    {
        /// <summary>
        /// Holds the leftover text when the server closes the stream; it is static, so all
        /// instances share it.
        /// </summary>
        private static String response = String.Empty;
        /// <summary>
        /// Receives each parsed message; ReceiveCallback calls it from a thread-pool thread, not
        /// the UI thread.
        /// </summary>
        private Dalrarel.MainForm mainForm;

        public SocketConnect(Dalrarel.MainForm mainForm)
        {
            this.mainForm = mainForm;
        }

        /// <summary>
        /// Stays reset until ConnectCallback sets it; initSocket waits on it before sending the
        /// subscription.
        /// </summary>
        private ManualResetEvent connectDone = new ManualResetEvent(false);
        private ManualResetEvent sendDone = new ManualResetEvent(false);
        private ManualResetEvent receiveDone = new ManualResetEvent(false);
        public Socket socket;
        private Thread heartBeat; 

        private static byte[] sendByte = new byte[1024];
        private static byte[] tempByte = new byte[1024];

        /// <summary>
        /// Metalk服务器独立登录
        /// </summary>
        public static bool metalkLogin(string userCode)
        {
            // JsonConvert.ToString quotes and escapes userCode, so it goes in as a JSON string
            // literal; all other fields are fixed.
            string reqString = "{\"baseRequest\":{\"customer_id\":\"1\",\"uid\":\"23622391649384525\",\"deviceID\":\"\",\"deviceType\":\"iOS\",\"token\":\"\"},\"userName\":" 
                + JsonConvert.ToString(userCode) + ",\"password\":\"1\"}";
            string result = RequestUtil.HttpPost(HttpUtil.METALK_LOGIN, reqString, null);
            JObject jObjRet = (JObject)JsonConvert.DeserializeObject(result);
            string ret = jObjRet["baseResponse"]["ret"].ToString();
            // A baseResponse.ret of "0" means success: the returned uid becomes the current user
            // id and the raw response is saved to a file. Any other value returns false and
            // changes nothing.
            if ("0".Equals(ret))
            {
                HttpUtil.CURRENT_USER_ID = jObjRet["uid"].ToString();
                FileUtil.writeFile(result, HttpUtil.CURRENT_USER, "metalkLogin");
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Either field may be null if initSocket returned early or never ran, so each is checked
        /// before use.
        /// </summary>
        public void close()
        {
            if (this.heartBeat != null)
            {
                this.heartBeat.Abort();
            }
            if (this.socket != null)
            {
                this.socket.Close();
            }
        }

        public void initSocket()
        {
            // Asks which server holds this user's connection; data.server comes back as
            // "address:port" and is split on the colon.
            string postString = "k=" + HttpUtil.CURRENT_USER_ID + "@user&p=2";
            string retString = RequestUtil.HttpGet(HttpUtil.SOCKET_NODES_URL, postString, null);
            JObject jObjRet = (JObject)JsonConvert.DeserializeObject(retString);
            string[] server = null;
            if ("0".Equals(jObjRet["ret"].ToString()))
            {
                retString = jObjRet["data"]["server"].ToString();
                server = retString.Split(new char[] { ':' });
            }
            else
            {
                // A ret other than "0" leaves socket null and starts no reading and no heartbeat.
                return;
            }
            string ip = server[0];
            int port = int.Parse(server[1]);
            // The address must be an IP literal, since IPAddress.Parse does no name lookup; the
            // socket is created for IPv4.
            IPAddress ipAddress = IPAddress.Parse(ip);
            IPEndPoint remoteEP = new IPEndPoint(ipAddress, port);
            this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Connect to the remote endpoint.
            socket.BeginConnect(remoteEP, new AsyncCallback(ConnectCallback), socket);
            // Blocks until ConnectCallback signals, which it does whether or not the connection
            // was made.
            connectDone.WaitOne();

            string heartTime = "30";
            string subscribe = HttpUtil.CURRENT_USER_ID + "_Android-9837@user";
            // The subscription is framed as an array of three length-prefixed strings. "*3" gives
            // the count, and each "$n" line gives the length of the string after it, e.g. "sub" as
            // "$3" and the heartbeat interval "30" as "$2".
            string postMsg = "*3\r\n$3\r\nsub\r\n$" + subscribe.Length + "\r\n" + subscribe + "\r\n$" + heartTime.Length + "\r\n" + heartTime + "\r\n";

            this.Send(postMsg);

            Receive();

            // The heartbeat thread loops until close aborts it.
            heartBeat = new Thread(new ThreadStart(this.heartBeatTask));
            heartBeat.Start();
        }

        //发送socket消息
        public void send(string msg)
        {
            // Blocking send: unlike Send, it returns only after the socket call and lets
            // exceptions reach the caller.
            Console.WriteLine("Send Message:" + msg);
            byte[] sendByte = Encoding.UTF8.GetBytes(msg);
            //发送socket数据，调用之后client上就会收到相应的socket数据
            this.socket.Send(sendByte, sendByte.Length, SocketFlags.None);
        }

        //接收socket消息
        public void receive()
        {
            // Blocking loop that reads up to 1024 bytes, logs them and pauses five seconds; it has
            // no exit and ends only if a receive call throws.
            while (true)
            {
                Byte[] tempByte = new Byte[1024];
                int bytesRec = 0;
                //接收数据方法，接收到的数据存储到tempbyte里面，并且返回实际接收到字节的长度
                bytesRec = socket.Receive(tempByte, 0, tempByte.Length, SocketFlags.None);

                string msg = Encoding.UTF8.GetString(tempByte, 0, bytesRec);
                Console.WriteLine("Client Get Message:{0}", msg);

                Thread.Sleep(5000);
            }
        }

        public void Receive()
        {
            try
            {
                // Create the state object.
                StateObject state = new StateObject();
                // The state object carries the buffer, the text not yet split into messages, and
                // the decoder across every read of this chain.
                state.workSocket = socket;

                // Begin receiving the data from the remote device.
                socket.BeginReceive(state.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
            }
            catch (Exception)
            {
                Console.WriteLine("断线了");
            }
        }

        public void ReceiveCallback(IAsyncResult ar)
        {

            try
            {
                StateObject state = (StateObject)ar.AsyncState;
                Socket client = state.workSocket;
                int bytesRead = client.EndReceive(ar);
                // Zero bytes means the server closed the connection; no further read is queued and
                // the chain ends.
                if (bytesRead > 0)
                {
                    // The decoder keeps a character split between two reads whole; its count
                    // includes the bytes it holds back from the last read.
                    char[] chars = new char[state.decoder.GetCharCount(state.buffer, 0, bytesRead)];
                    state.sb.Append(chars, 0, state.decoder.GetChars(state.buffer, 0, bytesRead, chars, 0));
                    string rest = state.sb.ToString();
                    int end;
                    // A message is a "$" line followed by its payload line; any other line stands
                    // alone. Each whole one is taken off in turn, and the unfinished rest stays in
                    // sb until the next read.
                    while ((end = rest.IndexOf("\r\n", rest.StartsWith("$") ? rest.IndexOf("\r\n") + 2 : 0)) >= 0)
                    {
                        // Example: with rest "$7\r\n{"a":1}\r\n+OK\r\n" the search starts past the
                        // first CRLF, so tempMsg is "$7\r\n{"a":1}". On the next pass "+OK" is
                        // taken as a line of its own and ignored.
                        string tempMsg = rest.Substring(0, end);
                        rest = rest.Substring(end + 2);
                        // Only messages starting with "$" are passed on; the replacements strip
                        // escaping so the embedded JSON object can be parsed, and text before the
                        // first "{" is dropped.
                        try
                        {
                            if (tempMsg.StartsWith("$"))
                            {
                                // Example: a quoted payload "{\"id\":1}" becomes "{"id":1}" after
                                // the second replacement and {"id":1} after the last two.
                                tempMsg = tempMsg.Replace("\\\\\\\"", "");
                                tempMsg = tempMsg.Replace("\\\"", "\"");
                                tempMsg = tempMsg.Replace("\"{", "{");
                                tempMsg = tempMsg.Replace("}\"", "}");
                                // Throws if the message has no "{"; the catch below drops that
                                // message and reading goes on.
                                tempMsg = tempMsg.Substring(tempMsg.IndexOf("{"));
                                // Runs on a thread-pool thread, so the handler has to marshal any
                                // control updates to the UI thread itself.
                                mainForm.onLineMsgHandle(tempMsg);
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.ToString());
                        }
                    }
                    // Keeps only the unfinished tail, so the next read appends to it instead of
                    // rescanning messages already handled.
                    state.sb.Clear().Append(rest);

                    // Get the rest of the data.
                    client.BeginReceive(state.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
                }
                else
                {
                    // All the data has arrived; put it in response.
                    if (state.sb.Length > 1)
                    {
                        response = state.sb.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        public void Send(string msg)
        {
            try
            {
                // Returns once the send is queued; failures in queuing or completing it are only
                // logged.
                byte[] byteData = Encoding.UTF8.GetBytes(msg);
                // Begin sending the data to the remote device.
                socket.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, new AsyncCallback(SendCallback), socket);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        public void SendCallback(IAsyncResult ar)
        {
            try
            {
                // Complete sending the data to the remote device.
                socket.EndSend(ar);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        public void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                socket.EndConnect(ar);

                Console.WriteLine("Socket connected to {0}", socket.RemoteEndPoint.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            // Signal that the connection attempt has ended.
            connectDone.Set();
        }

        public void heartBeatTask()
        {
            while (true)
            {
                // Sends "h" every 30 seconds, matching the interval "30" given in the
                // subscription.
                Thread.Sleep(30000);
                Send("h");
            }
        }

    }
}
