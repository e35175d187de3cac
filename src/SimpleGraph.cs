using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CT7
{
    /// <summary>
    /// Plain line chart drawn into a bitmap that a picture box shows. The screen has 10 x 10
    /// divisions; series 0 is red, series 1 green, as GraphPop's legend labels show.
    /// </summary>
    internal class SimpleGraph
    {
        private static readonly Color[] s_Colors = { Color.Red, Color.FromArgb(0, 192, 0) };

        private Bitmap m_Bitmap;
        private PictureBox m_Box;
        private List<double> m_X = new List<double>();                  // sample times, shared by all series
        private List<List<double>> m_Y = new List<List<double>>();      // one list of values per series
        private double m_Time;

        /// <summary>Time per horizontal division in ms; the screen is 10 divisions wide.</summary>
        public double XCordTimeDiv { get; set; }
        /// <summary>Value at the bottom edge.</summary>
        public double YCordRangeMin { get; set; }
        /// <summary>Value at the top edge.</summary>
        public double YCordRangeMax { get; set; }

        public SimpleGraph(Size size, PictureBox box)
        {
            m_Bitmap = new Bitmap(size.Width, size.Height);
            m_Box = box;
            m_Box.Image = m_Bitmap;
        }

        /// <summary>Drops all points and shows an empty screen.</summary>
        public void Clear()
        {
            m_X.Clear();
            m_Y.Clear();
            m_Time = 0;
            Draw();
        }

        /// <summary>
        /// Appends dataCountPerPlot samples to each of plotCount series. data is interleaved:
        /// data[j * plotCount + s] is sample j of series s. Each sample advances the time by xInc
        /// seconds. Nothing is drawn until Draw, which maps the points with the range set then.
        /// </summary>
        public void Chart(double[] data, int plotCount, int dataCountPerPlot, double xInc)
        {
            while (m_Y.Count < plotCount) m_Y.Add(new List<double>());
            for (int j = 0; j < dataCountPerPlot; j++)
            {
                m_X.Add(m_Time);
                for (int s = 0; s < plotCount; s++) m_Y[s].Add(data[j * plotCount + s]);
                m_Time += xInc;
            }
        }

        /// <summary>Redraws the grid and every stored point with the current ranges.</summary>
        public void Draw()
        {
            int w = m_Bitmap.Width, h = m_Bitmap.Height;
            using (Graphics g = Graphics.FromImage(m_Bitmap))
            {
                g.Clear(Color.White);
                using (Pen grid = new Pen(Color.LightGray))
                {
                    for (int i = 1; i < 10; i++)
                    {
                        g.DrawLine(grid, i * (w - 1) / 10, 0, i * (w - 1) / 10, h - 1);
                        g.DrawLine(grid, 0, i * (h - 1) / 10, w - 1, i * (h - 1) / 10);
                    }
                }
                g.DrawRectangle(Pens.Gray, 0, 0, w - 1, h - 1);
                // An empty range or time base would give infinite or NaN points: draw no curve.
                double span = YCordRangeMax - YCordRangeMin;
                if (span > 0 && XCordTimeDiv > 0 && m_X.Count > 1)
                {
                    // 10 divisions of XCordTimeDiv ms span the width; time is in seconds.
                    double xScale = (w - 1) * 1000 / (10 * XCordTimeDiv), yScale = (h - 1) / span;
                    for (int s = 0; s < m_Y.Count; s++)
                    {
                        PointF[] pts = new PointF[m_X.Count];
                        for (int k = 0; k < pts.Length; k++)
                        {
                            pts[k] = new PointF(Limit(m_X[k] * xScale), Limit((YCordRangeMax - m_Y[s][k]) * yScale));
                        }
                        using (Pen pen = new Pen(s_Colors[s % s_Colors.Length]))
                        {
                            g.DrawLines(pen, pts);
                        }
                    }
                }
            }
            m_Box.Invalidate();
        }

        // Keeps far off-screen (or infinite) coordinates within what GDI+ accepts.
        private static float Limit(double v)
        {
            return (float)Math.Max(-100000, Math.Min(100000, v));
        }
    }
}
