/*
 * Holds device state shared by the whole DeviceManagement control: a 300-value buffer, a label set
 * and one CT7Params object. CT7Params gathers the device's identity strings, seven-entry
 * per-channel tables, DSP settings, readings and target values. Each of its properties reads or
 * writes its backing field directly, with no checks, copies or change events, so deciding when
 * values are filled in or used is left to the callers. The three members are static, so every
 * DeviceManagement instance sees the same buffer, labels and parameter object.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace CT7
{
	public partial class DeviceManagement : UserControl
	{
        /// <summary>
        /// Static, so all DeviceManagement instances share one buffer; its length is fixed at 300,
        /// so any writer must stay within indices 0 to 299.
        /// </summary>
        public static double[] data = new double[300];
        /// <summary>
        /// A static reference that nothing here assigns, so it stays null until other code sets it.
        /// </summary>
        public static GraphPop.GLabels m_RAWLabels;

        /// <summary>
        /// Array properties return the stored array itself, so writing an element through a getter
        /// changes this object's state. A setter keeps the caller's array rather than a copy, so
        /// later changes to that array show up here as well.
        /// </summary>
        public class CT7Params
        {
            private string m_Serial;
            private string m_DSPversion;
            private string m_DSPBuiltDate;
            private string m_OLEDversion;
            private string m_OLEDBuiltDate;
            private string m_OLEDGversion;
            private DateTime m_CT7Time;
            private bool m_Connected;
            /// <summary>
            /// The constructor builds this array and every per-channel array below it through
            /// m_GDScoef with seven elements, so channel indices run from 0 to 6. No setter checks
            /// length, so an assigned array of another size replaces that bound.
            /// </summary>
            private string[] m_Channels;
            private double[] m_Rcal;
            private double[] m_TRcal;
            private double[] m_RTCoef;
            private double[] m_RModul;
            private bool[] m_gainRR;
            private bool[] m_gainRS;
            private double[] m_Dcal;
            private double[] m_TDcal;
            private double[] m_DTCoef;
            private double[] m_DModul;
            private bool[] m_gainDR;
            private bool[] m_gainDS;
            private int[] m_LEDdc;
            private double[] m_DNOparam;
            private int[] m_RMCount;
            private int[] m_DMCount;
            private int[] m_IRRcoef;
            private int[] m_IRScoef;
            private int[] m_IDRcoef;
            private int[] m_IDScoef;
            private int[] m_GRRcoef;
            private int[] m_GRScoef;
            private int[] m_GDRcoef;
            private int[] m_GDScoef;
            private int m_DSPFilter;
            private int m_DSPFinePhaseD;
            private int m_DSPFinePhaseR;
            private int m_DSPCoarseDelayR_R;
            private int m_DSPCoarseDelayR_S;
            private int m_DSPCoarseDelayD_R;
            private int m_DSPCoarseDelayD_S;
            private int m_STSselect;
            private double m_Vbat;
            private double m_Tbat;
            private double m_TDet;
            private double m_TLED;
            /// <summary>
            /// The constructor gives this array eight elements, one more than the channel arrays,
            /// so a loop sized for seven entries leaves its last entry unread.
            /// </summary>
            private double[] m_VxADC;
            private int m_CT7Index;
            /// <summary>
            /// Only the two DateTime fields get explicit values in the constructor; the two double
            /// calibration fields beside them keep the default 0.0.
            /// </summary>
            private DateTime m_LastRcalib;
            private double m_LastRcalibT;
            private double m_LastDcalibT;
            private DateTime m_LastDcalib;

            /// <summary>
            /// The constructor fills this group from the outer defaults and from fixed numbers,
            /// with the same values for the R and D groups.
            /// </summary>
            private int m_Con_LEDDC;
            private double m_Con_LEDcurrent;
            private int m_Con_R_TargetRef;
            private int m_Con_R_TargetSig;
            private int m_Con_R_GainMax;
            private int m_Con_D_TargetRef;
            private int m_Con_D_TargetSig;
            private int m_Con_D_GainMax;
            private double m_Con_R_LEDcurrentTarget;
            private double m_Con_D_LEDcurrentTarget;

            public string CT7Serial 
            { 
                get { return m_Serial;}
                set { m_Serial = value;}
            }
            public string DSPversion 
            { 
                get { return m_DSPversion;}
                set { m_DSPversion = value;}
            }
            public string DSPBuiltDate 
            { 
                get { return m_DSPBuiltDate;}
                set { m_DSPBuiltDate = value;}
            }
            public string OLEDversion 
            { 
                get { return m_OLEDversion;}
                set { m_OLEDversion = value;}
            }
            public string OLEDBuiltDate 
            { 
                get { return m_OLEDBuiltDate;}
                set { m_OLEDBuiltDate = value;}
            }
            public string OLEDGversion 
            { 
                get { return m_OLEDGversion;}
                set { m_OLEDGversion = value;}
            }
            public DateTime CT7Time 
            { 
                get { return m_CT7Time;}
                set { m_CT7Time = value;}
            }
            /// <summary>
            /// The constructor never assigns this, so it starts as false until a caller sets it.
            /// </summary>
            public bool Connected 
            { 
                get { return m_Connected;}
                set { m_Connected = value;}
            }
            public string[] Channels 
            { 
                get { return m_Channels;}
                set { m_Channels = value;}
            }
            public double[] Rcal 
            { 
                get { return m_Rcal;}
                set { m_Rcal = value;}
            }
            public double[] TRcal 
            { 
                get { return m_TRcal;}
                set { m_TRcal = value;}
            }
            public double[] RTCoef 
            { 
                get { return m_RTCoef; }
                set { m_RTCoef = value; }
            }
            public double[] RModul 
            { 
                get { return m_RModul;}
                set { m_RModul = value;}
            }
            public bool[] gainRR 
            { 
                get { return m_gainRR;}
                set { m_gainRR = value;}
            }
            public bool[] gainRS 
            { 
                get { return m_gainRS;}
                set { m_gainRS = value;}
            }
            public double[] Dcal 
            { 
                get { return m_Dcal;}
                set { m_Dcal = value;}
            }
            public double[] TDcal 
            { 
                get { return m_TDcal;}
                set { m_TDcal = value;}
            }
            public double[] DTCoef 
            { 
                get { return m_DTCoef;}
                set { m_DTCoef = value;}
            }
            public double[] DModul 
            { 
                get { return m_DModul;}
                set { m_DModul = value;}
            }
            public bool[] gainDR 
            { 
                get { return m_gainDR;}
                set { m_gainDR = value;}
            }
            public bool[] gainDS 
            { 
                get { return m_gainDS;}
                set { m_gainDS = value;}
            }
            public int[] LEDdc 
            { 
                get { return m_LEDdc;}
                set { m_LEDdc = value;}
            }
            public double[] DNOparam 
            { 
                get { return m_DNOparam;}
                set { m_DNOparam = value;}
            }
            public int[] RMCount 
            { 
                get { return m_RMCount;}
                set { m_RMCount = value;}
            }
            public int[] DMCount 
            { 
                get { return m_DMCount;}
                set { m_DMCount = value;}
            }
            public int[] IRRcoef 
            { 
                get { return m_IRRcoef;}
                set { m_IRRcoef = value;}
            }
            public int[] IRScoef 
            { 
                get { return m_IRScoef;}
                set { m_IRScoef = value;}
            }
            public int[] IDRcoef 
            { 
                get { return m_IDRcoef;}
                set { m_IDRcoef = value;}
            }
            public int[] IDScoef 
            { 
                get { return m_IDScoef;}
                set { m_IDScoef = value;}
            }
            public int[] GRRcoef 
            { 
                get { return m_GRRcoef;}
                set { m_GRRcoef = value;}
            }
            public int[] GRScoef 
            { 
                get { return m_GRScoef;}
                set { m_GRScoef = value;}
            }
            public int[] GDRcoef 
            { 
                get { return m_GDRcoef;}
                set { m_GDRcoef = value;}
            }
            public int[] GDScoef 
            { 
                get { return m_GDScoef;}
                set { m_GDScoef = value;}
            }
            public int DSPFilter 
            { 
                get { return m_DSPFilter;}
                set { m_DSPFilter = value;}
            }
            public int DSPFinePhaseD 
            { 
                get { return m_DSPFinePhaseD;}
                set { m_DSPFinePhaseD = value;}
            }
            public int DSPFinePhaseR 
            { 
                get { return m_DSPFinePhaseR;}
                set { m_DSPFinePhaseR = value;}
            }
            public int DSPCoarseDelayR_R 
            { 
                get { return m_DSPCoarseDelayR_R;}
                set { m_DSPCoarseDelayR_R = value;}
            }
            public int DSPCoarseDelayR_S 
            { 
                get { return m_DSPCoarseDelayR_S;}
                set { m_DSPCoarseDelayR_S = value;}
            }
            public int DSPCoarseDelayD_R 
            { 
                get { return m_DSPCoarseDelayD_R;}
                set { m_DSPCoarseDelayD_R = value;}
            }
            public int DSPCoarseDelayD_S 
            { 
                get { return m_DSPCoarseDelayD_S;}
                set { m_DSPCoarseDelayD_S = value;}
            }
            public int STSselect
            {
                get { return m_STSselect; }
                set { m_STSselect = value; }
            }
            public double Vbat 
            { 
                get { return m_Vbat;}
                set { m_Vbat = value;}
            }
            public double Tbat 
            { 
                get { return m_Tbat;}
                set { m_Tbat = value;}
            }
            public double TDet 
            { 
                get { return m_TDet;}
                set { m_TDet = value;}
            }
            public double TLED 
            { 
                get { return m_TLED;}
                set { m_TLED = value;}
            }
           
            public double[] VxADC
            {
                get { return m_VxADC;}
                set { m_VxADC = value;}
            }
            public int CT7Index 
            { 
                get { return m_CT7Index;}
                set { m_CT7Index = value;}
            }
            public DateTime LastRcalib 
            { 
                get { return m_LastRcalib;}
                set { m_LastRcalib = value;}
            }
            public double LastRcalibT 
            { 
                get { return m_LastRcalibT;}
                set { m_LastRcalibT = value;}
            }
            public double LastDcalibT
            { 
                get { return m_LastDcalibT;}
                set { m_LastDcalibT = value;}
            }
            public DateTime LastDcalib 
            { 
                get { return m_LastDcalib;}
                set { m_LastDcalib = value;}
            }

            public int Con_LEDDC
            {
                get { return m_Con_LEDDC;}
                set { m_Con_LEDDC = value;} 
            }
            public double Con_LEDcurrent
            {
                get { return m_Con_LEDcurrent;}
                set { m_Con_LEDcurrent = value;}
            }

            public int Con_R_TargetRef
            {
                get { return m_Con_R_TargetRef;}
                set { m_Con_R_TargetRef = value;}
            }
            public int Con_R_TargetSig
            {
                get { return m_Con_R_TargetSig;}
                set { m_Con_R_TargetSig = value;}
            }
            public int Con_R_GainMax
            {
                get { return m_Con_R_GainMax;}
                set { m_Con_R_GainMax = value;}
            }

            public int Con_D_TargetRef
            {
                get { return m_Con_D_TargetRef;}
                set { m_Con_D_TargetRef = value;}
            }
            public int Con_D_TargetSig
            {
                get { return m_Con_D_TargetSig;}
                set { m_Con_D_TargetSig = value;}
            }
            public int Con_D_GainMax
            {
                get { return m_Con_D_GainMax;}
                set { m_Con_D_GainMax = value;}
            }
            public double Con_R_LEDcurrentTarget
            {
                get { return m_Con_R_LEDcurrentTarget;}
                set { m_Con_R_LEDcurrentTarget = value;}
            }
            public double Con_D_LEDcurrentTarget
            {
                get { return m_Con_D_LEDcurrentTarget;}
                set { m_Con_D_LEDcurrentTarget = value;}
            }

            /// <summary>
            /// Fills every field except Connected, LastRcalibT and LastDcalibT, so no array
            /// property returns null after construction. The strings are fixed display text, not
            /// values read from a device, and every number stays at its starting value until
            /// assigned.
            /// </summary>
            public CT7Params()
            {
                CT7Serial = "002000X";
                DSPversion = "DSP version";
                DSPBuiltDate = "DSP Built";
                OLEDversion = "OLED version";
                OLEDBuiltDate = "OLED Built";
                OLEDGversion = "NA";
                // Seven empty strings, one for each channel index 0 to 6.
                Channels = new string[] { "", "", "", "", "", "", "" };
                // The R calibration, temperature and modulation tables each start with 0.6 in all
                // seven entries, and the D tables below follow the same pattern.
                Rcal = new double[] { 0.6, 0.6, 0.6, 0.6, 0.6, 0.6, 0.6 };
                TRcal = new double[] { 0.6, 0.6, 0.6, 0.6, 0.6, 0.6, 0.6 };
                RTCoef = new double[] { 0.6, 0.6, 0.6, 0.6, 0.6, 0.6, 0.6 };
                RModul = new double[] { 0.6, 0.6, 0.6, 0.6, 0.6, 0.6, 0.6 };
                // A new bool[7] holds seven false entries, and the same holds for gainRS, gainDR
                // and gainDS.
                gainRR = new bool[7];
                gainRS = new bool[7];
                // Each channel count starts at 1, and DMCount does the same.
                RMCount = new int[] { 1, 1, 1, 1, 1, 1, 1 };
                Dcal = new double[] { 0.6, 0.6, 0.6, 0.6, 0.6, 0.6, 0.6 };
                TDcal = new double[] { 0.6, 0.6, 0.6, 0.6, 0.6, 0.6, 0.6 };
                DTCoef = new double[] { 0.6, 0.6, 0.6, 0.6, 0.6, 0.6, 0.6 };
                DModul = new double[] { 0.6, 0.6, 0.6, 0.6, 0.6, 0.6, 0.6 };
                gainDR = new bool[7];
                gainDS = new bool[7];
                DMCount = new int[] { 1, 1, 1, 1, 1, 1, 1 };
                // Each of the seven entries takes the outer m_LEDDC_Default, the same value
                // Con_LEDDC receives further down, so changing that default changes both.
                LEDdc = new int[] { m_LEDDC_Default,
                       m_LEDDC_Default, m_LEDDC_Default, m_LEDDC_Default,
                       m_LEDDC_Default, m_LEDDC_Default, m_LEDDC_Default };
                // Seven zeros, since a new double array starts at 0.0 in each element.
                DNOparam = new double[7];
                IRRcoef = new int[] { 2, 2, 2, 2, 2, 2, 2 };
                IRScoef = new int[] { 2, 2, 2, 2, 2, 2, 2 };
                IDRcoef = new int[] { 2, 2, 2, 2, 2, 2, 2 };
                IDScoef = new int[] { 2, 2, 2, 2, 2, 2, 2 };
                GRRcoef = new int[] { 6, 6, 6, 6, 6, 6, 6 };
                GRScoef = new int[] { 6, 6, 6, 6, 6, 6, 6 };
                GDRcoef = new int[] { 6, 6, 6, 6, 6, 6, 6 };
                GDScoef = new int[] { 6, 6, 6, 6, 6, 6, 6 };
                // All seven DSP settings start at -1 instead of the type default 0, and nothing in
                // this class replaces or range-checks them.
                DSPFilter = -1;
                DSPFinePhaseD = -1;
                DSPFinePhaseR = -1;
                DSPCoarseDelayR_R = -1;
                DSPCoarseDelayR_S = -1;
                DSPCoarseDelayD_R = -1;
                DSPCoarseDelayD_S = -1;
                // Unlike the DSP settings above, this one starts at 1.
                STSselect = 1;
                Con_LEDDC = m_LEDDC_Default;
                Con_LEDcurrent = m_LEDcurrent_Default;
                // Both groups start with 42000 for TargetRef, 56000 for TargetSig and 36 for
                // GainMax. Both LED current targets start at 0.85.
                Con_R_TargetRef = 42000;
                Con_R_TargetSig = 56000;
                Con_R_GainMax = 36;
                Con_D_TargetRef = 42000;
                Con_D_TargetSig = 56000;
                Con_D_GainMax = 36;
                Con_R_LEDcurrentTarget = 0.85;
                Con_D_LEDcurrentTarget = 0.85;
                Vbat = 0.0;
                Tbat = 0.0;
                TDet = 0.0;
                TLED = 0.0;
                // Eight zeros, as noted for m_VxADC.
                VxADC = new double[8];
                CT7Index = 0;
                // A parameterless DateTime is DateTime.MinValue, so the device time and both
                // calibration times start at that value.
                CT7Time = new DateTime();
                LastRcalib = new DateTime();
                LastDcalib = new DateTime();
            }
        }

        /// <summary>
        /// Created once when the type is first used and held in a static field, so every
        /// DeviceManagement instance reads and writes this same object. Assigning a new one
        /// replaces it for all of them.
        /// </summary>
        public static CT7Params m_CT7Params = new CT7Params();
    }
}
