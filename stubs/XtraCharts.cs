// Stand-in for DevExpress XtraCharts, which no package registry serves: only the members that
// ChartHelper calls. ExportToImage draws the bound rows as a plain radar chart.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;

namespace DevExpress.XtraCharts
{
    public enum ViewType { RadarPoint }

    public enum ScaleType { Qualitative, Numerical }

    public class Legend
    {
        public bool Visible = true;
    }

    public class Series
    {
        public object DataSource;
        public ScaleType ArgumentScaleType;
        public ScaleType ValueScaleType;
        public string ArgumentDataMember;
        public List<string> ValueDataMembers = new List<string>();

        /// <summary>
        /// Name and view type are ignored here, while the DevExpress constructor sets the series
        /// name and its view.
        /// </summary>
        public Series(string name, ViewType viewType)
        {
        }
    }

    public class ChartControl : System.ComponentModel.Component
    {
        public List<Series> Series = new List<Series>();
        public Legend Legend = new Legend();
        public Size Size;

        /// <summary>
        /// Draws a spoke per argument and a point per value, scaled to the largest value, with the
        /// argument names and a one-pixel border, on white.
        /// </summary>
        public void ExportToImage(string fileName, ImageFormat format)
        {
            using (Bitmap bmp = new Bitmap(Size.Width, Size.Height))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            using (StringFormat centred = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Gray, 0, 0, Size.Width - 1, Size.Height - 1);
                float cx = Size.Width / 2f, cy = Size.Height / 2f, radius = Math.Min(cx, cy) - 50;
                // The legend is never drawn here, whatever Legend.Visible holds, unlike
                // DevExpress, which shows it while Visible is true.
                foreach (Series s in Series)
                {
                    DataRowCollection rows = ((DataTable)s.DataSource).Rows;
                    double max = 0;
                    foreach (DataRow row in rows)
                        max = Math.Max(max, Convert.ToDouble(row[s.ValueDataMembers[0]]));
                    for (int i = 0; i < rows.Count; i++)
                    {
                        double angle = 2 * Math.PI * i / rows.Count - Math.PI / 2;
                        float dx = (float)Math.Cos(angle), dy = (float)Math.Sin(angle);
                        float r = max > 0 ? (float)(Convert.ToDouble(rows[i][s.ValueDataMembers[0]]) / max) * radius : 0;
                        g.DrawLine(Pens.LightGray, cx, cy, cx + dx * radius, cy + dy * radius);
                        g.FillEllipse(Brushes.RoyalBlue, cx + dx * r - 3, cy + dy * r - 3, 6, 6);
                        g.DrawString(Convert.ToString(rows[i][s.ArgumentDataMember]), font, Brushes.Black, cx + dx * (radius + 12), cy + dy * (radius + 12), centred);
                    }
                }
                bmp.Save(fileName, format);
            }
        }
    }
}
