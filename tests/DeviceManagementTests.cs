/*
 * Tests for the device management panel of the running console, checked against what the
 * instrument answers. The channel grid has seven rows; ReadGrid copies columns 1 to 20 into a [7,
 * 21] array indexed by grid column, leaving column 0 unused. Shifted and WriteAll put new values
 * into the instrument, and each test that changes instrument settings writes the old grid or phase
 * settings back in finally. Helpers send commands straight to the instrument, read the console's
 * message log, hold replies back to trigger timeouts, and catch the status window as it opens.
 * Registry values are saved and restored through SettingsTests.Save and Restore.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CT7.Tests
{
    /// <summary>
    /// The device management panel as the console creates it, against the instrument
    /// stand-in. Measuring, analysis, optimisers and calibration are tested elsewhere.
    /// </summary>
    public class DeviceManagementTests
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// Grid columns that hold whole numbers; Shifted adds integers to these and halves to all
        /// the others.
        /// </summary>
        static readonly int[] IntCols = { 5, 6, 7, 8, 9, 14, 15, 16, 17, 19, 20 };
        // The write button under each grid column 1..20.
        static readonly string[] WriteBtns = { "m_CAL_btn", "m_TCC_btn", "m_MIR_btn", "m_RMOD_btn", "m_GRR_btn", "m_IRR_btn", "m_GRS_btn", "m_IRS_btn",
            "m_RMC_btn", "m_DCA_btn", "m_TDC_btn", "m_DTC_btn", "m_DMOD_btn", "m_GDR_btn", "m_IDR_btn", "m_GDS_btn", "m_IDS_btn", "m_WDNO", "m_DMC_btn", "m_LDC_btn" };
        static readonly string[] Phase = { "m_RefPhaseFinebox1", "m_RefPhaseCoarseBox1", "m_SigPhaseCoarseBox1", "m_RefPhaseFinebox",
            "m_RefPhaseCoarseBox", "m_SigPhaseCoarseBox", "m_FilterSelectBox" };
        static readonly string[] Clock = { "m_TimeYearNum", "m_TimeMonthNum", "m_TimeDayNum", "m_TimeHourNum", "m_TimeMinNum", "m_TimeSecNum" };

        /// <summary>
        /// The panel is looked up on each use through App.Panel rather than stored.
        /// </summary>
        static DeviceManagement Dm { get { return App.Panel<DeviceManagement>("m_DeviceManagement"); } }
        static DataGridView Grid { get { return C<DataGridView>("ChannelParametersDGV"); } }
        /// <summary>A control of the panel (use on the UI thread).</summary>
        static T C<T>(string name) { return App.Get<T>(Dm, name); }
        static T Ui<T>(Func<T> f) { return App.Do(f); }
        static void Click(string control) { App.Click(Dm, control); }
        static string Text(string control) { return Ui(() => C<Control>(control).Text); }
        static bool On(string box) { return Ui(() => C<CheckBox>(box).Checked); }
        static double Num(object v) { return v is string s ? double.Parse(s.Replace("V", "").Replace("°C", ""), Inv) : Convert.ToDouble(v); }
        /// <summary>
        /// Cell reads one grid cell on the UI thread, as the summary on C requires.
        /// </summary>
        static double Cell(int i, int c) { return Ui(() => Num(Grid.Rows[i].Cells[c].Value)); }
        static string Serial() { return Ui(() => App.Get<TextBox>(App.Main, "m_ShowSerialBox").Text); }
        static string Last { get { return App.LastMessage; } }

        static DeviceManagement Show()
        {
            Assert.NotNull(App.Main);
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            App.Click(App.Main, "m_DeviceManagementBtn");
            App.ClearMessages();
            return Dm;
        }

        /// <summary>Sets a check box by clicking it, as the user does.</summary>
        static void Tick(object owner, string box, bool on)
        {
            // The box is clicked rather than set, so its click handler runs. The second check
            // fails if the click did not change the state.
            if (App.Do(() => App.Get<CheckBox>(owner, box).Checked) != on) App.Click(owner, box);
            Assert.Equal(on, App.Do(() => App.Get<CheckBox>(owner, box).Checked));
        }

        static double[,] ReadGrid()
        {
            return Ui(() =>
            {
                double[,] g = new double[7, 21];
                // Column c of the array matches grid column c, so expected and actual arrays index
                // the same way.
                for (int i = 0; i < 7; i++) for (int c = 1; c < 21; c++) g[i, c] = Num(Grid.Rows[i].Cells[c].Value);
                return g;
            });
        }

        /// <summary>
        /// The function gets the row index, so each row can get its own value.
        /// </summary>
        static void SetColumn(int c, Func<int, object> value) { App.Do(() => { for (int i = 0; i < 7; i++) Grid.Rows[i].Cells[c].Value = value(i); }); }

        static void AssertColumns(double[,] expected, params int[] cols)
        {
            double[,] actual = ReadGrid();
            // With no columns given, all twenty are compared. The 1e-6 tolerance absorbs float
            // rounding, and the message names the failing column and row.
            foreach (int c in cols.Length > 0 ? cols : Enumerable.Range(1, 20).ToArray())
                for (int i = 0; i < 7; i++) Assert.True(Math.Abs(expected[i, c] - actual[i, c]) < 1e-6, "column " + c + " row " + i + ": " + actual[i, c]);
        }

        /// <summary>g with every value moved: +1+i on integer columns, +0.5(1+i) on the others.</summary>
        static double[,] Shifted(double[,] g)
        {
            double[,] n = new double[7, 21];
            // For example, row 2 gains 3 in an integer column and 1.5 in any other.
            for (int i = 0; i < 7; i++) for (int c = 1; c < 21; c++) n[i, c] = g[i, c] + (IntCols.Contains(c) ? 1 + i : 0.5 * (1 + i));
            return n;
        }

        static void WriteAll(double[,] g)
        {
            // "0.######" with the invariant culture gives at most six decimals and a dot, so 0.6
            // becomes "0.6" and 12 becomes "12".
            for (int c = 1; c < 21; c++) SetColumn(c, i => g[i, c].ToString("0.######", Inv));
            Click("SetParams");
        }

        static int[] PhaseIndexes() { return Ui(() => Phase.Select(b => C<ComboBox>(b).SelectedIndex).ToArray()); }
        /// <summary>
        /// Index k goes to Phase[k], so the arrays must follow the order of the Phase names.
        /// </summary>
        static void SetPhase(int[] p) { App.Do(() => { for (int k = 0; k < 7; k++) C<ComboBox>(Phase[k]).SelectedIndex = p[k]; }); }
        static void SetClock(DateTime t) { App.Do(() => { int[] v = { t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second }; for (int k = 0; k < 6; k++) C<NumericUpDown>(Clock[k]).Value = v[k]; }); }
        /// <summary>
        /// The six fields are built into a DateTime, which throws if the fields do not form a valid
        /// date and time.
        /// </summary>
        static DateTime ClockFields() { return Ui(() => { int[] v = Clock.Select(n => (int)C<NumericUpDown>(n).Value).ToArray(); return new DateTime(v[0], v[1], v[2], v[3], v[4], v[5]); }); }

        /// <summary>The reply fields of a command sent straight to the instrument.</summary>
        static string[] Ask(string command)
        {
            return App.Do(() => { string r; Assert.True(Console.CT7SendReceive(false, command + "\n", out r)); return r.TrimEnd('\n').Split(';'); });
        }

        /// <summary>
        /// Concatenating with "" turns a null item into an empty string.
        /// </summary>
        static List<string> Log() { return Ui(() => App.Get<ListBox>(App.Main, "m_MessageListBox").Items.Cast<object>().Select(o => "" + o).ToList()); }

        /// <summary>Runs act while the stand-in holds its replies for 3.5 s (the console waits 2 s), then lets the late replies arrive.</summary>
        static void Unanswered(Action act)
        {
            App.InstrumentJobs.Add(() => Thread.Sleep(3500));
            act();
            App.Flush();
        }

        [Fact]
        public void WriteAllThenReadAllRoundTripsEveryColumnAndThePhaseSettings()
        {
            Show();
            Click("GetParams");
            // The old grid is kept so finally can write it back; next differs from it in every
            // cell.
            double[,] old = ReadGrid(), next = Shifted(old);
            int[] oldPhase = PhaseIndexes(), phase = { 2, 3, 5, 1, 2, 7, 4 };
            try
            {
                WriteAll(next);
                // The grid is cleared before reading, so values that match can only have come from
                // the instrument.
                for (int c = 1; c < 21; c++) SetColumn(c, i => null);
                Click("GetParams");
                AssertColumns(next);

                SetPhase(phase);
                Click("m_PLL_writeBtn");
                Click("m_ZeroFilterBtn");
                Click("m_PLL_readBtn");
                Assert.Equal(phase, PhaseIndexes());
                Assert.Empty(App.Messages);
            }
            finally { WriteAll(old); SetPhase(oldPhase); Click("m_PLL_writeBtn"); }
        }

        [Fact]
        public void EachColumnWriteButtonWritesItsOwnColumn()
        {
            Show();
            Click("GetParams");
            double[,] old = ReadGrid(), next = Shifted(old);
            try
            {
                // One column at a time is filled, written with its own button, read back as a
                // whole grid and checked. A button that wrote the wrong column would fail here.
                for (int c = 1; c < 21; c++)
                {
                    SetColumn(c, i => next[i, c].ToString("0.######", Inv));
                    Click(WriteBtns[c - 1]);
                    Click("GetParams");
                    AssertColumns(next, c);
                }
                Assert.Empty(App.Messages);
            }
            finally { WriteAll(old); }
        }

        [Fact]
        public void InACommaCultureATypedCommaValueIsWrittenAsItsDecimal()
        {
            Show();
            Click("GetParams");
            double[,] old = ReadGrid();
            try
            {
                // Every row of column 1 gets "0,5"; the comma is the decimal separator only in a
                // culture such as de-DE.
                SetColumn(1, i => "0,5");
                // Mono keeps a thread's culture only within one call onto the UI thread.
                App.Do(() =>
                {
                    CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    // OnClick is called directly inside this one UI-thread call, so the culture
                    // change is still active when the button's handler parses the cells.
                    try { App.Call(C<Button>(WriteBtns[0]), "OnClick", EventArgs.Empty); }
                    finally { Thread.CurrentThread.CurrentCulture = culture; }
                });
                // RCAL returns seven values after its echo. Each must read back as 0.5 with a dot,
                // so the comma text was taken as a decimal and not rejected or read as 5.
                Assert.Equal(Enumerable.Repeat(0.5, 7), Ask("RCAL").Skip(1).Select(v => double.Parse(v, Inv)));
            }
            finally { WriteAll(old); }
        }

        [Fact]
        public void PresetButtonsFillTheirColumns()
        {
            Show();
            foreach (var p in new (string, int[], double)[] { ("m_SetCalTo1Btn", new[] { 1 }, 1), ("m_SetTCalTo0Btn", new[] { 2 }, 0),
                ("m_SetMirror100Btn", new[] { 3 }, 100), ("m_DefaultLED", new[] { 4 }, 0.6), ("m_Set_R_PGA_btn", new[] { 5, 7 }, 12),
                ("m_Set_R_PGA_Rin_btn", new[] { 6, 8 }, 1), ("m_Set_RD_repeat_btn", new[] { 9, 19 }, 1), ("m_SetDCalTo1Btn", new[] { 10 }, 1),
                ("m_SetTDCalTo0Btn", new[] { 11 }, 0), ("m_SetDust100Btn", new[] { 12 }, 10), ("m_SetScatteringBtn", new[] { 12 }, 5),
                ("m_Set_D_PGA_btn", new[] { 14, 16 }, 12), ("m_Set_D_PGA_Rin_btn", new[] { 15, 17 }, 1), ("m_SetDNOTo0Btn", new[] { 18 }, 0),
                ("m_SetLED128Btn", new[] { 20 }, 128) })
            {
                // Each target column is first filled with 7.7, so the check can only pass if the
                // preset replaced every row.
                foreach (int c in p.Item2) SetColumn(c, i => "7.7");
                Click(p.Item1);
                foreach (int c in p.Item2) for (int i = 0; i < 7; i++) Assert.Equal(p.Item3, Cell(i, c));
            }
            Click("m_SetMirrorBtn");
            // The mirror preset gives each channel row its own value, unlike the single-value
            // presets above.
            Assert.Equal(new[] { 82.6, 83.1, 85.2, 89.9, 90.5, 83.8, 89.5 }, Enumerable.Range(0, 7).Select(i => Cell(i, 3)));

            foreach (var p in new[] { ("m_CopyModulationBtn", 4, 13), ("m_CopyDModulationBtn", 13, 4), ("m_CopyPGA_RToD_Btn", 5, 14),
                ("m_CopyPGA_RToD_Btn", 7, 16), ("m_CopyPGA_RToD_Btn", 6, 15), ("m_CopyPGA_RToD_Btn", 8, 17) })
            {
                // The source column gets column number plus row, and the target is emptied.
                // Copying column 4 into 13 must leave 6 in row 2, for example.
                SetColumn(p.Item2, i => (p.Item2 + i).ToString());
                SetColumn(p.Item3, i => "");
                Click(p.Item1);
                for (int i = 0; i < 7; i++) Assert.Equal(p.Item2 + i, Cell(i, p.Item3));
            }

            // Whole grid: the test pattern, the defaults (DSP filter 1, fine phase index 4, signal delay 10), the phase presets.
            Click("m_DefektParamsBtn");
            // The test pattern sets row 3 to 5 in column 10 and 130 in column 20, and clears every
            // phase box to index -1, meaning nothing selected.
            Assert.Equal(new double[] { 5, 130 }, new[] { Cell(3, 10), Cell(3, 20) });
            Assert.All(PhaseIndexes(), x => Assert.Equal(-1, x));
            Click("m_SetDefaultsBtn");
            // The array is indexed by grid column, and entry 0 only fills the unused slot. Only
            // row 0 is checked against it.
            double[] defaults = { 0, 1, 0, 82.6, 0.6, 12, 1, 12, 1, 1, 1, 0, 10, 0.6, 12, 1, 12, 1, 0, 1, 128 };
            for (int c = 1; c < 21; c++) Assert.Equal(defaults[c], Cell(0, c));
            Assert.Equal(new[] { 0, 0, 0, 4, 0, 10, 1 }, PhaseIndexes());
            Click("m_ZeroFilterBtn");
            Assert.All(PhaseIndexes(), x => Assert.Equal(0, x));
            Click("m_defaultFilterBtn");
            Assert.Equal(new[] { 0, 0, 0, 4, 0, 10, 1 }, PhaseIndexes());
        }

        [Fact]
        public void ClockIsReadSetAndSetFromThePc()
        {
            Show();
            // The time is ten seconds before midnight on a month's last day, so the read-back may
            // roll over into the next day and month.
            DateTime set = new DateTime(2021, 2, 28, 23, 59, 50);
            SetClock(set);
            Click("m_SetTime");
            // The fields are overwritten first, so they can only hold the instrument's time again
            // if the read filled them; the 8 s range allows for the clock running between the set
            // and the read.
            SetClock(new DateTime(2000, 1, 1));
            Click("mGetCT7TimeBtn");
            Assert.InRange(ClockFields(), set, set.AddSeconds(8));
            Click("mGetDS1307timeBtn");

            // After setting the instrument from the PC clock, the read-back must lie between 8 s
            // before and 1 s after the PC's time.
            Click("m_TimePCBtn");
            SetClock(new DateTime(2000, 1, 1));
            Click("mGetCT7TimeBtn");
            Assert.InRange(ClockFields(), DateTime.Now.AddSeconds(-8), DateTime.Now.AddSeconds(1));
            Assert.Empty(App.Messages);
        }

        [Fact]
        public void VersionsAndTemperaturesShowTheInstrumentsAnswers()
        {
            Show();
            Click("m_DSPVerBtn");
            string dsp = Text("m_DSPVersionLbl1");
            Assert.StartsWith("CT7 DSP v", dsp);
            Assert.StartsWith("Built ", Text("m_DSPVersionLbl2"));
            Click("m_CT7VerBtn");
            // GSVE fields 1 to 4 are the DSP version, its build, the OLED version and its build,
            // as the label text expected below uses them.
            string[] v = Ask("GSVE");
            Assert.Contains("v" + v[1], dsp);
            Assert.Equal(v[1] + "| Built:" + v[2] + "|OLED v" + v[3] + " Built: " + v[4],
                Text("m_DSPVersionLbl1") + "|" + Text("m_DSPVersionLbl2") + "|" + Text("m_CT7SystemVersions"));

            // The stand-in's ambient is 22.5..23.5 °C: detector +1.5, battery +1 (+2 charging), LED +3 (+6 lit).
            foreach (var t in new[] { ("m_GetDetTempBtn", "m_CT7TempNum", 24.0, 25.0), ("m_GetTempBtn", "m_CT7TempNum", 24.0, 25.0),
                ("m_GetBattTempBtn", "m_BattTempLbl", 23.5, 26.5), ("m_GetLEDTempBtn", "m_LEDTempLbl", 25.5, 32.5) })
            {
                // The label is emptied first, so text left from an earlier read cannot pass the
                // range check.
                App.Do(() => C<Label>(t.Item2).Text = "");
                Click(t.Item1);
                Assert.InRange(Num(Text(t.Item2)), t.Item3, t.Item4);
            }
            Assert.Empty(App.Messages);
        }

        [Fact]
        public void BatteryShowsVoltageAndChargeStateAndTheChargerSwitchesIt()
        {
            DeviceManagement dm = Show();
            try
            {
                // Charging on and off are both checked; finally always leaves the charger off.
                Tick(dm, "m_ChargerStateCBox", true);
                Click("m_BattVoltBtn");
                Assert.Matches(@"^\d+% Charging$", Text("m_BattStateLbl"));
                Tick(dm, "m_ChargerStateCBox", false);
                Click("m_BattVoltBtn");
                Assert.Matches(@"^\d+% Discharging$", Text("m_BattStateLbl"));
                // The voltage text is read through Num, which drops the "V".
                Assert.InRange(Num(Text("m_BattVoltLbl")), 2.2, 3.2);
                Assert.Empty(App.Messages);
            }
            finally { Tick(dm, "m_ChargerStateCBox", false); }
        }

        [Fact]
        public void PowerOffAndOnAndIo16BitsSwitchTheSuppliesAndTheChecksReportThem()
        {
            Show();
            Click("m_APowerOFFBtn");
            // Power off sets all 16 IO bits, and the aux display then shows 0.6 V for VLed and 0.2
            // V for +5VA.
            Assert.Equal(16, Ui(() => C<CheckedListBox>("m_IO16ListBox").CheckedItems.Count));
            Assert.Matches("0 VLed: 0.6 V(.|\n)*5 [+]5VA: 0.2 V", Text("m_VAuxDisplayLbl"));
            Click("mTestVsupplyBtn");
            // The supply check reads those levels as too low and not present.
            Assert.StartsWith("Supply Voltage Verification|V-LED= 0.6V - too low", Last);
            Assert.Contains("Analog +5/-5V= 0.2V not present", Last);
            try
            {
                // After power on, VLed shows 8.5 V and +5VA 5.0 V, and the supply check and power
                // test find no fault.
                Click("m_APowerONBtn");
                Assert.Matches("0 VLed: 8.5 V(.|\n)*5 [+]5VA: 5.0 V", Text("m_VAuxDisplayLbl"));
                Click("mTestVsupplyBtn");
                Assert.Equal("Supply Voltage Verification|     All Supply Voltages present and correct.      ", Last);
                Click("m_testVAUX_Btn");
                Assert.InRange(Num(Text("m_VLED_Lbl")), 8.4, 8.6);
                Click("m_TestPowerBtn");
                Assert.StartsWith("CT7 Power Supply Test report|", Last);
                Assert.Contains("CT7 supplied by USB. OK", Last);
                Assert.DoesNotContain("NOK", Last);

                // Bit 1 (value 2) high switches the analog supply off; V-LED stays.
                App.Do(() => C<CheckedListBox>("m_IO16ListBox").SetItemChecked(1, true));
                Click("m_IO16SendBtn");
                // Only the analog supply drops to 0.2 V; VLed stays at 8.5 V.
                Assert.Matches("0 VLed: 8.5 V(.|\n)*5 [+]5VA: 0.2 V", Text("m_VAuxDisplayLbl"));
            }
            finally { Click("m_APowerONBtn"); }
        }

        [Fact]
        public void LedOnAndOffAndILedReachTheInstrument()
        {
            DeviceManagement dm = Show();
            // The LED temperature is read after switching power on and the LED off, to give a
            // baseline for the changes measured below.
            Click("m_APowerONBtn");
            Click("m_LEDoffBtn");
            App.ClearMessages();
            Click("m_GetLEDTempBtn");
            double cold = Num(Text("m_LEDTempLbl"));
            try
            {
                // The current choice is made before ticking, because the combo box is disabled
                // while the LED is on.
                App.Do(() => C<ComboBox>("m_LEDonSelectBox").SelectedIndex = 3);
                Tick(dm, "m_LEDonCBox", true);
                Assert.False(Ui(() => C<ComboBox>("m_LEDonSelectBox").Enabled));
                Click("m_GetLEDTempBtn");
                // A lit LED must raise the reading by about 6 °C over the baseline, within half a
                // degree.
                Assert.InRange(Num(Text("m_LEDTempLbl")) - cold, 5.5, 6.5);
                Click("m_LEDoffBtn");
                Assert.False(On("m_LEDonCBox"));
                Assert.True(Ui(() => C<ComboBox>("m_LEDonSelectBox").Enabled));
                Click("m_GetLEDTempBtn");
                // Switching the LED off must bring the reading back to within half a degree of the
                // baseline.
                Assert.InRange(Num(Text("m_LEDTempLbl")) - cold, -0.5, 0.5);

                Tick(dm, "m_ILEDbox", true);
                Assert.True(On("m_ILEDChBox2"));
                // The last two log entries must be the command just sent and its reply.
                Assert.Equal(new[] { "SILD;1\n", "SILDOK\n" }, Log().Skip(Log().Count - 2));
                Tick(dm, "m_ILEDbox", false);
                Assert.Equal(new[] { "SILD;0\n", "SILDOK\n" }, Log().Skip(Log().Count - 2));
                Assert.Empty(App.Messages);
            }
            finally { Click("m_LEDoffBtn"); Tick(dm, "m_ILEDbox", false); }
        }

        [Fact]
        public void BeepSleepAndPrecisionSendTheirCommands()
        {
            Show();
            // Beep and precision do not wait for the reply; sleep does.
            foreach (var b in new[] { ("m_BeepBtn", "B\n"), ("m_PrecisionHighBtn", "SRFT;1\n"), ("m_PrecisionLowBtn", "SRFT;0\n"), ("m_SleepBtn", "STOP\n") })
            {
                int n = Log().Count;
                Click(b.Item1);
                // Log()[n] is the first entry added by the click, which is the command sent.
                Assert.Equal(b.Item2, Log()[n]);
            }
            // Only sleep waits for its reply, so STOPOK is the last log entry.
            Assert.Equal("STOPOK\n", Log().Last());
            Assert.Empty(App.Messages);
        }

        [Fact]
        public void GpioAndI2cAreWrittenAndReadBack()
        {
            Show();
            int[] on = { 10, 11, 14 };
            // With invert true, each read box is set to the opposite of the expected bit, so a
            // correct read-back has to change every box.
            Action<bool> read = invert => App.Do(() => { for (int b = 10; b < 18; b++) C<CheckBox>("m_GPIO_" + b + "_R").Checked = invert != on.Contains(b); });
            App.Do(() => { for (int b = 10; b < 18; b++) C<CheckBox>("m_GPIO_" + b + "_S").Checked = on.Contains(b); });
            read(true);
            Click("m_GPIOSendBtn");
            // Both the send button and the read button must bring the read boxes back to the bits
            // that were set.
            for (int b = 10; b < 18; b++) Assert.Equal(on.Contains(b), On("m_GPIO_" + b + "_R"));
            read(true);
            Click("m_GPIOREADBtn");
            for (int b = 10; b < 18; b++) Assert.Equal(on.Contains(b), On("m_GPIO_" + b + "_R"));

            // A known device (0x4C) for writing; the same address typed by hand for reading.
            App.Do(() => C<ComboBox>("m_knownI2C_CBox").SelectedIndex = 1);
            Click("m_useI2CpreBtn");
            // Known device index 1 fills the write address with 0x4C as decimal 76.
            Assert.Equal("76", Text("m_I2CAddressBox"));
            App.Do(() => { C<TextBox>("m_I2Cword1Box").Text = "0x12"; C<TextBox>("m_I2Cword2Box").Text = "300"; });
            Click("m_writeI2CBtn");
            Assert.Equal("WI2COK\n", Log().Last());
            // With known device index 16, the manual address text is used, as the read address box
            // then shows "0x4C".
            App.Do(() => { C<ComboBox>("m_knownI2C_CBox").SelectedIndex = 16; C<TextBox>("m_i2cManualAddr").Text = "0x4C"; C<NumericUpDown>("m_I2CRead_N_box").Value = 2; });
            Click("m_useI2CpreBtn");
            Assert.Equal("0x4C", Text("m_I2CReadAddressBox"));
            Click("m_readI2CBtn");
            Assert.Equal("18 300", Text("m_RI2C_W1_Lbl") + " " + Text("m_RI2C_W2_Lbl"));
            Assert.Empty(App.Messages);

            // An address that is no number sends nothing.
            int sent = Log().Count;
            // An address that does not parse adds nothing to the log, so no command was sent.
            App.Do(() => C<TextBox>("m_I2CAddressBox").Text = "abc");
            Click("m_writeI2CBtn");
            Assert.Equal(sent, Log().Count);
        }

        [Fact]
        public void LastCalibrationDatesAndTargetsAreShown()
        {
            Show();
            Click("m_getCalibdates");
            // RCDT fields 1 to 4 give the reflection year, month, day and hour, fields 5 to 8 the
            // same for dust, and fields 9 and 10 the two temperatures. RMIR gives one mirror value
            // per channel from field 1.
            string[] f = Ask("RCDT"), mirror = Ask("RMIR");
            Assert.Equal("Refl: " + f[1] + "-" + f[2] + "-" + f[3] + " " + f[4] + "h / Dust: " + f[5] + "-" + f[6] + "-" + f[7] + " " + f[8] + "h", Text("m_CalibDatesLbl"));
            Click("m_LastCalibrBtn");
            // The report shows each date as day-month-year and hour, built from four RCDT fields
            // starting at k.
            Func<int, string> date = k => new DateTime(int.Parse(f[k]), int.Parse(f[k + 1]), int.Parse(f[k + 2]), int.Parse(f[k + 3]), 0, 0).ToString("dd-MM-yyyy HH");
            Assert.StartsWith("Last Calibration: dates and coefficients|Last calibration was performed:\r\n" + date(1) + "h for Reflection channel.   (T="
                + Num(f[9]) + "C)\r\n" + date(5) + "h for Dust channel.    (T=" + Num(f[10]) + "C)", Last);
            // Each channel line has its name, a fixed run of spaces and the mirror value to two
            // decimals.
            for (int i = 0; i < 7; i++) Assert.Contains(Console.ChannelNames[i] + "             " + Num(mirror[i + 1]).ToString("F2") + " %", Last);
        }

        /// <summary>Opens the status window with open and returns its rows (name, value, "red" when marked) once all are listed.</summary>
        static List<string[]> StatusRows(Action open)
        {
            List<string[]> rows = null;
            // The hook returns false for any form other than CT7Status. For the status window it
            // waits until a calibration row is listed, then copies every row and closes the
            // window.
            App.OnForm = f =>
            {
                if (!(f is CT7Status)) return false;
                IEnumerable<ListViewItem> items = App.Get<ListView>(f, "m_StatusList").Items.Cast<ListViewItem>();
                // Rows are added one by one, so the list counts as complete only once a
                // calibration row appears.
                if (!items.Any(i => i.Text == "Dust calibration" || i.Text == "Last calibrations")) return true;
                // Column 1 of each item is the value; a red foreground is recorded as "red".
                rows = items.Select(i => new[] { i.Text, i.SubItems[1].Text, i.ForeColor == Color.Red ? "red" : "" }).ToList();
                f.Close();
                return true;
            };
            // The hook is removed in finally, so forms opened later are not caught.
            try { open(); }
            finally { App.OnForm = null; }
            return rows;
        }

        [Fact]
        public void StatusWindowListsTheInstrumentsValuesAndMarksAnUnansweredOne()
        {
            Show();
            string[] v = Ask("GSVE"), cal = Ask("RCDT");
            Dictionary<string, string> rows = StatusRows(() => Click("m_StatusBtn")).ToDictionary(r => r[0], r => r[1] + r[2]);
            // The window must list exactly 19 rows.
            Assert.Equal(19, rows.Count);
            Assert.Equal(Serial(), rows["Serial number"]);
            Assert.Equal(v[1] + "  " + v[2] + "|" + v[3] + "  " + v[4], rows["DSP version"] + "|" + rows["OLED version"]);
            // The instrument clock row is parsed with the invariant culture and must be within a
            // minute of the PC clock.
            Assert.InRange(DateTime.Parse(rows["Instrument clock"], Inv), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.Matches(@"^\d+% (Charging|Discharging), \d\.\d\d V$", rows["Battery"]);
            Assert.Matches(@"^\d+\.\d\d V$", rows["Supply 7 DCDC input"]);
            Assert.Equal(cal[1] + "-" + cal[2] + "-" + cal[3] + " " + cal[4] + "h  (T=" + cal[9] + " °C)", rows["Reflection calibration"]);

            // The link is on the DSP side here, so the serial number (OLED side) is the unanswered one.
            Click("m_GetBattTempBtn");
            List<string[]> late = null;
            // With replies held back, the status window still opens and lists every row.
            Unanswered(() => late = StatusRows(() => Click("m_StatusBtn")));
            // The serial number row comes first; it shows the no-reply text and is marked red.
            Assert.Equal(new[] { "Serial number", "No valid reply from the instrument", "red" }, late[0]);
            // The last row must not be marked red.
            Assert.Equal("", late.Last()[2]);
        }

        /// <summary>
        /// A Guid gives each test its own parameter file in the temporary folder.
        /// </summary>
        static string ParamFile() { return Path.Combine(Path.GetTempPath(), "tdm-" + Guid.NewGuid().ToString("N") + ".txt"); }

        [Fact]
        public void ParametersSavedToAFileAreLoadedBackIntoTheGridAndTheInstrument()
        {
            Show();
            string path = ParamFile();
            // CT7ConfigFolder is saved here and restored in finally, because saving the file
            // changes it.
            Dictionary<string, object> reg = SettingsTests.Save("CT7ConfigFolder");
            Click("GetParams");
            double[,] old = ReadGrid();
            // list(c) builds the expected "={v0;...;v6}" line for column c from the read-back
            // values, using the current culture's default number text.
            Func<int, string> list = c => "={" + string.Join(";", Enumerable.Range(0, 7).Select(i => old[i, c].ToString())) + "}\r\n";
            try
            {
                // An empty channel name is saved empty.
                App.Do(() => C<DataGridView>("m_ChannelNameDGV").Rows[1].Cells[1].Value = null);
                App.Files.Enqueue(path);
                try { Click("m_SaveConfigBtn"); }
                finally { App.Do(() => C<DataGridView>("m_ChannelNameDGV").Rows[1].Cells[1].Value = Console.ChannelNames[1]); }
                string text = File.ReadAllText(path);
                // The empty name appears as nothing between two semicolons.
                Assert.Contains("\r\nChannels={" + Console.ChannelNames[0] + ";;" + Console.ChannelNames[2] + ";", text);
                Assert.Contains("[CT7version]\r\nserial=" + Serial() + "\r\n", text);
                Assert.Contains("\r\nRcal" + list(1), text);
                Assert.Contains("\r\nLEDdc" + list(20), text);
                // The folder is stored with a trailing directory separator.
                Assert.Equal(Path.GetDirectoryName(path) + Path.DirectorySeparatorChar, Registry.GetValue(App.Key, "CT7ConfigFolder", null));

                // The grid and instrument are moved to shifted values, so loading has to bring the
                // old ones back.
                WriteAll(Shifted(old));
                App.ClearMessages();
                App.Files.Enqueue(path);
                Click("m_LoadParamsBtn");
                AssertColumns(old);
                // The grid is cleared and read again, so the old values must now be in the
                // instrument too, not only in the grid.
                for (int c = 1; c < 21; c++) SetColumn(c, i => null);
                Click("GetParams");
                AssertColumns(old);
                Assert.Empty(App.Messages);
            }
            finally { WriteAll(old); File.Delete(path); SettingsTests.Restore(reg); }
        }

        [Fact]
        public void DataPanelShortcutButtonsReachThisPanel()
        {
            Show();
            string path = ParamFile();
            Dictionary<string, object> reg = SettingsTests.Save("CT7ConfigFolder");
            // The instrument clock is set to a year far from the current one, so the adjust-time
            // shortcut below must visibly change it.
            App.Do(() => C<NumericUpDown>("m_TimeYearNum").Value = 2003);
            Click("m_SetTime");
            App.Click(App.Main, "m_DataPanelBtn");
            DataPanel data = App.Panel<DataPanel>("m_DataManagement");
            Assert.False(Ui(() => Dm.Visible));
            try
            {
                App.Click(data, "m_HWParamsBtn");
                Assert.True(Ui(() => Dm.Visible));
                App.Click(data, "m_AdjustTimeBtn");
                App.Do(() => C<NumericUpDown>("m_TimeYearNum").Value = 2003);
                // The year field is reset before the read, so the PC year can only come from the
                // instrument.
                Click("mGetCT7TimeBtn");
                Assert.Equal(DateTime.Now.Year, ClockFields().Year);

                foreach (var s in new[] { ("m_LastCalibBtn", "Last Calibration: dates and coefficients|"), ("m_HelthCheckBtn", "Supply Voltage Verification|"),
                    ("m_TestPowerBtn", "CT7 Power Supply Test report|") })
                {
                    App.Click(data, s.Item1);
                    Assert.StartsWith(s.Item2, Last);
                }

                App.Files.Enqueue(path);
                // The export shortcut answers the save dialog with the queued path and writes the
                // serial into the file.
                App.Click(data, "m_ExtortCfgBtn");
                Assert.Contains("serial=" + Serial(), File.ReadAllText(path));
                // Column 1 is cleared; the import shortcut must fill it again in every row.
                SetColumn(1, i => null);
                App.Files.Enqueue(path);
                App.Click(data, "m_ImportCfgBtn");
                Assert.All(Enumerable.Range(0, 7), i => Assert.False(string.IsNullOrEmpty(Ui(() => "" + Grid.Rows[i].Cells[1].Value))));
            }
            finally { File.Delete(path); Click("m_TimePCBtn"); SettingsTests.Restore(reg); }
        }

        [Fact]
        public void AboutsExternalModeSwitchShowsAndHidesTheExternalDataGroup()
        {
            Show();
            // The analysis tab is selected before the About panel is used.
            App.Do(() => C<TabControl>("m_TabControl").SelectedTab = C<TabPage>("m_AnalysisTab"));
            About about = App.Panel<About>("m_About");
            Dictionary<string, object> reg = SettingsTests.Save("CT7ExternalMode");
            try
            {
                foreach (bool ext in new[] { true, false })
                {
                    // The box on About shows or hides the external data group and ticks both
                    // external check boxes with it.
                    Tick(about, "m_OptionExternalcheckBox", ext);
                    Assert.Equal(ext, Ui(() => C<GroupBox>("m_ExternalDataGrp").Visible));
                    Assert.Equal(ext, On("m_ExternalDataChkBox"));
                    Assert.Equal(ext, On("m_External_RH_Chbox"));
                }
                // After the box is unticked, CT7ExternalMode holds "OFF".
                Assert.Equal("OFF", Registry.GetValue(App.Key, "CT7ExternalMode", null));
            }
            finally { Tick(about, "m_OptionExternalcheckBox", false); SettingsTests.Restore(reg); }
        }

        [Fact]
        public void InstrumentControlsAreDisabledWhileDisconnected()
        {
            Show();
            string[] controls = { "m_ParamWritePnl", "m_ParamDeviceGrp", "m_PLLGrp", "m_DeviceTab", "m_IOTab", "m_CalibTab", "m_MeasureBtn" };
            try
            {
                // Closing the port disables every listed control, while the preset group stays
                // enabled.
                App.Click(App.Main, "m_ComPortCloseBtn");
                Assert.All(controls, c => Assert.False(Ui(() => C<Control>(c).Enabled), c));
                Assert.True(Ui(() => C<Control>("m_ParamPresetGrp").Enabled));
            }
            finally
            {
                // The link is reopened in finally, so later tests still find a connection.
                App.Click(App.Main, "m_ConnectBtn");
                Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            }
            Assert.All(controls, c => Assert.True(Ui(() => C<Control>(c).Enabled), c));
        }

        [Fact]
        public void AnUnansweredExchangeShowsItsErrorMessage()
        {
            Show();
            // Each action is paired with the one error message it must show when no reply comes in
            // time.
            foreach (var e in new[] { ("GetParams", "Error|The CT7 parameters could not be read."),
                ("m_GetBattTempBtn", "Error|The measurement timed out: no reply from the CT7."),
                ("m_CT7VerBtn", "Error|Communication with the CT7 failed."), ("m_SaveConfigBtn", "Error|The CT7 serial number could not be read.") })
            {
                App.ClearMessages();
                Unanswered(() => Click(e.Item1));
                Assert.Equal(new[] { e.Item2 }, App.Messages);
            }
            // A timeout does not drop the connection.
            Assert.True(Console.CT7Connected);
        }

        [Fact]
        public void ARefusedWriteShowsTheErrorAndEmptyCellsAreWrittenOnlyWhenConfirmed()
        {
            Show();
            Click("GetParams");
            double[,] old = ReadGrid();
            try
            {
                // A cell that is not a number makes both the single-column write and the full
                // write fail with the communication error.
                App.Do(() => Grid.Rows[0].Cells[1].Value = "abc");
                foreach (string b in new[] { "m_CAL_btn", "SetParams" })
                {
                    App.ClearMessages();
                    Click(b);
                    Assert.Equal(new[] { "Error|Communication with the CT7 failed." }, App.Messages);
                }

                // Row 0 of TRcal empty, its mirror target changed: No writes nothing, Yes writes the rest.
                foreach (DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
                {
                    App.ClearMessages();
                    App.Answers.Enqueue(answer);
                    // Row 0 of column 1 goes back to its old value, column 2 is emptied and column
                    // 3 becomes 77.5.
                    App.Do(() => { Grid.Rows[0].Cells[1].Value = old[0, 1].ToString(Inv); Grid.Rows[0].Cells[2].Value = ""; Grid.Rows[0].Cells[3].Value = "77.5"; });
                    Click("SetParams");
                    Assert.Equal(new[] { "Warning|You are going to write some not initialized values to CT7.\nDo you want to continue?" }, App.Messages);
                    Click("GetParams");
                    // After No, the mirror target keeps its old value; after Yes it is 77.5.
                    Assert.Equal(answer == DialogResult.Yes ? 77.5 : old[0, 3], Cell(0, 3));
                    // In both cases the empty cell does not change the instrument's value in
                    // column 2.
                    Assert.Equal(old[0, 2], Cell(0, 2));
                }
            }
            finally { WriteAll(old); }
        }
    }
}
