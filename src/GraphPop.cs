/*
 * Shows a chart in a fixed-size form: a SimpleGraph draws into pictureBox1, and the axis limits,
 * title and legend text come from the static GProp. The constructor builds the graph, then GInit
 * copies GProp into the numeric boxes and labels, so callers fill GProp before creating the form.
 * Editing a limit box orders min and max, writes them into GProp and calls GRefresh. GRefresh
 * pushes GProp back into labels, boxes and the graph's Y range, recomputes the X span and redraws.
 * GAddPoint charts data with an X step derived from that span.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CT7
{
    public partial class GraphPop : Form
    {
        /// <summary>
        /// Title, counts, data and axis limits for the graph; each property only wraps its public
        /// field.
        /// </summary>
        public struct GLabels
        {
            public string m_Title;
            public int m_plotCount;
            public int m_dataCount;
            public double[] m_Ydata;
            public double m_Ymax;
            public double m_Ymid;
            public double m_Ymin;
            public double m_Xmax;
            public double m_Xmin;
            public double m_GraphXScale;
            public string m_GraphLabelRed;
            public string m_GraphLabelGreen;

            public string Title
            {
                get { return m_Title; }
                set { m_Title = value; }
            }
            public int plotCount
            {
                get { return m_plotCount; }
                set { m_plotCount = value; }
            }
            public int dataCount
            {
                get { return m_dataCount; }
                set { m_dataCount = value; }
            }
            public double[] Ydata
            {
                get { return m_Ydata; }
                set { m_Ydata = value; }
            }
            public double Ymax
            {
                get { return m_Ymax; }
                set { m_Ymax = value; }
            }
            public double Ymid
            {
                get { return m_Ymid; }
                set { m_Ymid = value; }
            }
            public double Ymin
            {
                get { return m_Ymin; }
                set { m_Ymin = value; }
            }
            public double Xmax
            {
                get { return m_Xmax; }
                set { m_Xmax = value; }
            }
            public double Xmin
            {
                get { return m_Xmin; }
                set { m_Xmin = value; }
            }
            public double GraphXScale
            {
                get { return m_GraphXScale; }
                set { m_GraphXScale = value; }
            }
            public string GraphLabelRed
            {
                get { return m_GraphLabelRed; }
                set { m_GraphLabelRed = value; }
            }
            public string GraphLabelGreen
            {
                get { return m_GraphLabelGreen; }
                set { m_GraphLabelGreen = value; }
            }
        }
        /// <summary>
        /// Static, so every GraphPop reads and writes the same limits. Because GProp is a field
        /// rather than a property, assignments such as GProp.Ymin = x change the stored struct in
        /// place.
        /// </summary>
        public static GLabels GProp;

        public double m_GraphScale = 100;

        private SimpleGraph m_simGraph;

        public GraphPop()
        {
            InitializeComponent();
            // The graph's drawing area matches the picture box, 720 by 420.
            m_simGraph = new SimpleGraph(new Size(pictureBox1.Width, pictureBox1.Height), pictureBox1);
            m_simGraph.Clear();
            GInit(); //if Got things to graph
        }

        private void m_YmaxNum_ValueChanged(object sender, EventArgs e)
        {
            double ymax, ymin, temp;
            ymin = Convert.ToDouble(m_YminNum.Value);
            ymax = Convert.ToDouble(m_YmaxNum.Value);
            
            if (ymax < ymin) GProp.Ymin = ymax; // a swap changes the other limit too: store it
            // Worked case: the Ymax box is set to 10 while Ymin holds 20. GProp.Ymin becomes 10,
            // the swap gives ymin 10 and ymax 20, and GProp.Ymax is stored as 20.
            temp = (ymax < ymin) ? ymax : ymin;
            ymax = (ymax < ymin) ? ymin : ymax;
            ymin = temp;
            GProp.Ymax = ymax;
            m_simGraph.YCordRangeMin = ymin;
            m_simGraph.YCordRangeMax = ymax;
            GRefresh();
        }

        private void m_YminNum_ValueChanged(object sender, EventArgs e)
        {
            double ymax, ymin, temp;
            ymin = Convert.ToDouble(m_YminNum.Value);
            ymax = Convert.ToDouble(m_YmaxNum.Value);

            if (ymax < ymin) GProp.Ymax = ymin; // a swap changes the other limit too: store it
            temp = (ymax < ymin) ? ymax : ymin;
            ymax = (ymax < ymin) ? ymin : ymax;
            ymin = temp;
            GProp.Ymin = ymin;
            m_simGraph.YCordRangeMin = ymin;
            m_simGraph.YCordRangeMax = ymax;
            GRefresh();
        }

        private void m_XmaxNum_ValueChanged(object sender, EventArgs e)
        {
            double xmax, xmin, temp;
            xmin = Convert.ToDouble(m_XminNum.Value);
            xmax = Convert.ToDouble(m_XmaxNum.Value);
            if (xmax < xmin) GProp.Xmin = xmax; // a swap changes the other limit too: store it
            temp = (xmax < xmin) ? xmax : xmin;
            xmax = (xmax < xmin) ? xmin : xmax;
            xmin = temp;
            GProp.Xmax = xmax;
            // The span feeds GAddPoint's X step: Xmin 0 and Xmax 100 give 100. Equal limits give
            // 0, and the later 10 / 0 yields double infinity rather than throwing.
            GProp.m_GraphXScale = xmax - xmin;
            GRefresh();
        }

        private void m_XminNum_ValueChanged(object sender, EventArgs e)
        {
            double xmax, xmin, temp;
            xmin = Convert.ToDouble(m_XminNum.Value);
            xmax = Convert.ToDouble(m_XmaxNum.Value);
            if (xmax < xmin) GProp.Xmax = xmin; // a swap changes the other limit too: store it
            temp = (xmax < xmin) ? xmax : xmin;
            xmax = (xmax < xmin) ? xmin : xmax;
            xmin = temp;
            GProp.Xmin = xmin;
            GProp.m_GraphXScale = xmax - xmin;
            GRefresh();
        }

        private void m_RefreshBtn_Click(object sender, EventArgs e)
        {
            GRefresh();
        }

        public void GAddPoint(double[] data)
        {
            // m_GraphXScale is a double, so this is floating division: a span of 100 passes 0.1.
            m_simGraph.Chart(data, 2, 1, (10/GProp.m_GraphXScale));
        }

        public void GRefresh()
        {

            m_TitleLbl.Text = GProp.Title;
            m_YmaxLbl.Text = GProp.Ymax.ToString();
            m_YmidLbl.Text = GProp.Ymid.ToString();
            m_YminLbl.Text = GProp.Ymin.ToString();
            m_XmaxLbl.Text = GProp.Xmax.ToString();
            m_XminLbl.Text = GProp.Xmin.ToString();
            // Replaces the text set from GProp.Ymid with the midpoint of the current limits, so
            // -40000 and 40000 show 0. GProp.Ymid itself is left unchanged.
            m_YmidLbl.Text = Convert.ToString((GProp.Ymax + GProp.Ymin) / 2);
            // NumericUpDown raises ValueChanged only when Value actually changes. Writing back
            // values that already match GProp therefore does not re-enter the handlers. A value
            // outside a box's Minimum..Maximum throws, and the empty catch skips the remaining box
            // assignments while the steps below still run.
            try
            {
                m_YmaxNum.Value = (decimal)GProp.Ymax;
                m_YminNum.Value = (decimal)GProp.Ymin;
                m_XmaxNum.Value = (decimal)GProp.Xmax;
                m_XminNum.Value = (decimal)GProp.Xmin;
            }
            catch {}
            m_simGraph.YCordRangeMin = GProp.Ymin;
            m_simGraph.YCordRangeMax = GProp.Ymax; 
            // Recomputed here so that GAddPoint uses the span of the current GProp, even if GProp
            // was changed outside this form.
            GProp.m_GraphXScale = GProp.Xmax - GProp.Xmin;
            m_plot2Lbl.Text = GProp.GraphLabelRed;
            m_plot1Lbl.Text = GProp.GraphLabelGreen;

            m_simGraph.Draw();
        }

        public void GInit()
        {
            m_TitleLbl.Text = GProp.Title;
            // Each assignment can raise that box's ValueChanged, which reads the other box's value
            // as it stands at that moment. These calls sit outside any try, so an out-of-range
            // limit throws from the constructor.
            m_YmaxNum.Value = (decimal)GProp.Ymax;
            m_YminNum.Value = (decimal)GProp.Ymin;
            m_XmaxNum.Value = (decimal)GProp.Xmax;
            m_XminNum.Value = (decimal)GProp.Xmin;
            m_plot2Lbl.Text = GProp.GraphLabelRed;
            m_plot1Lbl.Text = GProp.GraphLabelGreen;

            GProp.m_GraphXScale = GProp.Xmax - GProp.Xmin;
            // Set only here; GRefresh never resets it.
            m_simGraph.XCordTimeDiv = 1000;
        }

        private void GraphPop_Load(object sender, EventArgs e)
        {
            // Replaces the designer's placeholder "label1" texts with the values from GProp before
            // the form is first shown.
            GRefresh();
        }




    }
}
