/*
 * Shows one group chat window. On load it takes the group from Tag, sets the window Text to the
 * group Id, shows the group name and fills the member tree from the server's member list. After
 * that it only appends the messages handed to receiveGroupMessage. addMembers can replace the
 * member list later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Entities;
using Utils;

namespace Dalrarel
{
    /// <summary>
    /// 群聊窗口: Tag is the group; shows its members and the messages it is given.
    /// </summary>
    public class GroupChatForm : Form
    {
        private Label groupTitle;
        private TextBox messages;
        private TreeView memberTree;
        private System.ComponentModel.IContainer components = null;

        public GroupChatForm()
        {
            InitializeComponent();
        }

        private void GroupChatForm_Load(object sender, EventArgs e)
        {
            // The cast throws if Tag is unset or is not a GroupChat, so callers must set Tag
            // before Show, as openGroupChat in MainForm does.
            GroupChat group = (GroupChat)this.Tag;
            // CGroupChat and MainForm find a group's open chat window by this Text.
            this.Text = group.Id;
            groupTitle.Text = group.Name;
            foreach (GroupMember member in HandelUtil.getGroupMember(group))
            {
                // The nick name is only the shown label; the GroupMember itself rides in the
                // node's Tag.
                memberTree.Nodes.Add(member.nickName).Tag = member;
            }
        }

        /// <summary>
        /// Replaces the member list.
        /// </summary>
        public void addMembers(TreeNode[] members)
        {
            // Clearing first drops the nodes added at load, so the tree ends up holding exactly
            // the given nodes.
            memberTree.Nodes.Clear();
            memberTree.Nodes.AddRange(members);
        }

        /// <summary>
        /// isSelf: the message is the user's own doing, and is shown under 我.
        /// </summary>
        public void receiveGroupMessage(SocketMsg socketMsg, bool isSelf)
        {
            Msg msg = socketMsg.Msg;
            string from = isSelf ? "我" : msg.FromDisplayName;
            // The time is the local time of display, not one carried in the message; an own
            // message appears as "我  14:05:09", the content, then a blank line.
            messages.AppendText(from + "  " + DateTime.Now.ToString("HH:mm:ss") + "\r\n" + msg.Content + "\r\n\r\n");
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
            this.groupTitle = new System.Windows.Forms.Label();
            this.messages = new System.Windows.Forms.TextBox();
            this.memberTree = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // groupTitle
            // 
            this.groupTitle.AutoSize = true;
            this.groupTitle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.groupTitle.Location = new System.Drawing.Point(12, 12);
            this.groupTitle.Name = "groupTitle";
            // 
            // messages
            // 
            this.messages.BackColor = System.Drawing.Color.White;
            this.messages.Location = new System.Drawing.Point(12, 34);
            this.messages.Multiline = true;
            this.messages.Name = "messages";
            this.messages.ReadOnly = true;
            this.messages.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.messages.Size = new System.Drawing.Size(360, 340);
            this.messages.TabIndex = 0;
            // 
            // memberTree
            // 
            this.memberTree.Location = new System.Drawing.Point(382, 34);
            this.memberTree.Name = "memberTree";
            this.memberTree.Size = new System.Drawing.Size(140, 340);
            this.memberTree.TabIndex = 1;
            // 
            // GroupChatForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 386);
            this.Controls.Add(this.groupTitle);
            this.Controls.Add(this.messages);
            this.Controls.Add(this.memberTree);
            this.Name = "GroupChatForm";
            this.Load += new System.EventHandler(this.GroupChatForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
