/*
 * Tests drive the running program through App: they show the device panel, set its controls, click
 * its buttons as a user would, and check what the program draws, says and stores. RawGraphTests
 * reads the same samples two ways, through the panel's "Read raw data" button and directly with
 * RRAW commands. They then compare the graph window's Y labels and the rows and columns of its red
 * and green pixels with those samples. FirmwareUpdateTests writes image files into a temp folder
 * and queues their paths for the file dialog that App's timer fills in, then checks message boxes,
 * the progress bar and the registry. All tests share one program and one instrument object, so
 * they close their graph windows and put back the raw samples and registry values they change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CT7.Tests
{
    /// <summary>
    /// The raw-data graph (GraphPop drawing through SimpleGraph) opened by the device
    /// panel's "Read raw data" with "Show graph" ticked, against the stand-in's raw buffers.
    /// </summary>
    public class RawGraphTests
    {
        /// <summary>
        /// LED index used as the combo box index, in RRAW commands and as m_Raw's first index; the
        /// title check expects index 7 to show as "LED 7".
        /// </summary>
        const int Led = 7;
        /// <summary>
        /// Colours as ARGB ints, to compare with the 32bpp pixels Pixels reads; red is the
        /// reference curve and this green is the signal curve.
        /// </summary>
        static readonly int Red = Color.Red.ToArgb(), Green = Color.FromArgb(0, 192, 0).ToArgb();

        static DeviceManagement Dm { get { return App.Panel<DeviceManagement>("m_DeviceManagement"); } }
        static T C<T>(object owner, string name) { return App.Get<T>(owner, name); }
        static string Text(object owner, string label) { return App.Do(() => C<Control>(owner, label).Text); }
        static double Num(object owner, string label) { return double.Parse(Text(owner, label)); }

        /// <summary>
        /// Null when no graph window is open, which ReadRaw asserts against.
        /// </summary>
        static GraphPop OpenGraph() { return App.Do(() => Application.OpenForms.OfType<GraphPop>().FirstOrDefault()); }

        static void CloseGraph()
        {
            // Copied with ToList because closing a form removes it from OpenForms during the loop.
            App.Do(() => { foreach (GraphPop g in Application.OpenForms.OfType<GraphPop>().ToList()) g.Close(); });
        }

        /// <summary>Reads samples start..start+length of LED 7 (reflection) with only "Show graph" ticked; returns the graph window.</summary>
        static GraphPop ReadRaw(int start, int length)
        {
            Assert.NotNull(App.Main);
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            CloseGraph();
            // Shows the device panel, whose controls are set next on the UI thread.
            App.Click(App.Main, "m_DeviceManagementBtn");
            App.ClearMessages();
            App.Do(() =>
            {
                C<ComboBox>(Dm, "m_LEDCmbX").SelectedIndex = Led;
                C<ComboBox>(Dm, "m_TypeCmbX").SelectedIndex = 0;
                C<NumericUpDown>(Dm, "m_LengthNumbX").Value = length;
                C<NumericUpDown>(Dm, "m_StartNumbX").Value = start;
            });
            // A box is clicked only when its state differs, so its Click handling runs as for a
            // user rather than Checked being set directly.
            foreach (var box in new[] { ("m_RawToGraphChBx", true), ("m_RawToFileChBx", false), ("m_ForceMeasChBx", false) })
                if (App.Do(() => C<CheckBox>(Dm, box.Item1).Checked) != box.Item2) App.Click(Dm, box.Item1);
            App.Click(Dm, "m_ReadRAW_Btn");
            // App's timer records every message box, so an empty list means the read raised no
            // warning.
            Assert.Empty(App.Messages);
            GraphPop graph = OpenGraph();
            Assert.NotNull(graph);
            Assert.True(App.Do(() => graph.Visible));
            return graph;
        }

        /// <summary>The stand-in's samples of one type (0 reference, 1 signal), negated as the graph shows them.</summary>
        static double[] Shown(int type, int start, int count)
        {
            List<double> v = new List<double>();
            // Reads in blocks of 60 samples; for count 99, blocks start at start and start+60,
            // giving 120 values.
            for (int s = start; s < start + count; s += 60)
            {
                string cmd = "RRAW;" + Led + ";" + type + ";" + s + ";60\n";
                string hex = App.Do(() => { string r; Assert.True(Console.CT7SendReceive(false, cmd, out r)); return r.TrimEnd('\n').Split(';')[4]; });
                // Field 4 holds 4 hex digits per sample, read as unsigned and reinterpreted as
                // short before negation; "FFFE" gives 65534, then -2, shown as 2.
                for (int k = 0; k < 60; k++) v.Add(-(short)Convert.ToUInt16(hex.Substring(4 * k, 4), 16));
            }
            // Trims the last block's overshoot, so 120 values become 99 for count 99.
            return v.Take(count).ToArray();
        }

        /// <summary>Pixels of one colour in the graph's bitmap: count, top row, bottom row, rightmost column, and the bitmap size.</summary>
        static int[] Pixels(GraphPop graph, int argb)
        {
            return App.Do(() =>
            {
                Bitmap b = (Bitmap)C<PictureBox>(graph, "pictureBox1").Image;
                // Locking as Format32bppArgb makes each int one pixel, comparable with ToArgb.
                BitmapData d = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int[] px = new int[d.Stride / 4 * b.Height];
                Marshal.Copy(d.Scan0, px, 0, px.Length);
                b.UnlockBits(d);
                // Count 0, top int.MaxValue and bottom -1 mean the colour was not found; the last
                // two entries are the width and height.
                int[] e = { 0, int.MaxValue, -1, -1, b.Width, b.Height };
                // Rows are indexed by Stride/4 rather than Width because rows may be padded; rows
                // run top down, so the last match is the bottom row.
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                        if (px[y * d.Stride / 4 + x] == argb) { e[0]++; e[1] = Math.Min(e[1], y); e[2] = y; e[3] = Math.Max(e[3], x); }
                return e;
            });
        }

        /// <summary>Checks that each curve's top and bottom rows are where its samples fall in the range the Y labels show.</summary>
        static void AssertCurvesFollowTheYLabels(GraphPop graph, double[] reference, double[] signal)
        {
            double max = Num(graph, "m_YmaxLbl"), min = Num(graph, "m_YminLbl");
            Assert.Equal((max + min) / 2, Num(graph, "m_YmidLbl"));
            foreach (var curve in new[] { (Red, reference), (Green, signal) })
            {
                int[] p = Pixels(graph, curve.Item1);
                // Maps a value linearly onto rows, max at row 0 and min at the last row; with max
                // 100, min -100 and height 201, the value 50 falls on row 50. Two rows of slack
                // are allowed.
                Func<double, double> row = v => (max - v) * (p[5] - 1) / (max - min);
                Assert.True(p[0] > 0, "no pixels of the curve");
                Assert.InRange(p[1], row(curve.Item2.Max()) - 2, row(curve.Item2.Max()) + 2);
                Assert.InRange(p[2], row(curve.Item2.Min()) - 2, row(curve.Item2.Min()) + 2);
            }
        }

        [Fact]
        public void ReadRawShowsReferenceAndSignalOverTheChosenSamplesInASymmetricRangeAroundThem()
        {
            try
            {
                // Three ranges in one test, including start 0, so the X-label check also runs
                // after a graph of other samples.
                foreach (var range in new[] { (3000, 100), (0, 200), (4680, 120) })
                {
                    GraphPop graph = ReadRaw(range.Item1, range.Item2);
                    // Title and legend depend on the I-LED box, which the test reads rather than
                    // sets.
                    bool iLed = App.Do(() => C<CheckBox>(Dm, "m_ILEDbox").Checked);
                    Assert.Equal(iLed ? "Raw data. LED 7 Led Current" : "Raw data. LED 7  Reflection", Text(graph, "m_TitleLbl"));
                    Assert.Equal("Reference|" + (iLed ? "I-LED" : "Signal"), Text(graph, "m_plot2Lbl") + "|" + Text(graph, "m_plot1Lbl"));
                    // The X labels are the chosen samples, also after an earlier graph of other samples.
                    Assert.Equal(range.Item1 + ".." + (range.Item1 + range.Item2), Text(graph, "m_XminLbl") + ".." + Text(graph, "m_XmaxLbl"));

                    // All but the last sample are plotted; the range is symmetric, rounded up past the largest one.
                    int n = range.Item2 - 1;
                    double[] reference = Shown(0, range.Item1, n), signal = Shown(1, range.Item1, n);
                    // The Y range must reach past the largest absolute sample but stay below twice
                    // it.
                    double largest = reference.Concat(signal).Max(v => Math.Abs(v)), top = Num(graph, "m_YmaxLbl");
                    Assert.Equal(-top, Num(graph, "m_YminLbl"));
                    Assert.InRange(top, largest + 1, 2 * largest);
                    AssertCurvesFollowTheYLabels(graph, reference, signal);

                    // The chosen samples span the width: sample k of N at k/N of it.
                    int[] green = Pixels(graph, Green);
                    // The last plotted sample is index n-1 of N = n+1 = length; for length 100 and
                    // width 501 that is 98*500/100 = column 490.
                    Assert.InRange(green[3], (n - 1) * (green[4] - 1) / (n + 1) - 2, (n - 1) * (green[4] - 1) / (n + 1) + 2);
                }
            }
            finally { CloseGraph(); }
        }

        [Fact]
        public void SamplesThatAreAllZeroStillGetASymmetricRange()
        {
            // The instrument's raw buffer by reflection, indexed [led, type, sample]; the first
            // 100 samples of both types are zeroed here and put back in finally, because the
            // instrument is shared.
            short[,,] raw = (short[,,])App.Get(App.Get(typeof(SerialPort), "s_Device"), "m_Raw");
            short[,] kept = new short[2, 100];
            for (int t = 0; t < 2; t++) for (int k = 0; k < 100; k++) { kept[t, k] = raw[Led, t, k]; raw[Led, t, k] = 0; }
            try
            {
                GraphPop graph = ReadRaw(0, 100);
                // All-zero samples still get the range 1..-1 rather than an empty one.
                Assert.Equal("1|-1", Text(graph, "m_YmaxLbl") + "|" + Text(graph, "m_YminLbl"));
            }
            finally
            {
                for (int t = 0; t < 2; t++) for (int k = 0; k < 100; k++) raw[Led, t, k] = kept[t, k];
                CloseGraph();
            }
        }

        [Fact]
        public void ChangingTheYRangeRedrawsWithinItAndASwapKeepsBothLimits()
        {
            GraphPop graph = ReadRaw(0, 100);
            try
            {
                // 99 values, since the last of 100 samples is not plotted.
                double[] reference = Shown(0, 0, 99), signal = Shown(1, 0, 99);
                double v = Num(graph, "m_YmaxLbl");
                // Sets a NumericUpDown value; the test expects the labels to follow without a
                // refresh click.
                Action<string, double> set = (control, value) => App.Do(() => C<NumericUpDown>(graph, control).Value = (decimal)value);
                Func<string> labels = () => Text(graph, "m_YmaxLbl") + "|" + Text(graph, "m_YminLbl");

                set("m_YmaxNum", 2 * v);
                // With v as the first top, raising max to 2v keeps min at -v; labels are compared
                // as the doubles' default text.
                Assert.Equal(2 * v + "|" + -v, labels());
                AssertCurvesFollowTheYLabels(graph, reference, signal);

                // Min above max: the two are swapped and both kept; the samples are all below this range.
                set("m_YminNum", 3 * v);
                Assert.Equal(3 * v + "|" + 2 * v, labels());
                // Every sample's magnitude is below v, so nothing lies within 2v..3v and no curve
                // pixel is drawn.
                Assert.Equal(0, Pixels(graph, Red)[0] + Pixels(graph, Green)[0]);

                // Max below min: swapped again, back around the samples.
                set("m_YmaxNum", -2 * v);
                Assert.Equal(2 * v + "|" + -2 * v, labels());
                // The swap is also written back to the NumericUpDowns, not only to the labels.
                Assert.Equal(new[] { 2 * v, -2 * v }, App.Do(() => new[] { (double)C<NumericUpDown>(graph, "m_YmaxNum").Value, (double)C<NumericUpDown>(graph, "m_YminNum").Value }));
                AssertCurvesFollowTheYLabels(graph, reference, signal);

                // An empty range draws no curve and does not fail.
                set("m_YmaxNum", -2 * v);
                App.Click(graph, "m_RefreshBtn");
                Assert.Equal(-2 * v + "|" + -2 * v, labels());
                Assert.Equal(0, Pixels(graph, Red)[0] + Pixels(graph, Green)[0]);
            }
            finally { CloseGraph(); }
        }
    }

    /// <summary>
    /// The firmware uploads of the device panel take CT7.BIN and CT7_DSP.BIN picked by a
    /// '/' path, run to their end against the stand-in, and refuse other names.
    /// </summary>
    public class FirmwareUpdateTests : IDisposable
    {
        /// <summary>
        /// Registry values the uploads write; the constructor saves them and Dispose restores them.
        /// </summary>
        static readonly string[] Keys = { "CT7OLEDProgramFileName", "CT7DSPProgramFileName", "CT7UpdateFolder" };
        readonly Dictionary<string, object> m_Saved;
        /// <summary>
        /// One folder per test instance, since xUnit builds the class anew for each test; Dispose
        /// deletes it.
        /// </summary>
        readonly string m_Dir = Path.Combine(Path.GetTempPath(), "ct7fw-" + Guid.NewGuid().ToString("N"));

        static DeviceManagement Dm { get { return App.Panel<DeviceManagement>("m_DeviceManagement"); } }
        /// <summary>
        /// Expected texts come from the program's own resources through its static ResMan.
        /// </summary>
        static string Res(string key) { return ((System.Resources.ResourceManager)App.Call(typeof(Console), "ResMan")).GetString(key); }
        static object Reg(string name) { return Registry.GetValue(App.Key, name, null); }

        public FirmwareUpdateTests()
        {
            Directory.CreateDirectory(m_Dir);
            Assert.NotNull(App.Main);
            // A missing value is saved as null, which Dispose deletes rather than writes.
            m_Saved = Keys.ToDictionary(k => k, k => Registry.GetValue(App.Key, k, null));
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            App.Click(App.Main, "m_DeviceManagementBtn");
            App.ClearMessages();
        }

        public void Dispose()
        {
            // DeleteValue with false does not throw when the value is already absent.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\CT7"))
                foreach (KeyValuePair<string, object> v in m_Saved)
                    if (v.Value == null) key.DeleteValue(v.Key, false); else key.SetValue(v.Key, v.Value);
            Directory.Delete(m_Dir, true);
            // The DSP test reboots the instrument, so later tests wait for the link to return.
            Assert.True(App.Wait(() => Console.CT7Connected, 60000));
        }

        /// <summary>A firmware image of n bytes in the temp folder; returns its '/' path.</summary>
        string Image(string name, int n)
        {
            string path = Path.Combine(m_Dir, name);
            // Byte content is (i*37+11) truncated to a byte; only the length n matters to the
            // progress check.
            File.WriteAllBytes(path, Enumerable.Range(0, n).Select(i => (byte)(i * 37 + 11)).ToArray());
            return path;
        }

        /// <summary>The progress bar's end: hidden, at its maximum, which is the file's length.</summary>
        static void AssertProgressReached(int length)
        {
            ProgressBar bar = App.Do(() => App.Get<ProgressBar>(Dm, "m_ProgressBar"));
            // Maximum and value must both equal the file length at the end.
            Assert.Equal(new[] { length, length }, App.Do(() => new[] { bar.Maximum, bar.Value }));
            Assert.False(App.Do(() => bar.Visible));
        }

        [Fact]
        public void OledUpdateSendsCT7BinAndReportsSuccess()
        {
            string path = Image("CT7.BIN", 300);
            // App's timer types this path into the file dialog the click opens.
            App.Files.Enqueue(path);
            App.Click(Dm, "m_OLEDUpdate");
            // Exactly one message box, the success notice.
            Assert.Equal(new[] { "Information|" + Res("OledProgSuccess") }, App.Messages);
            AssertProgressReached(300);
            // The registry keeps the chosen file and its folder.
            Assert.Equal(new object[] { path, m_Dir }, new[] { Reg("CT7OLEDProgramFileName"), Reg("CT7UpdateFolder") });
            Assert.True(Console.CT7Connected);
        }

        [Fact]
        public void DspUpdateSendsCT7DspBinThenRebootsAndTheConsoleReconnects()
        {
            string path = Image("CT7_DSP.BIN", 1000);
            App.Files.Enqueue(path);
            App.Click(Dm, "m_UpdateCT7Soft");
            // The reboot drops the link; the console builds a new port and connects again.
            Assert.False(Console.CT7Connected);
            // Three message boxes in this order: the update notice, the stop warning and the
            // restart request.
            Assert.Equal(new[] { "|" + Res("UpdateSuccess"), Res("Warning") + "|" + Res("StopCT7"), "Action|" + Res("RestartCT7") }, App.Messages);
            AssertProgressReached(1000);
            Assert.Equal(new object[] { path, m_Dir }, new[] { Reg("CT7DSPProgramFileName"), Reg("CT7UpdateFolder") });
            Assert.True(App.Wait(() => Console.CT7Connected, 60000));
            Assert.Equal("CT7 connected", App.Do(() => App.Get<Label>(App.Main, "ConnectionMessage").Text));

            // The rebooted instrument runs the new program: its build date is the instrument's today.
            string[] versions = null, clock = null;
            App.Do(() =>
            {
                string r;
                // Compares the third field of the GSVE reply with the date part of the GTIM reply
                // after its 4-character prefix.
                Assert.True(Console.CT7SendReceive(false, "GSVE\n", out r)); versions = r.TrimEnd('\n').Split(';');
                Assert.True(Console.CT7SendReceive(false, "GTIM\n", out r)); clock = r.Substring(4).Split(' ');
            });
            Assert.Equal(clock[0], versions[2]);
        }

        [Fact]
        public void AFirmwareFileOfAnotherNameIsRefusedWithItsMessage()
        {
            // Each upload button gets the other button's file name, so both must refuse.
            foreach (var job in new[] { ("m_OLEDUpdate", "CT7_DSP.BIN", "OnlyCT7BIN"), ("m_UpdateCT7Soft", "CT7.BIN", "OnlyCT7DSPBIN") })
            {
                App.ClearMessages();
                App.Files.Enqueue(Image(job.Item2, 200));
                App.Click(Dm, job.Item1);
                Assert.Equal(new[] { Res("Warning") + "|" + Res(job.Item3) }, App.Messages);
                // A refused file leaves all three registry values as saved and never shows the
                // progress bar.
                Assert.Equal(Keys.Select(k => m_Saved[k]), Keys.Select(Reg));
                Assert.False(App.Do(() => App.Get<ProgressBar>(Dm, "m_ProgressBar").Visible));
            }
        }
    }
}
