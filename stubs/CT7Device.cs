// STAND-IN, compiled in only when the program is not built on Windows. It stands in for the CT7
// instrument (its OLED and DSP controllers) at the far end of the serial link, which is not
// attached. It keeps the instrument's state (link side, parameters, clock, measure configurations,
// measure memory, calibration, I/O, raw buffers, firmware versions) and computes every reply from
// that state and the command with a simple optical and electrical model; nothing is canned.
// Commands and replies are lines ending in '\n'; firmware frames are parsed by length.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace CT7
{
    /// <summary>
    /// Reached only through CT7.SerialPort. All input is handled in order on one worker thread,
    /// which also sends every reply, so replies never come from the caller's thread.
    /// </summary>
    public class CT7Device
    {
        private static readonly CultureInfo s_Inv = CultureInfo.InvariantCulture;
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        // Parameters holding integers; they are stored rounded and read back without a decimal point.
        private static readonly string[] s_IntParams = { "LDC", "GRR", "GRS", "GDR", "GDS", "IRR", "IRS", "IDR", "IDS", "RMC", "DMC", "PCS" };
        // The sample in front of the optics: mirror reflectance and dust scatter of each channel.
        private static readonly double[] s_Rho = { 0.826, 0.831, 0.852, 0.899, 0.905, 0.838, 0.895 };
        private static readonly double[] s_Dust = { 0.050, 0.046, 0.042, 0.038, 0.034, 0.030, 0.026 };
        // Detector constants: reference counts for modulation 1, LEDdc 128 and gain 0, and the same for the sample path.
        private const double Kr = 8800, Ks = 35000;

        private readonly BlockingCollection<Action> m_Jobs = new BlockingCollection<Action>();
        private readonly Random m_Rnd = new Random();
        private SerialPort m_Link;
        private readonly List<byte> m_Rx = new List<byte>();
        private string m_Frames;                 // null: text mode; "PCUP" or "PCOL": firmware frames
        private int m_FrameBytes;
        private DateTime m_LastFrame;
        private Timer m_OledTimer;
        private bool m_Oled = true;              // link side: OLED or DSP
        private readonly Queue<string> m_Pending = new Queue<string>();
        private string m_Last = "";

        private readonly string m_Serial = "0020014";
        private string m_DspVer = "2.14", m_DspDate = "2014-06-12", m_OledVer = "1.08", m_OledDate = "2014-05-20";
        private bool m_NewDsp;
        private TimeSpan m_ClockOffset = TimeSpan.Zero;
        private readonly Dictionary<string, double[]> m_Par = new Dictionary<string, double[]>();
        private DateTime m_CalR = new DateTime(2014, 3, 12, 10, 0, 0), m_CalD = new DateTime(2014, 3, 12, 11, 0, 0);
        private double m_CalRT = 23.4, m_CalDT = 23.6;
        private readonly string[] m_Cfg = new string[64];
        private readonly List<string> m_Mem = new List<string>();
        private int m_NextAbs = 1, m_Cursor = -1;
        private int m_IO = 0xFF99, m_Gpio, m_Led = -1;
        private bool m_ILed, m_Charging, m_Precise, m_Asis;
        private double m_Charge = 80;
        private DateTime m_ChargeTime = DateTime.Now;
        private readonly Dictionary<int, int[]> m_I2C = new Dictionary<int, int[]>();
        private readonly short[,,] m_Raw = new short[8, 2, 4800];

        public CT7Device()
        {
            // Factory state: the "set defaults" preset of the console.
            foreach (string k in new[] { "CAL", "DCA" }) m_Par[k] = Fill(7, 1);
            foreach (string k in new[] { "TCC", "TDC", "DNO" }) m_Par[k] = Fill(7, 0);
            m_Par["MIR"] = new double[] { 82.6, 83.1, 85.2, 89.9, 90.5, 83.8, 89.5 };
            m_Par["DTC"] = Fill(7, 10);
            m_Par["MOD"] = Fill(14, 0.6);
            m_Par["LDC"] = Fill(7, 128);
            foreach (string k in new[] { "GRR", "GRS", "GDR", "GDS" }) m_Par[k] = Fill(7, 12);
            foreach (string k in new[] { "IRR", "IRS", "IDR", "IDS", "RMC", "DMC" }) m_Par[k] = Fill(7, 1);
            m_Par["PCS"] = new double[] { 0, 0, 0, 16, 0, 10, 1 };
            m_Cfg[0] = "Normal" + string.Concat(Enumerable.Repeat(";1", 14));
            for (int n = 1; n < 64; n++) m_Cfg[n] = string.Concat(Enumerable.Repeat(";0", 14));
            for (int led = 0; led < 7; led++) Raw(led, false);
            Raw(7, 210, 150, 0, 0.5);
            // A few measures taken earlier on the instrument, one per hour.
            bool[] all = Enumerable.Repeat(true, 14).ToArray();
            for (int k = 5; k > 0; k--) Store(0, "Normal", Now.AddHours(-k), Values(all));

            Thread worker = new Thread(() =>
            {
                foreach (Action job in m_Jobs.GetConsumingEnumerable())
                {
                    try { job(); }
                    catch (Exception e) when (!(e is ThreadAbortException)) { System.Console.Error.WriteLine("CT7Device: " + e); }
                }
            });
            worker.IsBackground = true;
            worker.Name = "CT7Device";
            worker.Start();
        }

        /// <summary>
        /// Takes the bytes of one write on the port; they are handled later on the worker thread.
        /// </summary>
        public void Receive(SerialPort port, byte[] data)
        {
            m_Jobs.Add(() => Input(port, data));
        }

        private void Input(SerialPort port, byte[] data)
        {
            // A new port starts with an empty line buffer, in text mode.
            if (port != m_Link) { m_Link = port; m_Rx.Clear(); m_Frames = null; }
            m_Rx.AddRange(data);
            while (m_Rx.Count > 0)
            {
                if (m_Frames != null)
                {
                    // A frame starts with 0; anything else, or 10 s without a frame, is text again.
                    if (m_Rx[0] != 0 || (DateTime.Now - m_LastFrame).TotalSeconds > 10) { m_Frames = null; continue; }
                    if (m_Rx.Count < 3 || m_Rx.Count < m_Rx[1] + 3) return;
                    int n = m_Rx[1];
                    byte[] frame = m_Rx.GetRange(2, n).ToArray();
                    byte sum = m_Rx[n + 2];
                    m_Rx.RemoveRange(0, n + 3);
                    Reply(Frame(frame, sum));
                }
                else
                {
                    int end = m_Rx.IndexOf((byte)'\n');
                    if (end < 0) return;
                    string line = Encoding.ASCII.GetString(m_Rx.GetRange(0, end).ToArray()).TrimEnd('\r');
                    m_Rx.RemoveRange(0, end + 1);
                    if (line.Length == 0)
                    {
                        // A bare "\n" asks for the next line of a multi-line answer, else the last one again.
                        if (m_Pending.Count > 0) { Thread.Sleep(100); Reply(m_Pending.Dequeue()); }
                        else Reply(m_Last);
                    }
                    else
                    {
                        m_Pending.Clear();
                        Reply(Command(line));
                    }
                }
            }
        }

        /// <summary>
        /// Sends one reply in a single write, so "SLDP\nSLDPOK" arrives as one piece.
        /// </summary>
        private void Reply(string text)
        {
            m_Last = text;
            SerialPort port = m_Link;
            if (port != null) port.Deliver(text + "\n");
        }

        private string Command(string line)
        {
            string[] f = line.Split(';');
            if (line.StartsWith("SM")) return Measure(f);
            string key = line.Length < 4 ? line : line.Substring(0, 4);
            string arg = line.Substring(key.Length);
            int a, b;
            switch (key)
            {
                case "GCON": return m_Oled ? "GCONOK" : "GCONDSPOK";
                case "SLPO": m_Oled = true; return "SLPOOK";
                case "SLDP": m_Oled = false; return "SLDP\nSLDPOK";
                case "SLDO": m_Oled = true; return "SLDOOK";
                case "SLOU": return "SLOUOK";
                case "GSNB": return "GSNB" + m_Serial + ";" + m_Mem.Count;
                case "GCMS":
                    return (Slot(arg, out a)) ? "GCMS" + arg + ";" + m_Cfg[a] : "GCMSKO";
                case "SCMS":
                    string head = (f[0] + "??").Substring(0, 6);
                    if (f.Length != 16 || !Slot(f[0].Substring(4), out a)
                        || f.Skip(2).Any(x => x != "0" && x != "1")) return head + "KO";
                    m_Cfg[a] = string.Join(";", f, 1, 15);
                    return head + "OK";
                case "GLMS":
                    if (m_Mem.Count == 0) return "GLMSKO";
                    m_Cursor = m_Mem.Count - 1;
                    return "GLMS" + m_Mem[m_Cursor];
                case "GPMS":
                    if (m_Cursor <= 0) { m_Cursor = -1; return "GPMSKO"; }
                    return "GPMS" + m_Mem[--m_Cursor];
                case "CLMS": m_Mem.Clear(); m_Cursor = -1; return "CLMSOK";
                case "STIM":
                    DateTime t;
                    if (!DateTime.TryParseExact(arg, DateFormat, s_Inv, DateTimeStyles.None, out t)) return "STIMKO";
                    m_ClockOffset = t - DateTime.Now;
                    return "STIMOK";
                case "GTIM": return "GTIM" + Now.ToString(DateFormat, s_Inv);
                case "G137":
                    // The DS1307 registers in BCD.
                    t = Now;
                    return "G137;" + string.Join(";", Ds1307(t).Select(x => x.ToString("00")));
                case "GVER":
                    m_Pending.Enqueue("Built " + m_DspDate);
                    m_Pending.Enqueue("GVEROK");
                    return "CT7 DSP v" + m_DspVer;
                case "GSVE": return "GSVE;" + m_DspVer + ";" + m_DspDate + ";" + m_OledVer + ";" + m_OledDate;
                case "RCDT":
                    return "RCDT;" + m_CalR.ToString("yyyy;M;d;H", s_Inv) + ";" + m_CalD.ToString("yyyy;M;d;H", s_Inv) + ";" + F(m_CalRT, "0.0") + ";" + F(m_CalDT, "0.0");
                case "TDET": return "TDET;" + F(Tdet, "0.0");
                case "TBAT": return "TBAT;" + F(T0 + 1 + (m_Charging ? 2 : 0), "0.0");
                case "TLED": return "TLED;" + F(T0 + 3 + (m_Led >= 0 ? 6 : 0), "0.0");
                case "VBAT": return "VBAT;" + F(Vbat, "0.00");
                case "GBST": return "GBST;" + F(Math.Floor(Charge()), "0") + ";" + (m_Charging ? "Charging" : "Discharging") + ";" + F(Vbat, "0.00");
                case "GTRH": return "GTRH;" + F(45 + 5 * Math.Sin(Seconds / 5000), "0.0") + ";" + F(T0, "0.0");
                case "GAUX":
                case "GAUY":
                    // Power-on pattern 0xFF99: bits 2 and 6 low feed V-LED, bits 1 and 5 low feed the analog +/-5 V.
                    // The instrument is on USB (5 V), so the DC/DC converter sees USB behind its diode.
                    double[] v = { (m_IO & 0x44) != 0 ? 0.6 : 8.5, 3.3, 5.0, Vbat, 5.0, (m_IO & 0x22) != 0 ? 0.2 : 5.0, 3.3, 4.25 };
                    return key + ";" + string.Join(";", v.Select(x => F(x + 0.02 * (m_Rnd.NextDouble() - 0.5), "0.00")));
                case "WIOP":
                    if (!Int(f, 1, 0, 65535, out a)) return key + "KO";
                    m_IO = a;
                    return key + "OK";
                case "WGIO":
                    if (f.Length != 2 || f[1].Length != 8 || f[1].Any(c => c != '0' && c != '1')) return key + "KO";
                    m_Gpio = Convert.ToInt32(f[1], 2);
                    return key + "OK";
                case "RGIO": return "RGIO;" + m_Gpio;
                case "SLED":
                    if (!Int(f, 1, -1, 7, out a)) return key + "KO";
                    m_Led = a;
                    return key + "OK";
                case "SILD":
                case "SCHS":
                case "SRFT":
                    if (!Int(f, 1, 0, 1, out a)) return key + "KO";
                    Charge();
                    if (key == "SILD") m_ILed = a == 1;
                    else if (key == "SCHS") m_Charging = a == 1;
                    else m_Precise = a == 1;
                    return key + "OK";
                case "STOP":
                case "B": return key + "OK";
                case "WI2C":
                    int w1, w2;
                    if (f.Length != 5 || !Int(f, 1, 0, 127, out a) || !Int(f, 2, -65535, 65535, out w1) || !Int(f, 3, -65535, 65535, out w2) || !Int(f, 4, 0, 2, out b)) return key + "KO";
                    if (!m_I2C.ContainsKey(a)) m_I2C[a] = new int[2];
                    if (b > 0) m_I2C[a][0] = w1;
                    if (b > 1) m_I2C[a][1] = w2;
                    return key + "OK";
                case "RI2C":
                    if (f.Length != 3 || !Int(f, 2, 0, 64, out b)) return key + "KO";
                    if (!(f[1].StartsWith("0x") ? int.TryParse(f[1].Substring(2), NumberStyles.AllowHexSpecifier, s_Inv, out a) : int.TryParse(f[1], out a))) return key + "KO";
                    t = Now;
                    // The clock chip (0x68) answers its BCD registers; other addresses what was written, else 0.
                    int[] regs = a == 0x68 ? Ds1307(t).Select(x => x / 10 * 16 + x % 10).ToArray()
                        : m_I2C.ContainsKey(a) ? m_I2C[a] : new int[0];
                    return "RI2C;" + string.Join(";", Enumerable.Range(0, Math.Max(1, b)).Select(i => i < regs.Length ? regs[i] : 0));
                case "ASIS":
                    if (f.Length != 6 || !Int(f, 1, 0, 1, out a)) return key + "KO";
                    m_Asis = a == 1;
                    return "ASISOK";
                case "RASI":
                    // The analysis of the current settings: reference (signal 0) or sample counts of both paths.
                    if (!m_Asis || f.Length != 6 || !Int(f, 2, 0, 255, out a)) return key + "KO";
                    return "RASI;" + F(Tdet, "0.0") + ";" + string.Join(";", Enumerable.Range(0, 14).Select(i => F(Counts(i % 7, i >= 7)[a == 0 ? 0 : 1], "0")));
                case "PCAL": return Calibrate(false);
                case "PCAD": return Calibrate(true);
                case "RRAW":
                    int led, type, start, n;
                    if (f.Length != 5 || !Int(f, 1, 0, 7, out led) || !Int(f, 2, 0, 1, out type) || !Int(f, 3, 0, 4799, out start)
                        || !Int(f, 4, 1, 4800 - start, out n)) return "RRAWKO";
                    StringBuilder sb = new StringBuilder("RRAW;" + led + ";" + type + ";" + n.ToString("00") + ";");
                    for (int k = start; k < start + n; k++) sb.Append(((ushort)m_Raw[led, type, k]).ToString("X4"));
                    return sb.ToString();
                case "PCUP":
                case "PCOL":
                    m_Frames = key;
                    m_FrameBytes = 0;
                    m_LastFrame = DateTime.Now;
                    return "NB";
                case "REBT":
                    // The new DSP program starts; the link comes back on the OLED side.
                    if (m_NewDsp) m_DspDate = Now.ToString("yyyy-MM-dd", s_Inv);
                    m_NewDsp = false;
                    m_Oled = true;
                    return "REBTOK";
            }
            string name = key.Length == 4 ? key.Substring(1) : "";
            if (m_Par.ContainsKey(name))
            {
                if (key[0] == 'R' && line.Length == 4)
                    return key + ";" + string.Join(";", m_Par[name].Select(x => F(x, s_IntParams.Contains(name) ? "0" : "0.######")));
                if (key[0] == 'W') return WriteParams(key, name, f);
            }
            System.Console.Error.WriteLine("CT7Device: unknown command " + line);
            return key + "KO";
        }

        /// <summary>
        /// W&lt;x&gt;;v0;...: all fields or none are taken. An empty field keeps the old value;
        /// ',' is read as the decimal mark.
        /// </summary>
        private string WriteParams(string key, string name, string[] f)
        {
            double[] p = m_Par[name];
            double[] next = (double[])p.Clone();
            if (f.Length != p.Length + 1) return key + "KO";
            for (int i = 0; i < p.Length; i++)
            {
                string s = f[i + 1].Trim().Replace(',', '.');
                if (s.Length == 0) continue;
                if (!double.TryParse(s, NumberStyles.Float, s_Inv, out next[i])) return key + "KO";
                if (s_IntParams.Contains(name))
                {
                    next[i] = Math.Round(next[i]);
                    if (Math.Abs(next[i]) > 32767) return key + "KO";
                }
            }
            Array.Copy(next, p, p.Length);
            return key + "OK";
        }

        /// <summary>
        /// SM&lt;index:000&gt;;&lt;configuration:00&gt;;&lt;name&gt;;R0..R6 flags;D0..D6 flags;100: measures the
        /// flagged channels, stores the measure and answers with progress lines, then
        /// SM&lt;index&gt;;&lt;temperature&gt;;R0..R6;D0..D6 (unmeasured channels are 0).
        /// </summary>
        private string Measure(string[] f)
        {
            string head = f[0].Length == 5 ? f[0] : "SM000";
            byte id;
            if (f.Length != 18 || f[0].Length != 5 || !f[0].Skip(2).All(char.IsDigit) || !byte.TryParse(f[1], out id)
                || f.Skip(3).Take(14).Any(x => x != "0" && x != "1")) return head + "KO";
            bool[] flags = f.Skip(3).Take(14).Select(x => x == "1").ToArray();
            for (int i = 0; i < 14; i++) if (flags[i]) Raw(i % 7, i >= 7);
            string values = Values(flags);
            Store(id, f[2], Now, values);
            foreach (int p in new[] { 50, 75, 100 }) m_Pending.Enqueue("Progress;" + p);
            m_Pending.Enqueue(head + ";" + values);
            return "Progress;25";
        }

        /// <summary>
        /// "temperature;R0..R6;D0..D6": reflectance and dust in %, from the counts and the
        /// calibration parameters.
        /// </summary>
        private string Values(bool[] flags)
        {
            double T = Tdet;
            double[] r = new double[14];
            for (int i = 0; i < 7; i++)
            {
                if (flags[i]) r[i] = 100 * Sample(i, false) * m_Par["CAL"][i] * (1 + m_Par["TCC"][i] * (T - m_CalRT)) + Noise(m_Precise ? 0.03 : 0.1);
                if (flags[i + 7]) r[i + 7] = m_Par["DNO"][i] + 100 * Sample(i, true) * m_Par["DCA"][i] * (1 + m_Par["TDC"][i] * (T - m_CalDT)) + Noise(m_Precise ? 0.03 : 0.1);
            }
            return F(T, "0.0") + ";" + string.Join(";", r.Select(x => F(x, "0.00")));
        }

        private void Store(int id, string label, DateTime time, string values)
        {
            m_Mem.Add(m_NextAbs++ + ";" + time.ToString(DateFormat, s_Inv) + ";" + id + ";" + label + ";" + values);
        }

        /// <summary>
        /// Five steps of four progress lines and one result line (overall %, the seven uncorrected
        /// readings), then PCALOK or PCADOK. The instrument then corrects Rcal (or Dcal) so that
        /// the mean readings meet the targets, and records the date and temperature.
        /// </summary>
        private string Calibrate(bool dust)
        {
            string key = dust ? "PCAD" : "PCAL";
            double[] sum = new double[7];
            for (int step = 1; step <= 5; step++)
            {
                foreach (int p in new[] { 25, 50, 75, 100 }) m_Pending.Enqueue("Progress;" + p);
                double[] v = Enumerable.Range(0, 7).Select(i => 100 * Sample(i, dust) + Noise(0.1)).ToArray();
                for (int i = 0; i < 7; i++) sum[i] += v[i];
                m_Pending.Enqueue(key + ";" + step * 20 + ";" + string.Join(";", v.Select(x => F(x, "0.00"))));
            }
            m_Pending.Enqueue(key + "OK");
            for (int i = 0; i < 7; i++)
            {
                if (dust) m_Par["DCA"][i] = Math.Round((m_Par["DTC"][i] - m_Par["DNO"][i]) / (sum[i] / 5), 4);
                else m_Par["CAL"][i] = Math.Round(m_Par["MIR"][i] / (sum[i] / 5), 4);
            }
            if (dust) { m_CalD = Now; m_CalDT = Tdet; } else { m_CalR = Now; m_CalRT = Tdet; }
            return m_Pending.Dequeue();
        }

        /// <summary>
        /// One firmware frame: its data and the checksum byte sent after them.
        /// </summary>
        private string Frame(byte[] data, byte sum)
        {
            m_LastFrame = DateTime.Now;
            if ((data.Sum(x => x) & 0xFF) != sum || m_FrameBytes + data.Length > 0x10000) { m_Frames = null; return "KO"; }
            if (data.Length > 0) { m_FrameBytes += data.Length; return "NB"; }
            string kind = m_Frames;
            m_Frames = null;
            if (kind == "PCUP") { m_NewDsp = m_FrameBytes > 0; return "PCUPOK"; }
            // The OLED programs itself and reports unasked when done.
            if (m_OledTimer != null) m_OledTimer.Dispose();
            m_OledTimer = new Timer(o => m_Jobs.Add(() => { m_OledDate = Now.ToString("yyyy-MM-dd", s_Inv); Reply("PCOLOK"); }), null, 1500, Timeout.Infinite);
            return "Programming OLED";
        }

        /// <summary>
        /// Reference and sample counts of channel i on the R or D path, linear in modulation and
        /// LEDdc, x10 per 20 reference-gain units and per 60 sample-gain units, saturating at 65535.
        /// </summary>
        private double[] Counts(int i, bool dust)
        {
            double drive = m_Par["MOD"][dust ? i + 7 : i] * m_Par["LDC"][i] / 128;
            double x = dust ? s_Dust[i] : s_Rho[i] * (1 + 0.002 * Math.Sin(Seconds / 600 + i));
            return new[] { Clip(Kr * drive * Math.Pow(10, m_Par[dust ? "GDR" : "GRR"][i] / 20)), Clip(Ks * x * drive * Math.Pow(10, m_Par[dust ? "GDS" : "GRS"][i] / 60)) };
        }

        /// <summary>
        /// The sample reflectance (or scatter) the instrument derives from the counts; it is wrong
        /// when a path saturates.
        /// </summary>
        private double Sample(int i, bool dust)
        {
            double[] c = Counts(i, dust);
            return c[1] / c[0] * Kr * Math.Pow(10, m_Par[dust ? "GDR" : "GRR"][i] / 20) / (Ks * Math.Pow(10, m_Par[dust ? "GDS" : "GRS"][i] / 60));
        }

        /// <summary>
        /// Fills the raw buffers of one LED from its counts and the phase settings (PCS) of the path.
        /// </summary>
        private void Raw(int led, bool dust)
        {
            double[] c = Counts(led, dust), pcs = m_Par["PCS"];
            int o = dust ? 3 : 0;
            double sig = m_ILed ? 300 * m_Par["MOD"][dust ? led + 7 : led] * m_Par["LDC"][led] / 128 : c[1] / 100;
            Raw(led, Math.Max(20, c[0] / 100), Math.Max(20, sig), 2 * Math.PI * (pcs[o + 1] * 4 + pcs[o] / 8) / 48, 2 * Math.PI * pcs[o + 2] * 4 / 48);
        }

        private void Raw(int led, double refAmp, double sigAmp, double refPhase, double sigPhase)
        {
            for (int k = 0; k < 4800; k++)
            {
                double a = 2 * Math.PI * k / 48;
                m_Raw[led, 0, k] = (short)Math.Round(refAmp * Math.Sin(a - refPhase) + Noise(6));
                m_Raw[led, 1, k] = (short)Math.Round(sigAmp * (m_ILed ? Math.Sign(Math.Sin(a - sigPhase)) : Math.Sin(a - sigPhase)) + Noise(6));
            }
        }

        private DateTime Now { get { return DateTime.Now + m_ClockOffset; } }
        private double Seconds { get { return (Now - new DateTime(2000, 1, 1)).TotalSeconds; } }
        private double T0 { get { return 23 + 0.5 * Math.Sin(2 * Math.PI * Seconds / 3600); } }
        private double Tdet { get { return T0 + 1.5; } }
        private double Vbat { get { return 2.2 + Charge() / 100; } }

        /// <summary>
        /// The battery charge in %, rising while the charger is on and falling otherwise.
        /// </summary>
        private double Charge()
        {
            DateTime now = DateTime.Now;
            m_Charge = Math.Max(0, Math.Min(100, m_Charge + (now - m_ChargeTime).TotalMinutes * (m_Charging ? 1 : -0.05)));
            m_ChargeTime = now;
            return m_Charge;
        }

        private static bool Int(string[] f, int i, int min, int max, out int v)
        {
            v = 0;
            return f.Length > i && int.TryParse(f[i], NumberStyles.AllowLeadingSign, s_Inv, out v) && v >= min && v <= max;
        }

        private static bool Slot(string s, out int n)
        {
            n = 0;
            return s.Length == 2 && s.All(char.IsDigit) && (n = int.Parse(s)) < 64;
        }

        private static double[] Fill(int n, double v) { return Enumerable.Repeat(v, n).ToArray(); }
        private static double Clip(double c) { return Math.Max(1, Math.Min(65535, Math.Round(c))); }
        private static string F(double v, string format) { return v.ToString(format, s_Inv); }
        // The clock chip's registers: seconds, minutes, hours, weekday, day, month, year.
        private static int[] Ds1307(DateTime t) { return new[] { t.Second, t.Minute, t.Hour, (int)t.DayOfWeek + 1, t.Day, t.Month, t.Year % 100 }; }
        private double Noise(double a) { return a * (2 * m_Rnd.NextDouble() - 1); }
    }
}
