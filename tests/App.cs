using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CT7.Tests
{
    /// <summary>
    /// The program as Program.Main starts it, on its own UI thread, shared by all tests. Test code
    /// runs on that thread through Do, and a timer there answers the message boxes and file
    /// dialogs the program opens, as a user would.
    /// </summary>
    public static class App
    {
        public const string Key = "HKEY_CURRENT_USER\\SOFTWARE\\CT7";
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        /// <summary>Texts of the message boxes shown so far, as "caption|text".</summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>Answers for the next message boxes; when empty the first button is taken (Ignore for Abort/Retry/Ignore).</summary>
        public static readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        /// <summary>Paths typed into the next file dialogs; null cancels the dialog.</summary>
        public static readonly Queue<string> Files = new Queue<string>();
        /// <summary>Called on the UI thread for each other open form; returns true when it dealt with it.</summary>
        public static Func<Form, bool> OnForm;

        static Console m_Main;

        public static Console Main
        {
            get
            {
                lock (Messages)
                {
                    if (m_Main == null) Start();
                }
                return m_Main;
            }
        }

        static bool s_Starting;

        static void Start()
        {
            s_Starting = true;
            Registry.SetValue(Key, "CT7ComPortName", "/dev/ttyS0");
            // Mono's file dialog falls back to ~/Desktop when its start folder is missing.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Desktop"));
            Thread ui = new Thread(() =>
            {
                System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer { Interval = 100 };
                watcher.Tick += (s, e) => AnswerDialogs();
                watcher.Start();
                typeof(Console).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            if (!Wait(() => Get<Console>(typeof(Console), "m_Console").IsHandleCreated, 30000))
                throw new TimeoutException("the main window did not open");
            m_Main = Get<Console>(typeof(Console), "m_Console");
            // When the runner exits, the program is closed first: Mono's shutdown could otherwise
            // abort the UI thread inside a paint and hang there.
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                m_Main.BeginInvoke((MethodInvoker)Application.Exit);
                ui.Join(20000);
            };
            Wait(() => Console.CT7Connected, 30000);
        }

        static readonly HashSet<Form> Handling = new HashSet<Form>();

        static void AnswerDialogs()
        {
            foreach (Form f in new List<Form>(EnumerateForms()))
            {
                if (!f.Visible || f is Console || Handling.Contains(f)) continue;
                Type t = f.GetType();
                if (t.Name == "MessageBoxForm")
                {
                    lock (Messages) Messages.Add(f.Text + "|" + (string)Get(f, "msgbox_text"));
                    MessageBoxButtons b = (MessageBoxButtons)Get(f, "msgbox_buttons");
                    DialogResult r;
                    lock (Messages)
                        r = Answers.Count > 0 ? Answers.Dequeue()
                            : b == MessageBoxButtons.YesNo || b == MessageBoxButtons.YesNoCancel ? DialogResult.Yes
                            : b == MessageBoxButtons.AbortRetryIgnore ? DialogResult.Ignore
                            : b == MessageBoxButtons.RetryCancel ? DialogResult.Cancel : DialogResult.OK;
                    f.DialogResult = r;
                    continue;
                }
                // Clicks run after this tick, so a message box they open is answered by later ticks.
                Action act = null;
                if (t.Name == "DialogForm" && Get(f, "owner") is FileDialog d)
                {
                    string path;
                    lock (Messages) path = Files.Count > 0 ? Files.Dequeue() : null;
                    act = () =>
                    {
                        if (path == null) ((Button)Get(d, "cancelButton")).PerformClick();
                        else
                        {
                            ((ComboBox)Get(d, "fileNameComboBox")).Text = path;
                            ((Button)Get(d, "openSaveButton")).PerformClick();
                        }
                    };
                }
                else if (OnForm != null)
                {
                    Func<Form, bool> handler = OnForm;
                    act = () => handler(f);
                }
                if (act == null) continue;
                Handling.Add(f);
                f.BeginInvoke((MethodInvoker)delegate
                {
                    try { act(); }
                    finally { Handling.Remove(f); }
                });
            }
        }

        static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        /// <summary>Runs code on the program's UI thread and returns its result.</summary>
        public static T Do<T>(Func<T> f)
        {
            Console main = Main;
            T result = default(T);
            Exception error = null;
            main.Invoke((MethodInvoker)delegate
            {
                try { result = f(); }
                catch (Exception e) { error = e; }
            });
            if (error != null) throw new Exception("on the UI thread: " + error.Message, error);
            return result;
        }

        public static void Do(Action a)
        {
            Do(() => { a(); return 0; });
        }

        /// <summary>Waits until the condition, checked on the UI thread, holds.</summary>
        public static bool Wait(Func<bool> condition, int ms = 20000)
        {
            if (!s_Starting) { Console unused = Main; }
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                bool ok = m_Main == null ? SafeCheck(condition)
                    : Do(() => SafeCheck(condition));
                if (ok) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        static bool SafeCheck(Func<bool> condition)
        {
            try { return condition(); }
            catch (Exception) { return false; }
        }

        public static object Get(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            object target = o is Type ? null : o;
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) return f.GetValue(target);
                PropertyInfo p = t.GetProperty(name, All);
                if (p != null) return p.GetValue(target, null);
            }
            throw new MissingMemberException(o.ToString(), name);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Get(o, name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All))
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                        return m.Invoke(o is Type ? null : o, args);
            throw new MissingMethodException(o.ToString(), name);
        }

        /// <summary>Clicks the named control of a panel or form as a user would (its Click event), on the UI thread.</summary>
        public static void Click(object owner, string control)
        {
            Do(() => Call(Get(owner, control), "OnClick", EventArgs.Empty));
        }

        /// <summary>The panels the console created: m_DeviceManagement, m_DataManagement, m_About, m_MeasurementConfiguration.</summary>
        public static T Panel<T>(string name)
        {
            Console unused = Main;
            return Get<T>(typeof(Console), name);
        }

        /// <summary>The instrument stand-in's work queue: a job added there holds back its replies while it runs.</summary>
        public static BlockingCollection<Action> InstrumentJobs
        {
            get { return (BlockingCollection<Action>)Get(Get(typeof(SerialPort), "s_Device"), "m_Jobs"); }
        }

        /// <summary>Waits until the stand-in has sent the replies it held back.</summary>
        public static void Flush()
        {
            ManualResetEventSlim done = new ManualResetEventSlim();
            InstrumentJobs.Add(done.Set);
            if (!done.Wait(30000)) throw new TimeoutException("the instrument stand-in did not catch up");
        }

        public static void ClearMessages()
        {
            lock (Messages) { Messages.Clear(); Answers.Clear(); Files.Clear(); }
        }

        public static string LastMessage
        {
            get { lock (Messages) return Messages.Count > 0 ? Messages[Messages.Count - 1] : ""; }
        }
    }
}
