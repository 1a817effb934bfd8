/*
 * A settings window whose one checkbox shows and controls whether the current user's Run registry
 * key holds a "Dalrarel" entry pointing at this executable, which makes the program start at
 * logon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Dalrarel.Forms
{
    public class DalrarelSet : Form
    {
        private CheckBox runAuto;
        private System.ComponentModel.IContainer components = null;
        private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public DalrarelSet()
        {
            InitializeComponent();
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                // The handler is already attached, so when the entry exists, checking the box
                // fires it and rewrites the value with the current executable path.
                runAuto.Checked = run.GetValue("Dalrarel") != null;
            }
        }

        private void runAuto_CheckedChanged(object sender, EventArgs e)
        {
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                if (runAuto.Checked)
                {
                    run.SetValue("Dalrarel", Application.ExecutablePath);
                }
                else
                {
                    // Passing false means no exception is raised when the entry is already absent.
                    run.DeleteValue("Dalrarel", false);
                }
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
            this.runAuto = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();

            // 
            // runAuto
            // 
            this.runAuto.AutoSize = true;
            this.runAuto.Location = new System.Drawing.Point(62, 50);
            this.runAuto.Name = "runAuto";
            this.runAuto.Size = new System.Drawing.Size(120, 16);
            this.runAuto.TabIndex = 0;
            this.runAuto.Text = "开机自动启动Miicaa";
            this.runAuto.UseVisualStyleBackColor = true;
            this.runAuto.CheckedChanged += new System.EventHandler(this.runAuto_CheckedChanged);


            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 94);
            this.Controls.Add(this.runAuto);
            this.Name = "DalrarelSet";
            this.Text = "DalrarelSet";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
