/*
 * Charts the name=value arguments as a PNG beside the output PDF, then exports the HTML page into
 * one PdfDocument: the first export call adds pages, the second writes args[1].
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;

namespace DiagnosticoFramework
{
    // Example.exe <page.html> <out.pdf> <name>=<value> ...: draws the pairs' radar chart beside
    // out.pdf and exports the page to out.pdf.
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Example.exe <page.html> <out.pdf> <name>=<value> ...");
                return 1;
            }

            // Only parts 0 and 1 of each split are used, so "a=1=2" charts a as 1, while an
            // argument without '=' throws at p[1].
            string[][] pairs = args.Skip(2).Select(a => a.Split('=')).ToArray();
            // "out.pdf" becomes the full path of out.png in the working directory.
            string chart = Path.ChangeExtension(Path.GetFullPath(args[1]), ".png");
            ChartHelper.Chart(pairs.Select(p => double.Parse(p[1])).ToArray(), pairs.Select(p => p[0]).ToArray(), new Color[0], chart, ImageFormat.Png);

            WebBrowser browser = new WebBrowser();
            browser.DocumentText = File.ReadAllText(args[0]);
            PdfDocument document = new PdfDocument();
            ExportHelper.ExportCurrentPageToPDF(browser, args[1], Path.GetFileNameWithoutExtension(args[0]), document, false, true, "0", "0", "OK", "OK");
            ExportHelper.ExportCurrentPageToPDF(browser, args[1], null, document, true, false, null, null, null, null);

            Console.WriteLine(chart);
            Console.WriteLine(document.PageCount + " pages");
            return 0;
        }
    }
}
