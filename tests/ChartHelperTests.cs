/*
 * Charts four values into a random temp PNG and checks the result: no file.tmp is left behind, the
 * image is 254 by 254, and some pixel differs from the top-left one, so something was drawn.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace DiagnosticoFramework.Tests
{
    public class ChartHelperTests
    {
        [Fact]
        public void ChartWritesCroppedRadarAndRemovesTemporaryFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            ChartHelper.Chart(new double[] { 1, 4, 2, 3 }, new[] { "A", "B", "C", "D" }, new Color[0], file, ImageFormat.Png);

            Assert.False(File.Exists(file + ".tmp"));
            using (Bitmap bmp = new Bitmap(file))
            {
                Assert.Equal(new Size(254, 254), bmp.Size);
                Color first = bmp.GetPixel(0, 0);
                bool drawn = false;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        drawn |= bmp.GetPixel(x, y) != first;
                Assert.True(drawn);
            }
            // The file is only deleted when every assertion above passes.
            File.Delete(file);
        }
    }
}
