/*
 * Checks that the main window is visible, that its version label begins with "ver ", and that the
 * console connects.
 */
using System.Windows.Forms;
using Xunit;

namespace CT7.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainStartsTheConsoleWhichConnectsToTheInstrument()
        {
            Console main = App.Main;
            Assert.True(App.Do(() => main.Visible));
            Assert.StartsWith("ver ", App.Do(() => App.Get<Label>(main, "m_VersionLbl").Text));
            Assert.True(App.Wait(() => Console.CT7Connected));
        }
    }
}
