/*
 * Tests the path of pushed messages from the socket to the chat windows. One test plays the server
 * on a local listener and sends messages split inside a character. Another calls the connect and
 * send callbacks against a refused port and a closed socket. The last posts real messages through
 * the server and checks that closing the main window ends the heartbeat thread and the login
 * window. Private fields are read by reflection where a test needs them.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Entities;
using Newtonsoft.Json;
using Utils;
using Xunit;

namespace Dalrarel.Tests
{
    public class PushTests : UiTest
    {
        private static string Messages(string groupId)
        {
            GroupChatForm chat = ChatWindow(groupId);
            // An empty string while no chat window is open lets WaitFor poll before the window
            // exists.
            return chat == null ? "" : Find<TextBox>(chat, "messages").Text;
        }

        /// <summary>
        /// A pushed message as the server sends it: its JSON as an escaped string in a "$" chunk.
        /// </summary>
        private static string Chunk(string groupId, string content)
        {
            // Only the fields that onLineMsgHandle and receiveGroupMessage read are set.
            string payload = JsonConvert.ToString(JsonConvert.SerializeObject(new { Msg = new { ChatRoomName = groupId, Content = content, FromDisplayName = "李四", MsgType = "TEXT" } }));
            // The length counts UTF-8 bytes, not characters; "$2\r\nOK\r\n", for example, carries
            // the two bytes OK.
            return "$" + Encoding.UTF8.GetByteCount(payload) + "\r\n" + payload + "\r\n";
        }

        private static Socket Connect(SocketConnect connect, TcpListener listener)
        {
            // The socket is assigned directly, so the SocketConnect under test reads from this
            // listener's connection.
            connect.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            connect.socket.Connect(listener.LocalEndpoint);
            // Returns the accepted server end, which the test writes to.
            return listener.AcceptSocket();
        }

        [Fact]
        public void MessagesAfterAReplyWithoutObjectSplitOrSharingAReadAreAllShown()
        {
            MainForm main = Login("zhangsan");
            GroupChat group = CreateGroup(main, "分段组", "李四");
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            SocketConnect connect = new SocketConnect(main);
            using (Socket server = Connect(connect, listener))
            {
                // Receive starts reading before anything is sent.
                connect.Receive();
                // A plain reply that is not a message object goes first, and the messages after it
                // must still be parsed.
                server.Send(Encoding.UTF8.GetBytes("$2\r\nOK\r\n"));
                // The pause lets the reply arrive in a read of its own.
                Thread.Sleep(300);
                string first = Chunk(group.Id, "一");
                byte[] messages = Encoding.UTF8.GetBytes(first + Chunk(group.Id, "二") + Chunk(group.Id, "三"));
                // The first read ends inside the character 一.
                int split = Encoding.UTF8.GetByteCount(first.Substring(0, first.IndexOf("一"))) + 1;
                server.Send(messages, split, SocketFlags.None);
                Thread.Sleep(300);
                // The rest carries the end of the first chunk and two whole chunks together, so
                // one read may hold several messages.
                server.Send(messages, split, messages.Length - split, SocketFlags.None);
                WaitFor(() => Messages(group.Id).Contains("一") && Messages(group.Id).Contains("二") && Messages(group.Id).Contains("三"));
            }
            connect.close();
            listener.Stop();
        }

        [Fact]
        public void RefusedConnectStillSignalsAndSendOnClosedSocketIsCaught()
        {
            // A null form is enough, since no message reaches it in this test.
            SocketConnect connect = new SocketConnect(null);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            EndPoint refused = listener.LocalEndpoint;
            // Stopping the listener frees the port it held, so a connect to that endpoint is
            // refused.
            listener.Stop();
            connect.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IAsyncResult connecting = connect.socket.BeginConnect(refused, null, null);
            connecting.AsyncWaitHandle.WaitOne();
            // The callback is called by hand after a failed connect, and connectDone must still
            // end up set.
            connect.ConnectCallback(connecting);
            Assert.True(((ManualResetEvent)typeof(SocketConnect).GetField("connectDone", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(connect)).WaitOne(0));

            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (Connect(connect, listener))
            {
                IAsyncResult sending = connect.socket.BeginSend(new byte[] { (byte)'h' }, 0, 1, SocketFlags.None, null, null);
                // Closing before SendCallback makes the end of the send fail; the test passes as
                // long as the callback does not throw.
                connect.socket.Close();
                connect.SendCallback(sending);
            }
            listener.Stop();
        }

        [Fact]
        public void MessageFromAnotherMemberReachesChatWindowAndClosingEndsHeartbeat()
        {
            MainForm main = Login("zhangsan");
            GroupChat group = CreateGroup(main, "推送组", "李四");
            // The window opened at creation is closed, so the push has to open it again.
            ChatWindow(group.Id).Close();

            // A sent count of 1 means the server delivered the push to exactly one receiver.
            Assert.Equal(1, (int)Post("message/send", new { from = "lisi", ChatRoomName = group.Id, Content = "你好" })["sent"]);
            WaitFor(() => Messages(group.Id).Contains("李四") && Messages(group.Id).Contains("你好"));
            // A second message shows the read loop keeps running after the first.
            Post("message/send", new { from = "lisi", ChatRoomName = group.Id, Content = "再见" });
            WaitFor(() => Messages(group.Id).Contains("再见"));

            SocketConnect socket = (SocketConnect)typeof(MainForm).GetField("socketConnect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            Thread heartBeat = (Thread)typeof(SocketConnect).GetField("heartBeat", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(socket);
            main.Close();
            // The time-out makes the test fail instead of hang if the heartbeat thread never
            // stops.
            Assert.True(heartBeat.Join(5000));
            // Closing the main window also closes the hidden login window through its FormClosed
            // handler.
            Assert.True(Application.OpenForms.OfType<LoginForm>().All(f => f.IsDisposed));
        }
    }
}
