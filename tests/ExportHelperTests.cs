/*
 * Checks ExportHelper against generated HTML pages: the rendered bitmap keeps the requested width
 * and grows with content, pages build up in a PdfDocument until a call with the save flag writes
 * the file with its title, and a page without a white row is cut at a fixed height.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace DiagnosticoFramework.Tests
{
    public class ExportHelperTests
    {
        /// <summary>
        /// Builds a body of the given number of numbered paragraphs; Page(0) gives an empty body.
        /// </summary>
        static string Page(int paragraphs)
        {
            return "<HTML><BODY>" + string.Concat(Enumerable.Range(1, paragraphs).Select(i => "<p>Paragraph " + i + " of the diagnostics page.</p>")) + "</BODY></HTML>";
        }

        [Fact]
        public void GenerateImageFromHtmlTakesTheWidthAndTheFullPageHeight()
        {
            // Both calls pass -1 as the height, and the test expects it to follow the content, so
            // 50 paragraphs render taller than 5.
            using (Bitmap small = ExportHelper.GenerateImageFromHTML(Page(5), 400, -1))
            using (Bitmap large = ExportHelper.GenerateImageFromHTML(Page(50), 400, -1))
            {
                Assert.Equal(400, small.Width);
                Assert.True(large.Height > small.Height);
            }
        }

        [Fact]
        public void ExportCurrentPageToPdfAddsPagesThenSaves()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            WebBrowser browser = new WebBrowser();
            browser.DocumentText = Page(300);
            PdfDocument document = new PdfDocument();

            ExportHelper.ExportCurrentPageToPDF(browser, path, "Diagnóstico", document, false, true, "1", "2", "OK", "OK");
            Assert.True(document.PageCount > 1);
            // With the save flag (fifth argument) false, pages are added but nothing is written
            // yet.
            Assert.False(File.Exists(path));

            ExportHelper.ExportCurrentPageToPDF(browser, path, "Diagnóstico", document, true, true, "1", "2", "OK", "OK");
            Assert.Equal("Diagnóstico", PdfReader.Open(path, PdfDocumentOpenMode.Import).Info.Title);
            File.Delete(path);
        }

        [Fact]
        public void ExportCurrentPageToPdfCutsAtThePageHeightWhenNoRowIsWhite()
        {
            // A column of block characters leaves no fully white row to break on.
            string html = "<HTML><BODY>" + string.Concat(Enumerable.Repeat("\u2588<br>", 100)) + "</BODY></HTML>";
            WebBrowser browser = new WebBrowser();
            browser.DocumentText = html;
            PdfDocument document = new PdfDocument();

            ExportHelper.ExportCurrentPageToPDF(browser, null, "Diagnóstico", document, false, false, "", "", "", "");
            using (Bitmap bm = ExportHelper.GenerateImageFromHTML(html, 800, -1))
            {
                // Ceiling division: a 2000-pixel image gives (2000 + 917) / 918 = 3 pages of at
                // most 918 pixels each.
                Assert.Equal((bm.Height + 917) / 918, document.PageCount);
            }
        }
    }
}
