/*
 * Provides a top-level Form that hosts one CefWebBrowser filling its client area, copies browser
 * titles to the caption and closes when the browser asks to. Sizing runs in both directions:
 * resizing the window sets the browser to the client size, while a browser resize driven by page
 * content resizes the window to fit and then pulls it back inside the screen's working area. The
 * _resizingWindow flag keeps the first direction from feeding back into the second. After Dispose,
 * _webBrowser is null and the public members throw InvalidOperationException.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Prototypes.CEF;

namespace Infragistics.Prototypes.Shell.Win.Browser
{
    public class CefWebBrowserWindow : Form
    {
        /// <summary>
        /// Minimum client-area size in pixels.
        /// </summary>
        public const int MinimumWidth = 400;
        public const int MinimumHeight = 300;

        private CefWebBrowser _webBrowser;
        bool _resizingWindow;

        public CefWebBrowserWindow(SilverlightInterface toSilverlight, IPageResourceLocator resourceLocator)
        {
            Icon = new Icon(ResourceHelper.Icon);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;

            _webBrowser = CreateWebBrowser(toSilverlight, resourceLocator);

            _webBrowser.TitleChanged += OnTitleChanged;
            _webBrowser.CloseRequested += OnCloseRequested;
            _webBrowser.Resize += OnBrowserResize;
            _webBrowser.BringToFront();

            // Adds the border and caption size to the client minimum; for example, if Width is 300
            // and ClientSize.Width is 284, the form's minimum width becomes 400 + 16 = 416.
            this.MinimumSize = new Size(MinimumWidth + (this.Width - this.ClientSize.Width), MinimumHeight + (this.Height - this.ClientSize.Height));
            _webBrowser.MinimumSize = new Size(MinimumWidth, MinimumHeight);
            
            // The window starts hidden; showing it is left to the caller.
            this.Visible = false;
        }

        public string RootPath
        {
            get
            {
                if (_webBrowser == null)
                {
                    throw new InvalidOperationException("Window is disposed");
                }
                return _webBrowser.RootPath;
            }
            set
            {
                if (_webBrowser == null)
                {
                    throw new InvalidOperationException("Window is disposed");
                }
                _webBrowser.RootPath = value;
            }
        }

        public string StartPage
        {
            get
            {
                if (_webBrowser == null)
                {
                    throw new InvalidOperationException("Window is disposed");
                }
                return _webBrowser.StartPage;
            }
            set
            {
                if (_webBrowser == null)
                {
                    throw new InvalidOperationException("Window is disposed");
                }
                _webBrowser.StartPage = value;
            }
        }

        protected CefWebBrowser WebBrowser
        {
            get
            {
                return _webBrowser;
            }
        }

        /// <summary>
        /// The string[] converts to object[] and is passed as the params array itself, so each
        /// string becomes a separate argument.
        /// </summary>
        public void BrowserInvoke(string method, params string[] args)
        {
            if (_webBrowser == null)
            {
                throw new InvalidOperationException("Window is disposed");
            }
            _webBrowser.BrowserInvoke(method, args);
        }

        /// <summary>
        /// Detaches handlers before disposing the browser, then nulls the field, which the public
        /// members check to detect disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(_webBrowser != null)
            {
                _webBrowser.TitleChanged -= OnTitleChanged;
                _webBrowser.CloseRequested -= OnCloseRequested;
                _webBrowser.Resize -= OnBrowserResize;
                _webBrowser.Dispose();
                _webBrowser = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The flag, cleared in finally even if a setter throws, makes OnBrowserResize ignore the
        /// Resize events raised by these two assignments.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if(_webBrowser == null)
            {
                return;
            }

            Size size = ClientSize;
            _resizingWindow = true;
            try
            {
                _webBrowser.Width = size.Width;
                _webBrowser.Height = size.Height;
            }
            finally
            {
                _resizingWindow = false;
            }
        }

        /// <summary>
        /// Parented to this form and sized to its current client area; override to supply a derived
        /// browser control.
        /// </summary>
        protected virtual CefWebBrowser CreateWebBrowser(SilverlightInterface toSilverlight, IPageResourceLocator resourceLocator)
        {
            return new CefWebBrowser(toSilverlight, resourceLocator)
            {
                Parent = this,
                Width = ClientSize.Width,
                Height = ClientSize.Height,
            };
        }

        /// <summary>
        /// Handles resizes that come from content. For example, a 1600-pixel-wide browser on a
        /// 1366-wide working area at left 0: the window is clamped to 1366, and if its Right now
        /// passes 1366 it is moved to Left 0. Height and Top are handled the same way.
        /// </summary>
        private void OnBrowserResize(object sender, EventArgs e)
        {
            if (_webBrowser == null)
            {
                return;
            }
            if (_resizingWindow)
            {
                return;
            }

            // Setting ClientSize raises OnResize, which copies the client size back to the browser
            // under the _resizingWindow guard, so this handler is not re-entered. The clamps below
            // also shrink the browser through OnResize.
            ClientSize = new Size(_webBrowser.Width, _webBrowser.Height);

            // Ensure the new window size is within the window working area.
            Rectangle workingArea = Screen.GetWorkingArea(this);
            if (workingArea.Width < Width)
            {
                Width = workingArea.Width;
            }
            if (workingArea.Right < Right ||
                workingArea.Left > Left)
            {
                Left = workingArea.Left;
            }
            if (workingArea.Height < Height)
            {
                Height = workingArea.Height;
            }
            if (workingArea.Bottom < Bottom ||
                workingArea.Top > Top)
            {
                Top = workingArea.Top;
            }
        }

        /// <summary>
        /// Raised when the page sends "close" or the browser terminates.
        /// </summary>
        void OnCloseRequested(object sender, EventArgs e)
        {
            Close();
        }

        void OnTitleChanged(object sender, TitleChangedEventArgs e)
        {
            Text = e.Title;
        }
    }
}
