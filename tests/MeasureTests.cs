/*
 * Drives the device management panel through its buttons and checks every result twice: against
 * the MeasureDGV rows and ChannelParametersDGV cells, and against what the instrument answers to
 * commands sent straight to it through Ask. Each test first calls Show, which waits for the
 * connection and selects a configuration row, so that the panel measures with a known set of
 * channels. Tests that change instrument parameters, configuration slots or registry values save
 * them first and write them back in finally blocks, so later tests start from the same state.
 * Dialog answers, file names and instrument delays are queued on App before the click that
 * consumes them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CT7.Tests
{
    /// <summary>
    /// The measuring core of the device management panel (linearity test, analysis,
    /// optimisers, LED-offset test, guess DNO, calibration, continuous measurement and its log),
    /// through the panels the console created, against the instrument stand-in.
    /// </summary>
    public class MeasureTests
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// Builds the 14 configuration column names: WVL1T to WVL7T for i 0 to 6, then WVL1D to
        /// WVL7D for i 7 to 13, in the same order as the 14 measured values of a row.
        /// </summary>
        static readonly string[] Flags = Enumerable.Range(0, 14).Select(i => "WVL" + (i % 7 + 1) + (i < 7 ? "T" : "D")).ToArray();
        /// <summary>
        /// A channel selection used both as configuration flags and as the expected shape of a
        /// measure: the first 7 entries pair with the T columns, the last 7 with the D columns.
        /// </summary>
        static readonly bool[] Pattern = { true, false, true, false, false, true, false, false, true, false, false, true, false, true };
        /// <summary>
        /// The names the panel gives to the reference and sample rows of the one analysis mode set
        /// by OneAnalysis.
        /// </summary>
        const string Ref = "100 Reference mirror Data 0 Detector Voltage", Sample = "100 Sample Data 0 Detector Voltage";

        static DeviceManagement Dm => App.Panel<DeviceManagement>("m_DeviceManagement");
        static MeasureConfigurationPanel Cfg => App.Panel<MeasureConfigurationPanel>("m_MeasurementConfiguration");
        /// <summary>
        /// Looks up a member of the device panel by its name, so the tests can reach controls that
        /// are not public.
        /// </summary>
        static T C<T>(string name) => App.Get<T>(Dm, name);
        static T Ui<T>(Func<T> f) => App.Do(f);
        static void Click(string control) => App.Click(Dm, control);
        static string Text(string control) => Ui(() => C<Control>(control).Text);
        static bool Checked(string box) => Ui(() => C<CheckBox>(box).Checked);
        static bool Enabled(string control) => Ui(() => C<Control>(control).Enabled);
        static double Num(string control) => (double)Ui(() => C<NumericUpDown>(control).Value);
        static string Res(string key) => ((ResourceManager)App.Call(typeof(Console), "ResMan")).GetString(key);

        /// <summary>MeasureDGV's data rows (its last row is the new-row line).</summary>
        static int Count() => Ui(() => C<DataGridView>("MeasureDGV").Rows.Count - 1);
        /// <summary>
        /// Returns every cell value of a MeasureDGV row. Cell 0 holds the date and time, cell 1 the
        /// name, cell 2 the temperature, and the channel values follow, as the log header in the
        /// continuous test shows.
        /// </summary>
        static object[] Row(int r) => Ui(() => C<DataGridView>("MeasureDGV").Rows[r].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray());
        /// <summary>
        /// Skips the first 3 cells, so from 0 is the first reference channel and from 7 the first
        /// dust channel; n 7 reads one half of the row.
        /// </summary>
        static double[] Values(int r, int from = 0, int n = 14) => Row(r).Skip(3 + from).Take(n).Select(v => Convert.ToDouble(v)).ToArray();
        /// <summary>
        /// Reads column c of channel row i of the parameters grid, parsed with the invariant
        /// culture.
        /// </summary>
        static double Param(int i, int c) => Ui(() => Convert.ToDouble(C<DataGridView>("ChannelParametersDGV").Rows[i].Cells[c].Value, Inv));
        /// <summary>
        /// Writes the same text into column c of all 7 channel rows; the tests use it to put a
        /// marker value that a later step should or should not overwrite.
        /// </summary>
        static void SetParams(int c, string v) => App.Do(() => { for (int i = 0; i < 7; i++) C<DataGridView>("ChannelParametersDGV").Rows[i].Cells[c].Value = v; });

        /// <summary>Shows the device panel with configuration row cfg selected in the configuration grid.</summary>
        static void Show(int cfg = 0)
        {
            // Fails at once when the console window does not exist, rather than waiting for a
            // connection that cannot come.
            Assert.NotNull(App.Main);
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            App.Click(App.Main, "m_MeasureConfigurationBtn");
            // Clearing the current cell first makes the selection change even when row cfg is
            // already current, so the configuration panel takes up that row again.
            App.Do(() => { DataGridView g = Cfg.m_MeasureCfgDGV; g.CurrentCell = null; g.CurrentCell = g.Rows[cfg].Cells["NameCfg"]; });
            Assert.Equal(cfg, Cfg.MeasureConfigIndex);
            App.Click(App.Main, "m_DeviceManagementBtn");
            // Drops the messages raised while navigating, so each test asserts only on the
            // messages its own clicks raise.
            App.ClearMessages();
        }

        /// <summary>Puts a configuration into slot n of the configuration grid and returns the slot's old cells.</summary>
        static object[] Slot(int n, string name, bool[] flags) => Ui(() =>
        {
            // Copies every cell of the row before writing, so the later call to the other overload
            // can restore it cell for cell.
            object[] old = Cfg.m_MeasureCfgDGV.Rows[n].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray();
            // The new row is cell 0 set to n, cell 1 set to the name, then the 14 flags in the
            // order of Flags.
            Slot(n, new object[] { n, name }.Concat(flags.Cast<object>()).ToArray());
            return old;
        });

        /// <summary>
        /// Writes the saved values back by position; old must have been taken from the same grid.
        /// </summary>
        static void Slot(int n, object[] old) => App.Do(() => { for (int c = 0; c < old.Length; c++) Cfg.m_MeasureCfgDGV.Rows[n].Cells[c].Value = old[c]; });
        /// <summary>
        /// Reads the 14 channel flags of slot n by column name; the optimiser tests compare them
        /// before and after to prove the selection is put back.
        /// </summary>
        static bool[] CfgFlags(int n) => Ui(() => Flags.Select(f => (bool)Cfg.m_MeasureCfgDGV.Rows[n].Cells[f].Value).ToArray());

        /// <summary>The reply fields of a command sent straight to the instrument.</summary>
        static string[] Ask(string command) => Ui(() => { Assert.True(Console.CT7SendReceive(false, command + "\n", out string r)); return r.TrimEnd('\n').Split(';'); });

        /// <summary>Writes parameters given as the fields of an R... reply.</summary>
        static void Put(params string[][] replies) { foreach (string[] r in replies) Assert.Equal("W" + r[0].Substring(1) + "OK", Ask("W" + string.Join(";", r).Substring(1))[0]); }

        /// <summary>
        /// Builds a fake R reply holding one value n times; Same("RMOD", "0.3", 14) gives RMOD
        /// followed by fourteen 0.3 entries, ready for Put.
        /// </summary>
        static string[] Same(string read, string v, int n = 7) => new[] { read }.Concat(Enumerable.Repeat(v, n)).ToArray();

        /// <summary>The parameters an optimiser or calibration left: the grid shows what the instrument holds.</summary>
        static double[] Found(string read, int field, int column)
        {
            // Takes 7 values starting at field after the keyword; with RMOD, field 0 selects the
            // reference modulations and field 7 the dust modulations. Each is compared to the grid
            // column to 9 decimal places.
            double[] device = Ask(read).Skip(1 + field).Take(7).Select(x => double.Parse(x, Inv)).ToArray();
            for (int i = 0; i < 7; i++) Assert.Equal(device[i], Param(i, column), 9);
            return device;
        }

        /// <summary>
        /// Clicks only when the box differs from the wanted state, so calling it twice with the
        /// same value opens at most one file dialog.
        /// </summary>
        static void Tick(string box, bool on) { if (Checked(box) != on) Click(box); }

        /// <summary>One analysis mode: reference mirror and sample, data 0, detector voltage, no SM row.</summary>
        static void OneAnalysis()
        {
            App.Do(() =>
            {
                foreach (string l in new[] { "m_AsisBoxSignal", "m_AsisBoxData", "m_AsisBoxType", "m_AsisBoxValue" })
                    for (int i = 0; i < C<CheckedListBox>(l).Items.Count; i++) C<CheckedListBox>(l).SetItemChecked(i, i == 0 || l == "m_AsisBoxSignal" && i == 1);
                // Turns off the combined and display-results options, so the analysis adds exactly
                // the two plain rows the tests expect.
                C<CheckBox>("m_AsisCombinedBox").Checked = C<CheckBox>("m_AxisDisplayResultsCheck").Checked = false;
            });
        }

        [Fact]
        public void LinearityTestAddsTwelveMeasuresOfTheSelectedConfiguration()
        {
            // Slot 11 is borrowed for this test and its old cells are put back in the finally
            // block.
            object[] old = Slot(11, "Lin", Pattern);
            try
            {
                Show(11);
                int n = Count();
                Click("m_LintestBtn");
                Assert.Empty(App.Messages);
                // A linearity test adds twelve rows, named SM001 Lin to SM012 Lin.
                Assert.Equal(n + 12, Count());
                for (int k = 0; k < 12; k++)
                {
                    Assert.Equal("SM" + (k + 1).ToString("000") + " Lin", Row(n + k)[1]);
                    // Channels switched on in the configuration measure above 1 and the others do
                    // not, so each row repeats the selection.
                    Assert.Equal(Pattern, Values(n + k).Select(v => v > 1));
                }
                // The last row is the measure the instrument stored: temperature, R0..R6, D0..D6.
                string[] stored = Ask("GLMS");
                // Field 3 of GLMS is the measure's name, and the values from field 4 match the
                // row's cells 2 to 16: temperature plus 14 channels.
                Assert.Equal("Lin", stored[3]);
                Assert.Equal(stored.Skip(4).Select(s => double.Parse(s, Inv)), Row(n + 11).Skip(2).Take(15).Select(v => Convert.ToDouble(v)));
            }
            finally { Slot(11, old); }
        }

        [Fact]
        public void AnalysisAddsTheInstrumentsReferenceAndSampleCountsAndLeavesAnalysisModeOff()
        {
            Show();
            OneAnalysis();
            int n = Count();
            Click("m_AnalysisBtn");
            Assert.Empty(App.Messages);
            // One analysis mode gives one reference row and one sample row.
            Assert.Equal(n + 2, Count());
            Assert.Equal(new object[] { Ref, Sample }, new[] { Row(n)[1], Row(n + 1)[1] });
            // The first RASI answer is checked only for its keyword, right after the panel's
            // analysis has finished.
            Assert.Equal("RASIKO", Ask("RASI;2;0;0;0;100")[0]);

            // With ASIS;1 the RASI reply carries values from field 2 on, and these must be the
            // reference counts the panel put in its first row; ASIS;0 then switches the mode back.
            Ask("ASIS;1;0;0;0;100");
            Assert.Equal(Ask("RASI;2;0;0;0;100").Skip(2).Select(s => double.Parse(s, Inv)), Values(n));
            Ask("ASIS;0;0;0;0;100");
            // Every channel's reference count differs from its sample count, so the two rows are
            // not copies of one reading.
            Assert.All(Values(n).Zip(Values(n + 1), (r, v) => r - v), d => Assert.NotEqual(0, d));
        }

        [Fact]
        public void LedOffsetTestAnalysesTenOffsetsAndRestoresTheInstrumentsOffsets()
        {
            Show();
            OneAnalysis();
            // ldc keeps the instrument's own offsets for the finally block; mine is a set of
            // distinct values whose survival proves the test restores what it found.
            string[] ldc = Ask("RLDC"), mine = { "RLDC", "100", "101", "102", "103", "104", "105", "106" };
            int n = Count();
            try
            {
                Put(mine);
                Click("m_LEDoffsetTestBtn");
                // After the test the instrument holds mine again, even though the test itself
                // stepped through other offsets.
                Assert.Equal(mine, Ask("RLDC"));
            }
            finally { Put(ldc); }
            Assert.Empty(App.Messages);
            Assert.Equal(n + 20, Count());
            // The ten offsets run from 40 to 220 in steps of 20, and each adds a reference and a
            // sample row whose names end in DC: and the offset.
            for (int k = 0, dc = 40; k < 10; k++, dc += 20)
            {
                Assert.Equal(new object[] { Ref + " DC:" + dc, Sample + " DC:" + dc }, new[] { Row(n + 2 * k)[1], Row(n + 2 * k + 1)[1] });
                // The reference counts follow the LED offset.
                double[] v = Values(n + 2 * k), first = Values(n);
                // Scales each count back to offset 40 and allows 1 % plus 1 count; for dc 80 a
                // channel that read 500 at 40 must read about 1000. The first pair is compared
                // with itself.
                for (int i = 0; i < 14; i++) Assert.InRange(v[i] * 40 / dc, 0.99 * first[i] - 1, 1.01 * first[i] + 1);
            }
        }

        [Fact]
        public void GuessDnoTakesTheLastDustValuesOfTheConfiguredChannels()
        {
            // Slot 9 with Pattern switches on dust channels 1, 4 and 6 (entries 8, 11 and 13 of
            // Pattern).
            object[] old = Slot(9, "Dno", Pattern);
            try
            {
                Show(9);
                Click("m_MeasureBtn");
                double[] measured = Values(Count() - 1);
                // Puts 7 in column 18 of every channel, so channels the guess does not touch can
                // be told from those it writes.
                SetParams(18, "7");
                Click("m_GuessDNOBtn");
                // A configured dust channel gets its last measured dust value minus 0.03; every
                // other channel keeps the 7.
                for (int i = 0; i < 7; i++) Assert.Equal(Pattern[7 + i] ? measured[7 + i] - 0.03 : 7, Param(i, 18), 9);
                Assert.Empty(App.Messages);
            }
            finally { Slot(9, old); Click("GetParams"); }
        }

        [Fact]
        public void MirrorAndDustOptimisersWriteTheModulationsTheyFoundAndRestoreTheSelection()
        {
            Show();
            string[] mod = Ask("RMOD");
            // The four stage settings are saved because the optimisers write them; they are
            // restored with the modulations.
            string[][] stages = { Ask("RIRR"), Ask("RIRS"), Ask("RIDR"), Ask("RIDS") };
            bool[] flags = CfgFlags(0);
            ListBox log = App.Get<ListBox>(App.Main, "m_MessageListBox");
            try
            {
                // All 14 modulations start at 0.3, so each optimiser has a known starting point.
                Put(Same("RMOD", "0.3", 14));
                // Each tuple holds the button, the warning resource key, the first field of that
                // half in RMOD, its grid column and the letter of its command family.
                foreach (var o in new[] { ("m_OptimizeMirrorBtn", "CalibWarning", 0, 4, "R"), ("m_OptimizeDustBtn", "CalibDWarning", 7, 13, "D") })
                {
                    App.ClearMessages();
                    int logged = Ui(() => log.Items.Count);
                    Click(o.Item1);
                    // Each optimiser raises exactly one warning, the text of the given key, before
                    // it runs.
                    Assert.Equal(new[] { "Warning|" + Res(o.Item2) }, App.Messages);
                    // Each of the four gain combinations reaches the two-level stages before its
                    // passes, then the chosen one is written.
                    string[] sent = Ui(() => log.Items.Cast<object>().Skip(logged).Select(x => "" + x).Where(x => x.StartsWith("WI" + o.Item5) && x.Contains(";")).ToArray());
                    Assert.Equal(10, sent.Length);
                    // Pair j sets the R stage to 1 + j / 2 and the S stage to 1 + j % 2, giving
                    // 1-1, 1-2, 2-1 and 2-2 in that order.
                    for (int j = 0; j < 4; j++)
                        Assert.Equal(new[] { "WI" + o.Item5 + "R;" + string.Join(";", Enumerable.Repeat(1 + j / 2, 7)) + "\n", "WI" + o.Item5 + "S;" + string.Join(";", Enumerable.Repeat(1 + j % 2, 7)) + "\n" }, sent.Skip(2 * j).Take(2));
                    // The last two writes are the chosen stages, and they equal what the
                    // instrument now reports for them.
                    Assert.Equal(sent[8] + sent[9], "W" + string.Join(";", Ask("RI" + o.Item5 + "R")).Substring(1) + "\nW" + string.Join(";", Ask("RI" + o.Item5 + "S")).Substring(1) + "\n");
                    double[] found = Found("RMOD", o.Item3, o.Item4);
                    Assert.Equal(flags, CfgFlags(0));
                    // The final analysis at the found modulations: each channel is driven up to a
                    // target (reference or sample) or to full modulation, and not past a target.
                    int n = Count();
                    // The last two rows are the final analysis run at the found modulations.
                    Assert.Equal(new object[] { Ref, Sample }, new[] { Row(n - 2)[1], Row(n - 1)[1] });
                    double[] r = Values(n - 2, o.Item3, 7), s = Values(n - 1, o.Item3, 7);
                    double target = Num("m_" + o.Item5 + "_TargetNumeric"), refTarget = Num("m_" + o.Item5 + "_ref_TargetNumeric");
                    for (int i = 0; i < 7; i++)
                    {
                        string at = i + ": " + found[i] + " " + r[i] + " " + s[i];
                        // A channel passes when its modulation reached 1 or either count came
                        // within 85 % of its target; with a reference target of 1000, more than
                        // 850 counts.
                        Assert.True(found[i] == 1 || r[i] > 0.85 * refTarget || s[i] > 0.85 * target, at);
                        // Neither count may pass 105 % of its target; with a target of 1000 that
                        // is 1050 counts.
                        Assert.True(r[i] < 1.05 * refTarget && s[i] < 1.05 * target, at);
                    }
                }
            }
            finally { Put(mod); Put(stages); Click("GetParams"); }
        }

        [Fact]
        public void PgaGainOptimisersBringTheReferenceToItsTargetAndWriteTheGainsTheyFound()
        {
            Show();
            // All six parameter sets the gain optimisers touch are read first and written back in
            // the finally block.
            string[][] saved = new[] { "RMOD", "RLDC", "RGRR", "RGRS", "RGDR", "RGDS" }.Select(Ask).ToArray();
            bool[] flags = CfgFlags(0);
            try
            {
                // Starting gains are 12 with fixed modulations and offsets, so each found gain can
                // be checked against that start.
                Put(Same("RMOD", "0.6", 14), Same("RLDC", "128"), Same("RGRR", "12"), Same("RGRS", "12"), Same("RGDR", "12"), Same("RGDS", "12"));
                // Each tuple holds the button, the warning key, the command letter, the grid
                // columns of the R and S gains, and the first value of that half of a row.
                foreach (var o in new[] { ("m_Optimize_R_PGA_gainBtn", "CalibWarning", "R", 5, 7, 0), ("m_Optimize_D_PGA_gainBtn", "CalibDWarning", "D", 14, 16, 7) })
                {
                    App.ClearMessages();
                    Click(o.Item1);
                    Assert.Equal(new[] { "Warning|" + Res(o.Item2) }, App.Messages);
                    double limit = Num("m_" + o.Item3 + "_PGALimitNumeric"), refTarget = Num("m_" + o.Item3 + "_ref_TargetNumeric");
                    // Every found gain lies between 13 and the panel's PGA limit, which means each
                    // gain was raised from the 12 written above.
                    Assert.All(Found("RG" + o.Item3 + "R", 0, o.Item4).Concat(Found("RG" + o.Item3 + "S", 0, o.Item5)), g => Assert.InRange(g, 13, limit));
                    Assert.Equal(flags, CfgFlags(0));
                    int n = Count();
                    Assert.Equal(Ref, Row(n - 2)[1]);
                    // The reference counts of the last analysis lie within 500 of the reference
                    // target.
                    Assert.All(Values(n - 2, o.Item6, 7), v => Assert.InRange(v, refTarget - 500, refTarget + 500));
                }
            }
            finally { Put(saved); Click("GetParams"); }
        }

        /// <summary>When the Calibration dialog opens: clicks its start button (if any) and closes it; lists the step rows it showed.</summary>
        static List<int> Calibrating(string start)
        {
            List<int> steps = new List<int>();
            // The hook runs for each form the console opens; only Calibration forms are handled
            // here, and each one is logged and closed at once.
            App.OnForm = f =>
            {
                if (!(f is Calibration)) return false;
                // Starts the calibration through the button's OnClick, just as a click would.
                if (start != null) App.Call(App.Get(f, start), "OnClick", EventArgs.Empty);
                // Counts the dialog's step rows without the new-row line; the returned list grows
                // by one entry per dialog opened.
                steps.Add(App.Get<DataGridView>(f, "m_CalibDGV").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                f.Close();
                return true;
            };
            return steps;
        }

        [Fact]
        public void CalibrationFromThePanelAndFromTheDataPanelShowsTheNewCoefficients()
        {
            Show();
            string[] cal = Ask("RCAL"), dca = Ask("RDCA");
            try
            {
                // Known starting coefficients, plus 9 typed into the grid columns, show whether
                // the grid is refreshed from the instrument afterwards.
                Put(Same("RCAL", "1.5"), Same("RDCA", "0.5"));
                SetParams(1, "9");
                SetParams(10, "9");
                List<int> steps = Calibrating("m_StartCalibration");
                Click("m_CalibrationBtn");
                // One dialog opened, with 5 step rows.
                Assert.Equal(new[] { 5 }, steps);
                Assert.Equal(new[] { "Confirmation|" + Res("CalibWarning"), "|" + Res("CalibDone") }, App.Messages);
                // The reference coefficients now lie between 0.9 and 1.1, the grid column shows
                // them, and the dust column still holds the typed 9.
                Assert.All(Found("RCAL", 0, 1), c => Assert.InRange(c, 0.9, 1.1));
                Assert.Equal(9, Param(0, 10));

                App.ClearMessages();
                steps = Calibrating("m_StartDustCalibration");
                App.Click(App.Main, "m_DataPanelBtn");
                // The dust calibration is started from the data panel, not from the device panel.
                App.Click(App.Panel<DataPanel>("m_DataManagement"), "m_CalibrateBtn");
                Assert.Equal(new[] { 5 }, steps);
                Assert.Equal(new[] { "Confirmation|" + Res("CalibDWarning"), "|" + Res("CalibDone") }, App.Messages);
                // The dust coefficients lie between 1 and 5, and grid column 10 shows what the
                // instrument holds.
                Assert.All(Found("RDCA", 0, 10), c => Assert.InRange(c, 1, 5));
            }
            finally { App.OnForm = null; Put(cal, dca); App.Click(App.Main, "m_DeviceManagementBtn"); Click("GetParams"); }
        }

        [Fact]
        public void AnUnreadableClockOffersThePcClockAndCalibrationOpensOnlyWhenAccepted()
        {
            Show();
            // Reads the clock once before the test changes it.
            Click("mGetCT7TimeBtn");
            string offer = "Confirmation|The CT7 clock could not be read or is not valid.\nCopy the PC clock to the CT7?";
            // With no start button, the hook only records that a calibration dialog opened.
            List<int> opened = Calibrating(null);
            try
            {
                // Sets the instrument clock to a value that is then offered for replacement.
                Ask("STIM2003-01-01 00:00:00");
                // No comes first: the dialog count stays 0 after No and reaches 1 only after Yes.
                foreach (DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
                {
                    // The instrument holds its replies for 3.5 s; the console waits 2 s for the clock.
                    App.ClearMessages();
                    App.Answers.Enqueue(answer);
                    // The delay outlasts the console's clock read, so the clock counts as
                    // unreadable.
                    App.InstrumentJobs.Add(() => Thread.Sleep(3500));
                    Click("m_CalibrationBtn");
                    // Lets the delayed instrument job finish before the messages are checked.
                    App.Flush();
                    Assert.Equal(new[] { offer }, App.Messages);
                    Assert.Equal(answer == DialogResult.Yes ? 1 : 0, opened.Count);
                    DateTime clock = DateTime.ParseExact(Ask("GTIM")[0].Substring(4), "yyyy-MM-dd HH:mm:ss", Inv);
                    // After Yes the clock is within 10 s of the PC clock; after No it still holds
                    // the older value.
                    Assert.Equal(answer == DialogResult.Yes, clock > DateTime.Now.AddSeconds(-10));
                }
            }
            finally { App.OnForm = null; Click("m_TimePCBtn"); }
        }

        /// <summary>Starts continuous measurement at the shortest period and stops it once it has added rows rows.</summary>
        static void RunContinuous(int rows)
        {
            App.Do(() => C<ComboBox>("m_PeriodSelect").SelectedIndex = 0);
            int n = Count();
            Click("m_ContinuousMeasureBtn");
            try
            {
                // While running, the start button shows the period and is disabled.
                Assert.Equal("10 s", Text("m_ContinuousMeasureBtn"));
                Assert.False(Enabled("m_ContinuousMeasureBtn"));
                // Waits up to 15 s for the new rows; at a 10 s period two rows fit in that window.
                Assert.True(App.Wait(() => C<DataGridView>("MeasureDGV").Rows.Count - 1 >= n + rows, 15000));
            }
            finally { Click("m_ContinuousMeasureStopBtn"); }
            Assert.Equal("Start", Text("m_ContinuousMeasureBtn"));
            Assert.True(Enabled("m_ContinuousMeasureBtn"));
            Assert.False(Enabled("m_ContinuousMeasureStopBtn"));
        }

        /// <summary>The log line of a MeasureDGV row: its first fields cells, tab separated.</summary>
        static string Line(int r, int fields) => string.Join("\t", Row(r).Take(fields).Select(v => Convert.ToString(v, Inv)));

        [Fact]
        public void ContinuousMeasurementLogsOneLinePerRowInTheHeadersOrderUntilStop()
        {
            Show();
            // Saves the stored log path so the finally block can write it back.
            Dictionary<string, object> reg = SettingsTests.Save("CT7LogFile");
            string path = Path.Combine(SettingsTests.TempDir(), "log.csv");
            try
            {
                // With no stored log, ticking the box must open the file dialog, which takes the
                // queued path.
                SettingsTests.Restore(new Dictionary<string, object> { { "CT7LogFile", null } });
                App.Files.Enqueue(path);
                Tick("m_LogToFileChkBox", true);
                Assert.True(Checked("m_LogToFileChkBox"));
                Assert.Equal(path, Text("ExportFile"));
                // The chosen file is shown on the panel and stored in the registry.
                Assert.Equal(path, SettingsTests.Reg("CT7LogFile"));
                int n = Count();
                RunContinuous(2);
                int rows = Count();
                // Waiting longer than one period proves that Stop really ended the measurement: no
                // row is added.
                Thread.Sleep(11000);
                Assert.Equal(rows, Count());
                // Unticking closes the log, so the file can be read in full.
                Tick("m_LogToFileChkBox", false);

                string[] lines = File.ReadAllLines(path), header = lines[0].Split('\t');
                Assert.Equal(new[] { "Date Time", "Cart", "Temp", "R " + Console.ChannelNames[0] }, header.Take(4));
                // One header line plus one line per row added after n.
                Assert.Equal(rows - n + 1, lines.Length);
                for (int k = 1; k < lines.Length; k++)
                {
                    // Each line equals its grid row cut to the header's width; for example, the
                    // first data line is row n.
                    Assert.Equal(Line(n + k - 1, header.Length), lines[k]);
                    string[] f = lines[k].Split('\t');
                    Assert.Equal("SM000 Normal", f[1]);
                    // Each tuple holds a header name and the range that column must fall within.
                    foreach (var c in new[] { ("V Bat [V]", 2.2, 3.2), ("T Det [C]", 24, 25), ("T LED [C]", 25.5, 32.5) })
                        Assert.InRange(double.Parse(f[Array.IndexOf(header, c.Item1)], Inv), c.Item2, c.Item3);
                }
            }
            finally { Tick("m_LogToFileChkBox", false); SettingsTests.Restore(reg); }
        }

        [Fact]
        public void LogToFileFromItsSecondUseOnStartsInTheStoredFolderAndAppends()
        {
            Show();
            Dictionary<string, object> reg = SettingsTests.Save("CT7LogFile", "CT7ResultsFolder");
            string path = Path.Combine(SettingsTests.TempDir(), "second.csv");
            try
            {
                // The results folder, where the dialog starts without a stored log, is another one.
                string results = SettingsTests.TempDir();
                SettingsTests.Restore(new Dictionary<string, object> { { "CT7LogFile", null }, { "CT7ResultsFolder", results } });
                // Without a stored log the dialog offers CT7_Log_<configuration>.csv in the results folder.
                App.Files.Enqueue(null);
                Tick("m_LogToFileChkBox", true);
                Assert.Equal(results, Ui(() => C<FileDialog>("m_saveFileDialogParams").InitialDirectory));
                Assert.EndsWith("CT7_Log_" + Ui(() => Cfg.MeasureConfigList[Cfg.MeasureConfigIndex].Name) + ".csv", Ui(() => C<FileDialog>("m_saveFileDialogParams").FileName));
                App.Files.Enqueue(path);
                Tick("m_LogToFileChkBox", true);
                RunContinuous(1);
                Tick("m_LogToFileChkBox", false);
                string[] first = File.ReadAllLines(path);

                // Only the name is typed: the dialog is in the stored file's folder.
                App.Files.Enqueue("second.csv");
                Tick("m_LogToFileChkBox", true);
                Assert.Equal(path, Text("ExportFile"));
                Assert.Equal(Path.GetDirectoryName(path), Ui(() => C<FileDialog>("m_saveFileDialogParams").InitialDirectory));
                int n = Count();
                RunContinuous(1);
                Tick("m_LogToFileChkBox", false);
                string[] lines = File.ReadAllLines(path);
                // The first run's lines are kept unchanged, and the new rows are added after them.
                Assert.Equal(first, lines.Take(first.Length));
                // Only the new rows are added, with no second header line.
                Assert.Equal(first.Length + Count() - n, lines.Length);
                Assert.Equal(Line(Count() - 1, lines[0].Split('\t').Length), lines.Last());
            }
            finally { Tick("m_LogToFileChkBox", false); SettingsTests.Restore(reg); }
        }

        [Fact]
        public void WithoutASelectedConfigurationMeasuringAndLoggingAskForOne()
        {
            Show();
            // Reads the configuration panel's private row index through reflection, so the test
            // can clear it.
            System.Reflection.FieldInfo index = typeof(MeasureConfigurationPanel).GetField("m_CurrentRowIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            int n = Count();
            try
            {
                // As before any row was entered.
                index.SetValue(Cfg, -1);
                // Each of the five controls must refuse with the same information message.
                foreach (string b in new[] { "m_MeasureBtn", "m_LintestBtn", "m_AnalysisBtn", "m_ContinuousMeasureBtn", "m_LogToFileChkBox" })
                {
                    App.ClearMessages();
                    Click(b);
                    Assert.Equal(new[] { "Information|" + Res("SelectMeasureFirst") }, App.Messages);
                }
                // The refusals leave logging off, continuous measurement stopped and the grid
                // unchanged.
                Assert.False(Checked("m_LogToFileChkBox"));
                Assert.True(Enabled("m_ContinuousMeasureBtn"));
                Assert.False(Enabled("m_ContinuousMeasureStopBtn"));
                Assert.Equal(n, Count());
            }
            finally { index.SetValue(Cfg, 0); }
        }

        [Fact]
        public void AFailedMeasurementEndsTheLinearityTestWithItsOneMessage()
        {
            // A name with the instrument's field separator: it refuses the measure command.
            object[] old = Slot(10, "a;b", Pattern);
            try
            {
                Show(10);
                int n = Count();
                Click("m_LintestBtn");
                // The refused measure ends the linearity test with only the protocol error
                // message.
                Assert.Equal(new[] { "Error|" + Res("ProtocolError") }, App.Messages);

                // The instrument stops answering after its first progress line (the console waits 10 s).
                Show();
                Ask("GTIM");
                DateTime end = DateTime.Now.AddSeconds(30);
                Action hook = null;
                // Polls each millisecond until the console's last reply starts with Progress, then
                // holds the instrument 11 s, longer than the console's 10 s wait. It stops polling
                // after 30 s.
                hook = () =>
                {
                    if (((string)App.Get(typeof(Console), "m_ReceivedFromCT7") ?? "").StartsWith("Progress")) Thread.Sleep(11000);
                    else if (DateTime.Now < end) { Thread.Sleep(1); App.InstrumentJobs.Add(hook); }
                };
                App.InstrumentJobs.Add(hook);
                Click("m_LintestBtn");
                Assert.Equal(new[] { "Error|" + Res("TimeoutMeasure") }, App.Messages);
                // Neither failed run added a row, and the progress bar is hidden again.
                Assert.Equal(n, Count());
                Assert.False(Ui(() => C<ProgressBar>("m_ProgressBar").Visible));
            }
            finally { App.Flush(); Slot(10, old); }
        }
    }
}
