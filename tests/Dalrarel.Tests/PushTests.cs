using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Entities;
using Utils;
using Xunit;

namespace Dalrarel.Tests
{
    public class PushTests : UiTest
    {
        private static string Messages(string groupId)
        {
            GroupChatForm chat = ChatWindow(groupId);
            return chat == null ? "" : Find<TextBox>(chat, "messages").Text;
        }

        [Fact]
        public void MessageFromAnotherMemberReachesChatWindowAndClosingEndsHeartbeat()
        {
            MainForm main = Login("zhangsan");
            GroupChat group = CreateGroup(main, "推送组", "李四");
            ChatWindow(group.Id).Close();

            Assert.Equal(1, (int)Post("message/send", new { from = "lisi", ChatRoomName = group.Id, Content = "你好" })["sent"]);
            WaitFor(() => Messages(group.Id).Contains("李四") && Messages(group.Id).Contains("你好"));
            Post("message/send", new { from = "lisi", ChatRoomName = group.Id, Content = "再见" });
            WaitFor(() => Messages(group.Id).Contains("再见"));

            SocketConnect socket = (SocketConnect)typeof(MainForm).GetField("socketConnect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            Thread heartBeat = (Thread)typeof(SocketConnect).GetField("heartBeat", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(socket);
            main.Close();
            Assert.True(heartBeat.Join(5000));
            Assert.True(Application.OpenForms.OfType<LoginForm>().All(f => f.IsDisposed));
        }
    }
}
