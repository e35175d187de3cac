using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CT7
{
    /// <summary>
    /// Archive header: record count, device serials and time stamps (ticks) of the first and last
    /// archived measures, and the serial number of the instrument the archive belongs to.
    /// </summary>
    public struct St_MeasureFileHeader
    {
        public int MeasureNumber;
        public int FirstIndex;
        public int LastIndex;
        public long FirstDateTime;
        public long LastDateTime;
        public string CT7SerialNumber;
    }

    /// <summary>
    /// One measure read from the instrument (GLMS/GPMS reply fields, in the same order).
    /// </summary>
    public struct St_Measure
    {
        public int Serial;
        public long TimeStamp;
        public byte ID;
        public string Label;
        public float Temperature;
        public float Rx0, Rx1, Rx2, Rx3, Rx4, Rx5, Rx6;
        public float Sx0, Sx1, Sx2, Sx3, Sx4, Sx5, Sx6;
    }

    //---------------------------------------------------
    //          CT7MeasureFile
    //---------------------------------------------------
    // Measurement archive of one instrument, kept as a text file:
    //  line 1: "CT7 measure archive file"
    //  line 2: SN=<serial>;MeasureNumber=<n>;FirstIndex=<i>;LastIndex=<j>;FirstDateTime=<ticks>;LastDateTime=<ticks>
    //  then one line per measure, in archive order, tab separated:
    //  Serial, TimeStamp (ticks), ID, Label, Temperature, R0..R6, D0..D6 (invariant culture)
    // The whole file is loaded on open; the indexer works on memory and the header setter
    // rewrites the file. The path is kept in registry value CT7ResultFile.
    //---------------------------------------------------
    public class CT7MeasureFile
    {
        public enum CT7MeasureFileStatus { NOT_INITIALISED, OK }

        private const string m_FileKind = "CT7 measure archive file";
        private string m_FileName = "";
        private CT7MeasureFileStatus m_Status = CT7MeasureFileStatus.NOT_INITIALISED;
        private St_MeasureFileHeader m_Header;
        private List<St_Measure> m_Measures = new List<St_Measure>();

        /// <summary>
        /// Reopens the archive remembered in CT7ResultFile; without one, or when it is missing or
        /// broken, the status stays NOT_INITIALISED.
        /// </summary>
        public CT7MeasureFile()
        {
            m_Header.CT7SerialNumber = "";
            string FileName = (string)Registry.GetValue(Console.m_HKEY_CT7, "CT7ResultFile", "");
            if ((FileName != null) && (FileName != "NA")) m_FileName = FileName;
            Open(false);
        }

        public CT7MeasureFileStatus Status
        {
            get { return m_Status; }
        }

        public string MeasureFileName
        {
            get { return m_FileName; }
        }

        /// <summary>
        /// Get gives a copy of the header; set stores it and rewrites the archive file.
        /// </summary>
        public St_MeasureFileHeader Header
        {
            get { return m_Header; }
            set
            {
                m_Header = value;
                try
                {
                    Save(m_FileName, m_Header, m_Measures);
                    m_Status = CT7MeasureFileStatus.OK;
                }
                catch (Exception)
                {
                    MessageBox.Show(Console.ResMan().GetString("ArchiveFileError") + "\n" + m_FileName, Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // back to what the file holds
                    m_Status = CT7MeasureFileStatus.NOT_INITIALISED;
                    Open(false);
                }
            }
        }

        /// <summary>
        /// Measure by position 0..MeasureNumber-1. Setting at the end appends; a position out of
        /// range reads as an empty measure.
        /// </summary>
        public St_Measure this[long index]
        {
            get { return (index >= 0 && index < m_Measures.Count) ? m_Measures[(int)index] : new St_Measure(); }
            set
            {
                if (index == m_Measures.Count) m_Measures.Add(value);
                else m_Measures[(int)index] = value;
            }
        }

        //---------------------------------------------------
        //          Open
        //---------------------------------------------------
        // SelectFile false: reloads MeasureFileName, never creates a file; true when the archive is usable.
        // SelectFile true: file dialog starting in CT7ResultsFolder; an existing archive is loaded,
        //  a new name creates an empty archive. False on cancel or a bad file (state unchanged).
        //---------------------------------------------------
        public bool Open(bool SelectFile)
        {
            if (!SelectFile)
            {
                if (m_Status == CT7MeasureFileStatus.OK) return true;
                return Load(m_FileName);
            }

            string Folder = Convert.ToString(Registry.GetValue(Console.m_HKEY_CT7, "CT7ResultsFolder",
                Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\CT7\\Results")).Replace('\\', Path.DirectorySeparatorChar);
            try { Directory.CreateDirectory(Folder); } catch (Exception) { }
            string FileName;
            using (OpenFileDialog Dialog = new OpenFileDialog())
            {
                Dialog.CheckFileExists = false;
                Dialog.Filter = "(*.ct7)|*.ct7|(*.*)|*.*";
                Dialog.DefaultExt = "ct7";
                Dialog.InitialDirectory = Folder;
                Dialog.FileName = Path.GetFileName(m_FileName);
                if (Dialog.ShowDialog() != DialogResult.OK) return false;
                FileName = Dialog.FileName;
            }
            if (!File.Exists(FileName))
            {
                // New name: an empty archive is written, then opened like any other
                try { Save(FileName, new St_MeasureFileHeader { CT7SerialNumber = "" }, new List<St_Measure>()); }
                catch (Exception) { }
            }
            // Load leaves the current archive as it was when it fails
            if (!Load(FileName))
            {
                MessageBox.Show(Console.ResMan().GetString("ArchiveFileError") + "\n" + FileName, Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            Registry.SetValue(Console.m_HKEY_CT7, "CT7ResultFile", m_FileName);
            return true;
        }

        // Reads a whole archive; on success it becomes the current one with status OK.
        private bool Load(string FileName)
        {
            if (FileName == "" || !File.Exists(FileName)) return false;
            try
            {
                St_MeasureFileHeader Header = new St_MeasureFileHeader();
                List<St_Measure> Measures = new List<St_Measure>();
                using (StreamReader sr = new StreamReader(FileName))
                {
                    if (sr.ReadLine() != m_FileKind) return false;
                    Dictionary<string, string> Values = new Dictionary<string, string>();
                    foreach (string Field in sr.ReadLine().Split(';'))
                    {
                        int Equal = Field.IndexOf('=');
                        if (Equal > 0) Values[Field.Substring(0, Equal)] = Field.Substring(Equal + 1);
                    }
                    Header.CT7SerialNumber = Values["SN"];
                    Header.MeasureNumber = int.Parse(Values["MeasureNumber"], CultureInfo.InvariantCulture);
                    Header.FirstIndex = int.Parse(Values["FirstIndex"], CultureInfo.InvariantCulture);
                    Header.LastIndex = int.Parse(Values["LastIndex"], CultureInfo.InvariantCulture);
                    Header.FirstDateTime = long.Parse(Values["FirstDateTime"], CultureInfo.InvariantCulture);
                    Header.LastDateTime = long.Parse(Values["LastDateTime"], CultureInfo.InvariantCulture);
                    for (int i = 0; i < Header.MeasureNumber; i++)
                    {
                        string[] f = sr.ReadLine().Split('\t');
                        float[] v = new float[15];
                        for (int n = 0; n < 15; n++) v[n] = float.Parse(f[4 + n], CultureInfo.InvariantCulture);
                        St_Measure Measure = new St_Measure();
                        Measure.Serial = int.Parse(f[0], CultureInfo.InvariantCulture);
                        Measure.TimeStamp = long.Parse(f[1], CultureInfo.InvariantCulture);
                        Measure.ID = byte.Parse(f[2], CultureInfo.InvariantCulture);
                        Measure.Label = f[3];
                        Measure.Temperature = v[0];
                        Measure.Rx0 = v[1]; Measure.Rx1 = v[2]; Measure.Rx2 = v[3]; Measure.Rx3 = v[4];
                        Measure.Rx4 = v[5]; Measure.Rx5 = v[6]; Measure.Rx6 = v[7];
                        Measure.Sx0 = v[8]; Measure.Sx1 = v[9]; Measure.Sx2 = v[10]; Measure.Sx3 = v[11];
                        Measure.Sx4 = v[12]; Measure.Sx5 = v[13]; Measure.Sx6 = v[14];
                        Measures.Add(Measure);
                    }
                }
                m_Header = Header;
                m_Measures = Measures;
                m_FileName = FileName;
                m_Status = CT7MeasureFileStatus.OK;
                return true;
            }
            catch (Exception)
            {
                // missing line, missing header value or bad number: broken archive
                return false;
            }
        }

        // Writes header and measures to a temporary file, then puts it in place of the archive.
        private static void Save(string FileName, St_MeasureFileHeader h, List<St_Measure> measures)
        {
            string Temp = FileName + ".tmp";
            using (StreamWriter sw = new StreamWriter(Temp, false))
            {
                sw.WriteLine(m_FileKind);
                sw.WriteLine("SN=" + h.CT7SerialNumber + ";MeasureNumber=" + h.MeasureNumber +
                             ";FirstIndex=" + h.FirstIndex + ";LastIndex=" + h.LastIndex +
                             ";FirstDateTime=" + h.FirstDateTime + ";LastDateTime=" + h.LastDateTime);
                for (int i = 0; i < h.MeasureNumber && i < measures.Count; i++)
                {
                    St_Measure m = measures[i];
                    float[] v = { m.Temperature, m.Rx0, m.Rx1, m.Rx2, m.Rx3, m.Rx4, m.Rx5, m.Rx6,
                                  m.Sx0, m.Sx1, m.Sx2, m.Sx3, m.Sx4, m.Sx5, m.Sx6 };
                    string Line = m.Serial + "\t" + m.TimeStamp + "\t" + m.ID + "\t" + m.Label;
                    foreach (float f in v) Line += "\t" + f.ToString("R", CultureInfo.InvariantCulture);
                    sw.WriteLine(Line);
                }
            }
            if (File.Exists(FileName)) File.Delete(FileName);
            File.Move(Temp, FileName);
        }
    }
}
