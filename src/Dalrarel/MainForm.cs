/*
 * Runs the main window. On load it posts the stored uid and token to fetch the organisation's
 * members, takes the user's own entry for the title and lists the rest as colleagues. It then
 * reads the saved group list for that organisation and starts the socket that pushes messages.
 * Pushes arrive on a pool thread in onLineMsgHandle and are routed to the matching group chat
 * window, which is opened if needed. The colleague nodes are kept for the group dialogs, and
 * closing the window closes the socket.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalrarel.Forms;
using Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Utils;

namespace Dalrarel
{
    /// <summary>
    /// 主窗口: the organisation's colleagues and the saved group chats, and the pushed messages.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Static so other code and the tests can reach the organisation code, which prefixes the
        /// saved group list file name; every load replaces it.
        /// </summary>
        public static Organization currentOrg;
        /// <summary>
        /// The colleague nodes, without the user; handed to CGroupChat both for creating and for
        /// editing a group.
        /// </summary>
        private TreeNode[] employees;
        private SocketConnect socketConnect;

        private Label colleagueLabel;
        private TreeView colleagueTree;
        private Label qunLabel;
        private TreeView qunTree;
        private ContextMenuStrip qunMenu;
        private ToolStripMenuItem editQun;
        private Button createQun;
        private Button settings;
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The body is {"baseRequest":{"uid":…,"token":…}}, built from the uid and token that
            // FileUtil holds after login.
            string reqString = "{\"baseRequest\":{\"uid\":\"" + FileUtil.getUid() + "\",\"token\":\"" + FileUtil.getToken() + "\"}}";
            // No cookies are sent, and nothing here catches a failed request, so such a failure
            // escapes the Load handler.
            JObject org = (JObject)JsonConvert.DeserializeObject(RequestUtil.HttpPost(HttpUtil.ORG_MEMBERS, reqString, null));
            currentOrg = new Organization();
            // Only the code is kept; it names the group list file read in generateQunList.
            currentOrg.Code = org["Code"].ToString();
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (Employee employee in org["memberList"].ToObject<List<Employee>>())
            {
                // The user's own entry gives their display name; it is no colleague to pick.
                if (employee.Id.Equals(HttpUtil.CURRENT_USER_ID))
                {
                    HttpUtil.CURRENT_USER_NAME = employee.Name;
                    continue;
                }
                TreeNode node = new TreeNode(employee.Name);
                node.Tag = employee;
                nodes.Add(node);
            }
            employees = nodes.ToArray();
            colleagueTree.Nodes.AddRange(employees);
            // If no member matched CURRENT_USER_ID, the title shows whatever CURRENT_USER_NAME
            // held before.
            this.Text = "香香-" + HttpUtil.CURRENT_USER_NAME;
            // The group list is filled before the socket starts, because pushed messages look up
            // their group in qunTree.
            generateQunList();
            socketConnect = new SocketConnect(this);
            socketConnect.initSocket();
        }

        public void generateQunList()
        {
            // Clearing first makes every call a full redraw from the file; a missing file gives an
            // empty tree.
            qunTree.Nodes.Clear();
            foreach (GroupChat group in SerializableFileUtil<GroupChat>.Read(currentOrg.Code + "qunList"))
            {
                qunTree.Nodes.Add(group.Name).Tag = group;
            }
        }

        /// <summary>
        /// Called by SocketConnect's read loop on a pool thread; the chat window is shown on the UI
        /// thread.
        /// </summary>
        public void onLineMsgHandle(string msg)
        {
            // The push is parsed here on the pool thread; only the window work moves to the UI
            // thread.
            SocketMsg socketMsg = JsonConvert.DeserializeObject<SocketMsg>(msg);
            // BeginInvoke returns at once, so the read loop is not held up by the UI; the message
            // is always shown as coming from another member.
            this.BeginInvoke(new Action(() => openGroupChat(findGroup(socketMsg.Msg.ChatRoomName)).receiveGroupMessage(socketMsg, false)));
        }

        private GroupChat findGroup(string id)
        {
            foreach (TreeNode node in qunTree.Nodes)
            {
                // Matching is on Id, not Name, so two groups with the same name stay apart.
                if (((GroupChat)node.Tag).Id.Equals(id))
                {
                    return (GroupChat)node.Tag;
                }
            }
            // A group that another member created is not in the local list.
            GroupChat group = new GroupChat();
            // The new group uses the id as its name, so the chat window's title label shows the
            // id; it is not added to qunTree or to the saved list.
            group.Id = id;
            group.Name = id;
            return group;
        }

        /// <summary>
        /// Brings forward the group's open chat window, found by its Text, or opens one.
        /// </summary>
        private GroupChatForm openGroupChat(GroupChat group)
        {
            // The loop returns the first match, so groups opened through here get at most one chat
            // window each.
            foreach (Form form in Application.OpenForms)
            {
                if (form is GroupChatForm && form.Text.Equals(group.Id))
                {
                    form.Activate();
                    return (GroupChatForm)form;
                }
            }
            // The group goes into Tag before Show because GroupChatForm's Load handler reads it.
            GroupChatForm chat = new GroupChatForm();
            chat.Tag = group;
            chat.Show();
            return chat;
        }

        private void qunTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right-click selects the node too, so the context menu acts on the clicked group.
            qunTree.SelectedNode = e.Node;
        }

        private void qunTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            openGroupChat((GroupChat)e.Node.Tag);
        }

        private void editQun_Click(object sender, EventArgs e)
        {
            if (qunTree.SelectedNode != null)
            {
                // Editing passes the selected group, while creating passes this window; the second
                // argument decides which CGroupChat constructor runs.
                new CGroupChat(employees, (GroupChat)qunTree.SelectedNode.Tag).Show();
            }
        }

        private void createQun_Click(object sender, EventArgs e)
        {
            new CGroupChat(employees, this).Show();
        }

        private void settings_Click(object sender, EventArgs e)
        {
            new DalrarelSet().Show();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // socketConnect is set only at the end of Load, so this call depends on Load having
            // run to its end.
            socketConnect.close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.colleagueLabel = new System.Windows.Forms.Label();
            this.colleagueTree = new System.Windows.Forms.TreeView();
            this.qunLabel = new System.Windows.Forms.Label();
            this.qunTree = new System.Windows.Forms.TreeView();
            this.qunMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editQun = new System.Windows.Forms.ToolStripMenuItem();
            this.createQun = new System.Windows.Forms.Button();
            this.settings = new System.Windows.Forms.Button();
            this.qunMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // colleagueLabel
            // 
            this.colleagueLabel.AutoSize = true;
            this.colleagueLabel.Location = new System.Drawing.Point(12, 12);
            this.colleagueLabel.Name = "colleagueLabel";
            this.colleagueLabel.Text = "同事";
            // 
            // colleagueTree
            // 
            this.colleagueTree.Location = new System.Drawing.Point(12, 30);
            this.colleagueTree.Name = "colleagueTree";
            this.colleagueTree.Size = new System.Drawing.Size(200, 180);
            this.colleagueTree.TabIndex = 0;
            // 
            // qunLabel
            // 
            this.qunLabel.AutoSize = true;
            this.qunLabel.Location = new System.Drawing.Point(12, 220);
            this.qunLabel.Name = "qunLabel";
            this.qunLabel.Text = "群聊(双击打开，右键修改)";
            // 
            // qunTree
            // 
            this.qunTree.ContextMenuStrip = this.qunMenu;
            this.qunTree.Location = new System.Drawing.Point(12, 238);
            this.qunTree.Name = "qunTree";
            this.qunTree.Size = new System.Drawing.Size(200, 180);
            this.qunTree.TabIndex = 1;
            this.qunTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.qunTree_NodeMouseClick);
            this.qunTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.qunTree_NodeMouseDoubleClick);
            // 
            // qunMenu
            // 
            this.qunMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.editQun });
            this.qunMenu.Name = "qunMenu";
            // 
            // editQun
            // 
            this.editQun.Name = "editQun";
            this.editQun.Text = "修改群组";
            this.editQun.Click += new System.EventHandler(this.editQun_Click);
            // 
            // createQun
            // 
            this.createQun.Location = new System.Drawing.Point(12, 428);
            this.createQun.Name = "createQun";
            this.createQun.Size = new System.Drawing.Size(75, 23);
            this.createQun.TabIndex = 2;
            this.createQun.Text = "创建群组";
            this.createQun.UseVisualStyleBackColor = true;
            this.createQun.Click += new System.EventHandler(this.createQun_Click);
            // 
            // settings
            // 
            this.settings.Location = new System.Drawing.Point(137, 428);
            this.settings.Name = "settings";
            this.settings.Size = new System.Drawing.Size(75, 23);
            this.settings.TabIndex = 3;
            this.settings.Text = "设置";
            this.settings.UseVisualStyleBackColor = true;
            this.settings.Click += new System.EventHandler(this.settings_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(224, 463);
            this.Controls.Add(this.colleagueLabel);
            this.Controls.Add(this.colleagueTree);
            this.Controls.Add(this.qunLabel);
            this.Controls.Add(this.qunTree);
            this.Controls.Add(this.createQun);
            this.Controls.Add(this.settings);
            this.Name = "MainForm";
            this.Text = "香香";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.qunMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
