/*
 * Asks for a user code and tries a login with it through SocketConnect.metalkLogin. On success the
 * login window hides and the main window opens, and closing the main window later closes the login
 * window too. On failure a message box reports an unknown user and the window stays open for
 * another try.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Utils;

namespace Dalrarel
{
    /// <summary>
    /// 登录窗口: the user code goes to SocketConnect.metalkLogin, and success opens the main window.
    /// </summary>
    public class LoginForm : Form
    {
        private Label userCodeLabel;
        private TextBox userCode;
        private Button login;
        private System.ComponentModel.IContainer components = null;

        public LoginForm()
        {
            InitializeComponent();
        }

        private void login_Click(object sender, EventArgs e)
        {
            // metalkLogin saves the answer under CURRENT_USER, so it is set first.
            HttpUtil.CURRENT_USER = userCode.Text.Trim();
            // On a false result, CURRENT_USER keeps the refused code until the next click sets it
            // again.
            if (SocketConnect.metalkLogin(HttpUtil.CURRENT_USER))
            {
                MainForm mainForm = new MainForm();
                // The login window is the one Application.Run waits for: closing it with the main
                // window ends the program.
                mainForm.FormClosed += (s, args) => this.Close();
                // Hide, not Close, keeps the form alive so the FormClosed handler above can close
                // it later.
                this.Hide();
                mainForm.Show();
            }
            else
            {
                MessageBox.Show("登录失败，用户不存在", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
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
            this.userCodeLabel = new System.Windows.Forms.Label();
            this.userCode = new System.Windows.Forms.TextBox();
            this.login = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // userCodeLabel
            // 
            this.userCodeLabel.AutoSize = true;
            this.userCodeLabel.Location = new System.Drawing.Point(30, 33);
            this.userCodeLabel.Name = "userCodeLabel";
            this.userCodeLabel.Text = "用户名:";
            // 
            // userCode
            // 
            this.userCode.Location = new System.Drawing.Point(84, 30);
            this.userCode.Name = "userCode";
            this.userCode.Size = new System.Drawing.Size(150, 21);
            this.userCode.TabIndex = 0;
            // 
            // login
            // 
            this.login.Location = new System.Drawing.Point(84, 66);
            this.login.Name = "login";
            this.login.Size = new System.Drawing.Size(75, 23);
            this.login.TabIndex = 1;
            this.login.Text = "登录";
            this.login.UseVisualStyleBackColor = true;
            this.login.Click += new System.EventHandler(this.login_Click);
            // 
            // LoginForm
            // 
            this.AcceptButton = this.login;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(270, 110);
            this.Controls.Add(this.userCodeLabel);
            this.Controls.Add(this.userCode);
            this.Controls.Add(this.login);
            this.Name = "LoginForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "香香-登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
