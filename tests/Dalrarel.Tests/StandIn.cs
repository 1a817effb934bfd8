using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dalrarel;
using Dalrarel.Forms;
using Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Utils;
using Xunit;

namespace Dalrarel.Tests
{
    /// <summary>
    /// Starts the server stand-in of stubs/ for the tests, unless one already answers.
    /// </summary>
    public class StandIn : IDisposable
    {
        private readonly Process server;
        /// <summary>
        /// The process id in the folder name keeps runs that overlap from sharing or deleting each
        /// other's files.
        /// </summary>
        private readonly string dataHome = Path.Combine(Path.GetTempPath(), "dalrarel-tests-" + Process.GetCurrentProcess().Id);

        public StandIn()
        {
            // Under Mono the program's files go to this run's own folder, not the user's.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dataHome);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "server.py")))
            {
                // BaseDirectory ends with a separator, and GetDirectoryName would only strip that
                // separator, so it is trimmed first to climb a real level. If no ancestor holds
                // the script, GetDirectoryName returns null at the root and Path.Combine throws.
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            // With UseShellExecute false, python3 starts with WorkingDirectory as its current
            // folder, so the relative script path resolves against the folder just found.
            server = Process.Start(new ProcessStartInfo("python3", "stubs/server.py") { WorkingDirectory = dir, UseShellExecute = false });
            Uri api = new Uri(HttpUtil.SERVER);
            UiTest.WaitFor(() =>
            {
                // A refused connection throws SocketException and counts as not ready, so WaitFor
                // keeps retrying until its deadline.
                try { new TcpClient(api.Host, api.Port).Close(); return true; }
                catch (SocketException) { return false; }
            });
        }

        public void Dispose()
        {
            if (!server.HasExited)
            {
                server.Kill();
            }
            if (Directory.Exists(dataHome))
            {
                Directory.Delete(dataHome, true);
            }
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandIn>
    {
    }

    /// <summary>
    /// Drives the program's windows through their own controls, and closes them after each test.
    /// </summary>
    [Collection("stand-in")]
    public abstract class UiTest : IDisposable
    {
        public void Dispose()
        {
            // ToList copies the forms first, because closing a form removes it from
            // Application.OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(10);
            // The condition is tested before the deadline, so one that is already true returns at
            // once without pumping messages.
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                // DoEvents runs queued window messages on this thread between checks, so UI work
                // can complete the condition.
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; throws IndexOutOfRangeException when no control has the
            // name and InvalidCastException when it is not a T.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static void Raise(Control control, string onEvent, EventArgs args)
        {
            // Invoking the protected method directly raises the event without any real mouse or
            // keyboard message.
            control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
        }

        public static void Click(Control control)
        {
            Raise(control, "OnClick", EventArgs.Empty);
        }

        public static TreeNode Node(TreeView tree, string text)
        {
            // Only top-level nodes are searched, and Single throws unless exactly one has that
            // text.
            return tree.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        public static string[] Texts(TreeView tree)
        {
            return tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        public static GroupChatForm ChatWindow(string groupId)
        {
            // Returns null when no chat window has that title.
            return Application.OpenForms.OfType<GroupChatForm>().FirstOrDefault(f => f.Text == groupId);
        }

        public static JObject Post(string path, object body)
        {
            return JObject.Parse(RequestUtil.HttpPost(HttpUtil.SERVER + path, JsonConvert.SerializeObject(body), null));
        }

        /// <summary>
        /// Logs in through the login window and returns the main window it opens.
        /// </summary>
        public static MainForm Login(string userCode)
        {
            LoginForm login = new LoginForm();
            login.Show();
            Find<TextBox>(login, "userCode").Text = userCode;
            Click(Find<Button>(login, "login"));
            return Application.OpenForms.OfType<MainForm>().Last();
        }

        /// <summary>
        /// Opens the create dialog from the main window.
        /// </summary>
        public static CGroupChat OpenCreate(MainForm main)
        {
            Click(Find<Button>(main, "createQun"));
            return Application.OpenForms.OfType<CGroupChat>().Last();
        }

        /// <summary>
        /// Creates a group of the ticked colleagues through the create dialog.
        /// </summary>
        public static GroupChat CreateGroup(MainForm main, string name, params string[] colleagues)
        {
            CGroupChat dialog = OpenCreate(main);
            foreach (string colleague in colleagues)
            {
                Node(Find<TreeView>(dialog, "contactsTree"), colleague).Checked = true;
            }
            Click(Find<Button>(dialog, "selected"));
            Find<TextBox>(dialog, "groupName").Text = name;
            Click(Find<Button>(dialog, "confirm"));
            // Reads the group list saved under the current organisation's code and takes its last
            // entry as the group just created.
            return SerializableFileUtil<GroupChat>.Read(MainForm.currentOrg.Code + "qunList").Last();
        }
    }
}
