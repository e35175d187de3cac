/*
 * Drives the running main window and its settings panel through the App helpers: controls are
 * found by field name, clicked with App.Click and read back inside App.Do. Tests that write
 * registry values under App.Key put them back in a finally block, mostly through Save and Restore,
 * and tests that close the port or change modes reconnect or reset the console's static state
 * afterwards. Restart builds a fresh Console and About panel to show what a new start reads from
 * the registry. TempDir and Opener supply the files and executables that the help buttons are
 * expected to start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CT7.Tests
{
    /// <summary>
    /// The main window's own jobs (version, navigation, port selection, connect without
    /// a port, help) and the settings panel (folders, modes, support web and help).
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Registry value names of the six folders, in the same order as Boxes and as the default
        /// suffixes in the folder test, so index i pairs a stored value with its text box.
        /// </summary>
        static readonly string[] Folders = { "CT7Folder", "CT7ResultsFolder", "CT7ConfigFolder", "CT7UpdateFolder", "CT7DocDirectory", "CT7ExportDirectory" };
        /// <summary>
        /// Text box field names on the settings panel, in the order of Folders; Shown reads them in
        /// this order.
        /// </summary>
        static readonly string[] Boxes = { "m_CT7_FolderTBox", "m_CT7_ResultsFolderTBox", "m_CT7_ConfigFolderTBox", "m_CT7_UpdateFolderTBox", "m_CT7_DocFolderTBox", "m_CT7_ExportFolderTBox" };
        /// <summary>
        /// Each pair is a navigation button field and the panel field it should reveal.
        /// </summary>
        static readonly string[][] Panels = { new[] { "m_AboutBtn", "m_About" }, new[] { "m_MeasureConfigurationBtn", "m_MeasurementConfiguration" },
            new[] { "m_DataPanelBtn", "m_DataManagement" }, new[] { "m_DeviceManagementBtn", "m_DeviceManagement" } };

        /// <summary>
        /// Private static port name on Console; setting it to "" makes the console act as if no
        /// port was chosen, without touching the registry.
        /// </summary>
        static readonly FieldInfo PortName = typeof(Console).GetField("m_CT7PortName", BindingFlags.NonPublic | BindingFlags.Static);


        /// <summary>
        /// Looked up again on each use, as the About instance held in the m_About field.
        /// </summary>
        static About Settings { get { return App.Panel<About>("m_About"); } }

        [Fact]
        public void TheVersionIsShownAndEachNavigationButtonShowsItsPanelAlone()
        {
            Console main = App.Main;
            // The settings panel states the same version as the main window.
            Assert.Equal(Console.CT7version + " " + Console.CT7builtdate, App.Do(() => App.Get<Label>(main, "m_VersionLbl").Text));
            // The settings label only has to contain the version and build date, so it may carry
            // other text around them.
            Assert.Contains(Console.CT7version + " " + Console.CT7builtdate, App.Do(() => App.Get<Label>(Settings, "ProgramDataLbl").Text));
            // The buttons are visited forward and then backward: About, Measure, Data, Device,
            // Device, Data, Measure, About. Each panel therefore follows a different one, and
            // clicking the button of the panel already shown is checked once.
            foreach (string[] nav in Panels.Concat(Enumerable.Reverse(Panels)))
            {
                App.Click(main, nav[0]);
                // Names of every visible panel; after m_DataPanelBtn, for example, the result must
                // be exactly {"m_DataManagement"}.
                Assert.Equal(new[] { nav[1] }, App.Do(() => Panels.Where(p => App.Panel<Control>(p[1]).Visible).Select(p => p[1]).ToArray()));
            }
        }

        [Fact]
        public void PortSelectionListsAndRefreshesThePortsAndOkStoresTheChosenOne()
        {
            Console main = App.Main;
            // The connected port must be one the system lists, because the dialog handler later
            // selects it by that name.
            string port = Console.CT7SerialPortName;
            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            Assert.Contains(port, ports);
            List<string> seen = new List<string>();
            // Closes the port first; the select button is then expected to be visible.
            App.Click(main, "m_ComPortCloseBtn");
            try
            {
                Assert.True(App.Do(() => App.Get<Button>(main, "m_ComPortSelectBtn").Visible));
                // As on a first start: no port chosen yet.
                PortName.SetValue(null, "");
                // With the static name and the stored name both empty, the dialog is expected to
                // open with nothing selected, index -1.
                Registry.SetValue(App.Key, "CT7ComPortName", "");
                // Handles the modal SerialPortSelection dialog and returns false for any other
                // form. It records the list as opened, clears it, runs the refresh handler,
                // records the list again, selects the connected port and runs OK.
                App.OnForm = f =>
                {
                    if (!(f is SerialPortSelection)) return false;
                    ListBox list = App.Get<ListBox>(f, "ComPortNames");
                    // Each snapshot is the items joined by commas, then "|" and the selected
                    // index, e.g. "COM1,COM3|-1".
                    seen.Add(string.Join(",", list.Items.Cast<string>()) + "|" + list.SelectedIndex);
                    // The list is emptied first, so the second snapshot only matches if refresh
                    // refilled it.
                    list.Items.Clear();
                    // OnClick is called directly through App.Call, because the handler runs while
                    // the dialog is open.
                    App.Call(App.Get(f, "m_Refresh"), "OnClick", EventArgs.Empty);
                    seen.Add(string.Join(",", list.Items.Cast<string>()) + "|" + list.SelectedIndex);
                    list.SelectedItem = port;
                    App.Call(App.Get(f, "OK"), "OnClick", EventArgs.Empty);
                    return true;
                };
                App.Click(main, "m_ComPortSelectBtn");
                // The list is checked twice, once as opened and once after refresh, and both times
                // it must equal the system's port list with nothing selected.
                Assert.Equal(new[] { string.Join(",", ports) + "|-1", string.Join(",", ports) + "|-1" }, seen);
                Assert.Equal(port, Console.CT7SerialPortName);
                // OK stores the chosen port in the static field and also under CT7ComPortName.
                Assert.Equal(port, Reg("CT7ComPortName"));
            }
            finally
            {
                // The handler is removed so later dialogs are not intercepted. The port name is
                // written back and the console reconnects, waiting up to 30 s, so later tests find
                // it connected.
                App.OnForm = null;
                PortName.SetValue(null, port);
                Registry.SetValue(App.Key, "CT7ComPortName", port);
                App.Click(main, "m_ConnectBtn");
                Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            }
        }

        [Fact]
        public void ConnectWithNoPortChosenShowsItsMessage()
        {
            Console main = App.Main;
            string port = Console.CT7SerialPortName;
            // The port is closed so that connect starts from a disconnected console.
            App.Click(main, "m_ComPortCloseBtn");
            try
            {
                PortName.SetValue(null, "");
                App.ClearMessages();
                App.Click(main, "m_ConnectBtn");
                // The recorded message has two parts split at '|'. The second part is trimmed, so
                // stray whitespace around the text does not matter.
                string[] shown = App.LastMessage.Split('|');
                Assert.Equal(new[] { "ConnectionProblem", "CT7 Serial Port not Selected" }, new[] { shown[0], shown[1].Trim() });
                Assert.False(Console.CT7Connected);
            }
            finally
            {
                PortName.SetValue(null, port);
                App.Click(main, "m_ConnectBtn");
                Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            }
        }

        [Fact]
        public void HelpStartsTheStoredFileElseShowsWhyAndOffersTheFileDialog()
        {
            // manual is a script that creates marker when it runs; missing names a file that is
            // never created.
            string dir = TempDir(), marker = Path.Combine(dir, "opened"), manual = Opener(dir, "manual.sh", marker), missing = Path.Combine(dir, "missing.pdf");
            Dictionary<string, object> saved = Save("CT7HelpFile");
            try
            {
                Registry.SetValue(App.Key, "CT7HelpFile", missing);
                App.ClearMessages();
                // Queues the script's path as the answer to the file dialog that the failed open
                // leads to.
                App.Files.Enqueue(manual);
                App.Click(App.Main, "m_HelpBtn");
                // The stored file and then the older default fail; the newer default is offered.
                Assert.Equal(new[] { Reg("CT7Folder") + "|Can not open CT7 help file: \n" + Reg("CT7DocDirectory") + "\\umCT711001i02_user manual.pdf\n Please check the path." }, App.Messages);
                // The file picked in the dialog becomes the stored help file.
                Assert.Equal(manual, Reg("CT7HelpFile"));
                // The script runs as a separate process, so the test waits up to 5 s for its
                // marker.
                Assert.True(App.Wait(() => File.Exists(marker), 5000));

                // The file chosen is the stored one now, and it opens straight away.
                File.Delete(marker);
                App.ClearMessages();
                App.Click(App.Main, "m_HelpBtn");
                Assert.True(App.Wait(() => File.Exists(marker), 5000));
                // No message this time shows that the stored path was opened without falling back.
                Assert.Empty(App.Messages);
            }
            finally { Restore(saved); }
        }

        [Fact]
        public void FolderPathsComeFromTheRegistryAndDefaultFileSystemWritesDefaultsThatUndoTakesBack()
        {
            Dictionary<string, object> saved = Save(Folders);
            string dir = TempDir();
            string[] mine = Folders.Select(f => Path.Combine(dir, f)).ToArray();
            // Defaults are the CT7 folder under Personal, then its subfolders in Folders' order,
            // e.g. home + "\\Results" for CT7ResultsFolder.
            string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\CT7";
            string[] defaults = new[] { "", "\\Results", "\\Config", "\\Update", "\\Documents", "\\Export" }.Select(s => home + s).ToArray();
            try
            {
                // Stores the test's own folder paths for all six values.
                for (int i = 0; i < 6; i++) Registry.SetValue(App.Key, Folders[i], mine[i]);
                // Shows another panel and then settings again, after which the boxes are expected
                // to hold the paths just stored.
                App.Click(App.Main, "m_DataPanelBtn");
                App.Click(App.Main, "m_AboutBtn");
                Assert.Equal(mine, Shown());

                // The defaults button writes the default paths to both the registry and the boxes,
                // and reveals the undo button.
                App.Click(Settings, "m_DefaultFileSystemBtn");
                Assert.Equal(defaults, Folders.Select(Reg));
                Assert.Equal(defaults, Shown());
                Assert.True(App.Do(() => App.Get<Button>(Settings, "m_U_defaultsBtn").Visible));

                // Undo puts back the paths stored before the defaults and hides itself again.
                App.Click(Settings, "m_U_defaultsBtn");
                Assert.Equal(mine, Folders.Select(Reg));
                Assert.Equal(mine, Shown());
                Assert.False(App.Do(() => App.Get<Button>(Settings, "m_U_defaultsBtn").Visible));
            }
            finally { Restore(saved); }
        }

        [Fact]
        public void CreateFoldersMakesTheDefaultTree()
        {
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "CT7");
            // The root comes last, so the cleanup loop below removes its empty subfolders before
            // it checks whether the root itself is empty.
            string[] tree = new[] { "Results", "Config", "Update", "Documents", "Export" }.Select(s => Path.Combine(root, s)).Concat(new[] { root }).ToArray();
            // Empty folders left by earlier tests are removed first, so the button must make them.
            foreach (string d in tree)
                if (Directory.Exists(d) && !Directory.EnumerateFileSystemEntries(d).Any()) Directory.Delete(d);
            App.Click(App.Main, "m_AboutBtn");
            App.Click(Settings, "m_createFoldersBtn");
            // Each folder's path is passed as the message, so a failure names the folder that is
            // missing.
            Assert.All(tree, d => Assert.True(Directory.Exists(d), d));
        }

        [Fact]
        public void ModeOptionsAreStoredSurviveARestartAndApplyReachesTheConsole()
        {
            Console main = App.Main;
            KeepingModes(() =>
            {
                App.Click(main, "m_AboutBtn");
                // Ticking OPO test stores "OPOTest" and is expected to tick OPO as well and untick
                // normal.
                App.Click(Settings, "m_OptionOPOTestcheckBox");
                Assert.Equal("OPOTest", Reg("CT7ExecMode"));
                Assert.True(App.Do(() => App.Get<CheckBox>(Settings, "m_OptionOPOcheckBox").Checked && !App.Get<CheckBox>(Settings, "m_OptionNormalcheckBox").Checked));
                // The external mode tick is stored as "ON".
                App.Click(Settings, "m_OptionExternalcheckBox");
                Assert.Equal("ON", Reg("CT7ExternalMode"));
                // After applying with OPO test and external mode on, the main window's message
                // list is expected to be visible; after applying normal mode below, it is expected
                // to be hidden.
                App.Click(Settings, "m_appyBtn");
                Assert.True(App.Do(() => App.Get<ListBox>(main, "m_MessageListBox").Visible));

                // Six flags: the new console's OPO, test and external modes, then the new panel's
                // OPO, test and external boxes. All must be true here.
                Assert.Equal(new[] { true, true, true, true, true, true }, Restart());
                Assert.Equal("OPOTest", Reg("CT7ExecMode"));

                App.Click(main, "m_AboutBtn");
                // Ticking normal stores "normal" and also turns external mode back to "OFF".
                App.Click(Settings, "m_OptionNormalcheckBox");
                Assert.Equal("normal", Reg("CT7ExecMode"));
                Assert.Equal("OFF", Reg("CT7ExternalMode"));
                App.Click(Settings, "m_appyBtn");
                Assert.False(App.Do(() => App.Get<ListBox>(main, "m_MessageListBox").Visible));
            });
        }

        [Fact]
        public void UntickingTestModeWithOPOStillTickedStoresOPOAndARestartComesBackInOPOMode()
        {
            KeepingModes(() =>
            {
                App.Click(App.Main, "m_AboutBtn");
                // Clicking twice ticks and then unticks test mode. OPO stays ticked, so the stored
                // mode falls back to "OPO".
                App.Click(Settings, "m_OptionOPOTestcheckBox");
                App.Click(Settings, "m_OptionOPOTestcheckBox");
                Assert.True(App.Do(() => App.Get<CheckBox>(Settings, "m_OptionOPOcheckBox").Checked));
                Assert.Equal("OPO", Reg("CT7ExecMode"));
                App.Click(Settings, "m_appyBtn");
                // Only OPO comes back: console OPO and the OPO box are true, while the test and
                // external flags and boxes are false.
                Assert.Equal(new[] { true, false, false, true, false, false }, Restart());
            });
        }

        [Fact]
        public void TheSelverixSwitchStartsInOPOMode()
        {
            // Program's private static argument array, set here to stand for a start with a
            // command-line switch.
            FieldInfo args = typeof(Console).Assembly.GetType("CT7.Program").GetField("m_Args", BindingFlags.NonPublic | BindingFlags.Static);
            KeepingModes(() =>
            {
                // The stored modes say normal and no external mode, so only the argument can bring
                // OPO on.
                Registry.SetValue(App.Key, "CT7ExecMode", "normal");
                Registry.SetValue(App.Key, "CT7ExternalMode", "OFF");
                args.SetValue(null, new[] { "-SELVERIX" });
                // Empty arguments are put back at once, so later restarts see none.
                try { Assert.Equal(new[] { true, false, false, true, false, false }, Restart()); }
                finally { args.SetValue(null, new string[0]); }
                // The settings panel ticks OPO, which stores it as a tick by the user does.
                Assert.Equal("OPO", Reg("CT7ExecMode"));
            });
        }

        [Fact]
        public void SupportWebAndHelpButtonsHandTheirAddressToTheOpenerAndShowWhyWhenItFails()
        {
            string dir = TempDir(), marker = Path.Combine(dir, "opened");
            // The script's full path is not kept: the help file is stored below as the bare name
            // "manual.sh", and the test expects it to be found under the doc directory set beside
            // it.
            Opener(dir, "manual.sh", marker);
            Dictionary<string, object> saved = Save("CT7DocDirectory", "CT7HelpFile");
            try
            {
                Registry.SetValue(App.Key, "CT7DocDirectory", dir);
                Registry.SetValue(App.Key, "CT7HelpFile", "manual.sh");
                App.ClearMessages();
                App.Click(Settings, "m_HelpBtn");
                Assert.True(App.Wait(() => File.Exists(marker), 5000));
                Assert.Empty(App.Messages);

                Registry.SetValue(App.Key, "CT7HelpFile", "missing.pdf");
                App.Click(Settings, "m_HelpBtn");
                // The failure message quotes the stored name as stored, without the doc directory
                // in front of it.
                Assert.Equal(Reg("CT7Folder") + "|Can not open CT7 help file: \nmissing.pdf\n Please check the path.", App.LastMessage);

                // No desktop opener is installed, so the web address cannot be opened.
                App.Click(Settings, "m_open_wwwBtn");
                // The failure message quotes the address held under CT7SupportWWW.
                Assert.Equal(Reg("CT7Folder") + "|Can not access CT7 support www: \n" + Reg("CT7SupportWWW") + "\nPlease check the connection", App.LastMessage);
                Assert.Equal("http://support.example/CT7/index.html", Reg("CT7SupportWWW"));
            }
            finally { Restore(saved); }
        }

        /// <summary>
        /// Reads the six folder boxes on the UI thread, in the order of Boxes and so of Folders.
        /// </summary>
        static string[] Shown()
        {
            return App.Do(() => Boxes.Select(b => App.Get<TextBox>(Settings, b).Text).ToArray());
        }

        /// <summary>Runs body, then puts back normal mode, the stored modes and the console's mode flags.</summary>
        static void KeepingModes(Action body)
        {
            Dictionary<string, object> saved = Save("CT7ExecMode", "CT7ExternalMode");
            bool mode = Console.SELVERIXMode, test = Console.SELVERIXTestMode, external = Console.ExternalMode;
            try { body(); }
            finally
            {
                // Ticking normal makes the panel store its own mode values. Restore therefore has
                // to run after it, so the saved values are the ones left in the registry.
                if (!App.Do(() => App.Get<CheckBox>(Settings, "m_OptionNormalcheckBox").Checked)) App.Click(Settings, "m_OptionNormalcheckBox");
                Restore(saved);
                Console.SELVERIXMode = mode;
                Console.SELVERIXTestMode = test;
                Console.ExternalMode = external;
            }
        }

        /// <summary>
        /// A restart: a new console reads the stored mode first, then a new settings panel is built.
        /// Returns the console's OPO, test and external modes, then the panel's three boxes.
        /// </summary>
        static bool[] Restart()
        {
            return App.Do(() =>
            {
                // Building a Console may replace these private statics, so they are captured and
                // put back, which leaves the running window's instances in place.
                object console = App.Get(typeof(Console), "m_Console"), rm = App.Get(typeof(Console), "m_RM");
                // All three flags are cleared, so any that read true afterwards were set by the
                // new console's start.
                Console.SELVERIXMode = Console.SELVERIXTestMode = Console.ExternalMode = false;
                // The console is disposed at once; only what its constructor reads from the
                // registry matters here.
                try { new Console().Dispose(); }
                finally
                {
                    SetStatic("m_Console", console);
                    SetStatic("m_RM", rm);
                }
                bool[] read = { Console.SELVERIXMode, Console.SELVERIXTestMode, Console.ExternalMode };
                // The new panel shows its boxes as built from the stored mode; it is disposed once
                // they are read.
                using (About again = new About())
                    return read.Concat(new[] { "m_OptionOPOcheckBox", "m_OptionOPOTestcheckBox", "m_OptionExternalcheckBox" }
                        .Select(b => App.Get<CheckBox>(again, b).Checked)).ToArray();
            });
        }

        static void SetStatic(string field, object value)
        {
            typeof(Console).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>
        /// Returns null when the value or key is absent; a value stored as a non-string type makes
        /// the cast throw.
        /// </summary>
        internal static string Reg(string name)
        {
            return (string)Registry.GetValue(App.Key, name, null);
        }

        /// <summary>
        /// Absent values are saved as null, so that Restore deletes them rather than leaving the
        /// test's values behind.
        /// </summary>
        internal static Dictionary<string, object> Save(params string[] names)
        {
            return names.ToDictionary(n => n, n => Registry.GetValue(App.Key, n, null));
        }

        /// <summary>
        /// Null entries are deleted, with no error if already gone, and the rest are written back
        /// with a kind taken from their runtime type.
        /// </summary>
        internal static void Restore(Dictionary<string, object> saved)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\CT7"))
                foreach (KeyValuePair<string, object> v in saved)
                    if (v.Value == null) key.DeleteValue(v.Key, false);
                    else key.SetValue(v.Key, v.Value);
        }

        internal static string TempDir()
        {
            // The GUID in "N" format gives a new 32-hex-digit name on each call, so tests never
            // share a folder.
            string dir = Path.Combine(Path.GetTempPath(), "ct7-tset-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>An executable file that marks it was started: what a desktop opener would open.</summary>
        static string Opener(string dir, string name, string marker)
        {
            string path = Path.Combine(dir, name);
            // A shell script that creates the marker file; both paths are single-quoted for the
            // shell.
            File.WriteAllText(path, "#!/bin/sh\ntouch '" + marker + "'\n");
            // Marks the script executable and waits for chmod to finish, so the file can be
            // started as soon as it is returned.
            Process.Start(new ProcessStartInfo("chmod", "+x '" + path + "'") { UseShellExecute = false }).WaitForExit();
            return path;
        }
    }
}
