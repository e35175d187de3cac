/*
 * Tests for the data panel and its archive file. ArchiveFolder gives each test a new temporary
 * folder, records four registry values when the test object is built and, in Dispose, puts them
 * back or deletes the ones that were absent. xUnit builds a new instance for each test and
 * disposes it afterwards, so every test starts from the same registry state. ArchiveFolder also
 * writes archive text files and wraps the control lookups. DataPanelTests opens the panel through
 * the console's button, answers file and message dialogs from queues, reads measures from the
 * instrument, and checks grid rows, list items, messages and written files. MeasureFileTests calls
 * CT7MeasureFile directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CT7.Tests
{
    /// <summary>A temporary folder for archive and export files; the registry values the tests change are put back.</summary>
    public abstract class ArchiveFolder : IDisposable
    {
        /// <summary>
        /// These are the registry values that the panel and CT7MeasureFile read or write in these
        /// tests; m_Kept holds their earlier values in the same order.
        /// </summary>
        static readonly string[] Kept = { "CT7ResultFile", "CT7ResultsFolder", "CT7ExportFileName", "CT7ExportDirectory" };
        /// <summary>
        /// This field initializer runs when the instance is built, before the test body, so it
        /// captures each value before any test changes it.
        /// </summary>
        readonly object[] m_Kept = Kept.Select(k => Registry.GetValue(App.Key, k, null)).ToArray();
        /// <summary>
        /// A Guid in "N" form (32 hex digits, no dashes) gives every test its own folder, so tests
        /// never read each other's archives.
        /// </summary>
        protected readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ct7-tdata-" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// A fixed base day makes every timestamp that Archive writes, and every date-range check,
        /// the same on each run.
        /// </summary>
        protected static readonly DateTime Day = new DateTime(2021, 3, 1);

        public void Dispose()
        {
            // Registry.SetValue cannot store null, so a value that was absent is deleted from HKCU
            // SOFTWARE\CT7 instead; passing false to DeleteValue keeps a value that is already
            // gone from throwing.
            for (int i = 0; i < Kept.Length; i++)
                if (m_Kept[i] != null) Registry.SetValue(App.Key, Kept[i], m_Kept[i]);
                else using (RegistryKey k = Registry.CurrentUser.OpenSubKey("SOFTWARE\\CT7", true)) k?.DeleteValue(Kept[i], false);
            // An IOException while deleting, for example from a file that is still open, is
            // ignored so that cleanup alone cannot fail a test.
            try { Directory.Delete(m_Dir, true); } catch (IOException) { }
        }

        /// <summary>An archive file as the format says, measures 1.. named after labels, taken day 0 10:00, day 1 09:00 and 15:00, day 2 10:00.</summary>
        protected string Archive(string name, string sn, params string[] labels)
        {
            // Hours 10, 33, 39 and 58 after Day give day 0 10:00, day 1 09:00 (24+9), day 1 15:00
            // (24+15) and day 2 10:00 (48+10). Only four times exist, so a fifth label would index
            // past the array.
            long[] t = new[] { 10, 33, 39, 58 }.Select(h => Day.AddHours(h).Ticks).ToArray();
            string path = Path.Combine(m_Dir, name);
            // The header gives SN, the count, indexes 1 to n, and the first and last times as
            // ticks. Each data line holds the index, the ticks, an ID equal to the zero-based
            // position, the label, temperature 23.5 and the index repeated 14 times. For labels A
            // and B, the second line starts "2", then day 1 09:00 as ticks, then "1", "B", "23.5".
            File.WriteAllLines(path, new[] { "CT7 measure archive file", "SN=" + sn + ";MeasureNumber=" + labels.Length + ";FirstIndex=1;LastIndex="
                + labels.Length + ";FirstDateTime=" + t[0] + ";LastDateTime=" + t[labels.Length - 1] }
                .Concat(labels.Select((l, i) => (i + 1) + "\t" + t[i] + "\t" + i + "\t" + l + "\t23.5" + string.Concat(Enumerable.Repeat("\t" + (i + 1), 14)))));
            return path;
        }

        /// <summary>
        /// Expected texts come from the console's own ResourceManager, fetched through its ResMan
        /// member, so the asserts hold in whatever language the resources supply.
        /// </summary>
        protected static string Res(string key) => ((ResourceManager)App.Call(typeof(Console), "ResMan")).GetString(key);

        /// <summary>Shows the data panel as the console's button does.</summary>
        protected static DataPanel Show()
        {
            Console main = App.Main;
            // The panel is opened only after the link is up, waiting at most 30 s for it.
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            App.Click(main, "m_DataPanelBtn");
            return App.Panel<DataPanel>("m_DataManagement");
        }

        /// <summary>Change file, answering the dialog with path (null cancels).</summary>
        protected static void Choose(DataPanel p, string path)
        {
            // Old messages are cleared first, so App.LastMessage afterwards can only come from
            // this file change.
            App.ClearMessages();
            // The answer is queued before the click because the dialog opened during the click
            // takes it from App.Files.
            App.Files.Enqueue(path);
            App.Click(p, "m_CngFileBtn");
        }

        /// <summary>"<<", then the first label in range highlighted and moved back with ">".</summary>
        protected static void SelectOnlyFirstLabel(DataPanel p)
        {
            App.Click(p, "m_btnDeselectAll");
            App.Do(() => App.Get<ListBox>(p, "m_lstFullAvailableLabels").SetSelected(0, true));
            App.Click(p, "m_btnSelect");
        }

        protected static string Text(Control p, string control) => App.Do(() => App.Get<Control>(p, control).Text);
        protected static bool Shown(Control p, string control) => App.Do(() => App.Get<Control>(p, control).Visible);
        protected static string[] Items(Control p, string list) => App.Do(() => App.Get<ListBox>(p, list).Items.Cast<object>().Select(o => o.ToString()).ToArray());
        /// <summary>
        /// Every cell goes through Convert.ToString, so a null cell becomes "" and rows compare as
        /// plain string arrays.
        /// </summary>
        protected static List<string[]> Rows(Control p) => App.Do(() => App.Get<DataGridView>(p, "m_dgvMeasures").Rows.Cast<DataGridViewRow>()
            .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray()).ToList());
    }

    /// <summary>The data panel's jobs, on the panel the console shows, against the instrument stand-in.</summary>
    public class DataPanelTests : ArchiveFolder
    {
        [Fact]
        public void ChangeFileCreatesANewArchiveInTheResultsFolderOrOpensAnExistingOne()
        {
            string folder = Path.Combine(m_Dir, "Results");
            Registry.SetValue(App.Key, "CT7ResultsFolder", folder);
            DataPanel p = Show();
            string before = Text(p, "m_ArchiveFileNameTb");
            // Cancelling the dialog must leave the archive name as it was.
            Choose(p, null);
            Assert.Equal(before, Text(p, "m_ArchiveFileNameTb"));

            Choose(p, "new.ct7");
            string path = Path.Combine(folder, "new.ct7");
            Assert.Equal(path, Text(p, "m_ArchiveFileNameTb"));
            Assert.Equal(path, Registry.GetValue(App.Key, "CT7ResultFile", null));
            // A new archive has exactly two lines: the title, and a header with an empty SN and
            // every number 0.
            Assert.Equal(new[] { "CT7 measure archive file", "SN=;MeasureNumber=0;FirstIndex=0;LastIndex=0;FirstDateTime=0;LastDateTime=0" }, File.ReadAllLines(path));
            // While no serial number is known, the label shows the ArchiveFileNA text without a
            // serial.
            Assert.Equal(Res("ArchiveFileNA"), Text(p, "m_FichierArchiveLbl"));

            // An existing archive given by full path stays where it is. The label then shows its
            // SN, the label list is filled in file order, and CT7ResultFile records that path.
            Choose(p, Archive("old.ct7", "0012345", "A", "B"));
            Assert.Equal(Res("ArchiveFile") + "0012345", Text(p, "m_FichierArchiveLbl"));
            Assert.Equal(new[] { "A", "B" }, Items(p, "m_lstFullAvailableLabels"));
            Assert.Equal(Path.Combine(m_Dir, "old.ct7"), Registry.GetValue(App.Key, "CT7ResultFile", null));
        }

        [Fact]
        public void ReadShowsEveryMeasureStoredInTheInstrumentWhenTheArchiveIsEmpty()
        {
            DataPanel p = Show();
            // The chosen file does not exist, so the archive is new and empty and a read offers
            // everything the instrument holds.
            Choose(p, Path.Combine(m_Dir, "read.ct7"));
            // Storing one measure first means the memory is not empty, and this measure is the
            // newest, so it is the last row.
            Store("tdata-read");
            // The GSNB reply has the serial right after its four letters and the stored count
            // after the first ';'. Substring(4) leaves the serial as field 0, while Stored() takes
            // field 1 of the whole reply.
            string[] sn = Send("GSNB\n").Substring(4).TrimEnd('\n').Split(';');

            App.Click(p, "m_GetCT7Measure");
            List<string[]> rows = Rows(p);
            Assert.Equal(sn[0], Text(p, "m_CT7SerialNumberTb"));
            Assert.Equal(int.Parse(sn[1]), rows.Count);
            Assert.Equal(rows.Select(r => r[0]).OrderBy(s => s), rows.Select(r => r[0]));
            Assert.Equal("tdata-read", rows.Last()[3]);
            // After a read with rows, the Archive button is shown.
            Assert.True(Shown(p, "ArchiveMeasure"));
        }

        [Fact]
        public void ArchiveWritesTheReadMeasuresAndTheNextReadOffersOnlyNewerOnes()
        {
            DataPanel p = Show();
            string path = Path.Combine(m_Dir, "archive.ct7");
            Choose(p, path);
            Store("tdata-arch");
            App.Click(p, "m_GetCT7Measure");
            List<string[]> rows = Rows(p);
            string sn = Text(p, "m_CT7SerialNumberTb");

            App.Click(p, "ArchiveMeasure");
            string[] lines = File.ReadAllLines(path);
            // The header must name the instrument, the row count, and the first and last indexes
            // taken from the grid's first and last rows.
            Assert.StartsWith("SN=" + sn + ";MeasureNumber=" + rows.Count + ";FirstIndex=" + int.Parse(rows[0][0]) + ";LastIndex=" + int.Parse(rows.Last()[0]) + ";", lines[1]);
            // Each archived line must start with the row's index without padding and the grid's
            // date text turned back into ticks.
            Assert.Equal(rows.Select(r => int.Parse(r[0]) + "\t" + DateTime.Parse(r[1]).Ticks), lines.Skip(2).Select(l => string.Join("\t", l.Split('\t').Take(2))));
            Assert.Equal(Res("ArchiveFile") + sn, Text(p, "m_FichierArchiveLbl"));

            App.ClearMessages();
            App.Click(p, "m_GetCT7Measure");
            // When nothing is newer than the archive, the message has an empty caption (the text
            // starts with "|") and the grid is left empty.
            Assert.Equal("|" + Res("NoNewMeasure"), App.LastMessage);
            Assert.Empty(Rows(p));
            // A measure stored after archiving is the only one the next read offers.
            Store("tdata-new");
            App.Click(p, "m_GetCT7Measure");
            Assert.Equal("tdata-new", Assert.Single(Rows(p))[3]);
        }

        [Fact]
        public void ReadRefusesAnArchiveOfAnotherInstrument()
        {
            DataPanel p = Show();
            // The archive's SN differs from the connected instrument's.
            Choose(p, Archive("other.ct7", "9999999", "A"));
            App.Click(p, "m_GetCT7Measure");
            // A read into this archive is refused with an Error caption, and it shows neither rows
            // nor the Archive button.
            Assert.Equal(Res("Error") + "|" + Res("BadArchive"), App.LastMessage);
            Assert.Empty(Rows(p));
            Assert.False(Shown(p, "ArchiveMeasure"));
        }

        [Fact]
        public void DateRangeLimitsTheLabelsOfferedAndTheViewedMeasuresToWholeDays()
        {
            DataPanel p = Show();
            Choose(p, Archive("dates.ct7", "0012345", "A", "B", "C", "A"));
            // The four measures use three names; each name is offered once, in order of first
            // appearance.
            Assert.Equal(new[] { "A", "B", "C" }, Items(p, "m_lstFullAvailableLabels"));

            // Measures at day 0 10:00, day 1 09:00 and 15:00, day 2 10:00; pick day 1, at noon.
            App.Do(() =>
            {
                App.Get<DateTimePicker>(p, "m_tbDateTimeStop").Value = Day.AddDays(1).AddHours(12);
                App.Get<DateTimePicker>(p, "m_tbDateTimeStart").Value = Day.AddDays(1).AddHours(12);
            });
            // Both pickers are at noon of day 1, yet the 09:00 and 15:00 measures stay in, so the
            // range covers whole days. The day 0 and day 2 measures drop out, and B and C remain.
            Assert.Equal(new[] { "B", "C" }, Items(p, "m_lstFullAvailableLabels"));
            App.Click(p, "m_btnSelectAll");
            App.Click(p, "View");
            // Column 1 shows the time as year-month-day and a 24-hour time with seconds; column 3
            // shows the name.
            Assert.Equal(new[] { "B|2021-03-02 09:00:00", "C|2021-03-02 15:00:00" }, Rows(p).Select(r => r[3] + "|" + r[1]));
        }

        [Fact]
        public void ViewShowsOnlyTheSelectedConfigurationNames()
        {
            DataPanel p = Show();
            Choose(p, Archive("labels.ct7", "0012345", "A", "B", "C", "A"));
            SelectOnlyFirstLabel(p);
            Assert.Equal(new[] { "A" }, Items(p, "m_lstSelectedLabels"));
            Assert.Equal(new[] { "B", "C" }, Items(p, "m_lstAvailableLabels"));
            App.Click(p, "View");
            // Only the A measures are shown, indexes 1 and 4, each padded to eight digits.
            Assert.Equal(new[] { "00000001|A", "00000004|A" }, Rows(p).Select(r => r[0] + "|" + r[3]));
            Assert.True(Shown(p, "m_ExportBtn"));

            // With nothing selected, View empties the grid and hides Export again.
            App.Click(p, "m_btnDeselectAll");
            App.Click(p, "View");
            Assert.Empty(Rows(p));
            Assert.False(Shown(p, "m_ExportBtn"));
        }

        [Fact]
        public void AfterADateChangeASelectedLabelIsNotOfferedAgainAndOneDeselectRemovesIt()
        {
            DataPanel p = Show();
            Choose(p, Archive("reselect.ct7", "0012345", "A", "B", "C", "A"));
            SelectOnlyFirstLabel(p);
            // Only Stop moves, to day 1 noon. A is already selected, so the available list offers
            // just the other names in range.
            App.Do(() => App.Get<DateTimePicker>(p, "m_tbDateTimeStop").Value = Day.AddDays(1).AddHours(12));
            Assert.Equal(new[] { "B", "C" }, Items(p, "m_lstAvailableLabels"));

            App.Click(p, "m_SelectAllBtn");
            App.Click(p, "m_btnSelect");
            // Moving everything across again keeps A once; there is no second entry.
            Assert.Equal(new[] { "A", "B", "C" }, Items(p, "m_lstSelectedLabels"));
            App.Do(() => App.Get<ListBox>(p, "m_lstSelectedLabels").SetSelected(0, true));
            // A single deselect of entry 0 removes A from the selection completely, so View shows
            // only B and C.
            App.Click(p, "m_btnDeselect");
            App.Click(p, "View");
            Assert.Equal(new[] { "B", "C" }, Rows(p).Select(r => r[3]));
        }

        [Fact]
        public void ViewAllShowsTheWholeArchiveAfterANarrowerFilter()
        {
            DataPanel p = Show();
            Choose(p, Archive("all.ct7", "0012345", "A", "B", "C", "A"));
            // Stop is set to midnight of day 0 and every label is deselected, so View has nothing
            // to show.
            App.Do(() => App.Get<DateTimePicker>(p, "m_tbDateTimeStop").Value = Day);
            App.Click(p, "m_btnDeselectAll");
            App.Click(p, "View");
            Assert.Empty(Rows(p));

            // View all selects every label again and shows all four measures, ignoring the date
            // range.
            App.Click(p, "m_ViewAllBtn");
            Assert.Equal(new[] { "A", "B", "C" }, Items(p, "m_lstSelectedLabels"));
            Assert.Equal(new[] { "A", "B", "C", "A" }, Rows(p).Select(r => r[3]));
        }

        [Fact]
        public void ExportWritesExactlyTheFilteredRows()
        {
            DataPanel p = Show();
            Choose(p, Archive("export.ct7", "0012345", "A", "B", "C", "A"));
            SelectOnlyFirstLabel(p);
            App.Click(p, "View");
            List<string[]> rows = Rows(p);

            string file = Path.Combine(m_Dir, "out.csv");
            // The queued path answers the save dialog that Export opens.
            App.Files.Enqueue(file);
            App.Click(p, "m_ExportBtn");
            string[] lines = File.ReadAllLines(file);
            // The header row is tab-separated: Index, Date Time, ID, Name, Temperature, then
            // reflection columns named "R " plus each channel name.
            Assert.StartsWith("Index\tDate Time\tID\tName\tTemperature\tR " + Console.ChannelNames[0] + "\t", lines[0]);
            // Every exported line must equal a grid row joined with tabs, so only the filtered
            // rows are written: here the two A measures.
            Assert.Equal(rows.Select(r => string.Join("\t", r)), lines.Skip(1));
            Assert.Equal(2, rows.Count);
            // The export path is remembered in CT7ExportFileName.
            Assert.Equal(file, Registry.GetValue(App.Key, "CT7ExportFileName", null));
        }

        [Fact]
        public void ShortcutButtonsReachTheDevicePanel()
        {
            DataPanel p = Show();
            App.ClearMessages();
            App.Click(p, "m_LastCalibBtn");
            Assert.StartsWith("Last Calibration: dates and coefficients|Last calibration was performed:", App.LastMessage);

            App.Click(p, "m_HWParamsBtn");
            // The hardware shortcut hides the data panel and shows the device management panel.
            Assert.True(App.Do(() => App.Panel<Control>("m_DeviceManagement").Visible && !p.Visible));
            // The data panel is shown again before the test ends.
            Show();
        }

        /// <summary>Answering Yes to "Skip next errors?" drops that measure and the next bad-dated ones.</summary>
        [Fact]
        public void SkippingDateErrorsDropsTheBadDatedMeasuresWithoutAskingAgain()
        {
            DataPanel p = Show();
            Choose(p, Path.Combine(m_Dir, "dates-err.ct7"));
            // m_MeasureList is the panel's private list that AddMeasure fills, read by field name.
            List<St_Measure> read = App.Get<List<St_Measure>>(p, "m_MeasureList");
            // Every measure line ends with ";0;Normal" followed by fifteen ";1" fields.
            string values = ";0;Normal" + string.Concat(Enumerable.Repeat(";1", 15)) + "\n";
            try
            {
                App.ClearMessages();
                // Two answers are queued for dialogs raised while adding the two lines with bad
                // dates.
                App.Answers.Enqueue(DialogResult.Yes);
                App.Answers.Enqueue(DialogResult.No);
                // Minute 75 makes both dates fail to convert; the first call passes true and the
                // second false.
                App.Do(() => App.Call(p, "AddMeasure", "GLMS5;2021-03-10 10:75:30" + values, true));
                App.Do(() => App.Call(p, "AddMeasure", "GPMS4;2021-03-10 09:75:30" + values, false));
                // Only two messages appear in total, so the second bad date adds no prompt once
                // skipping was accepted.
                Assert.Equal(2, App.Messages.Count);
                Assert.StartsWith("Data Format error|Unable to convert date:2021-03-10 10:75:30\n", App.Messages[0]);
                Assert.Empty(App.Do(() => read.ToArray()));
                App.Do(() => App.Call(p, "AddMeasure", "GPMS3;2021-03-10 08:00:00" + values, false));
                // A line with a valid date is still added: the list now holds just the measure
                // with serial 3.
                Assert.Equal(3, Assert.Single(App.Do(() => read.ToArray())).Serial);
            }
            finally
            {
                App.Do(() =>
                {
                    // The panel belongs to the console that every test uses, so its two private
                    // flags are reset by reflection: DateFormatErrSkipAuto to false,
                    // DateFormatErrShowMsg to true, because only that name ends in "Msg".
                    foreach (string f in new[] { "DateFormatErrSkipAuto", "DateFormatErrShowMsg" })
                        typeof(DataPanel).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(p, f.EndsWith("Msg"));
                    // Emptying the list and hiding the progress bar return the panel to its
                    // earlier state.
                    read.Clear();
                    App.Get<Control>(p, "m_ProgressBar").Visible = false;
                });
            }
        }

        /// <summary>Erasing the instrument's memory: Cancel keeps it, OK empties it and a read then says there is no data. Leaves the stand-in's memory empty.</summary>
        [Fact]
        public void EraseEmptiesTheInstrumentMemoryAfterConfirmation()
        {
            DataPanel p = Show();
            Choose(p, Path.Combine(m_Dir, "erase.ct7"));
            Store("tdata-erase");
            int stored = Stored();
            App.ClearMessages();
            App.Answers.Enqueue(DialogResult.Cancel);
            App.Click(p, "ClearCT7Measures");
            Assert.Equal("Confirmation|" + Res("MeasureEraseConfirm"), App.LastMessage);
            // Cancel must leave the stored count unchanged.
            Assert.Equal(stored, Stored());

            // No answer is queued for this click. The count dropping to 0 shows the confirmation
            // was accepted.
            App.Click(p, "ClearCT7Measures");
            Assert.Equal(0, Stored());
            App.Click(p, "m_GetCT7Measure");
            // A read from an empty memory reports CT7NoData under an Information caption and shows
            // no rows.
            Assert.Equal("Information|" + Res("CT7NoData"), App.LastMessage);
            Assert.Empty(Rows(p));
        }

        /// <summary>
        /// A failed exchange gives "", so the assertions in Store and Stored fail instead of a null
        /// being used.
        /// </summary>
        static string Send(string command) => App.Do(() => Console.CT7SendReceive(true, command, out string reply) ? reply : "");

        /// <summary>Makes the instrument take and store one measure under a configuration name.</summary>
        static void Store(string label)
        {
            // The reply to this SM command must start with "Progress".
            Assert.StartsWith("Progress", Send("SM000;00;" + label + string.Concat(Enumerable.Repeat(";1", 14)) + ";100\n"));
        }

        static int Stored() => int.Parse(Send("GSNB\n").TrimEnd('\n').Split(';')[1]);
    }

    /// <summary>The archive file through the program's own CT7MeasureFile: round trip, missing and broken files.</summary>
    public class MeasureFileTests : ArchiveFolder
    {
        [Fact]
        public void AnArchiveWrittenThroughTheIndexerAndHeaderReopensFromCT7ResultFileUnchanged()
        {
            string path = Path.Combine(m_Dir, "trip.ct7");
            // CT7MeasureFile takes its path from CT7ResultFile, as the MeasureFileName check below
            // confirms.
            Registry.SetValue(App.Key, "CT7ResultFile", path);
            // The values cover small and huge floats (-1e-7, 3.4e38), a repeating fraction (1/3),
            // a zero ID and an empty label. Assert.Equal on the structs makes the round trip exact
            // for each one.
            St_Measure[] measures = {
                new St_Measure { Serial = 41, TimeStamp = Day.Ticks, ID = 63, Label = "Mirror 2", Temperature = 23.456f, Rx0 = 0.1f, Rx6 = -1e-7f, Sx0 = 99.99f, Sx6 = 3.4e38f },
                new St_Measure { Serial = 42, TimeStamp = Day.AddSeconds(1).Ticks, ID = 0, Label = "", Temperature = -5f, Rx3 = 1f / 3, Sx4 = 12345.678f } };
            St_MeasureFileHeader header = new St_MeasureFileHeader { CT7SerialNumber = "0020014", MeasureNumber = 2, FirstIndex = 41, LastIndex = 42,
                FirstDateTime = measures[0].TimeStamp, LastDateTime = measures[1].TimeStamp };
            // The UI thread's culture is saved and restored in finally, so the French culture
            // cannot affect later tests.
            CultureInfo culture = App.Do(() => Thread.CurrentThread.CurrentCulture);
            try
            {
                App.Do(() =>
                {
                    // In fr-FR the decimal separator is a comma, so an exact round trip shows the
                    // file text does not depend on the culture.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                    CT7MeasureFile f = new CT7MeasureFile();
                    Assert.Equal(CT7MeasureFile.CT7MeasureFileStatus.NOT_INITIALISED, f.Status);
                    Assert.Equal(path, f.MeasureFileName);
                    // Open(false) fails because the file does not exist yet; a new instance
                    // reports NOT_INITIALISED.
                    Assert.False(f.Open(false));
                    f[0] = measures[0];
                    f[1] = measures[1];
                    // The entries are set first and the header last; Status must be OK after that.
                    f.Header = header;
                    Assert.Equal(CT7MeasureFile.CT7MeasureFileStatus.OK, f.Status);

                    // A second instance reads the file again through the registry path and must
                    // find the same header and both measures.
                    CT7MeasureFile again = new CT7MeasureFile();
                    Assert.Equal(CT7MeasureFile.CT7MeasureFileStatus.OK, again.Status);
                    Assert.Equal(header, again.Header);
                    Assert.Equal(measures, new[] { again[0], again[1] });
                });
            }
            finally { App.Do(() => Thread.CurrentThread.CurrentCulture = culture); }
        }

        [Fact]
        public void BrokenArchivesDoNotOpenAndChangeFileRefusesThem()
        {
            string good = File.ReadAllText(Archive("good.ct7", "0012345", "A", "B"));
            // The five broken files have a wrong title, a renamed LastDateTime key, a count larger
            // than the number of lines, a temperature that is not a number, and no text at all.
            string[] broken = {
                good.Replace("CT7 measure archive file", "CT7 measures"),
                good.Replace(";LastDateTime=", ";Last="),
                good.Replace("MeasureNumber=2", "MeasureNumber=3"),
                good.Replace("\t23.5\t", "\tbad\t"),
                "" };
            foreach (string text in broken)
            {
                string path = Path.Combine(m_Dir, "broken.ct7");
                File.WriteAllText(path, text);
                Registry.SetValue(App.Key, "CT7ResultFile", path);
                Assert.Equal(CT7MeasureFile.CT7MeasureFileStatus.NOT_INITIALISED, App.Do(() => new CT7MeasureFile().Status));
            }

            DataPanel p = Show();
            // A good archive is chosen first, so the refusal can be shown to keep it.
            Choose(p, Path.Combine(m_Dir, "good.ct7"));
            Choose(p, Path.Combine(m_Dir, "broken.ct7"));
            // The error gives the ArchiveFileError text, a newline and the rejected path; the name
            // box and CT7ResultFile still point to the good archive.
            Assert.Equal(Res("Error") + "|" + Res("ArchiveFileError") + "\n" + Path.Combine(m_Dir, "broken.ct7"), App.LastMessage);
            Assert.Equal(Path.Combine(m_Dir, "good.ct7"), Text(p, "m_ArchiveFileNameTb"));
            Assert.Equal(Path.Combine(m_Dir, "good.ct7"), Registry.GetValue(App.Key, "CT7ResultFile", null));
        }
    }
}
