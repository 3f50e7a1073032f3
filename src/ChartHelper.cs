/*
 * Renders a radar-point chart of numeric values, each labelled by a name, into an image file. The
 * values and names go into a two-column DataTable that feeds a single series. The 256x256 chart is
 * exported to a temporary file beside the target, then reloaded and trimmed by one pixel on every
 * edge. The trimmed image is saved under the final name and the temporary file is deleted.
 */
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraCharts;
using System.Data;
using System.IO; 

namespace DiagnosticoFramework
{
    class ChartHelper
    {
        /// <summary>
        /// names must have at least as many entries as values, because they are paired by index in
        /// CreateChartData. fileName is used as given, and ".tmp" is appended for the intermediate
        /// file.
        /// </summary>
        public static void Chart(double[] values, string[] names, Color[] colors, string fileName, System.Drawing.Imaging.ImageFormat format)
        {
            ChartControl c = new ChartControl();
            Series s = new Series("", ViewType.RadarPoint);
            c.Series.Add(s);

            s.DataSource = CreateChartData(values, names);

            s.ArgumentScaleType = ScaleType.Qualitative;
            s.ArgumentDataMember = "Argument";

            s.ValueScaleType = ScaleType.Numerical;
            s.ValueDataMembers.AddRange(new string[] { "Value" });

            c.Legend.Visible = false;

            c.Size = new Size(256, 256);

            c.ExportToImage(fileName + ".tmp", format);
            c.Dispose();

            Image img = new Bitmap(fileName + ".tmp");
            // The rectangle starts at (1,1) and is two pixels smaller in each direction, so a
            // 256-pixel-square export comes out as 254 by 254.
            Image cropedImage = cropImage(img, new Rectangle(1, 1, img.Width - 2, img.Height - 2));
            cropedImage.Save(fileName, format);

            // Both images are released before the delete, because the Bitmap loaded from the
            // temporary file keeps that file open.
            img.Dispose();
            cropedImage.Dispose();

            File.Delete(fileName + ".tmp");
        }

        static Image cropImage(Image img, Rectangle cropArea)
        {
            // The crop works on a fresh Bitmap copy, so the caller's img is left as it is, and the
            // copy is disposed once Clone has produced the result.
            Bitmap bmpImage = new Bitmap(img);
            Bitmap bmpCrop = bmpImage.Clone(cropArea, bmpImage.PixelFormat);
            bmpImage.Dispose();
            return bmpCrop;
        }

        /// <summary>
        /// The whole source is scaled to exactly width by height pixels, with no aspect-ratio
        /// correction, and the source's DPI is copied onto the result.
        /// </summary>
        static Bitmap ResizeImage(Image image, int width, int height)
        {
            var destImage = new Bitmap(width, height);

            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                graphics.DrawImage(image, 0, 0, destImage.Width, destImage.Height);
            }

            return destImage;
        }



        /// <summary>
        /// Each row pairs values[i] with names[i] in array order, so an empty values array gives an
        /// empty table.
        /// </summary>
        static DataTable CreateChartData(double[] values, string[] names)
        {
            DataTable dt = new DataTable("Table1");

            dt.Columns.Add("Argument", typeof(string));
            dt.Columns.Add("Value", typeof(double));

            for (int i = 0; i < values.Length; i++)
            {
                DataRow row = dt.NewRow();
                row["Argument"] = names[i];
                row["Value"] = values[i];
                dt.Rows.Add(row);
            }

            return dt;
        }

    }
}
