/*
 * Drives the group dialog and windows from login onward: creating a group from ticked and searched
 * colleagues, defaulting a blank name, cancelling, hover images, editing members and server
 * refusals. Each test checks both the server's member list, read back through
 * HandelUtil.getGroupMember, and what the windows show. A change on either side shows up here.
 * UiTest helpers find controls by name and raise events by the name of their On methods.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrarel.Forms;
using Entities;
using Utils;
using Xunit;

namespace Dalrarel.Tests
{
    public class GroupTests : UiTest
    {
        /// <summary>
        /// Nick names in the server's order; the asserts compare them as ordered arrays.
        /// </summary>
        private static string[] ServerMembers(GroupChat group)
        {
            return HandelUtil.getGroupMember(group).Select(m => m.nickName).ToArray();
        }

        [Fact]
        public void ConfirmCreatesGroupFromTickedAndSearchedColleagues()
        {
            MainForm main = Login("zhangsan");
            CGroupChat dialog = OpenCreate(main);
            Node(Find<TreeView>(dialog, "contactsTree"), "李四").Checked = true;
            TextBox search = Find<TextBox>(dialog, "personSearch");
            // The box is entered before typing, as when a user focuses it, and the search panel
            // then follows the text.
            Raise(search, "OnEnter", System.EventArgs.Empty);
            search.Text = "王五";
            Label firstHit = Find<Panel>(dialog, "SearchPanel").Controls.Cast<Label>().Single();
            // Narrowing the text rebuilds the hit labels, so the first hit must be disposed, not
            // left in the panel.
            search.Text = "王";
            Assert.True(firstHit.IsDisposed);
            // The full-name hit is picked out of the wider result list; the final member assert
            // expects it to be added.
            Click(Find<Panel>(dialog, "SearchPanel").Controls.Cast<Label>().Single(l => l.Text == "王五"));
            Click(Find<Button>(dialog, "selected"));
            Find<TextBox>(dialog, "groupName").Text = "项目组";
            Click(Find<Button>(dialog, "confirm"));

            // The new group is taken as the last saved entry, since creating appends to the
            // organisation's list file.
            GroupChat group = SerializableFileUtil<GroupChat>.Read(MainForm.currentOrg.Code + "qunList").Last();
            Assert.True(dialog.IsDisposed);
            Assert.Equal("项目组", group.Name);
            // The creator comes first, then the ticked colleague, then the searched one.
            Assert.Equal(new[] { "张三", "李四", "王五" }, ServerMembers(group));
            GroupChatForm chat = ChatWindow(group.Id);
            // Creating also opens the group's chat window with a local notice in its message box.
            Assert.Contains("您创建了群项目组", Find<TextBox>(chat, "messages").Text);
            Assert.Equal(new[] { "张三", "李四", "王五" }, Texts(Find<TreeView>(chat, "memberTree")));
            Assert.Equal("项目组", Texts(Find<TreeView>(main, "qunTree")).Last());
        }

        [Fact]
        public void BlankNameGivesDefaultName()
        {
            // A name of only spaces counts as blank.
            GroupChat group = CreateGroup(Login("zhangsan"), "  ", "赵六");

            Assert.Equal("我的群", group.Name);
        }

        [Fact]
        public void CancelAndCloseSendNothing()
        {
            MainForm main = Login("zhangsan");
            // Counts the saved groups first, so the test can show that neither way out saves one.
            int saved = SerializableFileUtil<GroupChat>.Read(MainForm.currentOrg.Code + "qunList").Count;
            foreach (string button in new[] { "cancel", "close" })
            {
                CGroupChat dialog = OpenCreate(main);
                Node(Find<TreeView>(dialog, "contactsTree"), "李四").Checked = true;
                Click(Find<Button>(dialog, "selected"));
                // Find<Control> serves both cases: cancel is a Button, while close is the
                // title-bar PictureBox.
                Click(Find<Control>(dialog, button));
                Assert.True(dialog.IsDisposed);
            }

            Assert.Equal(saved, SerializableFileUtil<GroupChat>.Read(MainForm.currentOrg.Code + "qunList").Count);
            // Neither a saved group nor a chat window appears.
            Assert.Empty(Application.OpenForms.OfType<GroupChatForm>());
        }

        [Fact]
        public void TitleBarButtonsShowHoverImages()
        {
            CGroupChat dialog = OpenCreate(Login("zhangsan"));
            foreach (string button in new[] { "minimize", "close" })
            {
                PictureBox box = Find<PictureBox>(dialog, button);
                Raise(box, "OnMouseEnter", System.EventArgs.Empty);
                // The placeholders are blank: the hover one is lighter than the head panel.
                Assert.Equal(Color.FromArgb(68, 83, 102), ((Bitmap)box.Image).GetPixel(0, 0));
                Raise(box, "OnMouseLeave", System.EventArgs.Empty);
                Assert.Equal(Color.FromArgb(54, 65, 80), ((Bitmap)box.Image).GetPixel(0, 0));
            }
        }

        private static CGroupChat OpenEdit(MainForm main, GroupChat group)
        {
            TreeView qunTree = Find<TreeView>(main, "qunTree");
            // Selecting the node stands for the right click, because the menu item acts on the
            // selected node.
            qunTree.SelectedNode = qunTree.Nodes.Cast<TreeNode>().Single(n => ((GroupChat)n.Tag).Id == group.Id);
            // Items[0] is the edit item, the only one in the menu.
            qunTree.ContextMenuStrip.Items[0].PerformClick();
            return Application.OpenForms.OfType<CGroupChat>().Last();
        }

        private static void DoubleClick(TreeView tree, string text)
        {
            TreeNode node = Node(tree, text);
            tree.SelectedNode = node;
            // The event is raised directly with a click count of two, with no real mouse input.
            Raise(tree, "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
        }

        [Fact]
        public void EditRemovesAndAddsMembersAndRefreshesOpenChatWindow()
        {
            MainForm main = Login("zhangsan");
            GroupChat group = CreateGroup(main, "编辑组", "李四", "王五");
            CGroupChat dialog = OpenEdit(main, group);
            TreeView contacts = Find<TreeView>(dialog, "contactsTree");
            TreeView members = Find<TreeView>(dialog, "groupTree");
            // In edit mode the current members fill the group tree and are already ticked in the
            // contacts tree.
            Assert.Equal(new[] { "李四", "王五" }, Texts(members));
            Assert.Equal(new[] { "李四", "王五" }, contacts.Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(n => n.Text));

            // Double clicking a member in the group tree takes it out of the group.
            DoubleClick(members, "李四");
            Node(contacts, "赵六").Checked = true;
            Click(Find<Button>(dialog, "selected"));
            Click(Find<Button>(dialog, "confirm"));

            // The creator stays first, the removed member is gone and the added one comes last.
            Assert.Equal(new[] { "张三", "王五", "赵六" }, ServerMembers(group));
            // A chat window that is already open shows the new member list as well.
            Assert.Equal(new[] { "张三", "王五", "赵六" }, Texts(Find<TreeView>(ChatWindow(group.Id), "memberTree")));
        }

        [Fact]
        public void RemovingAndAddingBackTheSameMemberSendsNothing()
        {
            MainForm main = Login("zhangsan");
            GroupChat group = CreateGroup(main, "不变组", "李四", "王五");
            CGroupChat dialog = OpenEdit(main, group);

            DoubleClick(Find<TreeView>(dialog, "groupTree"), "李四");
            Node(Find<TreeView>(dialog, "contactsTree"), "李四").Checked = true;
            Click(Find<Button>(dialog, "selected"));
            Click(Find<Button>(dialog, "confirm"));

            // Sending the removal and the addition would move 李四 to the end.
            Assert.Equal(new[] { "张三", "李四", "王五" }, ServerMembers(group));
        }

        [Fact]
        public void ServerRefusalGivesFalseAndNoMembers()
        {
            Login("zhangsan");
            GroupChat unknown = new GroupChat { Id = "none@chatroom" };
            List<GroupMember> members = new List<GroupMember> { new GroupMember { uid = "10002", userName = "10002", nickName = "李四" } };

            // For an unknown chat room both calls give false and the member query gives an empty
            // list, with no exception.
            Assert.False(HandelUtil.addGroupMember(unknown, members));
            Assert.False(HandelUtil.deleteGroupMember(unknown, members));
            Assert.Empty(HandelUtil.getGroupMember(unknown));
        }
    }
}
