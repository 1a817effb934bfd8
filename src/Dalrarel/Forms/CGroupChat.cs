/*
 * Shows a borderless dialog where the user checks colleagues in a contact list and either creates
 * a new group chat or edits the members of an existing one. The constructor used sets the mode:
 * with a MainForm, currentGroup stays null and confirming posts a create request, appends the new
 * group to a locally serialized list, opens a GroupChatForm and asks MainForm to rebuild its group
 * list. With a GroupChat, loading fetches the current members and checks the matching contacts.
 * Additions made with the ">>" button go into addList and double-click removals go into delList.
 * Confirming cancels names found in both lists, sends deletions and then additions, and refreshes
 * every open GroupChatForm whose Text equals the group id. A search box lays a panel of matching
 * names over the contact list, and clicking a name checks that contact.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Utils;
using Entities;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Dalrarel.Forms
{
	/// <summary>
	/// Summary description for CGroup.
	/// </summary>
	public class CGroupChat : System.Windows.Forms.Form
	{
        /// <summary>
        /// Source contact nodes from the caller. They are cloned into contactsTree at load, so
        /// checking contacts does not touch these nodes, and searchEmployee scans them directly.
        /// Their Tag is cast to Employee wherever a contact becomes a member.
        /// </summary>
        private System.Windows.Forms.TreeNode[] employees;
        /// <summary>
        /// Rebuilt from groupTree's nodes on each createGroup call.
        /// </summary>
        private List<TreeNode> selectMembers;
        /// <summary>
        /// Null means create mode and non-null means edit mode; most handlers branch on this.
        /// </summary>
        private GroupChat currentGroup;
        /// <summary>
        /// Set only by the create-mode constructor, and read only in confirm_Click's create branch.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// addList and delList are created only in groupInitialize's edit branch, so only edit-mode
        /// code paths use them.
        /// </summary>
        private List<GroupMember> addList;
        private List<GroupMember> delList;

        /// <summary>
        /// ReleaseCapture and SendMessage together let HeadPanel_MouseDown drag this borderless
        /// window.
        /// </summary>
        [DllImport("user32", EntryPoint = "ReleaseCapture")]
        private static extern bool ReleaseCapture();
        //移动窗体 start
        public const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// HeadPanel_MouseDown sends SC_MOVE + HTCAPTION as wParam, that is 0xF010 + 0x0002 =
        /// 0xF012.
        /// </summary>
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        [DllImportAttribute("user32.dll")]
        private static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam); //移动窗体 end
        private System.Windows.Forms.Panel contacts;
        private System.Windows.Forms.Panel group;
        private System.Windows.Forms.TreeView groupTree;
        private System.Windows.Forms.TreeView contactsTree;

        private System.Windows.Forms.Button confirm;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.TextBox groupNameLabel;
        private System.Windows.Forms.TextBox groupName;
        private System.Windows.Forms.TextBox personSearch;
        private System.Windows.Forms.TextBox selectedLabel;
        private System.Windows.Forms.Panel HeadPanel;
        private System.Windows.Forms.Label title;
        private PictureBox close;
        private PictureBox minimize;
        private System.Windows.Forms.Panel SearchPanel;
        private System.Windows.Forms.Button selected;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Create mode: currentGroup stays null, and mainForm is kept so its group list can be
        /// rebuilt after a successful create.
        /// </summary>
        public CGroupChat(System.Windows.Forms.TreeNode[] employees,MainForm mainForm)
		{
            InitializeComponent();
            this.employees = employees;
            this. mainForm = mainForm;
            this.Name = "CGroup";
        }
        /// <summary>
        /// Edit mode: mainForm stays null, which confirm_Click's edit branch never reads.
        /// </summary>
        public CGroupChat(System.Windows.Forms.TreeNode[] employees, GroupChat currentGroup)
        {
            InitializeComponent();
            this.employees = employees;
            this.currentGroup = currentGroup;

        }

        /// <summary>
        /// Runs after a constructor has stored employees and currentGroup, which groupInitialize
        /// needs.
        /// </summary>
        private void CGroupChat_Load(object sender, EventArgs e)
        {
            groupInitialize();
        }

        private void groupInitialize()
        {
            // SearchPanel sits on top of contactsTree with the same size and location, so it
            // starts hidden to leave the tree visible.
            SearchPanel.Hide();
            for (int i=0;i<employees.Length;i++)
            {
                // Cloning keeps the caller's nodes unchanged, and the clones share the caller's
                // Tag objects, which searchEmp_click relies on.
                contactsTree.Nodes.Add((TreeNode)employees[i].Clone());
            }
            contactsTree.CheckBoxes = true;
            contactsTree.NodeMouseClick += new TreeNodeMouseClickEventHandler(contactsTree_NodeMouseClick);
            groupTree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(groupTree_NodeMouseDoubleClick);
            if (currentGroup !=null)
            {
                addList = new List<GroupMember>();
                delList = new List<GroupMember>();

                groupName.Text = currentGroup.Name;
                groupName.ReadOnly = true;
              // The server's member list replaces the one held by currentGroup before any nodes
              // are built from it.
              currentGroup.MemberList= HandelUtil.getGroupMember(currentGroup);

                title.Text = "香香-修改群组";
                confirm.Text = "完成修改";
                confirm.Enabled = true;
                // The current user is skipped and gets no node, so they cannot be double-clicked
                // out of the group. Members are matched to contacts by display name, so every
                // contact with that name is checked.
                foreach (GroupMember member in currentGroup.MemberList)
                {
                    if (member.nickName.Equals(HttpUtil.CURRENT_USER_NAME))
                    {
                        continue;
                    }
                    TreeNode groupMemberNode = new TreeNode();
                    groupMemberNode.Text = member.nickName;
                    groupMemberNode.Tag = member;
                    groupTree.Nodes.Add(groupMemberNode);
                    foreach (TreeNode organNode in contactsTree.Nodes)
                    {
                        if (member.nickName.Equals(organNode.Text))
                        {
                            organNode.Checked = true;
                        }

                    }
                }

            }
        }

        /// <summary>
        /// In edit mode, checked contacts not already shown in groupTree are appended and queued in
        /// addList. In create mode, groupTree is rebuilt from the checked contacts. In both modes
        /// confirm is only ever enabled here, never disabled.
        /// </summary>
        private void selected_Click(object sender, EventArgs e)
        {
            if (currentGroup!=null)
            {
                 bool flag = false;
                foreach(TreeNode item in contactsTree.Nodes)//组织节点
                {
                    
                    if (item.Checked)
                    {
                        // Reset for each checked contact, so only a name match with an existing
                        // groupTree node skips the contact.
                        flag = false;
                        foreach(TreeNode childItem in groupTree.Nodes)
                        {
                            if (item.Text.Equals(childItem.Text))
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            groupTree.Nodes.Add((TreeNode)item.Clone());
                            GroupMember member = new GroupMember();
                            // The cast assumes every contact node's Tag is an Employee.
                            Employee employee = (Employee)item.Tag;
                            member.uid = employee.Id;
                            member.userName = employee.Id;
                            member.nickName = employee.Name;
                            addList.Add(member);
                        }

                    }

                }
                if (groupTree.Nodes.Count>0)
                {
                    confirm.Enabled = true;
                }
            }else 
            {
            // Clearing first means unchecked contacts drop out, and the tree always mirrors the
            // current checks.
            groupTree.Nodes.Clear();
            foreach (TreeNode item in contactsTree.Nodes)
            {
                if (item.Checked)groupTree.Nodes.Add((TreeNode)item.Clone());
            }
            if (groupTree.Nodes.Count > 0)
            {
                confirm.Enabled = true;
            }
            }
           
        }

        /// <summary>
        /// Closes without sending anything, and in edit mode the pending addList and delList are
        /// discarded with the form.
        /// </summary>
        private void cancel_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        private void confirm_Click(object sender, EventArgs e)
        {
            if (currentGroup==null)
            {
                GroupChat group = createGroup();
                if (group!=null)
                {
                    GroupChatForm form = new GroupChatForm();
                    form.Tag = group;
                    form.Show();
                    // A synthetic STARTUPGROUP message with the group name is handed to the new
                    // chat window as its first entry.
                    SocketMsg s = new SocketMsg();
                    s.Msg = new Msg();
                    s.Msg.Content = "您创建了群" + group.Name;
                    s.Msg.FromDisplayName = group.Name;
                    s.Msg.MsgType = MsgType.STARTUPGROUP;
                    form.receiveGroupMessage(s, true);
                    // Rebuilds MainForm's list after createGroup has already saved the new group
                    // to the local file.
                    mainForm.generateQunList();
                        this.Dispose();
                }else
                {
                    MessageBox.Show("创建群失败","提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }else
            {
                string newGroupName = groupName.Text.Trim();
                // Each pass removes at most one matching name from both lists and then restarts,
                // because removing from a list during its foreach would throw. For example,
                // delList [A, B] and addList [B]: pass one drops B from both, pass two finds no
                // match, and only A is deleted.
                while (true)
                {
                    bool removed = false;
                    foreach(GroupMember deleteMember in delList)
                    {
                        foreach(GroupMember addMember in addList)
                        {
                            if (deleteMember.nickName.Equals(addMember.nickName))
                            {
                                delList.Remove(deleteMember);
                                addList.Remove(addMember);
                                removed = true;
                                break;
                            }
                        }
                        if (removed)
                        {
                            break;
                        }
                    }
                    if (!removed)
                    {
                        break;
                    }
                }
                // The empty-name check runs only when the text differs from the current name, and
                // it returns before any server call.
                if (!newGroupName.Equals(currentGroup.Name))
                {
                    if (newGroupName.Equals(""))
                    {
                        MessageBox.Show("群名称不能为空", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                // Deletions are sent before additions. A failed call only shows a message box, and
                // the later steps still run.
                if (delList.Count>0)
                {
                    bool flag=HandelUtil.deleteGroupMember(currentGroup, delList);
                    if (!flag)
                    {
                        MessageBox.Show("删除人员失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                if (addList.Count>0)
                {
                    bool flag=HandelUtil.addGroupMember(currentGroup, addList);
                    if (!flag)
                    {
                        MessageBox.Show("增加人员失败人员失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                
                // Every open GroupChatForm whose Text is this group's id receives a freshly
                // fetched member list. Unlike groupInitialize, this list does not skip the current
                // user.
                foreach(Form form in Application.OpenForms)
                {
                    if (form is GroupChatForm&&form.Text.Equals(currentGroup.Id))
                    {
                        GroupChatForm groupForm = (GroupChatForm)form;
                        List<GroupMember> modifiedList = HandelUtil.getGroupMember(currentGroup);
                        TreeNode[] memberNodes = new TreeNode[modifiedList.Count];
                        for (int i = 0; i < memberNodes.Length; i++)
                        {
                            TreeNode memberNode = new TreeNode(modifiedList[i].nickName);
                            memberNode.Tag = modifiedList[i];
                            memberNodes[i] = memberNode;
                        }
                        groupForm.addMembers(memberNodes);
                    }
                }
                this.Dispose();
            }

           
        }

        /// <summary>
        /// Returns the new GroupChat on success, or null when the server's baseResponse.ret is not
        /// "0".
        /// </summary>
        private GroupChat createGroup()
        {

            selectMembers = new List<TreeNode>();
            foreach (TreeNode node in groupTree.Nodes)
            {
                selectMembers.Add(node);

            }
            string token = FileUtil.getToken();
            string uid = FileUtil.getUid();
            List<GroupMember> memberList = new List<GroupMember>();
            // The creator is added first, so memberCount counts them too: three selected contacts
            // give a count of 4.
            GroupMember groupMe = new GroupMember();
            groupMe.uid = uid;
            groupMe.userName = uid;
            groupMe.nickName = HttpUtil.CURRENT_USER_NAME;
            memberList.Add(groupMe);
            foreach (TreeNode node in selectMembers)
            {
                Employee e = (Employee)node.Tag;
                GroupMember member = new GroupMember();
                member.uid = e.Id;
                member.userName = e.Id;
                member.nickName = e.Name;
                memberList.Add(member);

            }
            string topic = groupName.Text.Trim();
            // A blank name falls back to the same default text the name box starts with.
            if (topic .Equals("")||topic==null)
            {
                topic = "我的群";
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // The body is built by concatenation. JsonConvert.ToString quotes and escapes the
            // topic, and JavaScriptSerializer produces the memberList array.
            string json = "{\"baseRequest\":{\"uid\":\"" 
                + uid 
                +"\",\"deviceID\":\"e907195984764735\",\"deviceType\": \"android\",\"token\":\"" 
                + token + "\"},\"topic\":" 
                + JsonConvert.ToString(topic) +",\"memberCount\":" 
                + memberList.Count + ",\"memberList\":" 
                + serializer.Serialize(memberList) +"}";
            string result = RequestUtil.HttpPost(HttpUtil.CREATE_QUN, json, null);
            // The reply must carry baseResponse.ret, and on success ChatRoomName becomes the group
            // id.
            JObject jObjRet = (JObject)JsonConvert.DeserializeObject(result);
            if (jObjRet["baseResponse"]["ret"].ToString().Equals("0"))
            {
                string groupId = jObjRet["ChatRoomName"].ToString();
                GroupChat group = new GroupChat();
                group.Name = topic;
                group.Id = groupId;
                group.MemberList = memberList;
                // The local group cache is read, appended to and saved back under the organization
                // code plus "qunList".
                List<GroupChat> groupChatList = SerializableFileUtil<GroupChat>.Read(MainForm.currentOrg.Code + "qunList");
                groupChatList.Add(group);
                SerializableFileUtil<GroupChat>.Save(groupChatList, MainForm.currentOrg.Code + "qunList");
                return group;   
            }

            return null;
        }
        /// <summary>
        /// An empty handler, hooked up in groupInitialize.
        /// </summary>
        private void contactsTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// Removes the double-clicked member from groupTree in both modes, and in edit mode also
        /// queues it in delList and unchecks the contact.
        /// </summary>
        private void groupTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode node = groupTree.SelectedNode;
            if (currentGroup!=null)
            {
                GroupMember groupMember = null;
                // The Tag is an Employee for nodes cloned from contacts with ">>" in this session,
                // and a GroupMember for nodes loaded from the server.
                if (node.Tag is Employee)
                {
                    groupMember = new GroupMember();
                    Employee employee = (Employee)node.Tag;
                    groupMember.uid = employee.Id;
                    groupMember.userName = employee.Id;
                    groupMember.nickName = employee.Name;

                }else
                {
                    groupMember= (GroupMember)node.Tag;
                }
                delList.Add(groupMember);
                foreach(TreeNode contact in contactsTree.Nodes)
                {

                    // Only the first contact with a matching name is unchecked.
                    if (groupMember.nickName.Equals(contact.Text))
                    {
                        contact.Checked = false;
                        break;
                    }
                }
            }
            groupTree.Nodes.Remove(node);
            // With no members left, confirm is disabled until ">>" adds someone again.
            if (groupTree.Nodes.Count < 1)
            {
                confirm.Enabled = false;
            }

        }

        private void minimize_MouseEnter(object sender, System.EventArgs e)
        {
            minimize.Image = global::Dalrarel.Properties.Resources.最小化内2;
        }
        private void minimize_MouseLeave(object sender, System.EventArgs e)
        {
            minimize.Image = global::Dalrarel.Properties.Resources.最小化内;
        }

        /// <summary>
        /// On press the icon shifts one pixel through padding and the background darkens to look
        /// pushed in, and MouseUp undoes both.
        /// </summary>
        private void minimize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            minimize.Image = global::Dalrarel.Properties.Resources.最小化内;
            minimize.Padding = new Padding(1, 1, 0, 0);
            minimize.BackColor = Color.FromArgb(68, 83, 102);
            minimize.Refresh();
        }
        private void minimize_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            minimize.Image = global::Dalrarel.Properties.Resources.最小化内2;
            minimize.BackColor = Color.FromArgb(54, 65, 80);
            minimize.Padding = new Padding(0, 0, 0, 0);
            minimize.Refresh();
        }
        /// <summary>
        /// Minimizes only from the Normal state.
        /// </summary>
        private void minimize_Click(object sender, System.EventArgs e) //单击最小化按钮时
        {
            if (this.WindowState == FormWindowState.Normal)
            {
               
                this.WindowState = FormWindowState.Minimized;
               
            }
        }

        private void close_MouseEnter(object sender, System.EventArgs e)
        {
            close.Image = global::Dalrarel.Properties.Resources.关闭内2;
        }
        private void close_MouseLeave(object sender, System.EventArgs e)
        {
            close.Image = global::Dalrarel.Properties.Resources.关闭内;
        }

        /// <summary>
        /// Same pressed look as minimize_MouseDown, with a red background.
        /// </summary>
        private void close_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            close.Image = global::Dalrarel.Properties.Resources.关闭内;
            close.Padding = new Padding(1, 1, 0, 0);
            close.BackColor = System.Drawing.Color.FromArgb(225, 115, 115);
            close.Refresh();
        }
        private void close_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            close.Image = global::Dalrarel.Properties.Resources.关闭内2;
            close.Padding = new Padding(0, 0, 0, 0);

            close.BackColor = Color.FromArgb(54, 65, 80);
            close.Refresh();
        }
        private void close_Click(object sender, System.EventArgs e) //注册关闭按钮的Click事件
        {
            this.Dispose();


        }

        private void confirm_MouseEnter(object sender, EventArgs e)
        {
            confirm.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(152, 182, 214);
            confirm.BackColor = System.Drawing.Color.White;
        }

        private void confirm_MouseLeave(object sender, EventArgs e)
        {
            confirm.FlatAppearance.BorderColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Releasing the mouse capture and sending a move command makes Windows drag the form as if
        /// its caption were grabbed.
        /// </summary>
        private void HeadPanel_MouseDown(object sender, MouseEventArgs e)
        {
            CGroupChat.ReleaseCapture();
            CGroupChat.SendMessage(this.Handle, CGroupChat.WM_SYSCOMMAND, CGroupChat.SC_MOVE + CGroupChat.HTCAPTION, 0);
        }

        /// <summary>
        /// Shows a one-pixel border while the button has focus.
        /// </summary>
        private void confirm_Enter(object sender, EventArgs e)
        {
            confirm.FlatAppearance.BorderSize =1;
        }

        private void cancel_MouseEnter(object sender, EventArgs e)
        {
            cancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(152, 182, 214);
            cancel.BackColor = System.Drawing.Color.White;
        }

        private void cancel_MouseLeave(object sender, EventArgs e)
        {
            cancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// A non-empty query rebuilds the hit list, and an empty one hides the overlay so the tree
        /// shows again.
        /// </summary>
        private void personSearch_TextChanged(object sender, EventArgs e)
        {
            string str = personSearch.Text.Trim();
            if (!str.Equals(""))
            {
                searchEmployee();
            }else
            {
                SearchPanel.Hide();
            }
        }

        /// <summary>
        /// Runs the search on each key press using the box's current text.
        /// </summary>
        private void personSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            searchEmployee();
        }



        /// <summary>
        /// Clears the placeholder only when it is still showing, then subscribes TextChanged while
        /// the box has focus.
        /// </summary>
        private void personSearch_Enter(object sender, EventArgs e)
        {


            if (personSearch.Text.Trim().Equals("输入人员名称...."))
                personSearch.Clear();
            personSearch.ForeColor = Color.Black;
            personSearch.TextChanged += new EventHandler(personSearch_TextChanged);

        }

        /// <summary>
        /// Unsubscribing first means writing the placeholder back does not start a search. Removing
        /// with a new delegate works because delegates of the same target and method compare equal.
        /// </summary>
        private void personSearch_Leave(object sender, EventArgs e)
        {
            personSearch.TextChanged -= new EventHandler(personSearch_TextChanged);
            if (personSearch.Text.Equals(""))
            {
                personSearch.ForeColor = Color.LightGray;
                personSearch.Text = "输入人员名称....";
            }
        }

        private PictureBox ClearBox;
        
        /// <summary>
        /// Empties the query and hides the hit overlay.
        /// </summary>
        private void ClearBox_Click(object sender, EventArgs e)
        {
            personSearch.Clear();
            SearchPanel.Hide();
        }
        private void searchEmployee()
        {
            // The old hits are disposed, which also takes them off the panel, so their window
            // handles are freed.
            while (SearchPanel.Controls.Count > 0)
            {
                // Index 0 is disposed on each pass because disposing a control also removes it
                // from the collection.
                SearchPanel.Controls[0].Dispose();
            }
            int i = 0;
            string str = personSearch.Text.Trim();
            // An empty query leaves the emptied panel as it was and shows nothing.
            if (str.Equals(""))
                return;
            SearchPanel.Show();
            // Only the top-level nodes of employees are scanned, and the name match is
            // case-sensitive.
            foreach (TreeNode node in employees)
            {
                // Only the name is searched. TreeNode.ToString returns the text with a
                // "TreeNode: " prefix, which is stripped for display.
                if(node.Text.Contains(str))
                {
                    System.Windows.Forms.Label label = new System.Windows.Forms.Label();
                    // The hit carries the same Employee object as the contact clones, so
                    // searchEmp_click can find that contact by reference.
                    label.Tag = node.Tag;
                    label.Text = node.ToString().Replace("TreeNode:","").Trim();
                    label.Size = new System.Drawing.Size(290, 25);
                    label.Padding = new Padding(0, 7, 0, 5);
                    // Hits are stacked 25 pixels apart, so the third hit sits at y = 50.
                    label.Location = new Point(1, i);
                    label.MouseEnter += new EventHandler(searchEmp_mouseEnter);
                    label.MouseLeave += new EventHandler(searchEmp_mouseLeave);
                    label.Click += new EventHandler(searchEmp_click);
                    SearchPanel.Controls.Add(label);
                    i = i + 25;
                }
            }

        }

        private void searchEmp_mouseEnter(object sender,EventArgs e)
        {
            System.Windows.Forms.Label label = (System.Windows.Forms.Label)sender;
            label.BackColor = Color.LightGray;
        }
        private void searchEmp_mouseLeave(object sender, EventArgs e)
        {
            System.Windows.Forms.Label label = (System.Windows.Forms.Label)sender;
            label.BackColor = Color.White;
        }
        /// <summary>
        /// Checks every contact whose Tag is this exact Employee object. The contact still has to
        /// be moved with "&gt;&gt;" to join the group.
        /// </summary>
        private void searchEmp_click(object sender, EventArgs e)
        {
            System.Windows.Forms.Label label = (System.Windows.Forms.Label)sender;
            Employee emp = (Employee)label.Tag;
            foreach (TreeNode node in contactsTree.Nodes)
            {
                if (node.Tag == emp)
                {
                    node.Checked = true;
                }
            }
            SearchPanel.Hide();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on an explicit dispose, then lets Form release
			// the window.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CGroupChat));
            this.contacts = new System.Windows.Forms.Panel();
            this.SearchPanel = new System.Windows.Forms.Panel();
            this.contactsTree = new System.Windows.Forms.TreeView();
            this.group = new System.Windows.Forms.Panel();
            this.groupTree = new System.Windows.Forms.TreeView();
            this.confirm = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.groupNameLabel = new System.Windows.Forms.TextBox();
            this.groupName = new System.Windows.Forms.TextBox();
            this.personSearch = new System.Windows.Forms.TextBox();
            this.selectedLabel = new System.Windows.Forms.TextBox();
            this.HeadPanel = new System.Windows.Forms.Panel();
            this.close = new System.Windows.Forms.PictureBox();
            this.minimize = new System.Windows.Forms.PictureBox();
            this.title = new System.Windows.Forms.Label();
            this.ClearBox = new System.Windows.Forms.PictureBox();
            this.selected = new System.Windows.Forms.Button();
            this.contacts.SuspendLayout();
            this.group.SuspendLayout();
            this.HeadPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minimize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClearBox)).BeginInit();
            this.SuspendLayout();
            // 
            // contacts
            // 
            this.contacts.BackColor = System.Drawing.Color.White;
            this.contacts.Controls.Add(this.SearchPanel);
            this.contacts.Controls.Add(this.contactsTree);
            this.contacts.Location = new System.Drawing.Point(12, 109);
            this.contacts.Name = "contacts";
            this.contacts.Size = new System.Drawing.Size(220, 341);
            this.contacts.TabIndex = 0;
            // 
            // SearchPanel
            // 
            this.SearchPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SearchPanel.Location = new System.Drawing.Point(0, 0);
            this.SearchPanel.Name = "SearchPanel";
            this.SearchPanel.Size = new System.Drawing.Size(220, 341);
            this.SearchPanel.TabIndex = 9;
            // 
            // contactsTree
            // 
            this.contactsTree.Location = new System.Drawing.Point(0, 0);
            this.contactsTree.Name = "contactsTree";
            this.contactsTree.Size = new System.Drawing.Size(220, 341);
            this.contactsTree.TabIndex = 0;
            // 
            // group
            // 
            this.group.BackColor = System.Drawing.Color.White;
            this.group.Controls.Add(this.groupTree);
            this.group.Location = new System.Drawing.Point(270, 109);
            this.group.Name = "group";
            this.group.Size = new System.Drawing.Size(220, 341);
            this.group.TabIndex = 0;
            // 
            // groupTree
            // 
            this.groupTree.Location = new System.Drawing.Point(0, 0);
            this.groupTree.Name = "groupTree";
            this.groupTree.Size = new System.Drawing.Size(220, 341);
            this.groupTree.TabIndex = 1;
            // 
            // confirm
            // 
            this.confirm.BackColor = System.Drawing.Color.White;
            this.confirm.Enabled = false;
            this.confirm.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.confirm.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.confirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.confirm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.confirm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(133)))), ((int)(((byte)(186)))));
            this.confirm.Location = new System.Drawing.Point(336, 456);
            this.confirm.Name = "confirm";
            this.confirm.Size = new System.Drawing.Size(71, 23);
            this.confirm.TabIndex = 1;
            this.confirm.Text = "完成创建";
            this.confirm.UseVisualStyleBackColor = false;
            this.confirm.Click += new System.EventHandler(this.confirm_Click);
            this.confirm.Enter += new System.EventHandler(this.confirm_Enter);
            this.confirm.MouseEnter += new System.EventHandler(this.confirm_MouseEnter);
            this.confirm.MouseLeave += new System.EventHandler(this.confirm_MouseLeave);
            // 
            // cancel
            // 
            this.cancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.cancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(133)))), ((int)(((byte)(186)))));
            this.cancel.Location = new System.Drawing.Point(422, 456);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(59, 23);
            this.cancel.TabIndex = 2;
            this.cancel.Text = "取消";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            this.cancel.MouseEnter += new System.EventHandler(this.cancel_MouseEnter);
            this.cancel.MouseLeave += new System.EventHandler(this.cancel_MouseLeave);
            // 
            // groupNameLabel
            // 
            this.groupNameLabel.BackColor = System.Drawing.Color.White;
            this.groupNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.groupNameLabel.Font = new System.Drawing.Font("新宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupNameLabel.Location = new System.Drawing.Point(12, 51);
            this.groupNameLabel.Name = "groupNameLabel";
            this.groupNameLabel.Size = new System.Drawing.Size(48, 16);
            this.groupNameLabel.TabIndex = 3;
            this.groupNameLabel.Text = "群名称:";
            // 
            // groupName
            // 
            this.groupName.Font = new System.Drawing.Font("新宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupName.Location = new System.Drawing.Point(66, 48);
            this.groupName.Name = "groupName";
            this.groupName.Size = new System.Drawing.Size(410, 23);
            this.groupName.TabIndex = 4;
            this.groupName.Text = "我的群";
            // 
            // personSearch
            // 
            this.personSearch.ForeColor = System.Drawing.Color.LightGray;
            this.personSearch.Location = new System.Drawing.Point(12, 82);
            this.personSearch.Name = "personSearch";
            this.personSearch.Size = new System.Drawing.Size(220, 21);
            this.personSearch.TabIndex = 5;
            this.personSearch.Text = "输入人员名称....";
            this.personSearch.Enter += new System.EventHandler(this.personSearch_Enter);
            this.personSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.personSearch_KeyPress);
            this.personSearch.Leave += new System.EventHandler(this.personSearch_Leave);
            // 
            // selectedLabel
            // 
            this.selectedLabel.BackColor = System.Drawing.Color.White;
            this.selectedLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.selectedLabel.Font = new System.Drawing.Font("新宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.selectedLabel.Location = new System.Drawing.Point(270, 87);
            this.selectedLabel.Name = "selectedLabel";
            this.selectedLabel.Size = new System.Drawing.Size(220, 16);
            this.selectedLabel.TabIndex = 6;
            this.selectedLabel.Text = "已选人员(双击移除):";
            // 
            // HeadPanel
            // 
            this.HeadPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(65)))), ((int)(((byte)(80)))));
            this.HeadPanel.Controls.Add(this.close);
            this.HeadPanel.Controls.Add(this.minimize);
            this.HeadPanel.Controls.Add(this.title);
            this.HeadPanel.Location = new System.Drawing.Point(0, 0);
            this.HeadPanel.Name = "HeadPanel";
            this.HeadPanel.Size = new System.Drawing.Size(500, 25);
            this.HeadPanel.TabIndex = 7;
            this.HeadPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeadPanel_MouseDown);
            // 
            // close
            // 
            this.close.Image = global::Dalrarel.Properties.Resources.关闭内;
            this.close.Location = new System.Drawing.Point(465, 0);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(25, 25);
            this.close.TabIndex = 9;
            this.close.TabStop = false;
            this.close.Click += new System.EventHandler(this.close_Click);
            this.close.MouseDown += new System.Windows.Forms.MouseEventHandler(this.close_MouseDown);
            this.close.MouseEnter += new System.EventHandler(this.close_MouseEnter);
            this.close.MouseLeave += new System.EventHandler(this.close_MouseLeave);
            this.close.MouseUp += new System.Windows.Forms.MouseEventHandler(this.close_MouseUp);
            // 
            // minimize
            // 
            this.minimize.Image = global::Dalrarel.Properties.Resources.最小化内;
            this.minimize.Location = new System.Drawing.Point(441, 0);
            this.minimize.Name = "minimize";
            this.minimize.Size = new System.Drawing.Size(25, 25);
            this.minimize.TabIndex = 8;
            this.minimize.TabStop = false;
            this.minimize.Click += new System.EventHandler(this.minimize_Click);
            this.minimize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.minimize_MouseDown);
            this.minimize.MouseEnter += new System.EventHandler(this.minimize_MouseEnter);
            this.minimize.MouseLeave += new System.EventHandler(this.minimize_MouseLeave);
            this.minimize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.minimize_MouseUp);
            // 
            // title
            // 
            this.title.AutoSize = true;
            this.title.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.title.ForeColor = System.Drawing.SystemColors.Control;
            this.title.Location = new System.Drawing.Point(11, 6);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(90, 12);
            this.title.TabIndex = 0;
            this.title.Text = "香香-创建群组";
            // 
            // ClearBox
            // 
            this.ClearBox.Image = global::Dalrarel.Properties.Resources.关闭内;
            this.ClearBox.Location = new System.Drawing.Point(211, 83);
            this.ClearBox.Name = "ClearBox";
            this.ClearBox.Size = new System.Drawing.Size(20, 19);
            this.ClearBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ClearBox.TabIndex = 8;
            this.ClearBox.TabStop = false;
            this.ClearBox.Click += new System.EventHandler(this.ClearBox_Click);
            // 
            // selected
            // 
            this.selected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.selected.Location = new System.Drawing.Point(233, 244);
            this.selected.Name = "selected";
            this.selected.Size = new System.Drawing.Size(34, 39);
            this.selected.TabIndex = 9;
            this.selected.Text = ">>";
            this.selected.UseVisualStyleBackColor = true;
            this.selected.Click += new System.EventHandler(this.selected_Click);
            // 
            // CGroupChat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(498, 490);
            this.Controls.Add(this.selected);
            this.Controls.Add(this.ClearBox);
            this.Controls.Add(this.HeadPanel);
            this.Controls.Add(this.selectedLabel);
            this.Controls.Add(this.personSearch);
            this.Controls.Add(this.groupName);
            this.Controls.Add(this.groupNameLabel);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.confirm);
            this.Controls.Add(this.group);
            this.Controls.Add(this.contacts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CGroupChat";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "创建群组";
            this.Load += new System.EventHandler(this.CGroupChat_Load);
            this.contacts.ResumeLayout(false);
            this.group.ResumeLayout(false);
            this.HeadPanel.ResumeLayout(false);
            this.HeadPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minimize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClearBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
