/*
 * Checks login: a known user code opens the main window, hides the login window, stores the uid
 * and lists every colleague except the user. An unknown code is refused.
 */
using System.Linq;
using System.Windows.Forms;
using Utils;
using Xunit;

namespace Dalrarel.Tests
{
    public class LoginTests : UiTest
    {
        [Fact]
        public void KnownUserCodeOpensMainWindowListingColleagues()
        {
            MainForm main = Login("zhangsan");

            Assert.True(main.Visible);
            Assert.False(Application.OpenForms.OfType<LoginForm>().Single().Visible);
            Assert.Equal("10001", FileUtil.getUid());
            Assert.Equal("张三", HttpUtil.CURRENT_USER_NAME);
            Assert.Equal(new[] { "李四", "王五", "赵六" }, Texts(Find<TreeView>(main, "colleagueTree")));
        }

        [Fact]
        public void UnknownUserCodeIsRefused()
        {
            HttpUtil.CURRENT_USER = "nobody";

            // The code is set first because metalkLogin stores its answer under CURRENT_USER.
            Assert.False(SocketConnect.metalkLogin("nobody"));
        }
    }
}
