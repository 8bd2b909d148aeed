/*
 * Extends the base shade picker for inline use by keeping its own H1, S1 and L1 values and drawing
 * the hue marker, the lightness box fill and the shade marker itself. Dragging on the hue
 * rectangle copies the base H into H1 and repaints the box with the pure colour for that hue.
 * Dragging on the shading canvas maps the pointer to saturation and brightness, builds an HSB
 * colour with the current alpha and assigns it to CurrentColor. The byte text boxes accept digits
 * only and are validated when they lose focus. Changes are reported through four events:
 * AdvancedColorChanged fires when a gesture or edit finishes, ShadingCanvasPointerMoved fires
 * during a drag, and OkClicked and Canceled come from Enter, Escape or the OK button.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Editors.Primitives;

namespace Infragistics.Models.PropertyEditor.EditControls.ColorPicker
{
    public class AdvancedColorShadePickerForInline : AdvancedColorShadePicker
    {
        private Canvas _shadingCanvas;
        private Canvas _lightnessSelector;
        private Button _okButton;
        /// <summary>
        /// Set by a left press on the shading canvas, and cleared on release, on lost capture or
        /// when the control unloads. ProcessShadingCanvasMouseEvent does nothing while it is false.
        /// </summary>
        private bool _choosingColor;
        private Canvas _hueSelector;
        private Rectangle _hueRectangle;
        private Rectangle _lightnessRectange;
        private TextBox _rTextBox;
        private TextBox _gTextBox;
        private TextBox _bTextBox;
        private TextBox _alpha;
        private ByteSlider _alphaSlider;
        /// <summary>
        /// Makes hue MouseMove act only between a left press and its release or lost capture, so
        /// merely hovering over the hue rectangle changes nothing.
        /// </summary>
        private bool _hueMouseDown;
        /// <summary>
        /// H1 holds hue in degrees, 0 to 360. S1 and L1 are percentages, 0 to 100. L1 is filled
        /// with HSL lightness by UpdateHslFromRgb but with HSB brightness by the shading canvas.
        /// </summary>
        public static readonly DependencyProperty H1Property =
            DependencyProperty.Register("H1", typeof(Double), typeof(AdvancedColorShadePicker), null);

        public static readonly DependencyProperty S1Property =
            DependencyProperty.Register("S1", typeof(Double), typeof(AdvancedColorShadePicker), null);

        public static readonly DependencyProperty L1Property =
            DependencyProperty.Register("L1", typeof(Double), typeof(AdvancedColorShadePicker), null);


        public Double H1
        {
            get { return (double)GetValue(H1Property); }
            set { SetValue(H1Property, value); }
        }

        public Double S1
        {
            get { return (double)GetValue(S1Property); }
            set { SetValue(S1Property, value); }
        }

        public Double L1
        {
            get { return (double)GetValue(L1Property); }
            set { SetValue(L1Property, value); }
        }

        public InlineXamColorPicker ParentColorPicker { get; set; }

        #region public methods

        /// <summary>
        /// Resyncs every indicator from CurrentColor. Hue comes from the HSL form, while the shade
        /// marker is placed from the HSB form because the shading canvas plots saturation against
        /// brightness.
        /// </summary>
        public void UpdateHslFromRgb()
        {
            var hslColor = HSL.FromColor(CurrentColor);
            H1 = hslColor.H;
            L1 = hslColor.L;
            S1 = hslColor.S;

            SetHueMarker(H1);
            SetLightnessBoxByH(H1);

            var hsbColor = HSB.FromColor(CurrentColor);
            SetLightnessMarker(hsbColor);
        }

        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each template part is looked up with "as", so a missing or differently typed part is
            // null and its handlers are not attached.
            _shadingCanvas = GetTemplateChild("ShadingCanvas") as Canvas;
            if (_shadingCanvas != null)
            {
                _shadingCanvas.MouseLeftButtonDown += ShadingCanvasMouseLeftButtonDown;
                _shadingCanvas.MouseLeftButtonUp += ShadingCanvasMouseLeftButtonUp;
                _shadingCanvas.LostMouseCapture += ShadingCanvasLostMouseCapture;
                _shadingCanvas.MouseMove += ShadingCanvasMouseMove;
            }
            _lightnessRectange = GetTemplateChild("ColorSamplingRectangle1") as Rectangle;
            _lightnessSelector = GetTemplateChild("LightnessSelector1") as Canvas;
            _okButton = GetTemplateChild("OkButton") as Button;
            if (_okButton != null)
            {
                _okButton.Click += OkButtonClick;
                _okButton.KeyDown += ButtonKeyDown;
            }
            _hueSelector = GetTemplateChild("HueSelector1") as Canvas;
            _hueRectangle = GetTemplateChild("HueRectangle") as Rectangle;
            if (_hueRectangle != null)
            {
                _hueRectangle.MouseLeftButtonUp += HueRectangleMouseLeftButtonUp;
                _hueRectangle.MouseLeftButtonDown += HueRectangleMouseLeftButtonDown;
                _hueRectangle.MouseMove += HueRectangleMouseMove;
                _hueRectangle.LostMouseCapture += HueRectangleLostMouseCapture;
            }
            _rTextBox = GetTemplateChild("RedTextBox") as TextBox;
            if (_rTextBox != null)
            {
                _rTextBox.LostFocus += ByteTextboxLostFocus;
                _rTextBox.GotFocus += ByteTextBoxGotFocus;
                _rTextBox.KeyDown += ByteTextBoxKeyDown;
                _rTextBox.TextChanged += ByteTextBoxTextChanged;
            }
            _gTextBox = GetTemplateChild("GreenTextBox") as TextBox;
            if (_gTextBox != null)
            {
                _gTextBox.LostFocus += ByteTextboxLostFocus;
                _gTextBox.GotFocus += ByteTextBoxGotFocus;
                _gTextBox.KeyDown += ByteTextBoxKeyDown;
                _gTextBox.TextChanged += ByteTextBoxTextChanged;
            }
            _bTextBox = GetTemplateChild("BlueTextBox") as TextBox;
            if (_bTextBox != null)
            {
                _bTextBox.LostFocus += ByteTextboxLostFocus;
                _bTextBox.GotFocus += ByteTextBoxGotFocus;
                _bTextBox.KeyDown += ByteTextBoxKeyDown;
                _bTextBox.TextChanged += ByteTextBoxTextChanged;
            }
            _alpha = GetTemplateChild("AlphaTextBox") as TextBox;
            if (_alpha != null)
            {
                _alpha.LostFocus += ByteTextboxLostFocus;
                _alpha.GotFocus += ByteTextBoxGotFocus;
                _alpha.KeyDown += ByteTextBoxKeyDown;
                _alpha.TextChanged += ByteTextBoxTextChanged;
            }
            _alphaSlider = GetTemplateChild("Alpha") as ByteSlider;
            if (_alphaSlider != null)
            {
                _alphaSlider.KeyDown += ByteTextBoxKeyDown;
                _alphaSlider.TrackClick += AlphaSliderTrackClick;
                _alphaSlider.Thumb.DragCompleted += ThumbDragCompleted;
            }
            // The call to UpdateHslFromRgb runs last so that all parts are already found when the
            // markers are first placed.
            H1 = H;
            UpdateHslFromRgb();
            Unloaded += AdvancedColorShadePickerForInlineUnloaded;
        }

        private void ButtonKeyDown(object sender, KeyEventArgs e)
        {
            // The OK button handles only Escape; Enter on it comes through Click instead.
            if (e.Key == Key.Escape && Canceled != null)
            {
                Canceled(this, null);
            }
        }

        private void ThumbDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (AdvancedColorChanged != null)
            {
                AdvancedColorChanged(this, null);
            }
        }

        /// <summary>
        /// A click on the track jumps the slider to the clicked value and reports the change at
        /// once, while a thumb drag reports only when the drag completes.
        /// </summary>
        private void AlphaSliderTrackClick(object sender, TrackClickEventArgs<byte> e)
        {
            _alphaSlider.Value = e.Value;
            if (AdvancedColorChanged != null)
            {
                AdvancedColorChanged(this, null);
            }
        }

        /// <summary>
        /// Drops every non-digit, so "12a3" becomes "123". Setting Text can raise this event again,
        /// but that pass finds only digits and leaves the text as it is. Digits alone can still
        /// exceed a byte, such as "300", which the lost-focus check rejects.
        /// </summary>
        private void ByteTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox defaultChanelTextBox = (TextBox)sender;
            char[] allowedChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

            string filteredString = string.Empty;

            foreach (char c in defaultChanelTextBox.Text.ToCharArray())
            {
                if (allowedChars.Contains(c))
                {
                    filteredString += c;
                }
            }

            defaultChanelTextBox.Text = filteredString;
        }

        /// <summary>
        /// Enter confirms and Escape cancels from the text boxes and the alpha slider, passing on
        /// the original sender and key arguments.
        /// </summary>
        private void ByteTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (OkClicked != null)
                {
                    OkClicked(sender, e);
                }
            }
            else if (e.Key == Key.Escape)
            {
                if (Canceled != null)
                {
                    Canceled(sender, e);
                }
            }
        }

        private void SetHueMarker(double hue)
        {
            if (_hueRectangle != null)
            {
                double height = _hueRectangle.Height;
                if (double.IsNaN(height))
                {
                    height = 0;
                }
                // Maps hue from 0 to 360 onto the rectangle's height and centres the selector on
                // that point. Example: hue 180 on height 200 gives 100, and a selector height of
                // 10 puts its top at 95. An unset (NaN) height counts as 0.
                double huePosition = (hue / 360) * height;
                double selectorHeight = _hueSelector.Height;
                if (double.IsNaN(selectorHeight))
                {
                    selectorHeight = 0;
                }
                _hueSelector.SetValue(Canvas.TopProperty, huePosition - selectorHeight/2);
            }
        }

        private void AdvancedColorShadePickerForInlineUnloaded(object sender, RoutedEventArgs e)
        {
            _choosingColor = false;
        }

        private void HueRectangleLostMouseCapture(object sender, MouseEventArgs e)
        {
            _hueMouseDown = false;
        }

        /// <summary>
        /// The marker and box follow the base H during the drag, but AdvancedColorChanged is raised
        /// only here, on release.
        /// </summary>
        private void HueRectangleMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SetHueMarker(H);
            SetLightnessBoxByH(H);
            _hueMouseDown = false;
            H1 = H;
            if (AdvancedColorChanged != null)
            {
                AdvancedColorChanged(this, null);
            }
        }

        private void HueRectangleMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetHueMarker(H);
            SetLightnessBoxByH(H);
            H1 = H;
            _hueMouseDown = true;
            // Focus moves to the owning picker when the press starts.
            ParentColorPicker.Focus();
        }

        private void HueRectangleMouseMove(object sender, MouseEventArgs e)
        {
            if (_hueMouseDown)
            {
                SetHueMarker(H);
                SetLightnessBoxByH(H);
                H1 = H;
            }
        }

        private void ByteTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            textBox.SelectAll();
        }

        /// <summary>
        /// An empty value or a value above 255 fails TryParse and shows the "InvalidUnfocused"
        /// state without raising a change. The alpha box skips the HSL resync because alpha does
        /// not affect hue, saturation or lightness.
        /// </summary>
        private void ByteTextboxLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            byte result;
            if (byte.TryParse(textBox.Text, out result))
            {
                if (textBox != _alpha)
                {
                    UpdateHslFromRgb();
                }
                VisualStateManager.GoToState(textBox, "Valid", false);
                if (AdvancedColorChanged != null)
                {
                    AdvancedColorChanged(this, null);
                }
            }
            else
            {
                VisualStateManager.GoToState(textBox, "InvalidUnfocused", false);
            }
        }

        private void OkButtonClick(Object sender, RoutedEventArgs e)
        {
            if (OkClicked != null)
            {
                OkClicked(sender, e);
            }
        }

        private void ShadingCanvasLostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _choosingColor = false;
        }

        private void ShadingCanvasMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _choosingColor = true;
            ParentColorPicker.Focus();
        }

        private void ShadingCanvasMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Processing must come before _choosingColor is cleared, because the method returns
            // early once the flag is false. Releasing capture also raises LostMouseCapture, which
            // clears the flag again.
            ProcessShadingCanvasMouseEvent(e);
            _choosingColor = false;
            _shadingCanvas.ReleaseMouseCapture();
            if (ShadingCanvasPointerMoved != null)
            {
                ShadingCanvasPointerMoved(this, null);
            }
            if (AdvancedColorChanged != null)
            {
                AdvancedColorChanged(this, null);
            }
        }
        
        private void ShadingCanvasMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ProcessShadingCanvasMouseEvent(e);
        }

        private void ProcessShadingCanvasMouseEvent(System.Windows.Input.MouseEventArgs e)
        {
            if (!_choosingColor)
            {
                return;
            }
            // The point is clamped to the canvas so that a captured drag outside it still yields
            // values from 0 to 100. Example: on a 200×100 canvas, point (50, 25) gives S1 = 25 and
            // L1 = (1 − 0.25)·100 = 75, so the top edge means full brightness.
            System.Windows.Point point = e.GetPosition(_shadingCanvas);
            
            double x = point.X < 0 ? 0
                            : point.X > _shadingCanvas.ActualWidth ? _shadingCanvas.ActualWidth
                                                                    : point.X;
            double y = point.Y < 0 ? 0
                            : point.Y > _shadingCanvas.ActualHeight ? _shadingCanvas.ActualHeight
                                                                    : point.Y;


            S1 = x / _shadingCanvas.ActualWidth * 100;
            L1 = (1 - y / _shadingCanvas.ActualHeight) * 100;


            // The alpha of the current colour is carried over, so shading never changes
            // transparency.
            HSB newHsbColor = new HSB()
            {
                Alpha = CurrentColor.A,
                H = H1,
                S = S1,
                B = L1
            };
            // Capture keeps MouseMove arriving after the pointer leaves the canvas until the
            // button is released.
            _shadingCanvas.CaptureMouse();
            SetShadingCanvasPointer(e);
            CurrentColor = newHsbColor.ToColor();
            if (ShadingCanvasPointerMoved != null)
            {
                ShadingCanvasPointerMoved(this, null);
            }
            SetLightnessBoxByH(H1);
        }

        private void SetShadingCanvasPointer(System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Point point = e.GetPosition(_shadingCanvas);
            double Y = point.Y < 0 ? 0
                          : point.Y > _shadingCanvas.ActualHeight ? _shadingCanvas.ActualHeight
                                                                : point.Y;
            double X = point.X < 0 ? 0
                           : point.X > _shadingCanvas.ActualWidth ? _shadingCanvas.ActualWidth
                                                                  : point.X;

            // The selector's top-left is offset by half its Height on both axes so its centre sits
            // on the clamped pointer.
            double canvasLeft = X - _lightnessSelector.Height / 2d;
            double canvasTop = Y - _lightnessSelector.Height / 2d;

            _lightnessSelector.SetValue(Canvas.LeftProperty, canvasLeft);
            _lightnessSelector.SetValue(Canvas.TopProperty, canvasTop);
        }

        private void SetLightnessMarker(HSB color)
        {
            if (_lightnessRectange != null)
            {
                // This is the inverse of the canvas mapping: saturation runs left to right and
                // brightness runs bottom to top. The marker is moved only when the rectangle has
                // an explicit Height.
                double X = color.S / 100d;
                double Y = color.B / 100d;

                if (!double.IsNaN(_lightnessRectange.Height))
                {
                    double x = _lightnessRectange.ActualWidth * X;
                    double y = _lightnessRectange.ActualHeight - (_lightnessRectange.ActualHeight * Y);
                    _lightnessSelector.SetValue(Canvas.LeftProperty, x - (_lightnessSelector.Height / 2));
                    _lightnessSelector.SetValue(Canvas.TopProperty, y - (_lightnessSelector.Height / 2));
                }
            }
        }

        private void SetLightnessBox(double huePosition)
        {
            // ActualHeight is 0 before layout, so the declared Height is used instead. If neither
            // is positive the method returns and leaves the fill unchanged.
            double hueRectangleActualHeight = _hueRectangle.ActualHeight;
            if (hueRectangleActualHeight <= 0)
            {
                hueRectangleActualHeight = _hueRectangle.Height;
            }
            if (!(hueRectangleActualHeight > 0))
            {
                return;
            }
            // This scales the position to 0–255 and then spreads it over the gradient's segments.
            // Example: with 7 stops, height 180 and hue 120°, the position is 60, the quanta are
            // (int)(60/180·255) = 85, and the total is 6·85 = 510. That selects case 2 with
            // remainder 0, which is pure green (0,255,0).
            int hueRectangleQuanta = (int)(huePosition / hueRectangleActualHeight * 255);
            LinearGradientBrush hueRectangleFill = _hueRectangle.Fill as LinearGradientBrush;
            if (hueRectangleFill == null)
            {
                return;
            }

            int gradientStops = hueRectangleFill.GradientStops.Count - 1;
            int hueRectangleTotalQuantum = gradientStops * hueRectangleQuanta;

            byte hueRectangleQuantum = (byte)(hueRectangleTotalQuantum % 255);
            byte hueRectangleMinQuantum = (byte)(255 - hueRectangleQuantum);
            const byte fullQuantum = 255;
            Color hueRectangleColor;

            // Each case is one edge of the hue cycle, where one channel is full, one is zero and
            // the remainder ramps the third up or down. Any index beyond 5 falls back to black.
            switch (hueRectangleTotalQuantum / 255)
            {
                case 0:
                    hueRectangleColor = Color.FromArgb(fullQuantum, fullQuantum, hueRectangleQuantum, 0);
                    break;

                case 1:
                    hueRectangleColor = Color.FromArgb(fullQuantum, hueRectangleMinQuantum, fullQuantum, 0);
                    break;

                case 2:
                    hueRectangleColor = Color.FromArgb(fullQuantum, 0, fullQuantum, hueRectangleQuantum);
                    break;

                case 3:
                    hueRectangleColor = Color.FromArgb(fullQuantum, 0, hueRectangleMinQuantum, fullQuantum);
                    break;

                case 4:
                    hueRectangleColor = Color.FromArgb(fullQuantum, hueRectangleQuantum, 0, fullQuantum);
                    break;

                case 5:
                    hueRectangleColor = Color.FromArgb(fullQuantum, fullQuantum, 0, hueRectangleMinQuantum);
                    break;


                default:
                    hueRectangleColor = Colors.Black;
                    break;
            }
            _lightnessRectange.Fill = new SolidColorBrush(hueRectangleColor);
        }

        private void SetLightnessBoxByH(double h)
        {
            if (_hueRectangle != null)
            {
                // Converts degrees to a position along the declared Height, which SetLightnessBox
                // then divides by the measured height.
                var huePosition = (h / 360) * _hueRectangle.Height;
                SetLightnessBox(huePosition);
            }
        }


        /// <summary>
        /// ShadingCanvasPointerMoved fires on each processed move during a shading drag and again
        /// on release.
        /// </summary>
        public event EventHandler<EventArgs> ShadingCanvasPointerMoved;

        /// <summary>
        /// AdvancedColorChanged fires once a gesture or edit finishes: hue release, shading
        /// release, the end of an alpha drag or track click, or a text box that loses focus holding
        /// a valid byte.
        /// </summary>
        public event EventHandler<EventArgs> AdvancedColorChanged;

        public event EventHandler<RoutedEventArgs> OkClicked;

        public event EventHandler<RoutedEventArgs> Canceled;

    }

}
