/*
 * Opens every panel of the console and every dialog, then walks its controls to check that each
 * visible control has a size, that named buttons, labels and group boxes have text, and that no
 * two siblings overlap. Every fault is collected in one list, so a single failing assertion
 * reports all of them. The source files are then scanned with regular expressions: every string
 * key the code reads must have a text in the resource table, and every tooltip set by the designer
 * code must be non-empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace CT7.Tests
{
    /// <summary>
    /// Every screen opens from its resources with a usable layout, and the string table
    /// gives a text for every key the code reads.
    /// </summary>
    public class ScreenTests
    {
        [Fact]
        public void EveryScreenOpensWithTextsAndANonOverlappingLayoutAndEveryMessageKeyHasAText()
        {
            Console main = App.Main;
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            List<string> faults = new List<string>();

            // The main form is checked before any panel is opened.
            App.Do(() => Check(main, faults));
            foreach (string[] nav in new[] { new[] { "m_AboutBtn", "m_About" }, new[] { "m_MeasureConfigurationBtn", "m_MeasurementConfiguration" },
                new[] { "m_DataPanelBtn", "m_DataManagement" }, new[] { "m_DeviceManagementBtn", "m_DeviceManagement" } })
            {
                App.Click(main, nav[0]);
                App.Do(() =>
                {
                    Control panel = App.Panel<Control>(nav[1]);
                    // A panel counts as shown only when it is visible and at least 400 by 300
                    // pixels.
                    if (!panel.Visible || panel.Width < 400 || panel.Height < 300) faults.Add(nav[1] + " not shown in full: " + panel.Bounds);
                    Check(panel, faults);
                });
            }

            // The dialogs, built as the program builds them (GraphPop reads its static labels; its
            // layout and texts are set in code, only its icon comes from resources).
            bool calibR = Console.m_CalibrationRDone, calibD = Console.m_CalibrationDDone;
            GraphPop.GLabels labels = GraphPop.GProp;
            try
            {
                GraphPop.GProp = new GraphPop.GLabels { Title = "Raw data. LED 0", plotCount = 2, dataCount = 1, GraphLabelRed = "Reference",
                    GraphLabelGreen = "Signal", Ymax = 500, Ymin = -500, Xmax = 100, Xmin = 0 };
                foreach (Func<Form> make in new Func<Form>[] { () => new SerialPortSelection(""), () => new Calibration(), () => new GraphPop() })
                    App.Do(() =>
                    {
                        using (Form f = make())
                        {
                            f.Show();
                            if (string.IsNullOrWhiteSpace(f.Text) || f.ClientSize.Width < 200 || f.ClientSize.Height < 100)
                                faults.Add(f.GetType().Name + ": title '" + f.Text + "', size " + f.ClientSize);
                            // Texts are not checked on GraphPop, since its labels are set in code,
                            // not loaded from resources.
                            Check(f, faults, !(f is GraphPop));
                            f.Close();
                        }
                    });
            }
            finally
            {
                Console.m_CalibrationRDone = calibR;
                Console.m_CalibrationDDone = calibD;
                GraphPop.GProp = labels;
            }
            // Returns to the device panel, which the other tests expect to find shown.
            App.Click(main, "m_DeviceManagementBtn");

            // Every CT7.Strings key the code asks for (Console.ResMan() or m_RM) has a text.
            ResourceManager rm = (ResourceManager)App.Call(typeof(Console), "ResMan");
            // Src() is the src folder next to the tests folder; the pattern captures the literal
            // key in each ResMan().GetString or m_RM.GetString call.
            string[] keys = Directory.GetFiles(Src(), "*.cs")
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"(?:ResMan\(\)|m_RM)\.GetString\(""([^""]+)""\)").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToArray();
            // A known key and a minimum count prove the scan found the sources, so an empty result
            // cannot pass.
            Assert.Contains("LED Set ON/OFF Command error", keys);
            Assert.True(keys.Length >= 60, keys.Length + " keys found");
            faults.AddRange(keys.Where(k => string.IsNullOrWhiteSpace(rm.GetString(k))).Select(k => "no text for string " + k));

            // The tooltips the designer code reads from the resources.
            foreach (string[] screen in new[] { new[] { "Console.Designer.cs", "" }, new[] { "About.cs", "m_About" }, new[] { "DataPanel.Designer.cs", "m_DataManagement" } })
                App.Do(() =>
                {
                    // An empty panel name means the tooltips belong to the main form.
                    object owner = screen[1] == "" ? main : App.Panel<object>(screen[1]);
                    foreach (Match m in Regex.Matches(File.ReadAllText(Path.Combine(Src(), screen[0])), @"this\.(\w+)\.SetToolTip\(this\.(\w+), resources\.GetString"))
                        if (string.IsNullOrWhiteSpace(App.Get<ToolTip>(owner, m.Groups[1].Value).GetToolTip(App.Get<Control>(owner, m.Groups[2].Value))))
                            faults.Add("no tooltip for " + screen[0] + " " + m.Groups[2].Value);
                });

            // One assertion with every fault, one per line.
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        /// <summary>
        /// Visible controls of a screen: each has a size, buttons, check boxes, group boxes and
        /// labels named in the designer have a text, and no two siblings overlap. Each tab page is
        /// looked at in turn.
        /// </summary>
        static void Check(Control owner, List<string> faults, bool texts = true)
        {
            // A tab control shows one page at a time, so each page is selected, checked and the
            // old selection put back. The pages are not compared with one another for overlap.
            if (owner is TabControl tabs)
            {
                int selected = tabs.SelectedIndex;
                for (int i = 0; i < tabs.TabCount; i++)
                {
                    tabs.SelectedIndex = i;
                    if (string.IsNullOrWhiteSpace(tabs.TabPages[i].Text)) faults.Add(Name(tabs.TabPages[i]) + " has no text");
                    Check(tabs.TabPages[i], faults, texts);
                }
                tabs.SelectedIndex = selected;
                return;
            }
            List<Control> shown = owner.Controls.Cast<Control>().Where(c => c.Visible).ToList();
            foreach (Control c in shown)
            {
                if (c.Width <= 0 || c.Height <= 0) faults.Add(Name(c) + " has no size");
                // Controls without a designer name are not held to having text.
                if (texts && c.Name != "" && (c is ButtonBase || c is GroupBox || c is Label) && string.IsNullOrWhiteSpace(c.Text))
                    faults.Add(Name(c) + " has no text");
                foreach (Control d in shown)
                    if (string.CompareOrdinal(c.Name, d.Name) < 0 && c.Bounds.IntersectsWith(d.Bounds))
                        faults.Add(Name(c) + " " + c.Bounds + " overlaps " + d.Name + " " + d.Bounds);
                // Grids and up-down boxes are not walked into: their inner parts are not checked.
                if (!(c is DataGridView) && !(c is UpDownBase)) Check(c, faults, texts);
            }
        }

        static string Name(Control c)
        {
            // Builds a dotted path from the form down, using the type name for an unnamed control.
            return (c.Parent == null ? "" : Name(c.Parent) + ".") + (c.Name == "" ? c.GetType().Name : c.Name);
        }

        static string Src([CallerFilePath] string here = "")
        {
            // The caller's file path is fixed at compile time: two levels up from this file, then
            // src.
            return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(here)), "src");
        }
    }
}
