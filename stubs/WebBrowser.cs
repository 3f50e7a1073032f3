// Stand-in for the WebBrowser control, whose engine (Internet Explorer) Mono lacks: only the
// members that ExportHelper calls. It runs no script; it lays out and paints the page's text,
// black on white, wrapped to its width.
using System;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DiagnosticoFramework
{
    public class WebBrowser : Control
    {
        private string html;

        public bool ScrollBarsEnabled;
        public bool ScriptErrorsSuppressed;
        public WebBrowserReadyState ReadyState = WebBrowserReadyState.Uninitialized;
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        public string DocumentText
        {
            get { return html; }
            set
            {
                html = value;
                ReadyState = WebBrowserReadyState.Complete;
                DocumentCompleted?.Invoke(this, new WebBrowserDocumentCompletedEventArgs(new Uri("about:blank")));
            }
        }

        public Page Document
        {
            get { return html == null ? null : new Page(this); }
        }

        /// <summary>
        /// The loaded page, standing in for both its document element and its body.
        /// </summary>
        public class Page
        {
            private readonly WebBrowser browser;

            public Page(WebBrowser browser)
            {
                this.browser = browser;
            }

            public Page Body { get { return this; } }
            public Page Parent { get { return this; } }
            public string OuterHtml { get { return browser.html; } }

            public Rectangle ScrollRectangle
            {
                get
                {
                    using (Bitmap bmp = new Bitmap(1, 1))
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        string text = browser.PageText();
                        SizeF size = browser.Width > 0 ? g.MeasureString(text, browser.Font, browser.Width) : g.MeasureString(text, browser.Font);
                        return new Rectangle(0, 0, (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
                    }
                }
            }
        }

        // The page's text: head, scripts and tags stripped, block tags as line breaks.
        private string PageText()
        {
            string text = Regex.Replace(html ?? "", @"<(head|script|style)\b[\s\S]*?</\1\s*>", "", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"\s*<\s*/?\s*(p|div|br|h[1-6]|tr|li)\b[^>]*>\s*", "\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")).Trim();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            e.Graphics.DrawString(PageText(), Font, Brushes.Black, new RectangleF(0, 0, Width, Height));
        }
    }
}
