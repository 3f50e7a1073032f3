/*
 * Turns the HTML shown in a WebBrowser into PDF pages, or saves a PDF document. Pages are added
 * only when lGuardar is false and saved only when it is true, so a caller fills the document first
 * and saves it in a later call. To add pages, the HTML is rendered in a second, off-screen
 * WebBrowser and captured as one tall bitmap. That bitmap is cut into page-height strips, and each
 * strip gets its own page below a header image from the assembly's embedded resources.
 * GenerateImageFromHTML pumps Windows messages until the DocumentCompleted handler sets the static
 * flag _cargaCompletada, so concurrent renders would share that one flag.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DiagnosticoFramework
{
    static class ExportHelper
    {


        /// <summary>
        /// Reset by GenerateImageFromHTML and set by browser_DocumentCompleted; its wait loop ends
        /// only after this flips to true.
        /// </summary>
        private static bool _cargaCompletada;
        public static bool ExportCurrentPageToPDF(WebBrowser browser, string path, string title, PdfDocument document, bool lGuardar, bool lBotonGenerarPdfPulsado, string valorDevengo, string valorCriterioCaja, string devengoEstado, string criterioCajaEstado)
        {
            int hPos = 0;
            if(!lGuardar) 
            { 
       
                //Cabecera
                Bitmap header;
                using (System.IO.Stream headerStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DiagnosticoFramework.EmbeddedResourcesDSoftware.cabecera_pdf.png"))
                using (Bitmap original = new Bitmap(headerStream))
                {
                    // The header is rescaled to 740 by 122 pixels whatever the resource's own size
                    // is.
                    header = new Bitmap(original, new Size(740, 122));
                }
            
                Bitmap bm;

                // generate bitmap from HTML
                if (lBotonGenerarPdfPulsado)
                {
                    string browserParentOuterHTML = browser.Document.Body.Parent.OuterHtml;
                
                    // Replace is case-sensitive and only matches a bare "<BODY>" tag. If that text
                    // is absent, the HTML passes through unchanged and no onload call to
                    // CargarGrafico is added. The four values are inserted between single quotes
                    // exactly as they are passed in.
                    bm = GenerateImageFromHTML(browserParentOuterHTML.Replace("<BODY>", "<BODY onload=\"CargarGrafico('" + valorDevengo + "', '" + valorCriterioCaja+"', '"+ devengoEstado + "', '" + criterioCajaEstado + "')\">"), 800, -1);
                }
                else
                {
                    // Passing width 800 and height -1 makes the capture 800 pixels wide and as
                    // tall as the rendered body.
                    bm = GenerateImageFromHTML(browser.Document.Body.Parent.OuterHtml, 800, -1);
                }
                document.Info.Title = title;



                // Each pass adds one page and moves hPos down by the rows it placed, until the
                // whole bitmap height is used.
                while (hPos < bm.Height)
                {
                    PdfPage pg = document.AddPage();
                    XGraphics gfx = XGraphics.FromPdfPage(pg);
                    XImage image = ToXImage(header);
                    gfx.DrawImage(image, new XPoint(5, 5));


                    // The page height is in points and is scaled to a row count: a page 842 points
                    // tall gives 842 × 1.09 = 917.78, which rounds to 918 rows.
                    int pixelsEnPagePDF = Convert.ToInt32(pg.Height * 1.09);

                    if (pixelsEnPagePDF >= (bm.Height - hPos))
                    {
                        // The last strip takes only the rows that remain, with no search for a
                        // white row.
                        pixelsEnPagePDF = (bm.Height - hPos);
                    } 
                    else 
                    {
                        // Moves the break up to the nearest fully white row below hPos so no text
                        // line is split across pages.
                        pixelsEnPagePDF = (CheckForWhiteLine(bm, hPos, hPos + pixelsEnPagePDF) - hPos);
                    }

                    // Copies rows hPos up to hPos plus pixelsEnPagePDF at full width, one-to-one
                    // in pixels.
                    Bitmap bmOnePage = CropImage(new Rectangle(0, hPos, bm.Width, pixelsEnPagePDF), bm);
                    image = ToXImage(bmOnePage);
                    
                    gfx.DrawImage(image, new XPoint(5, 95));
                    bmOnePage.Dispose();
                    gfx.Dispose();

                    hPos += pixelsEnPagePDF;
                }
                bm.Dispose();
                header.Dispose();

            }
            else
            {
                document.Save(path);
            }

            // The result is true on both branches.
            return true;
        }



        public static Bitmap GenerateImageFromHTML(string htmlText, int width, int height)
        {
            WebBrowser browser = new WebBrowser();
            browser.ScrollBarsEnabled = false;
            browser.ScriptErrorsSuppressed = true;
            // The flag is cleared before the handler is attached, so a completion left over from
            // an earlier call cannot end this wait.
            _cargaCompletada = false;
            browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
            browser.DocumentText = htmlText;

            // DoEvents lets the browser process its messages while this loop spins, and the method
            // blocks here until the document has loaded.
            while (!_cargaCompletada)
            {
                Application.DoEvents();
            }

            browser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);

            while (browser.ReadyState != WebBrowserReadyState.Complete)
            {
                Application.DoEvents();
            }

            browser.Width = width;
            browser.Height = height;

            // -1 means fit to content: that dimension is replaced by the body's scroll size after
            // layout, for example 800 wide and 3000 tall for a long page.
            if (width == -1)
            {
                browser.Width = browser.Document.Body.ScrollRectangle.Width;
            }

            if (height == -1)
            {
                browser.Height = browser.Document.Body.ScrollRectangle.Height;
            }

            Bitmap bmp = new Bitmap(browser.Width, browser.Height);

            browser.DrawToBitmap(bmp, new Rectangle(0, 0, browser.Width, browser.Height));

            browser.Dispose();

            return bmp;
        }

        static void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            _cargaCompletada = true;
        }


        // The served PDFsharp takes images as streams, so the bitmap goes to it as a PNG.
        private static XImage ToXImage(Bitmap bitmap)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            // The stream is rewound so that FromStream reads the PNG from its first byte.
            stream.Position = 0;
            return XImage.FromStream(stream);
        }

        /// <summary>
        /// The target has the size of cropRect, and the source region is drawn in pixel units at
        /// that same size, so no scaling happens.
        /// </summary>
        private static Bitmap CropImage(Rectangle cropRect, Bitmap src)
        {
            Bitmap target = new Bitmap(cropRect.Width, cropRect.Height);

            using (Graphics g = Graphics.FromImage(target))
            {
                g.DrawImage(src, new Rectangle(0, 0, target.Width, target.Height), cropRect, GraphicsUnit.Pixel);
            }

            return target;
        }
        /// <summary>
        /// Walks upward from line until a row below top is found where every pixel is opaque pure
        /// white, and returns that row; with no such row it returns line.
        /// </summary>
        private static int CheckForWhiteLine(Bitmap img, int top, int line)
        {
            bool found = false;
            int noCropLine = line;
            Color white = Color.FromArgb(255, 255, 255, 255);
            while (!found && noCropLine > top)
            {
                found = true;
                for (int i = 0; i < img.Width; i++)
                {
                    if (img.GetPixel(i, noCropLine) != white)
                    {
                        found = false;
                        noCropLine--;
                        break;
                    }
                }
            }

            // With no white row, the method returns the original line, so the page is cut at its
            // full height.
            return found ? noCropLine : line;
        }


    }
}
