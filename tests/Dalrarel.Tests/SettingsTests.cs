/*
 * Checks through the settings window that ticking the runAuto box writes the program's executable
 * path as the Dalrarel value under the current user's Run registry key. It also checks that a
 * reopened window shows the box still ticked, and that clearing the box removes the value again.
 */
using System.Linq;
using System.Windows.Forms;
using Dalrarel.Forms;
using Microsoft.Win32;
using Xunit;

namespace Dalrarel.Tests
{
    public class SettingsTests : UiTest
    {
        private static CheckBox OpenSettings(MainForm main)
        {
            Click(Find<Button>(main, "settings"));
            // The first settings window is never closed, so Last picks the newest DalrarelSet,
            // assuming OpenForms keeps windows in the order they opened.
            return Find<CheckBox>(Application.OpenForms.OfType<DalrarelSet>().Last(), "runAuto");
        }

        private static object RunValue()
        {
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                // GetValue returns null once the value is deleted, which the final assertion
                // relies on.
                return run.GetValue("Dalrarel");
            }
        }

        [Fact]
        public void TickAddsProgramToRunKeyAndClearingRemovesIt()
        {
            MainForm main = Login("zhangsan");
            OpenSettings(main).Checked = true;
            Assert.Equal(Application.ExecutablePath, RunValue());

            CheckBox reopened = OpenSettings(main);
            Assert.True(reopened.Checked);
            reopened.Checked = false;
            Assert.Null(RunValue());
        }
    }
}
