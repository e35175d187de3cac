/*
 * xUnit tests drive the running application's measure-configuration panel through the App helper
 * and check its 64-slot grid, saving and loading the file with its registry entries, the write and
 * read-back of slots with the instrument, the selected slot feeding a measurement on the device
 * panel, and the channel-name column headers. Grid cells are touched only inside App.Do, which
 * Snapshot and Restore call themselves and the other tests wrap around Set and the row reader.
 * Each test that edits the grid first takes a Snapshot (and, where needed, saves registry keys or
 * instrument slots) and puts them back in a finally block, so later tests see the state it found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace CT7.Tests
{
    /// <summary>
    /// The measure configuration panel: its 64 slots, the .MeasCfg file, the exchange
    /// with the instrument, the selected configuration and the channel names.
    /// </summary>
    public class MeasureConfigurationTests
    {
        /// <summary>
        /// Column names of the 14 flag cells, seven T then seven D; Set pairs Flags[i] with
        /// flags[i], so Pattern is read in this same order everywhere.
        /// </summary>
        static readonly string[] Flags = { "WVL1T", "WVL2T", "WVL3T", "WVL4T", "WVL5T", "WVL6T", "WVL7T", "WVL1D", "WVL2D", "WVL3D", "WVL4D", "WVL5D", "WVL6D", "WVL7D" };
        /// <summary>
        /// Six of the 14 entries are true, in an uneven mix, so a flag that shifts column or is
        /// lost changes the compared text.
        /// </summary>
        static readonly bool[] Pattern = { true, false, true, false, false, true, false, false, true, false, false, false, true, true };


        static MeasureConfigurationPanel Panel { get { return App.Panel<MeasureConfigurationPanel>("m_MeasurementConfiguration"); } }
        /// <summary>
        /// Looked up again on every access; the grid is a WinForms control, so it is only touched
        /// inside App.Do.
        /// </summary>
        static DataGridView Grid { get { return Panel.m_MeasureCfgDGV; } }
        /// <summary>
        /// Expected messages are built from the same resource manager that Console's ResMan
        /// returns, so they match the running language.
        /// </summary>
        static ResourceManager Strings { get { return (ResourceManager)App.Call(typeof(Console), "ResMan"); } }

        [Fact]
        public void SixtyFourSlotsStartWithNormalAndASavedFileLoadsBackAlsoAtStart()
        {
            App.Click(App.Main, "m_MeasureConfigurationBtn");
            // The two registry values a save writes are kept here and written back in finally.
            Dictionary<string, object> saved = SettingsTests.Save("CT7MeasConfigFile", "CT7ConfigFolder");
            object[][] grid = Snapshot();
            string file = Path.Combine(SettingsTests.TempDir(), "mine.MeasCfg");
            App.ClearMessages();
            try
            {
                App.Do(() =>
                {
                    // Slot 0 is a fixed configuration with every flag set, and its row cannot be
                    // edited.
                    Assert.Equal(64, Grid.Rows.Count);
                    Assert.Equal("Normal", Grid.Rows[0].Cells["NameCfg"].Value);
                    Assert.All(Flags, f => Assert.Equal(true, Grid.Rows[0].Cells[f].Value));
                    Assert.True(Grid.Rows[0].ReadOnly);
                    Set(5, "Saved5", Pattern);
                });
                // The queued path stands in for the file the save button would ask the user to
                // pick.
                App.Files.Enqueue(file);
                App.Click(Panel, "m_FileSaveBtn");
                string[] lines = File.ReadAllLines(file);
                // One header line plus one line per slot, so slot n sits on line n+1 and slot 5 is
                // lines[6], written as 5;Saved5;True;False;True;... with a trailing ';'.
                Assert.Equal(65, lines.Length);
                Assert.Equal("CT7 measure configuration file", lines[0]);
                Assert.Equal("5;Saved5;" + string.Join(";", Pattern) + ";", lines[6]);
                Assert.Equal(file, SettingsTests.Reg("CT7MeasConfigFile"));
                Assert.Equal(Path.GetDirectoryName(file), SettingsTests.Reg("CT7ConfigFolder"));

                // Row 5 is cleared first so the check below proves the load, not a leftover,
                // filled it.
                App.Do(() => Set(5, "Changed", new bool[14]));
                App.Files.Enqueue(file);
                App.Click(Panel, "m_FileLoadBtn");
                // Both sides read as name;True;False;..., one formatted from the bools and one
                // from the cell values.
                Assert.Equal(Row("Saved5", Pattern), App.Do(() => Row(Grid.Rows[5])));
                Assert.Equal(file, App.Do(() => App.Get<TextBox>(Panel, "MeasureConfigSourceName").Text));

                // At start, while no instrument is connected, the panel loads CT7MeasConfigFile.
                App.Do(() =>
                {
                    // The constructor is expected to load the remembered file only while no
                    // instrument is connected; the flag is raised again in finally.
                    Console.CT7Connected = false;
                    try
                    {
                        // A fresh panel, disposed at once, shows what start-up would load.
                        using (MeasureConfigurationPanel again = new MeasureConfigurationPanel())
                            Assert.Equal(Row("Saved5", Pattern), Row(again.m_MeasureCfgDGV.Rows[5]));
                        // A remembered file that is gone leaves the defaults.
                        File.Delete(file);
                        using (MeasureConfigurationPanel again = new MeasureConfigurationPanel())
                            Assert.Equal(Strings.GetString("NoSourceAvailable"), App.Get<TextBox>(again, "MeasureConfigSourceName").Text);
                    }
                    finally { Console.CT7Connected = true; }
                });
            }
            finally
            {
                Restore(grid);
                SettingsTests.Restore(saved);
            }
        }

        [Fact]
        public void AFileOfAnotherKindIsRefusedWithItsMessage()
        {
            App.Click(App.Main, "m_MeasureConfigurationBtn");
            Dictionary<string, object> saved = SettingsTests.Save("CT7MeasConfigFile", "CT7ConfigFolder");
            object[][] grid = Snapshot();
            string file = Path.Combine(SettingsTests.TempDir(), "measures.csv");
            // A tab-separated measurement export without the configuration header line, which the
            // load must refuse.
            File.WriteAllLines(file, new[] { "Date\tName\tT", "2014-08-10 10:00:00\tNormal\t24.5" });
            try
            {
                App.ClearMessages();
                App.Files.Enqueue(file);
                App.Click(Panel, "m_FileLoadBtn");
                // Messages are recorded as caption|text, and exactly one error is expected.
                Assert.Equal(new[] { Strings.GetString("Error") + "|" + Strings.GetString("BadConfigMeasureFile") }, App.Messages);
                // The snapshot also holds the source name, so this shows the refused load changed
                // neither a cell nor the source text.
                Assert.Equal(grid, Snapshot());
                Assert.Equal(saved["CT7MeasConfigFile"], SettingsTests.Reg("CT7MeasConfigFile"));
            }
            finally { SettingsTests.Restore(saved); }
        }

        [Fact]
        public void WriteToCT7AndReadFromCT7ExchangeTheSlotsWithTheInstrument()
        {
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            App.Click(App.Main, "m_MeasureConfigurationBtn");
            object[][] grid = Snapshot();
            // All 64 slots are read with GCMS00 to GCMS63 before anything is written, so finally
            // can put every one back.
            string[] device = App.Do(() => Enumerable.Range(0, 64).Select(n => Send("GCMS" + n.ToString("00"))).ToArray());
            try
            {
                App.ClearMessages();
                App.Do(() => Set(7, "Slot7", Pattern));
                // The download button writes the grid to the instrument; the GCMS07 reply then
                // gives flags as 1/0, here GCMS07;Slot7;1;0;1;0;0;1;0;0;1;0;0;0;1;1 followed by a
                // newline.
                App.Click(Panel, "m_CT7DownloadBtn");
                Assert.Empty(App.Messages);
                Assert.Equal("GCMS07;Slot7;" + string.Join(";", Pattern.Select(b => b ? "1" : "0")) + "\n", App.Do(() => Send("GCMS07")));

                App.Do(() => Set(7, "Changed", new bool[14]));
                // The upload button reads the slots back from the instrument, and the source box
                // then names the instrument.
                App.Click(Panel, "m_CT7UploadBtn");
                Assert.Equal(Row("Slot7", Pattern), App.Do(() => Row(Grid.Rows[7])));
                Assert.Equal(Strings.GetString("CT7MeasConfig"), App.Do(() => App.Get<TextBox>(Panel, "MeasureConfigSourceName").Text));

                // A name the instrument cannot store (';' separates its fields) is refused.
                App.Do(() => Set(7, "a;b", Pattern));
                App.Click(Panel, "m_CT7DownloadBtn");
                // The write is refused with the protocol error message.
                Assert.Equal(new[] { Strings.GetString("Error") + "|" + Strings.GetString("ProtocolErrorMeasConfig") }, App.Messages);
            }
            finally
            {
                Restore(grid);
                // Each saved reply becomes a set command: the newline is trimmed and the leading G
                // replaced by S, so GCMS07;Slot7;1;... is sent as SCMS07;Slot7;1;....
                App.Do(() => { foreach (string slot in device) Send("S" + slot.TrimEnd('\n').Substring(1)); });
            }
        }

        [Fact]
        public void TheSelectedRowIsTheConfigurationTheDevicePanelMeasures()
        {
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            App.Click(App.Main, "m_MeasureConfigurationBtn");
            object[][] grid = Snapshot();
            // Kept so the selection can be restored; a negative value means no row was selected.
            int selected = Panel.MeasureConfigIndex;
            DataGridView measures = App.Get<DataGridView>(App.Panel<DeviceManagement>("m_DeviceManagement"), "MeasureDGV");
            try
            {
                App.Do(() =>
                {
                    Set(3, "Sel3", Pattern);
                    // Moving the current cell is what changes MeasureConfigIndex, as the next
                    // assert checks.
                    Grid.CurrentCell = Grid.Rows[3].Cells["NameCfg"];
                });
                Assert.Equal(3, Panel.MeasureConfigIndex);
                int rows = App.Do(() => measures.Rows.Count);

                App.Click(App.Main, "m_DeviceManagementBtn");
                // A measurement on the device panel adds exactly one row, labelled with the
                // selected slot's name.
                App.Click(App.Panel<DeviceManagement>("m_DeviceManagement"), "m_MeasureBtn");
                App.Do(() =>
                {
                    Assert.Equal(rows + 1, measures.Rows.Count);
                    // Rows without a value in column 1 are skipped when picking the newest
                    // measurement.
                    DataGridViewRow row = measures.Rows.Cast<DataGridViewRow>().Last(r => r.Cells[1].Value != null);
                    Assert.Equal("SM000 Sel3", row.Cells[1].Value);
                    // R values in columns 3..9, D values in 10..16: measured exactly where the configuration says.
                    Assert.Equal(Pattern, Enumerable.Range(3, 14).Select(c => Convert.ToDouble(row.Cells[c].Value) != 0));
                });
            }
            finally
            {
                App.Click(App.Main, "m_MeasureConfigurationBtn");
                Restore(grid);
                App.Do(() =>
                {
                    Grid.CurrentCell = selected < 0 ? null : Grid.Rows[selected].Cells["NameCfg"];
                    // The private m_CurrentRowIndex is also set to the remembered index, which
                    // covers a negative value where no cell can be current.
                    typeof(MeasureConfigurationPanel).GetField("m_CurrentRowIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Panel, selected);
                });
            }
        }

        [Fact]
        public void ChannelNamesFollowARenameOnTheDevicePanel()
        {
            DeviceManagement dm = App.Panel<DeviceManagement>("m_DeviceManagement");
            string name = Console.ChannelNames[2];
            App.Click(App.Main, "m_DeviceManagementBtn");
            try
            {
                Rename(dm, "Blue");
                Assert.Equal("Blue", Console.ChannelNames[2]);
                // The new name is also stored in the registry under Led2Name.
                Assert.Equal("Blue", SettingsTests.Reg("Led2Name"));
                // Columns 4 and 11 are the R and D columns of channel 2, seven apart like the two
                // halves of Flags.
                Assert.Equal(new[] { "R Blue", "D Blue" }, App.Do(() => new[] { Grid.Columns[4].HeaderText, Grid.Columns[11].HeaderText }));
            }
            finally { Rename(dm, name); }
            // Renaming back restores the headers too.
            Assert.Equal("R " + name, App.Do(() => Grid.Columns[4].HeaderText));
        }

        /// <summary>Types a new name for channel 2 into the device panel's channel name grid.</summary>
        static void Rename(DeviceManagement dm, string name)
        {
            App.Do(() =>
            {
                // The parameters tab is brought to the front before its grid is edited.
                App.Get<TabControl>(dm, "m_TabControl").SelectedTab = App.Get<TabPage>(dm, "m_ParamsTab");
                DataGridView names = App.Get<DataGridView>(dm, "m_ChannelNameDGV");
                names.CurrentCell = names.Rows[2].Cells[1];
                // BeginEdit(true) selects the cell text; EndEdit commits the new name, which is
                // what triggers the rename the tests check.
                Assert.True(names.BeginEdit(true));
                names.EditingControl.Text = name;
                Assert.True(names.EndEdit());
            });
        }

        static string Send(string command)
        {
            string reply;
            // The command goes out with a trailing newline and must succeed; the reply keeps its
            // own newline, as the GCMS07 check shows.
            Assert.True(Console.CT7SendReceive(true, command + "\n", out reply));
            return reply;
        }

        static void Set(int n, string name, bool[] flags)
        {
            Grid.Rows[n].Cells["NameCfg"].Value = name;
            // flags needs at least 14 entries; a new bool[14] clears every flag.
            for (int i = 0; i < 14; i++) Grid.Rows[n].Cells[Flags[i]].Value = flags[i];
        }

        static string Row(string name, bool[] flags)
        {
            return name + ";" + string.Join(";", flags);
        }

        static string Row(DataGridViewRow row)
        {
            return row.Cells["NameCfg"].Value + ";" + string.Join(";", Flags.Select(f => row.Cells[f].Value));
        }

        static object[][] Snapshot()
        {
            // Every row ends with the source-name text after its cells, though Restore reads that
            // text only from row 0.
            return App.Do(() => Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value)
                .Concat(new object[] { App.Get<TextBox>(Panel, "MeasureConfigSourceName").Text }).ToArray()).ToArray());
        }

        static void Restore(object[][] grid)
        {
            App.Do(() =>
            {
                // Rows follow the snapshot's length, so the grid must have at least as many rows.
                for (int n = 0; n < grid.Length; n++)
                    for (int c = 0; c < Grid.Columns.Count; c++) Grid.Rows[n].Cells[c].Value = grid[n][c];
                App.Get<TextBox>(Panel, "MeasureConfigSourceName").Text = (string)grid[0][Grid.Columns.Count];
            });
        }
    }
}
