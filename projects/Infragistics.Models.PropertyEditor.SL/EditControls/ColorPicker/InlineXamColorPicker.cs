/*
 * Extends XamColorPicker into a drop-down picker whose swatches preview a colour on hover and
 * commit it on click, with an optional advanced shade section, an eye dropper and a hex text box.
 * OnApplyTemplate wires the template parts. It also builds a ten-colour base palette, lighter and
 * darker strips derived from it and a ten-step grey palette, and joins the base colours and the
 * greys into the suggested-colours list. Each opening of the drop-down records the current colour
 * twice: _originalColor, which Escape, Cancel and an aborted eye-dropper operation restore, and
 * LastUserSelectedColor, which hover exits fall back to and which commits overwrite. SelectedColor
 * is the shared value: its change event rewrites the hex box, and in advanced mode
 * UpdateAdvancedSectionCurrentColor copies it into the advanced section. Close keeps the chosen
 * colour, while CancelAndClose restores the original first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Editors.Primitives;
using Infragistics.Models.PropertyEditor.Utils;
using System.Windows.Controls.Primitives;

namespace Infragistics.Models.PropertyEditor.EditControls.ColorPicker
{
    /// <summary>
    /// The dependency properties below are registered with null metadata, so each starts at its
    /// type's default (null, or 0 for RecentColorsStripVisibleItemCount) and none reacts to later
    /// changes; Content, for instance, reaches the presenter only when OnApplyTemplate copies it.
    /// </summary>
    public class InlineXamColorPicker : XamColorPicker
    {
        #region Dependency properties

        /// <exclude />
        [CLSCompliant(false)]
        public static readonly DependencyProperty TooltipProperty = DependencyProperty.Register("Tooltip", typeof(string), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty GreyPaletteProperty = DependencyProperty.Register("GreyPalette", typeof(ColorPalette), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty IntensePaletteProperty = DependencyProperty.Register("IntensePalette", typeof(ColorPalette), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty AdvancedStyleProperty = DependencyProperty.Register("AdvancedStyle", typeof(Style), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty SuggestedColorsProperty = DependencyProperty.Register("SuggestedColors", typeof(List<Color>), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty LastUserSelectedColorProperty = DependencyProperty.Register("LastUserSelectedColor", typeof(Color?), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty RecentColorsProperty = DependencyProperty.Register("RecentColors", typeof(ColorPalette), typeof(InlineXamColorPicker), null);

        /// <exclude />
        public static readonly DependencyProperty RecentColorsStripVisibleItemCountProperty = DependencyProperty.Register("RecentColorsStripVisibleItemCount", typeof(int), typeof(InlineXamColorPicker), null);

        #endregion

        #region Private members

        /// <summary>
        /// Receives Content once per template application; later changes to Content are not
        /// forwarded to it.
        /// </summary>
        private ContentPresenter _presenter;

        #endregion

        #region Member Variables

        /// <summary>
        /// Host for the advanced section; Initialize empties it on every opening, so the drop-down
        /// starts in the simple layout.
        /// </summary>
        private ContentControl _advancedPlaceholder;
        private Button _noColorButton;
        private AdvancedColorShadePickerForInline _advancedSection;
        private TextBox _webColorText;
        private Button _advancedOptionsButton;
        /// <summary>
        /// True while the advanced section is shown; it gates the calls into _advancedSection and
        /// the swatch press handling, and Initialize and Close clear it.
        /// </summary>
        private bool _advancedMode;
        private Button _okButton;
        private EyeDropper _eyeDropper;
        /// <summary>
        /// Cached result of GetColorItemBoxes, reset to null when the derived-palette panel
        /// unloads.
        /// </summary>
        private IEnumerable<ColorItemBox> _colorItems;
        /// <summary>
        /// Set while a swatch holds mouse capture in advanced mode; ColorDropDownClosing refuses to
        /// close while it is true.
        /// </summary>
        private bool _colorPaletteMouseDown;
        /// <summary>
        /// Keeps RegisterColorItemBox from attaching the swatch handlers a second time before
        /// UnRegisterColorItemBox runs.
        /// </summary>
        private bool _registeredItems;
        private FrameworkElement _popupRootElement;
        private ExtendedListBox _suggestedColorsList;
        private ToggleButton _toggleButton;
        /// <summary>
        /// Colour at the moment the drop-down opened; the value the cancel paths restore.
        /// </summary>
        private Color? _originalColor;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the presenter content
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Icon displayed on the button
        /// </summary>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text displayed as popup hint
        /// </summary>
        [CLSCompliant(false)]
        public string Tooltip
        {
            get { return (string)GetValue(TooltipProperty); }
            set { SetValue(TooltipProperty, value); }
        }

        /// <summary>
        /// Gets or sets the advanced style
        /// </summary>
        public Style AdvancedStyle
        {
            get { return (Style)GetValue(AdvancedStyleProperty); }
            set { SetValue(AdvancedStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the grey color palette
        /// </summary>
        public ColorPalette GreyPalette
        {
            get { return (ColorPalette)GetValue(GreyPaletteProperty); }
            set { SetValue(GreyPaletteProperty, value); }
        }

        /// <summary>
        /// Gets or sets the suggested colors
        /// </summary>
        public List<Color> SuggestedColors
        {
            get { return (List<Color>)GetValue(SuggestedColorsProperty); }
            set { SetValue(SuggestedColorsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the last user selected color
        /// </summary>
        public Color? LastUserSelectedColor
        {
            get { return (Color?)GetValue(LastUserSelectedColorProperty); }
            set { SetValue(LastUserSelectedColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the recent colors palette
        /// </summary>
        public ColorPalette RecentColors
        {
            get { return (ColorPalette)GetValue(RecentColorsProperty); }
            set { SetValue(RecentColorsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the limit of recent colors that are displayed in the inline picker
        /// </summary>
        public int RecentColorsStripVisibleItemCount
        {
            get { return (int)GetValue(RecentColorsStripVisibleItemCountProperty); }
            set { SetValue(RecentColorsStripVisibleItemCountProperty, value); }
        }

        /// <summary>
        /// Caches the iterator returned by GetColorItemBoxes, not a materialised list, so every
        /// foreach walks the strips' visual trees again.
        /// </summary>
        private IEnumerable<ColorItemBox> ColorItems
        {
            get
            {
                if (_colorItems == null)
                {
                    _colorItems = GetColorItemBoxes();
                }
                return _colorItems;
            }
        }

        #endregion

        #region Construction/initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineXamColorPicker"/> class.
        /// </summary>
        public InlineXamColorPicker()
        {
            // Selects this type's own default template, which supplies the named parts looked up
            // in OnApplyTemplate.
            DefaultStyleKey = typeof(InlineXamColorPicker);
        }

        /// <summary>
        /// Called when control template is applied
        /// </summary>
        public override void OnApplyTemplate()
        {
            // DerivedPalettesCount is held at zero during base.OnApplyTemplate and set to seven
            // only after LoadColorPalette; AdjustColorStripDarkness, which follows, refills every
            // shifted strip from CurrentPalette.
            DerivedPalettesCount = 0;
            base.OnApplyTemplate();
            _toggleButton = GetTemplateChild("ToggleButton") as ToggleButton;
            _presenter = GetTemplateChild("Content") as ContentPresenter;
            if (_presenter != null)
            {
                _presenter.Content = Content;
            }

            _noColorButton = GetTemplateChild("NoColorButton") as Button;
            if (_noColorButton != null)
            {
                _noColorButton.Click += NoColorButtonClick;
                _noColorButton.KeyDown += ButtonKeyDown;
            }

            _advancedPlaceholder = GetTemplateChild("AdvancedSectionPlaceholder") as ContentControl;

            _webColorText = GetTemplateChild("WebColorText") as TextBox;
            if (_webColorText != null)
            {
                // The box is filled before SelectedColorChanged is hooked, so it shows the colour
                // present when the template is applied.
                UpdateWebColorText();
                SelectedColorChanged += PickerSelectedColorChanged;
                _webColorText.TextChanged += WebColorTextChanged;
                _webColorText.LostFocus += WebColorTextLostFocus;
                // Eight characters fit the AARRGGBB form; six digits are read as RRGGBB.
                _webColorText.MaxLength = 8;
                _webColorText.KeyDown += WebColorTextKeyDown;
                _webColorText.KeyUp += WebColorTextKeyUp;
            }

            _advancedOptionsButton = GetTemplateChild("AdvancedOptionsButton") as Button;
            if (_advancedOptionsButton != null)
            {
                _advancedOptionsButton.Click += AdvancedOptionsButtonClick;
                _advancedOptionsButton.KeyDown += ButtonKeyDown;
            }

            _okButton = GetTemplateChild("OkButton") as Button;
            if (_okButton != null)
            {
                _okButton.Click += OkClick;
                _okButton.KeyDown += ButtonKeyDown;
            }

            _eyeDropper = GetTemplateChild("EyeDropper") as EyeDropper;
            if (_eyeDropper != null)
            {
                _eyeDropper.BrushSelected += EyeDropperBrushSelected;
                _eyeDropper.CurrentBrushChanged += EyeDropperCurrentBrushChanged;
                _eyeDropper.CurrentOperationCanceled += EyeDropperCurrentOperationCanceled;
            }

            // The element AdjustPopupPosition moves horizontally to keep the popup inside the root
            // visual.
            _popupRootElement = GetTemplateChild("RootPopupElement") as FrameworkElement;
            LoadColorPalette();
            DerivedPalettesCount = 7;
            AdjustColorStripDarkness();
            // The grey palette has to exist before the suggested list is built from
            // GreyPalette.Colors; the list then holds 20 colours, the ten base colours followed by
            // ten greys.
            LoadGreyPalette();
            // The list shows both palettes' colours; a click picks one through
            // SuggestedColorsSelectionChanged.
            SuggestedColors = CurrentPalette.Colors.Concat(GreyPalette.Colors).Select(patch => patch.Color).ToList();
            // Strips stay out of the tab order, and each strip's selection change refreshes the
            // advanced section when it is open.
            foreach (var strip in ColorStripManager.ColorStrips)
            {
                strip.IsTabStop = false;

                strip.SelectedColorItemChanged += ColorStripSelectedColorItemChanged;
            }

            // Opening snapshots the colour and resets the layout; closing may be refused while a
            // swatch holds capture.
            DropDownOpening += ColorDropDownOpening;
            DropDownClosing += ColorDropDownClosing;
            KeyDown += InlineXamColorPickerKeyDown;


            // Swatch mouse handlers follow the derived-palette panel: they are attached on Loaded
            // and detached on Unloaded, where the cached swatches are also dropped, so a reloaded
            // panel is scanned afresh.
            var derivedPalettesStackPanel = GetTemplateChild("DerivedPalettes") as StackPanel;
            if(derivedPalettesStackPanel != null)
            {
                derivedPalettesStackPanel.Loaded += DerivedPalettesLoaded;
                derivedPalettesStackPanel.Unloaded += DerivedPalettesUnLoaded;
            }

            _suggestedColorsList = GetTemplateChild("SuggestedColorsList") as ExtendedListBox;
            if (_suggestedColorsList != null)
            {
                _suggestedColorsList.SelectionChanged += SuggestedColorsSelectionChanged;
                _suggestedColorsList.ItemMouseEnter += SuggestedColorsItemMouseEnter;
                _suggestedColorsList.ItemMouseLeave += SuggestedColorsItemMouseLeave;
                // Preselects the current colour only when one is set; a null SelectedColor leaves
                // the list without a selection.
                if (this.SelectedColor.HasValue)
                {
                    _suggestedColorsList.SelectedItem = this.SelectedColor;
                }
            }
        }

        /// <summary>
        /// Enter and Escape go to ColorPickerKeyDown; base.OnKeyDown is not called, and the event
        /// is marked handled for any key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.ColorPickerKeyDown(e);
            e.Handled = true;
        }


        /// <summary>
        /// Aborting an eye-dropper operation restores the colour the drop-down opened with, not the
        /// last committed pick, and so discards any preview from EyeDropperCurrentBrushChanged.
        /// </summary>
        void EyeDropperCurrentOperationCanceled(object sender, EventArgs e)
        {
            base.SelectedColor = _originalColor;
        }

        /// <summary>
        /// Live preview while the eye dropper moves: SelectedColor follows the brush, but
        /// LastUserSelectedColor is left alone, so a hover exit can still revert it.
        /// </summary>
        void EyeDropperCurrentBrushChanged(object sender, BrushSelectedEventArgs e)
        {
            base.SelectedColor = e.SelectedBrush.Color;
            if (_advancedMode)
            {
                UpdateAdvancedSectionCurrentColor();
                _advancedSection.UpdateHslFromRgb();
            }
        }

        /// <summary>
        /// Commit from the eye dropper: in simple mode the drop-down closes at once; in advanced
        /// mode it stays open and focus moves to the advanced section.
        /// </summary>
        private void EyeDropperBrushSelected(object sender, BrushSelectedEventArgs e)
        {
            base.SelectedColor = e.SelectedBrush.Color;
            // A pick is what hover previews revert to, so leaving a swatch keeps it.
            LastUserSelectedColor = SelectedColor;

            if (_advancedMode)
            {
                UpdateAdvancedSectionCurrentColor();
                _advancedSection.UpdateHslFromRgb();
                _advancedSection.Focus();
            }
            else
            {
                Close();
            }
        }


        /// <summary>
        /// Hover preview for the suggested list; the sender is the hovered ListBoxItem, and its
        /// DataContext is unboxed as the Color bound from SuggestedColors.
        /// </summary>
        private void SuggestedColorsItemMouseEnter(object sender, EventArgs e)
        {
            var listBoxItem = (ListBoxItem) sender;
            base.SelectedColor = (Color) listBoxItem.DataContext;
            if (_advancedMode)
            {
                UpdateAdvancedSectionCurrentColor();
                _advancedSection.UpdateHslFromRgb();
            }
        }

        private void SuggestedColorsItemMouseLeave(object sender, EventArgs e)
        {
            // WPF raises the swatch's MouseLeave also after the popup closes (Escape, Enter, a
            // pick); the colour the picker closed with stays.
            if (!IsDropDownOpen)
            {
                return;
            }
            base.SelectedColor = LastUserSelectedColor;
            if (_advancedMode)
            {
                UpdateAdvancedSectionCurrentColor();
                _advancedSection.UpdateHslFromRgb();
            }
        }

        /// <summary>
        /// Initialize detaches this handler while it syncs the selection, so only a user click
        /// reaches here; in advanced mode the drop-down stays open and the advanced section follows
        /// the pick.
        /// </summary>
        private void SuggestedColorsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            base.SelectedColor = (Color)_suggestedColorsList.SelectedItem;
            // A pick is what hover previews revert to, so leaving the swatch keeps it.
            LastUserSelectedColor = SelectedColor;
            if (_advancedMode)
            {
                UpdateAdvancedSectionCurrentColor();
                _advancedSection.UpdateHslFromRgb();
            }
            else
            {
                Close();
            }
        }
        
        /// <summary>
        /// Any size change of the popup element re-runs the placement while the drop-down is open.
        /// </summary>
        private void PopupRootElementSizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustPopupPosition();
        }

        /// <summary>
        /// Every layout pass of the control also re-runs the placement, so the popup follows when
        /// the control moves.
        /// </summary>
        private void InlineXamColorPickerLayoutUpdated(object sender, EventArgs e)
        {
            AdjustPopupPosition();
        }

        /// <summary>
        /// Placement is deferred with Dispatcher.BeginInvoke so it reads sizes after the current
        /// layout pass; the open check is repeated inside because the drop-down may have closed by
        /// then.
        /// </summary>
        private void AdjustPopupPosition()
        {
            Dispatcher.BeginInvoke(() =>
            {
                if (!IsDropDownOpen)
                {
                    return;
                }

                try
                {
                    // The control's top-left point in root coordinates decides the side. With the
                    // control at X 700, a popup 300 wide and a root 900 wide, 700 + 300 > 900, so
                    // Left becomes -300 plus the toggle button width and the popup's right edge
                    // sits at the button's width from the control's left edge; otherwise Left is
                    // 0.
                    var point = this.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));
                    var popupElementWidth = _popupRootElement.ActualWidth;
                    Size screenSize = Application.Current.RootVisual.RenderSize;
                    var overflowDirectionLeft = point.X + popupElementWidth > screenSize.Width;
                    if (overflowDirectionLeft)
                    {
                        Canvas.SetLeft(_popupRootElement, -popupElementWidth + GetButtonActualWidth());
                    }
                    else
                    {
                        Canvas.SetLeft(_popupRootElement, 0);
                    }
                }
                catch (Exception)
                {
                    // Fail when the control is moved, allow the negative left offset to reset in any case
                    // No need for exception handling/logging
                }
            });
            
        }

        /// <summary>
        /// Zero when the template has no ToggleButton, so the popup is then shifted left by its
        /// full width.
        /// </summary>
        private double GetButtonActualWidth()
        {
            return _toggleButton == null ? 0 : _toggleButton.ActualWidth;
        }

        /// <summary>
        /// Escape on the No Color, advanced-options and OK buttons cancels like the picker's own
        /// Escape; other keys are left to the button.
        /// </summary>
        private void ButtonKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CancelAndClose();
            }
        }

        private void DerivedPalettesLoaded(object sender, RoutedEventArgs e)
        {
            RegisterColorItemBox();
        }

        private void DerivedPalettesUnLoaded(object sender, RoutedEventArgs e)
        {
            UnRegisterColorItemBox();
        }

        /// <summary>
        /// Instance KeyDown handler with the same Enter and Escape rule as OnKeyDown.
        /// </summary>
        private void InlineXamColorPickerKeyDown(object sender, KeyEventArgs e)
        {
            ColorPickerKeyDown(e);
        }

        /// <summary>
        /// Each opening resets state through Initialize. The placement handlers are removed before
        /// being added, so repeated openings never stack duplicates, and ColorDropDownClosing
        /// detaches them again.
        /// </summary>
        private void ColorDropDownOpening(object sender, CancelEventArgs e)
        {
            Initialize();
            if ( _popupRootElement != null)
            {
                _popupRootElement.SizeChanged -= PopupRootElementSizeChanged;
                _popupRootElement.SizeChanged += PopupRootElementSizeChanged;
                LayoutUpdated -= InlineXamColorPickerLayoutUpdated;
                LayoutUpdated += InlineXamColorPickerLayoutUpdated;
            }
        }

        /// <summary>
        /// Takes the starting colour both for cancelling (_originalColor) and for hover reverts
        /// (LastUserSelectedColor), and drops any advanced section left over from the previous
        /// opening.
        /// </summary>
        private void Initialize()
        {
            _originalColor = SelectedColor;
            LastUserSelectedColor = SelectedColor;
            // The list's selection follows the colour without picking, so a click on any other
            // colour changes the selection and picks it.
            _suggestedColorsList.SelectionChanged -= SuggestedColorsSelectionChanged;
            _suggestedColorsList.SelectedItem = SelectedColor;
            _suggestedColorsList.SelectionChanged += SuggestedColorsSelectionChanged;
            _advancedPlaceholder.Content = null;
            _advancedMode = false; //by default the simplified version mode
            _advancedOptionsButton.Visibility = Visibility.Visible;
            _okButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The eye dropper is finished first. A close is then vetoed while an advanced-mode swatch
        /// press holds capture, and only an accepted close unhooks the placement handlers, so
        /// positioning stays live after a veto.
        /// </summary>
        private void ColorDropDownClosing(object sender, CancelEventArgs args)
        {
            if (_eyeDropper != null)
            {
                _eyeDropper.FinishCurrentOperation();
            }

            if (_colorPaletteMouseDown && _advancedMode)
            {
                args.Cancel = true;
                return;
            }
            if (_popupRootElement != null)
            {
                _popupRootElement.SizeChanged -= PopupRootElementSizeChanged;
                LayoutUpdated -= InlineXamColorPickerLayoutUpdated;
            }
        }

        /// <summary>
        /// Only the advanced section needs syncing here; a null SelectedColor leaves it unchanged.
        /// </summary>
        private void ColorStripSelectedColorItemChanged(object sender, SelectedColorItemChangedEventArgs e)
        {
            if (_advancedMode && SelectedColor.HasValue)
            {
                UpdateAdvancedSectionCurrentColor();
            }
        }

        /// <summary>
        /// A colour with zero alpha, such as the transparent one set by the No Color button, is
        /// made opaque with the same RGB; every swatch also drops back to its Normal visual state.
        /// </summary>
        private void AdvancedSectionShadingCanvasPointerMoved(object sender, EventArgs e)
        {
            if (_advancedSection.CurrentColor.A == 0)
            {
                _advancedSection.CurrentColor = new Color()
                                                    {
                                                        A = 255,
                                                        R = _advancedSection.CurrentColor.R,
                                                        G = _advancedSection.CurrentColor.G,
                                                        B = _advancedSection.CurrentColor.B
                                                    };
            }

            foreach (var item in _colorItems)
            {
                VisualStateManager.GoToState(item, "Normal", false);
            }
        }

        /// <summary>
        /// Colours chosen in the advanced section become the hover-revert target, so leaving a
        /// swatch afterwards restores them.
        /// </summary>
        private void AdvancedSectionColorChanged(object sender, EventArgs e)
        {
            LastUserSelectedColor = _advancedSection.CurrentColor;
        }

        /// <summary>
        /// Writes the section's colour back only in advanced mode. AdvancedOptionsButtonClick
        /// copies SelectedColor into the section before setting _advancedMode, so that initial copy
        /// is not echoed back.
        /// </summary>
        private void AdvancedSectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentColor" && _advancedMode)
            {
                SelectedColor = _advancedSection.CurrentColor;
            }
        }

        /// <summary>
        /// Replaces ColorPalettes with a single ten-colour palette and makes it current;
        /// AdjustColorStripDarkness and the suggested list both read these colours.
        /// </summary>
        private void LoadColorPalette()
        {
            ColorPalettes = new ColorPaletteCollection();
            var palette = new ColorPalette();
            palette.Colors.Add(new ColorPatch(new Color { R = 128, G = 100, B = 162, A = 255 })); //Purple, Accent 4
            palette.Colors.Add(new ColorPatch(new Color { R = 31, G = 73, B = 125, A = 255 })); //Dark Blue, Text 2
            palette.Colors.Add(new ColorPatch(new Color { R = 79, G = 138, B = 189, A = 255 })); // Blue Accent 1
            palette.Colors.Add(new ColorPatch(new Color { R = 75, G = 172, B = 198, A = 255 })); //Spring Accent 5
            palette.Colors.Add(new ColorPatch(new Color { R = 59, G = 175, B = 74, A = 255 })); //Green Accent 3
            palette.Colors.Add(new ColorPatch(new Color { R = 155, G = 187, B = 89, A = 255 })); //Green
            palette.Colors.Add(new ColorPatch(new Color { R = 255, G = 255, B = 0, A = 255 })); //Gold Accent 2
            palette.Colors.Add(new ColorPatch(new Color { R = 247, G = 150, B = 70, A = 255 })); //Orange Accent 2
            palette.Colors.Add(new ColorPatch(new Color { R = 192, G = 80, B = 77, A = 255 })); //Light Red
            palette.Colors.Add(new ColorPatch(new Color { R = 196, G = 0, B = 0, A = 255 })); //Rose Accent 6

            ColorPalettes.Add(palette);
            CurrentPalette = palette;
        }

        /// <summary>
        /// Closes without changing SelectedColor, so a previewed or typed colour stays.
        /// _advancedMode is cleared, the popup is shut directly as well as through IsDropDownOpen,
        /// and the control goes to its Closed visual state.
        /// </summary>
        private void Close()
        {
            _advancedMode = false;
            IsDropDownOpen = false;
            DropDownPopup.IsOpen = false;
            VisualStateManager.GoToState(this, "Closed", false);
        }

        /// <summary>
        /// Restores the colour captured in Initialize before closing, which undoes previews and
        /// picks made since the drop-down opened.
        /// </summary>
        private void CancelAndClose()
        {
            SelectedColor = _originalColor;
            Close();

        }

        /// <summary>
        /// Also wired to the advanced section's OkClicked; OK keeps whatever SelectedColor holds.
        /// </summary>
        private void OkClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region Advanced options
        
        /// <summary>
        /// Builds a fresh advanced section on each click and places it in the placeholder; its
        /// sampling area is 132 high when RecentColors has entries and 100 otherwise.
        /// </summary>
        private void AdvancedOptionsButtonClick(object sender, RoutedEventArgs e)
        {
            _advancedSection = new AdvancedColorShadePickerForInline
                                   {
                                       Style = this.AdvancedStyle,
                                       SamplingAreaHeight = RecentColors != null && RecentColors.Colors.Count>0 ? 132: 100
                                   };
            _advancedSection.PropertyChanged += AdvancedSectionPropertyChanged;
            _advancedSection.ShadingCanvasPointerMoved += AdvancedSectionShadingCanvasPointerMoved;
            _advancedSection.AdvancedColorChanged += AdvancedSectionColorChanged;
            _advancedSection.OkClicked += OkClick;
            _advancedSection.Canceled += AdvancedSectionCancelled;
            _advancedSection.ParentColorPicker = this;
            _advancedPlaceholder.Content = _advancedSection;
            // The current colour is copied in first; after the mode switch, UpdateHslFromRgb has
            // the section derive its HSL values from that RGB colour.
            UpdateAdvancedSectionCurrentColor();
            _advancedMode = true;
            _okButton.Visibility = Visibility.Collapsed;
            _advancedSection.Visibility = Visibility.Visible;
            _advancedOptionsButton.Visibility = Visibility.Collapsed;
            _advancedSection.UpdateHslFromRgb();
        }

        /// <summary>
        /// Cancel inside the advanced section behaves like Escape and restores the opening colour.
        /// </summary>
        private void AdvancedSectionCancelled(object sender, RoutedEventArgs e)
        {
            CancelAndClose();
        }

        #endregion

        #region ColorItemBox management

        /// <summary>
        /// Walks each strip's visual tree: the strip's first child, then that child's first child,
        /// which must be a StackPanel whose children are all taken as ColorItemBox. Strips with no
        /// visual children yet, or with another layout, are skipped, so the sequence is empty
        /// before the strips are templated.
        /// </summary>
        private IEnumerable<ColorItemBox> GetColorItemBoxes()
        {
            foreach (ColorStrip strip in ColorStripManager.ColorStrips)
            {
                if (VisualTreeHelper.GetChildrenCount(strip) <= 0)
                {
                    continue;
                }

                var border = VisualTreeHelper.GetChild(strip, 0);
                var stackPanel = VisualTreeHelper.GetChild(border, 0) as StackPanel;
                if (stackPanel == null)
                {
                    continue;
                }

                foreach (var item in stackPanel.Children)
                {
                    var colorBox = (ColorItemBox)item;
                    yield return colorBox;
                }
            }
        }

        /// <summary>
        /// Attaches hover handlers, plus the press and release handlers used in advanced mode, to
        /// every swatch found at that moment.
        /// </summary>
        private void RegisterColorItemBox()
        {
            if (_registeredItems)
            {
                return;
            }
            foreach (var item in ColorItems)
            {
                item.MouseLeftButtonUp += ColorItemBoxMouseUp;
                item.MouseLeftButtonDown += ColorItemBoxMouseDown;
                item.MouseLeave += ColorBoxMouseLeave;
                item.MouseEnter += ColorBoxMouseEnter;
            }
            _registeredItems = true;
        }

        /// <summary>
        /// Detaches the same four handlers and drops the cached sequence, so the next
        /// RegisterColorItemBox walks the freshly loaded swatches.
        /// </summary>
        private void UnRegisterColorItemBox()
        {
            foreach (var item in ColorItems)
            {
                item.MouseLeftButtonUp -= ColorItemBoxMouseUp;
                item.MouseLeftButtonDown -= ColorItemBoxMouseDown;
                item.MouseLeave -= ColorBoxMouseLeave;
                item.MouseEnter -= ColorBoxMouseEnter;
            }
            _colorItems = null;
            _registeredItems = false;
        }

        /// <summary>
        /// Ends a swatch hover preview by restoring LastUserSelectedColor and returning the swatch
        /// to its Normal state.
        /// </summary>
        private void ColorBoxMouseLeave(object sender, MouseEventArgs e)
        {
            SelectedColor = LastUserSelectedColor;

            var item = (ColorItemBox)sender;
            VisualStateManager.GoToState(item, "Normal", false);
            if (_advancedMode)
            {
                UpdateAdvancedSectionCurrentColor();
                _advancedSection.UpdateHslFromRgb();
            }
        }

        /// <summary>
        /// A swatch whose width and height are both zero has not been laid out and is ignored;
        /// otherwise it shows its Hover state and its colour becomes the preview.
        /// </summary>
        private void ColorBoxMouseEnter(object sender, MouseEventArgs e)
        {
            var item = (ColorItemBox)sender;
            var size = item.RenderSize;
            if (size.Width == 0 && item.RenderSize.Height == 0) return;
            VisualStateManager.GoToState(item, "Hover", false);
            SelectedColor = item.ColorItem.Color;
            if (_advancedMode)
            {
                UpdateAdvancedSectionCurrentColor();
                _advancedSection.UpdateHslFromRgb();
            }
        }

        /// <summary>
        /// In advanced mode a press captures the mouse, so the release arrives at the swatch even
        /// after the pointer leaves it; _colorPaletteMouseDown then blocks closing until
        /// ColorPaletteMouseUp clears it, on release or on lost capture.
        /// </summary>
        private void ColorItemBoxMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!_advancedMode)
            {
                return;
            }
            _colorPaletteMouseDown = true;
            var colorItemBox = (ColorItemBox)sender;
            colorItemBox.CaptureMouse();
            colorItemBox.LostMouseCapture += ColorItemLostMouseCapture;
        }

        private void ColorItemLostMouseCapture(object sender, MouseEventArgs e)
        {
            ColorPaletteMouseUp((ColorItemBox)sender);
        }

        /// <summary>
        /// A release commits the previewed colour in advanced mode, syncs the advanced section and
        /// returns focus to the picker.
        /// </summary>
        private void ColorItemBoxMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!_advancedMode)
            {
                return;
            }
            var item = (ColorItemBox)sender;
            ColorPaletteMouseUp(item);
            LastUserSelectedColor = SelectedColor;
            UpdateAdvancedSectionCurrentColor();
            _advancedSection.UpdateHslFromRgb();
            Focus();
        }

        /// <summary>
        /// Shared cleanup for release and lost capture: clears the press flag, releases capture and
        /// unhooks the capture handler.
        /// </summary>
        private void ColorPaletteMouseUp(ColorItemBox item)
        {
            _colorPaletteMouseDown = false;
            item.ReleaseMouseCapture();
            item.LostMouseCapture -= ColorItemLostMouseCapture;
        }

        /// <summary>
        /// Sets both CurrentColor and SelectedColor of the section; does nothing before the section
        /// exists or while SelectedColor is null.
        /// </summary>
        private void UpdateAdvancedSectionCurrentColor()
        {
            if(SelectedColor.HasValue && _advancedSection != null)
            {
                _advancedSection.CurrentColor = SelectedColor.Value;
                _advancedSection.SelectedColor = SelectedColor.Value;

            }
        }

        /// <summary>
        /// Refills each strip whose DarknessShift is not within 0.01 of zero from CurrentPalette;
        /// strips near zero keep their colours. Below 50, every base colour is lightened by 100 - 2
        /// * shift, and from 50 up it is darkened by 2 * shift - 100, so a shift of 20 gives
        /// Lighter(60), 75 gives Darker(50) and 50 gives Darker(0).
        /// </summary>
        private void AdjustColorStripDarkness()
        {
            foreach (var colorStrip in ColorStripManager.ColorStrips)
            {
                if (Math.Abs(colorStrip.DarknessShift) < 0.01)
                {
                    continue;
                }
                HSL derivedColor;
                colorStrip.ColorPalette.Colors.Clear();
                if (colorStrip.DarknessShift < 50)
                {
                    foreach (var item in CurrentPalette.Colors)
                    {
                        var hsl = HSL.FromColor(item.Color);
                        derivedColor = hsl.Lighter(100 - (colorStrip.DarknessShift * 2));
                        colorStrip.ColorPalette.Colors.Add(derivedColor.ToColor());
                    }
                }
                else
                {
                    foreach (var item in CurrentPalette.Colors)
                    {
                        var hsl = HSL.FromColor(item.Color);
                        derivedColor = hsl.Darker((colorStrip.DarknessShift * 2) - 100);
                        colorStrip.ColorPalette.Colors.Add(derivedColor.ToColor());
                    }
                }
            }
        }

        #endregion

        #region Grey palette

        /// <summary>
        /// Ten greys spread evenly from black to white: level = i * 255 / 9, truncated to a byte,
        /// so i = 0 gives 0, i = 1 gives 28 and i = 9 gives 255.
        /// </summary>
        private void LoadGreyPalette()
        {
            GreyPalette = new ColorPalette();
            const int greyColorsCount = 10;
            for (var i = 0; i < greyColorsCount; i++)
            {
                var level = (byte)((double)i * 255 / (greyColorsCount - 1));
                GreyPalette.Colors.Add(new ColorPatch(new Color { A = 255, R = level, G = level, B = level }));
            }
        }

        #endregion

        #region Web color management

        /// <summary>
        /// Parses only complete 6- or 8-digit entries; shorter input changes no colour but is still
        /// filtered. Once SelectedColorChanged reaches PickerSelectedColorChanged, the box is
        /// rewritten from the colour, so eight digits with alpha FF, such as FF1F497D, are then
        /// shown as 1F497D.
        /// </summary>
        private void WebColorTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_webColorText.Text.Length == 6 || _webColorText.Text.Length == 8)
            {
                if (HexColorToStringConverter.ValidateHexString(_webColorText.Text))
                {
                    SelectedColor = HexColorToStringConverter.HexStringToColor(_webColorText.Text);
                    UpdateAdvancedSectionCurrentColor();
                    if (_advancedMode)
                    {
                        _advancedSection.UpdateHslFromRgb();
                    }
                    VisualStateManager.GoToState(_webColorText, "Valid", false);
                }
            }
            // Invalid characters are removed by rewriting Text, which raises TextChanged again
            // with the filtered string; lowercase digits count as valid, but a filtered result
            // comes back uppercased.
            if (HexColorToStringConverter.ContainsInvalidCharacters(_webColorText.Text))
            {
                _webColorText.Text = HexColorToStringConverter.RemoveInvalidCharacters(_webColorText.Text);
            }
        }

        private void WebColorTextKeyDown(object sender, KeyEventArgs e)
        {
            ColorPickerKeyDown(e);
        }

        /// <summary>
        /// Shared key rule: Enter closes and keeps the current colour, Escape restores the opening
        /// colour and closes, and other keys pass through.
        /// </summary>
        private void ColorPickerKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Close();
            }
            else if (e.Key == Key.Escape)
            {
                CancelAndClose();
            }
        }

        /// <summary>
        /// Every key release in the hex box makes the current SelectedColor the hover-revert
        /// target, whether or not the typed text parsed.
        /// </summary>
        private void WebColorTextKeyUp(object sender, KeyEventArgs e)
        {
            LastUserSelectedColor = SelectedColor;
        }

        /// <summary>
        /// Only sets the visual state; an invalid entry keeps its text, and SelectedColor keeps the
        /// last parsed colour.
        /// </summary>
        private void WebColorTextLostFocus(object sender, RoutedEventArgs e)
        {
            if ((_webColorText.Text.Length != 6 && _webColorText.Text.Length != 8) || !HexColorToStringConverter.ValidateHexString(_webColorText.Text))
            {
                VisualStateManager.GoToState(_webColorText, "InvalidUnfocused", false);
                return;
            }

            VisualStateManager.GoToState(_webColorText, "Valid", false);
        }

        private void PickerSelectedColorChanged(object sender, SelectedColorChangedEventArgs e)
        {
            UpdateWebColorText();
        }

        /// <summary>
        /// A null SelectedColor clears the box.
        /// </summary>
        private void UpdateWebColorText()
        {
            _webColorText.Text = SelectedColor.HasValue ? HexColorToStringConverter.ColorToHexString(SelectedColor.Value) : string.Empty;
        }

        /// <summary>
        /// Hex helpers built on an uppercase digit table; ContainsInvalidCharacters uppercases
        /// first, so lowercase input validates.
        /// </summary>
        private static class HexColorToStringConverter
        {
            #region Syntax members

            private static char[] _HexDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

            /// <summary>
            /// Writes RRGGBB for opaque colours and AARRGGBB otherwise, with two table digits per
            /// byte taken from the high and low nibbles: R 31, G 73, B 125 gives 1F497D, since 31
            /// &gt;&gt; 4 is 1 and 31 &amp; 0xF is 15.
            /// </summary>
            public static string ColorToHexString(Color color)
            {
                byte[] colorBytes;
                if (color.A == 255) // a fully opaque color is written without its alpha
                {
                    colorBytes = new[] { color.R, color.G, color.B };
                }
                else
                {
                    colorBytes = new[] { color.A, color.R, color.G, color.B };
                }
                var chars = new char[colorBytes.Length * 2];
                for (var index = 0; index < colorBytes.Length; index++)
                {
                    int colorByte = colorBytes[index];
                    chars[index * 2] = _HexDigits[colorByte >> 4];
                    chars[index * 2 + 1] = _HexDigits[colorByte & 0xF];
                }
                return new string(chars);
            }
            /// <summary>
            /// Expects a 6- or 8-character hex string, as ValidateHexString checks. With eight
            /// characters the first pair is alpha, so 80FF0000 yields A 128, R 255, G 0, B 0; with
            /// six, alpha is 255.
            /// </summary>
            public static Color HexStringToColor(string hexColor)
            {
                byte a = 255;
                int i = 0;
                if (hexColor.Length == 8)
                {
                    a = byte.Parse(hexColor.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    i = 2;
                }

                var r = byte.Parse(hexColor.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                var g = byte.Parse(hexColor.Substring(i+2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                var b = byte.Parse(hexColor.Substring(i+4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return Color.FromArgb(a, r, g, b);
            }
            /// <summary>
            /// Requires both the length and the digits to be right; WebColorTextLostFocus uses the
            /// same two tests.
            /// </summary>
            public static bool ValidateHexString(string hexColor)
            {
                if(hexColor.Length != 6 && hexColor.Length != 8)
                {
                    return false;
                }
                return !ContainsInvalidCharacters(hexColor);
            }

            public static bool ContainsInvalidCharacters(string hexColorPart)
            {
                return hexColorPart.ToUpperInvariant().ToCharArray().Any(c => !_HexDigits.Contains(c));
            }

            /// <summary>
            /// Uppercases, then removes one occurrence for each invalid character met, which
            /// removes them all: 1g2 becomes 1G2 and then 12.
            /// </summary>
            internal static string RemoveInvalidCharacters(string hexColor)
            {
                var upperCasedHexColor = hexColor.ToUpperInvariant();
                var listOfCharacters = upperCasedHexColor.ToCharArray().ToList();
                foreach (var c in upperCasedHexColor.ToCharArray())
                {
                    if (!_HexDigits.Contains(c))
                    {
                        listOfCharacters.Remove(c);
                    }
                }

                return new string(listOfCharacters.ToArray());
            }
            #endregion
        }
        #endregion

        #region Others
        /// <summary>
        /// Reset the color to transparent and close the picker
        /// </summary>
        private void NoColorButtonClick(object sender, RoutedEventArgs e)
        {
            // Transparent has zero alpha, so the hex box shows it in the eight-digit form; only
            // opaque colours drop the alpha pair.
            SelectedColor = Colors.Transparent;
            Close();
        }

        #endregion
    }
}
