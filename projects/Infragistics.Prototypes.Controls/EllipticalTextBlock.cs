/*
 * Shows a string in the template's "TextBlockPart" TextBlock, and when the text does not fit the
 * size from the last measure pass it rebuilds that block's inlines line by line, cutting lines
 * short and adding a styled Run that holds ChopText. Every size is found by laying text out in a
 * hidden StackPanel and TextBlock that copy the inner block's font settings. OnApplyTemplate must
 * run before any measuring, because it creates those hidden elements and hooks SizeChanged.
 * MeasureOverride records the available size that SetTextBlock and MeasureText read. Property,
 * size and font changes re-run SetTextBlock, which sets IsEllipseVisible (and so the optional
 * tooltip) and raises TextChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>

    /// Represents a control with text that can automatically be chopped when exceeding a

    /// specified size. For example, if no text wrapping is applied and the available width

    /// is less than the needed size, a "..." will be represented at the end of the text.

    /// <see cref="TextBlock"/>.

    /// </summary>
    public class EllipticalTextBlock : Control
    {

        /// <summary>
        /// Defaults to an empty string; a change rebuilds the inner inlines and invalidates
        /// measure.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text",
                                        typeof(string),
                                        typeof(EllipticalTextBlock),
                                        new PropertyMetadata(string.Empty, RefreshTextBlockPropertyChanged));

        /// <summary>
        /// A change is only copied onto the inner TextBlock's TextAlignment, with no re-layout, and
        /// is skipped before the template part exists.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment",
                                        typeof(TextAlignment),
                                        typeof(EllipticalTextBlock),
                                        new PropertyMetadata(TextAlignment.Left, TextAlignmentPropertyChanged));

        /// <summary>
        /// The wrapping mode also picks the measuring strategy: NoWrap measures at unbounded width,
        /// any other mode measures at the recorded available width.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping",
                                        typeof (TextWrapping),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata( TextWrapping.NoWrap, RefreshTextBlockPropertyChanged ));

        /// <summary>
        /// Has no change callback, so a new value reaches the inner TextBlock only on the next
        /// ApplyTextBoxStyles, which SetTextBlock runs.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyProperty.Register("TextDecorations",
                                        typeof (TextDecorationCollection),
                                        typeof (EllipticalTextBlock ), null);

        /// <summary>
        /// Text of the marker Run appended to each cut line; defaults to DefaultChopText.
        /// </summary>
        public static readonly DependencyProperty ChopTextProperty =
            DependencyProperty.Register("ChopText",
                                        typeof (string),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata (DefaultChopText, RefreshTextBlockPropertyChanged ));

        /// <summary>
        /// When null, BuildRunObject falls back to the inner TextBlock's FontFamily.
        /// </summary>
        public static readonly DependencyProperty ChopTextFontFamilyProperty =
            DependencyProperty.Register("ChopTextFontFamily",
                                        typeof (FontFamily ),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata (RefreshTextBlockPropertyChanged ));

        /// <summary>
        /// Registered without a default, so it starts at 0, which BuildRunObject reads as "use the
        /// inner TextBlock's font size".
        /// </summary>
        public static readonly DependencyProperty ChopTextFontSizeProperty =
            DependencyProperty.Register("ChopTextFontSize",
                                        typeof (double),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata (RefreshTextBlockPropertyChanged ));
        
        /// <summary>
        /// Rebuilds the inlines on change, but BuildRunObject does not read this value.
        /// </summary>
        public static readonly DependencyProperty ChopTextForegroundProperty =
            DependencyProperty.Register("ChopTextForeground",
                                        typeof (Brush       ),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata (RefreshTextBlockPropertyChanged ));

        /// <summary>
        /// This value, ChopTextFontStretch and ChopTextFontWeight go onto the marker Run as they
        /// stand, with no fallback to the inner block.
        /// </summary>
        public static readonly DependencyProperty ChopTextFontStyleProperty =
            DependencyProperty.Register("ChopTextFontStyle",
                                        typeof (FontStyle  ),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata (RefreshTextBlockPropertyChanged ));

        public static readonly DependencyProperty ChopTextFontStretchProperty =
            DependencyProperty.Register("ChopTextFontStretch",
                                        typeof (FontStretch),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata (RefreshTextBlockPropertyChanged ));

        public static readonly DependencyProperty ChopTextFontWeightProperty =
            DependencyProperty.Register("ChopTextFontWeight",
                                        typeof (FontWeight),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata (RefreshTextBlockPropertyChanged ));

        /// <summary>
        /// When null, the marker Run takes the inner TextBlock's TextDecorations.
        /// </summary>
        public static readonly DependencyProperty ChopTextDecorationsProperty =
            DependencyProperty.Register("ChopTextDecorations",
                                        typeof (TextDecorationCollection),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata (RefreshTextBlockPropertyChanged ));

        /// <summary>
        /// Pushed onto the inner TextBlock by the change callback and again by every
        /// ApplyTextBoxStyles call.
        /// </summary>
        public static readonly DependencyProperty InnerTextBlockStyleProperty =
            DependencyProperty.Register( "InnerTextBlockStyle",
                                         typeof( Style ),
                                         typeof( EllipticalTextBlock ),
                                         new PropertyMetadata( null, InnerTextBlockStylePropertyChanged ) );

        /// <summary>
        /// Output flag with a private setter: SetTextBlock clears it on each rebuild and sets it
        /// once any line is cut, and each change refreshes the tooltip.
        /// </summary>
        public static readonly DependencyProperty IsEllipseVisibleProperty =
            DependencyProperty.Register("IsEllipseVisible",
                                        typeof (bool),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata( false, OnIsEllipseVisibleChanged ));

        /// <summary>
        /// When true, the full Text is shown as a tooltip while IsEllipseVisible is true.
        /// </summary>
        public static readonly DependencyProperty ShowToolTipWhenChoppedProperty =
            DependencyProperty.Register("ShowToolTipWhenChopped",
                                        typeof (bool),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata( false, OnShowToolTipWhenChoppedChanged ));

        /// <summary>
        /// Has no callback; a new style is used the next time UpdateTooTtip builds a tooltip.
        /// </summary>
        public static readonly DependencyProperty ToolTipStyleProperty =
            DependencyProperty.Register("ToolTipStyle",
                                        typeof (Style ),
                                        typeof (EllipticalTextBlock ),
                                        new PropertyMetadata( null ));

        private const string DefaultChopText = "...";

        /// <summary>
        /// Size given to the last MeasureOverride; it stays 0 by 0 until the first measure pass,
        /// and may hold infinite dimensions.
        /// </summary>
        private Size _availableSize; 
        /// <summary>
        /// Template part that displays the result; null when the template lacks "TextBlockPart",
        /// which leaves the rebuild logic inactive.
        /// </summary>
        private TextBlock _innerTextBlock;
        /// <summary>
        /// Parent panel used only to run layout on _measureTextBlock; it is not added to the visual
        /// tree.
        /// </summary>
        private StackPanel _measurePanel;
        private TextBlock _measureTextBlock;
        /// <summary>
        /// Font values taken at the last measure pass; the font properties come from Control with
        /// no callback here, so MeasureOverride compares against these to spot changes.
        /// </summary>
        private double _previousFontSize;
        private FontFamily _previousFontFamily;
        private FontStyle _previousFontStyle;
        private FontStretch _previousFontStretch;
        private FontWeight _previousFontWeight;
        private Brush _previousForeground;
        /// <summary>
        /// Backing delegate for TextChanged; SetTextBlock invokes it with null event args.
        /// </summary>
        private RoutedEventHandler _textChanged;

        /// <summary>
        /// Unbounded constraint used when measuring without wrapping.
        /// </summary>
        private static readonly Size _InfiniteSize = new Size( double.PositiveInfinity, double.PositiveInfinity );


        public EllipticalTextBlock()
        {
            // Picks the theme style keyed on this type, whose template is expected to supply
            // "TextBlockPart".
            DefaultStyleKey = typeof( EllipticalTextBlock );
        }


        public event RoutedEventHandler TextChanged
        {
            add { _textChanged += value; }
            remove { _textChanged -= value; }
        }


        public string Text
        {
            get { return (string)GetValue( TextProperty ); }
            set { SetValue( TextProperty, value ); }
        }


        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue( TextAlignmentProperty ); }
            set { SetValue( TextAlignmentProperty, value ); }
        }


        public Style ToolTipStyle
        {
            get { return (Style)GetValue( ToolTipStyleProperty ); }
            set { SetValue( ToolTipStyleProperty, value ); }
        }


        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue( TextWrappingProperty ); }
            set { SetValue( TextWrappingProperty, value ); }
        }


        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue( TextDecorationsProperty ); }
            set { SetValue( TextDecorationsProperty, value ); }
        }


        public string ChopText
        {
            get { return (string)GetValue( ChopTextProperty ); }
            set { SetValue( ChopTextProperty, value ); }
        }


        public FontFamily ChopTextFontFamily
        {
            get { return (FontFamily)GetValue( ChopTextFontFamilyProperty ); }
            set { SetValue( ChopTextFontFamilyProperty, value ); }
        }


        public double ChopTextFontSize
        {
            get { return (double)GetValue( ChopTextFontSizeProperty ); }
            set { SetValue( ChopTextFontSizeProperty, value ); }
        }


        public Brush ChopTextForeground
        {
            get { return (Brush)GetValue( ChopTextForegroundProperty ); }
            set { SetValue( ChopTextForegroundProperty, value ); }
        }


        public FontStyle ChopTextFontStyle
        {
            get { return (FontStyle)GetValue( ChopTextFontStyleProperty ); }
            set { SetValue( ChopTextFontStyleProperty, value ); }
        }


        public FontStretch ChopTextFontStretch
        {
            get { return (FontStretch)GetValue( ChopTextFontStretchProperty ); }
            set { SetValue( ChopTextFontStretchProperty, value ); }
        }


        public FontWeight ChopTextFontWeight
        {
            get { return (FontWeight)GetValue( ChopTextFontWeightProperty ); }
            set { SetValue( ChopTextFontWeightProperty, value ); }
        }


        public TextDecorationCollection ChopTextDecorations
        {
            get { return (TextDecorationCollection)GetValue( ChopTextDecorationsProperty ); }
            set { SetValue( ChopTextDecorationsProperty, value ); }
        }


        public Style InnerTextBlockStyle
        {
            get { return (Style)GetValue( InnerTextBlockStyleProperty ); }
            set { SetValue( InnerTextBlockStyleProperty, value ); }
        }


        public bool IsEllipseVisible
        {
            get { return (bool)GetValue( IsEllipseVisibleProperty ); }
            private set { SetValue( IsEllipseVisibleProperty, value ); }
        }


        public bool ShowToolTipWhenChopped
        {
            get { return (bool)GetValue( ShowToolTipWhenChoppedProperty ); }
            set { SetValue( ShowToolTipWhenChoppedProperty, value ); }
        }


        public override void OnApplyTemplate()
        {
            // Without this part nothing else is set up, so later rebuilds do nothing.
            _innerTextBlock = GetTemplateChild( "TextBlockPart" ) as TextBlock;
            if ( _innerTextBlock != null )
            {
                // Measuring happens in this detached panel so trial strings never touch the
                // displayed inner TextBlock.
                _measurePanel = new StackPanel();
                _measureTextBlock = new TextBlock();
                _measurePanel.Children.Add( _measureTextBlock );

                // Fonts are copied to the inner block before any measuring, because MeasureText
                // copies its fonts from there.
                ApplyTextBoxStyles();

                // Each change of rendered size rebuilds the inlines against the available size
                // recorded by the latest measure pass.
                SizeChanged += ControlSizeChanged;

                // Seeding the snapshot keeps the next MeasureOverride from taking current fonts
                // for a change.
                _previousFontSize = FontSize;
                _previousFontFamily = FontFamily;
                _previousFontStyle = FontStyle;
                _previousFontStretch = FontStretch;
                _previousFontWeight = FontWeight;
                _previousForeground = Foreground;

                if ( Text != null )
                {
                    SetTextBlock();
                }
            }
        }


        /// <summary>
        /// Measures one unwrapped line in the inner block's fonts without the marker; it needs the
        /// template to have been applied.
        /// </summary>
        public Size MeasureText( string text )
        {
            return MeasureText( text, TextWrapping.NoWrap );
        }


        protected override Size MeasureOverride( Size availableSize )
        {
            // The base result is not used; the desired size comes from measuring the text itself.
            base.MeasureOverride( availableSize );

            // Stored before anything else, because SetTextBlock and MeasureText both read this
            // field.
            _availableSize = availableSize;

            Size desiredSize;

            // The desired size is the text's natural size clamped to each finite dimension; for
            // example 300 by 20 text with 200 by infinity available gives 200 by 20.
            var textBlockSize = MeasureText( Text, TextWrapping, includeChopText: false );
            desiredSize = new Size( double.IsInfinity( availableSize.Width ) ? textBlockSize.Width : Math.Min( textBlockSize.Width, availableSize.Width ),
                                    double.IsInfinity( availableSize.Height ) ? textBlockSize.Height : Math.Min( textBlockSize.Height, availableSize.Height ) );

            // Font properties inherited from Control have no callback here, so a difference from
            // the snapshot is what triggers a rebuild when they change.
            if ( !_previousFontSize.Equals( FontSize ) ||
                !_previousFontStretch.Equals( FontStretch ) ||
                !_previousFontWeight.Equals( FontWeight ) ||
                !_previousFontStyle.Equals( FontStyle ) ||
                !_previousFontFamily.Equals( FontFamily ) ||
                !_previousForeground.Equals( Foreground ) )
            {
                SetTextBlock();
            }

            // Memento: memorize the current values
            _previousFontFamily = FontFamily;
            // The snapshot is refreshed on every pass, changed or not, so each font change is
            // acted on once.
            _previousFontStyle = FontStyle;
            _previousFontSize = FontSize;
            _previousFontStretch = FontStretch;
            _previousFontWeight = FontWeight;
            _previousForeground = Foreground;

            return desiredSize;
        }


        /// <summary>
        /// Keeps the tooltip in step with the chopped state without clearing a tooltip when
        /// ShowToolTipWhenChopped is off.
        /// </summary>
        private static void OnIsEllipseVisibleChanged( DependencyObject d,
                                                       DependencyPropertyChangedEventArgs e )
        {
            ( d as EllipticalTextBlock ).UpdateTooTtip( clearIfSet: false );
        }


        /// <summary>
        /// Passing true lets turning the option off remove a tooltip this control set earlier.
        /// </summary>
        private static void OnShowToolTipWhenChoppedChanged( DependencyObject d,
                                                             DependencyPropertyChangedEventArgs e )
        {
            ( d as EllipticalTextBlock ).UpdateTooTtip( clearIfSet: true );
        }


        /// <summary>
        /// Shared callback for the text and marker properties: rebuild now, then ask for a new
        /// measure so the desired size follows.
        /// </summary>
        private static void RefreshTextBlockPropertyChanged( DependencyObject d,
                                                             DependencyPropertyChangedEventArgs e )
        {
            var reference = d as EllipticalTextBlock;
            if ( reference != null )
            {
                reference.SetTextBlock();
                reference.InvalidateMeasure();
            }
        }


        private static void TextAlignmentPropertyChanged( DependencyObject d,
                                                          DependencyPropertyChangedEventArgs e )
        {
            var reference = d as EllipticalTextBlock;
            if ( reference != null && reference._innerTextBlock != null )
            {
                reference._innerTextBlock.TextAlignment = (TextAlignment)e.NewValue;
            }
        }


        /// <summary>
        /// Skipped before the template part exists; OnApplyTemplate then applies the style through
        /// ApplyTextBoxStyles.
        /// </summary>
        private static void InnerTextBlockStylePropertyChanged( DependencyObject d,
                                                                DependencyPropertyChangedEventArgs e )
        {
            var reference = d as EllipticalTextBlock;
            if ( reference != null && reference._innerTextBlock != null )
            {
                reference._innerTextBlock.Style = (Style)e.NewValue;
            }
        }


        /// <summary>
        /// "\r\n" is listed first so a Windows line end counts as one break, and empty entries are
        /// kept; for example "a\r\nb\n" gives "a", "b" and "".
        /// </summary>
        private static string[] SplitInLines( string text )
        {
            var separator = new string[]{"\r\n", "\n", "\r"};
            return text.Split( separator, StringSplitOptions.None );
        }


        private void ControlSizeChanged( object sender,
                                         SizeChangedEventArgs e )
        {
            SetTextBlock();
        }


        /// <summary>
        /// Only acts when ShowToolTipWhenChopped is on: sets the tooltip while chopped and removes
        /// it when not; when the option is off it clears only if clearIfSet is true.
        /// </summary>
        private void UpdateTooTtip( bool clearIfSet )
        {
            if ( ShowToolTipWhenChopped )
            {
                if ( IsEllipseVisible )
                {
                    if ( ToolTipStyle != null )
                    {
                        // A ToolTip object is built only to carry ToolTipStyle; otherwise the
                        // plain Text string becomes the tooltip.
                        ToolTipService.SetToolTip( this, new ToolTip{ Style = ToolTipStyle, Content = Text } );
                    }
                    else
                    {
                        ToolTipService.SetToolTip( this, Text );
                    }
                }
                else
                {
                    ToolTipService.SetToolTip( this, null );
                }
            }
            else
            {
                if ( clearIfSet )
                {
                    ToolTipService.SetToolTip( this, null );
                }
            }
        }


        private void SetTextBlock()
        {
            // Cleared first so the flag ends up true only when this pass actually cuts a line.
            IsEllipseVisible = false;

            if ( _innerTextBlock != null )
            {
                // Re-applied on every rebuild because TextDecorations and the inherited font
                // properties have no callbacks that do it.
                ApplyTextBoxStyles();

                // Null or empty text is assigned directly and the method returns early, so
                // TextChanged is not raised in this case.
                if ( string.IsNullOrEmpty( Text ) )
                {
                    _innerTextBlock.Text = Text;
                    return;
                }

                // singleLineHeight is the height of an empty string, which is the height of one
                // line in the current font.
                var textSize = MeasureText( Text, TextWrapping );
                var singleLineHeight = MeasureText( string.Empty ).Height;

                // Chopping only happens when the text overflows and at least one line fits; for
                // example 100 by 15 available with a 16-high line leaves the full text to be
                // clipped by layout.
                if ( ( textSize.Width > _availableSize.Width ||
                       textSize.Height > _availableSize.Height ) &&
                     singleLineHeight <= _availableSize.Height )
                {
                    var lines = SplitInLines( Text );
                    // An infinite dimension is replaced by the text's own extent, so the
                    // remaining-height arithmetic below stays finite.
                    var availableSize = new Size( double.IsInfinity( _availableSize.Width )
                                                    ? textSize.Width
                                                    : _availableSize.Width,
                                                  double.IsInfinity( _availableSize.Height )
                                                      ? textSize.Height
                                                      : _availableSize.Height );

                    _innerTextBlock.Inlines.Clear();

                    // availableSize.Height acts as the remaining vertical budget and shrinks by
                    // each emitted line's height.
                    for ( var i = 0; i < lines.Length; i++ )
                    {
                        var line = lines[i];
                        var lineSize = MeasureText( line, TextWrapping );

                        // The line on its own is too wide or too tall, so it is cut to what fits
                        // with the marker appended.
                        if ( lineSize.Width > availableSize.Width ||
                            lineSize.Height > availableSize.Height )
                        {
                            var splitIndex = CalculateSplitIndex( line, availableSize );
                            var chopedLine = line.Substring( 0, splitIndex );
                            var lineHeight = MeasureText( chopedLine, TextWrapping, includeChopText: true ).Height;
                            // Clamped at 0 so the budget never goes negative and the check at the
                            // end of the loop stops further lines.
                            availableSize.Height = Math.Max( 0, availableSize.Height - lineHeight );

                            // A LineBreak goes only between lines, never before the first emitted
                            // one.
                            if ( _innerTextBlock.Inlines.Count != 0 )
                            {
                                _innerTextBlock.Inlines.Add( new LineBreak() );
                            }
                            _innerTextBlock.Inlines.Add( chopedLine );
                            _innerTextBlock.Inlines.Add( BuildRunObject() );
                            IsEllipseVisible = true;
                        }
                        else
                        {
                            if ( _innerTextBlock.Inlines.Count != 0 )
                            {
                                _innerTextBlock.Inlines.Add( new LineBreak() );
                            }

                            // Measured with the marker appended so the test below reflects the
                            // line as it would look if it were cut.
                            var lineHeight = MeasureText( line, TextWrapping, true ).Height;
                            // True when less than one line height would remain afterwards; for
                            // example a budget of 30, a line of 16 and a single line of 16 leave
                            // 14, so the line is cut.
                            var willBeCuted = availableSize.Height - lineHeight < singleLineHeight;
                            // The last source line never takes this branch's marker, since no
                            // further text is hidden after it.
                            var hasMoreLines = i < lines.Length - 1;
                            // The line fits but no following line will, so it is cut to show that
                            // text continues.
                            if ( hasMoreLines && willBeCuted )
                            {
                                var splitIndex = CalculateSplitIndex( line, availableSize );
                                var chopedLine = line.Substring( 0, splitIndex );
                                Size partSize = MeasureText( chopedLine, TextWrapping, true );
                                lineHeight = partSize.Height;
                                _innerTextBlock.Inlines.Add( chopedLine );
                                _innerTextBlock.Inlines.Add( BuildRunObject() );
                                IsEllipseVisible = true;
                            }
                            else
                            {
                                // A line that stays whole is charged its own height without the
                                // marker.
                                lineHeight = lineSize.Height;
                                _innerTextBlock.Inlines.Add( line );
                            }
                            availableSize.Height = Math.Max( 0, availableSize.Height - lineHeight );
                        }

                        // Stops once a full line no longer fits; any remaining source lines are
                        // dropped.
                        if ( availableSize.Height < singleLineHeight )
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Everything fits, so the whole text goes in as one inline and measure is
                    // invalidated to pick up the new content.
                    _innerTextBlock.Inlines.Clear();
                    _innerTextBlock.Inlines.Add( Text );
                    InvalidateMeasure();
                }

                // Raised after every rebuild that reaches here, whether or not anything was cut.
                if ( _textChanged != null )
                {
                    _textChanged( this, null );
                }
            }
        }


        /// <summary>
        /// Builds the marker Run; a null family or decorations and a font size of 0 fall back to
        /// the inner TextBlock's values.
        /// </summary>
        private Run BuildRunObject()
        {
            return new Run
            {
                Text = ChopText,
                FontFamily = ChopTextFontFamily ?? _innerTextBlock.FontFamily,
                FontSize = ChopTextFontSize == 0 ? _innerTextBlock.FontSize : ChopTextFontSize,
                FontStyle = ChopTextFontStyle,
                FontStretch = ChopTextFontStretch,
                FontWeight = ChopTextFontWeight,
                TextDecorations = ChopTextDecorations ?? _innerTextBlock.TextDecorations
            };
        }


        private Size MeasureText( string text,
                                          TextWrapping wrapping )
        {
            return MeasureText( text, wrapping, false );
        }


        /// <summary>
        /// Copies fonts from the inner TextBlock, not from this control, so ApplyTextBoxStyles must
        /// have run first; a null text yields just the marker, or nothing.
        /// </summary>
        private Size MeasureText( string text,
                                          TextWrapping wrapping,
                                          bool includeChopText )
        {
            _measureTextBlock.FontFamily = _innerTextBlock.FontFamily;
            _measureTextBlock.FontSize = _innerTextBlock.FontSize;
            _measureTextBlock.FontStretch = _innerTextBlock.FontStretch;
            _measureTextBlock.FontStyle = _innerTextBlock.FontStyle;
            _measureTextBlock.FontWeight = _innerTextBlock.FontWeight;
            _measureTextBlock.TextDecorations = _innerTextBlock.TextDecorations;
            _measureTextBlock.TextWrapping = wrapping;

            _measureTextBlock.Inlines.Clear();

            if ( text != null )
            {
                _measureTextBlock.Inlines.Add( text );
            }

            // The marker is measured as part of the same flow so its width and any wrap it causes
            // are included.
            if ( includeChopText )
            {
                _measureTextBlock.Inlines.Add( BuildRunObject() );
            }

            // Auto width (NaN) for NoWrap or an unbounded width; otherwise the block is fixed to
            // the available width so it wraps where the real block would.
            _measureTextBlock.Width = wrapping == TextWrapping.NoWrap || double.IsInfinity( _availableSize.Width )
                                         ? double.NaN
                                         : _availableSize.Width;
            // The panel runs layout, and the result is read back from the TextBlock's DesiredSize.
            _measurePanel.Measure( wrapping == TextWrapping.NoWrap
                                       ? _InfiniteSize
                                       : new Size( _availableSize.Width, double.PositiveInfinity ) );
            var ds = _measureTextBlock.DesiredSize;

            return new Size( ds.Width, _measureTextBlock.DesiredSize.Height );
        }


        /// <summary>
        /// Returns how many leading characters of text, followed by the marker, fit inside
        /// availableSize: width decides for NoWrap, height for wrapping modes.
        /// </summary>
        private int CalculateSplitIndex( string text,
                                                  Size availableSize )
        {
            if ( string.IsNullOrEmpty( text ) )
            {
                return 0;
            }

            // The whole text is measured once unwrapped to get an average character width; for
            // example 200 wide and 40 characters gives 5 per character.
            var singleCharSize = MeasureText( text );
            var singleCharWidth = singleCharSize.Width / text.Length;
            var singleCharHeight = singleCharSize.Height;
            // With wrapping the first guess allows 90 percent of a line's characters per line
            // times the lines that fit; for example width 100, 5 per character, 48 high and 16 per
            // line gives 18 times 3, which is 54.
            var widthRatio = TextWrapping == TextWrapping.NoWrap ? 1 : .9;
            var heightRatio = TextWrapping == TextWrapping.NoWrap
                                  ? 1
                                  : Math.Max( 1, availableSize.Height / singleCharHeight );

            var charCount = (int)( ( availableSize.Width * widthRatio / singleCharWidth ) * heightRatio );
            var previousIndex = -1;
            double delta = 0;
            var sign = 0;
            // The guess never goes past the end of the string.
            charCount = Math.Min( charCount, text.Length );

            do
            {
                if ( previousIndex != charCount )
                {
                    break;
                }

                previousIndex = charCount;
                var textSize = MeasureText( text.Substring( 0, charCount ), TextWrapping, includeChopText: true );
                delta = TextWrapping == TextWrapping.NoWrap
                            ? ( availableSize.Width - textSize.Width ) / singleCharWidth
                            : ( availableSize.Height - textSize.Height ) / singleCharHeight;

                if ( sign == 0 )
                {
                    sign = Math.Sign( delta );
                }
                if ( Math.Floor( Math.Abs( delta ) ) > 0 )
                {
                    charCount += TextWrapping == TextWrapping.NoWrap ? (int)delta : (int)( delta * ( availableSize.Width * widthRatio / singleCharWidth ) );
                    charCount = Math.Min( Math.Max( 0, charCount ), text.Length );
                }
            } while ( Math.Floor( Math.Abs( delta ) ) != 0 && sign == Math.Sign( delta ) && charCount != 0 );

            // Checks the current count against the limit to choose a direction: +1 while room
            // remains, -1 while overflowing, and 0 only for an exact unwrapped width fit; a
            // wrapped exact height fit counts as +1.
            var lastTextSize = MeasureText( text.Substring( 0, charCount ), TextWrapping, true );
            var incremental = TextWrapping == TextWrapping.NoWrap
                                  ? Math.Sign( availableSize.Width - lastTextSize.Width )
                                  : availableSize.Height - lastTextSize.Height == 0
                                        ? 1
                                        : Math.Sign( availableSize.Height - lastTextSize.Height );

            // An exact unwrapped fit skips the stepping search and keeps the current count.
            if ( TextWrapping != TextWrapping.NoWrap || incremental != 0 )
            {
                Boolean hit;

                // Steps one character at a time while the measured prefix stays on the starting
                // side of the limit.
                do
                {
                    charCount += incremental;
                    // Running past either end stops the search; a negative count is raised to 0,
                    // and a count of length plus one is brought back to length by the -1 below.
                    if ( charCount < 0 || charCount > text.Length )
                    {
                        charCount = Math.Max( 0, charCount );
                        break;
                    }

                    lastTextSize = MeasureText( text.Substring( 0, charCount ), TextWrapping, true );
                    if ( TextWrapping == TextWrapping.NoWrap )
                    {
                        hit = incremental > 0 ? lastTextSize.Width < availableSize.Width : lastTextSize.Width > availableSize.Width;
                    }
                    else
                    {
                        hit = incremental > 0 ? lastTextSize.Height <= availableSize.Height : lastTextSize.Height > availableSize.Height;
                    }
                } while ( hit );
            }

            // When growing, the loop exits one character past the last fit, so one is taken back;
            // for example width 100, 19 characters measuring 99 and 20 measuring 104 give 19,
            // while shrinking stops on the first count that fits.
            charCount += incremental == 1 ? -1 : 0;

            return charCount;
        }


        /// <summary>
        /// Style is set together with the inherited font values and TextDecorations; MeasureText
        /// later copies these same values from the inner block.
        /// </summary>
        private void ApplyTextBoxStyles()
        {
            _innerTextBlock.Style = InnerTextBlockStyle;
            _innerTextBlock.TextDecorations = TextDecorations;
            _innerTextBlock.FontSize = FontSize;
            _innerTextBlock.FontFamily = FontFamily;
            _innerTextBlock.FontStyle = FontStyle;
            _innerTextBlock.FontStretch = FontStretch;
            _innerTextBlock.FontWeight = FontWeight;
        }

    }
}
