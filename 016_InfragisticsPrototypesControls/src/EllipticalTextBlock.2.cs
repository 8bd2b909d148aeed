using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Represents a TextBlock control that will automatically apply text trimming depending on the visibility of
	/// the control.
	/// </summary>
	public class EllipticalTextBlock : Control
	{
		#region Private Members

		/// <summary>
		/// Appended after the cut text; ChopText can replace it.
		/// </summary>
		private const string DefaultChopText = "...";
		/// <summary>
		/// Last constraint passed to MeasureOverride, read by SetTextBlock and MeasureText. Before
		/// the first measure it is 0 by 0, so the whole text is shown without chopping.
		/// </summary>
		private Size _availableSize;
		private TextBlock _innerTextBlock;
		/// <summary>
		/// Never added to the visual tree; it only hosts _measureTextBlock so text can be measured
		/// without touching the displayed block.
		/// </summary>
		private StackPanel _measurePanel;
		private TextBlock _measureTextBlock;
		/// <summary>
		/// Snapshot of the font and foreground values. Changes to these raise no callback in this
		/// class, so MeasureOverride compares against the snapshot to know when to rebuild.
		/// </summary>
		private double _previousFontSize;
		private FontFamily _previousFontFamily;
		private FontStyle _previousFontStyle;
		private FontStretch _previousFontStretch;
		private FontWeight _previousFontWeight;
		private Brush _previousForeground;
		private static readonly Size _InfiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

		#endregion //Private Members

		#region Dependency Properties

		#region TextProperty
		/// <summary>
		/// Identifies the <see cref="Text"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(EllipticalTextBlock),
			new PropertyMetadata(string.Empty, RefreshTextBlockPropertyChanged));
		#endregion //TextProperty

		#region TextAlignmentProperty

		/// <summary>
		/// Identifies the <see cref="TextAlignment"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(EllipticalTextBlock),
			new PropertyMetadata(TextAlignment.Left, TextAlignmentPropertyChanged));

		#endregion //TextAlignmentProperty

		#region TextWrappingProperty

		/// <summary>
		/// Identifies the <see cref="TextWrapping"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(EllipticalTextBlock),
			new PropertyMetadata(TextWrapping.NoWrap, RefreshTextBlockPropertyChanged));

		#endregion //TextWrappingProperty

		#region TextDecorationsProperty

		/// <summary>
		/// Identifies the <see cref="TextDecorations"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextDecorationsProperty =
			DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(EllipticalTextBlock), null);

		#endregion

		#region ChopTextProperty

		/// <summary>
		/// Identifies the <see cref="ChopText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChopTextProperty = DependencyProperty.Register("ChopText", typeof(string),
			typeof(EllipticalTextBlock), new PropertyMetadata(DefaultChopText, RefreshTextBlockPropertyChanged));

		#endregion //ChopTextProperty

		#region ChopTextFontFamilyProperty

		/// <summary>
		/// Identifies the <see cref="ChopTextFontFamily"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChopTextFontFamilyProperty = DependencyProperty.Register("ChopTextFontFamily", typeof(FontFamily),
			typeof(EllipticalTextBlock), new PropertyMetadata(RefreshTextBlockPropertyChanged));

		#endregion //ChopTextFontFamilyProperty

		#region ChopTextFontSizeProperty

		/// <summary>
		/// Identifies the <see cref="ChopTextFontSize"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChopTextFontSizeProperty = DependencyProperty.Register("ChopTextFontSize", typeof(double), typeof(EllipticalTextBlock),
			new PropertyMetadata(RefreshTextBlockPropertyChanged));

		#endregion //ChopTextFontSizeProperty

		#region ChopTextForegroundProperty

		/// <summary>
		/// Identifies the <see cref="ChopTextForeground"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChopTextForegroundProperty = DependencyProperty.Register("ChopTextForeground", typeof(Brush),
			typeof(EllipticalTextBlock), new PropertyMetadata(RefreshTextBlockPropertyChanged));

		#endregion //ChopTextForegroundProperty

		#region ChopTextFontStyleProperty

		/// <summary>
		/// Identifies the <see cref="ChopTextFontStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChopTextFontStyleProperty = DependencyProperty.Register("ChopTextFontStyle", typeof(FontStyle),
			typeof(EllipticalTextBlock), new PropertyMetadata(RefreshTextBlockPropertyChanged));

		#endregion //ChopTextFontStyleProperty

		#region ChopTextFontStretchProperty

		/// <summary>
		/// Identifies the <see cref="ChopTextFontStretch"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChopTextFontStretchProperty = DependencyProperty.Register("ChopTextFontStretch", typeof(FontStretch),
			typeof(EllipticalTextBlock), new PropertyMetadata(RefreshTextBlockPropertyChanged));

		#endregion //ChopTextFontStretchProperty

		#region ChopTextFontWeightProperty

		/// <summary>
		/// Identifies the <see cref="ChopTextFontWeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChopTextFontWeightProperty = DependencyProperty.Register("ChopTextFontWeight", typeof(FontWeight),
			typeof(EllipticalTextBlock), new PropertyMetadata(RefreshTextBlockPropertyChanged));

		#endregion //ChopTextFontWeightProperty

		#region ChopTextDecorationsProperty

		/// <summary>
		/// Identifies the <see cref="ChopTextDecorations"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChopTextDecorationsProperty = DependencyProperty.Register("ChopTextDecorations", typeof(TextDecorationCollection),
			typeof(EllipticalTextBlock), new PropertyMetadata(RefreshTextBlockPropertyChanged));

		#endregion //ChopTextDecorationsProperty

		#region InnerTextBlockStyleProperty

		/// <summary>
		/// Identifies the <see cref="InnerTextBlockStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty InnerTextBlockStyleProperty = DependencyProperty.Register("InnerTextBlockStyle", typeof(Style),
			typeof(EllipticalTextBlock), new PropertyMetadata(null, InnerTextBlockStylePropertyChanged));

		#endregion //InnerTextBlockStyleProperty

		#region IsEllipseVisibleProperty
		/// <summary>
		/// Identifies the <see cref="IsEllipseVisible"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsEllipseVisibleProperty = DependencyProperty.Register("IsEllipseVisible", typeof(bool), typeof(EllipticalTextBlock),
			new PropertyMetadata(false, OnIsEllipseVisibleChanged));

		#endregion //IsEllipseVisibleProperty

		#region ShowToolTipWhenChopped

		/// <summary>
		/// Identifies the <see cref="ShowToolTipWhenChopped"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ShowToolTipWhenChoppedProperty = DependencyProperty.Register("ShowToolTipWhenChopped", typeof(bool), typeof(EllipticalTextBlock),
			new PropertyMetadata(false, OnShowToolTipWhenChoppedChanged));

		#endregion //ShowToolTipWhenChopped
		#endregion //Dependency Properties

		#region Events

		#region TextChanged
		/// <summary>
		/// Occurs when the text of the control is changed.
		/// </summary>
		public event RoutedEventHandler TextChanged;
		#endregion //TextChanged

		#endregion //Events

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="EllipticalTextBlock"/> class.
		/// </summary>
		public EllipticalTextBlock()
		{
			this.DefaultStyleKey = typeof(EllipticalTextBlock);
		}
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Text
		/// <summary>
		/// Gets/sets the text of the TextBlock.
		/// </summary>
		/// <seealso cref="TextProperty"/>
		public string Text
		{
			get
			{
				return (string)this.GetValue(TextProperty);
			}
			set
			{
				this.SetValue(TextProperty, value);
			}
		}

		#endregion //Text

		#region TextAlignment
		/// <summary>
		/// Gets/sets the horizontal alignment of the text content.
		/// </summary>
		/// <seealso cref="TextAlignmentProperty"/>
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)this.GetValue(TextAlignmentProperty); }
			set { this.SetValue(TextAlignmentProperty, value); }
		}
		#endregion //TextAlignment

		#region TextWrapping
		/// <summary>
		/// Gets/sets the text wrapping in the text block.
		/// </summary>
		/// <seealso cref="TextWrappingProperty"/>
		public TextWrapping TextWrapping
		{
			get
			{
				return (TextWrapping)this.GetValue(TextWrappingProperty);
			}
			set
			{
				this.SetValue(TextWrappingProperty, value);
			}
		}
		#endregion //TextWrapping

		#region TextDecorations

		/// <summary>
		/// Gets/sets a collection of System.Windows.TextDecoration values to apply to the
		/// text..
		/// </summary>
		///	<seealso cref="TextDecorationsProperty"/>
		public TextDecorationCollection TextDecorations
		{
			get
			{
				return (TextDecorationCollection)GetValue(EllipticalTextBlock.TextDecorationsProperty);
			}
			set
			{
				SetValue(EllipticalTextBlock.TextDecorationsProperty, value);
			}
		}

		#endregion

		#region ChopText

		/// <summary>
		/// Gets/sets the text that is displayed when the text is wider than the TextBlock
		/// </summary>
		/// <seealso cref="ChopTextProperty"/>
		public string ChopText
		{
			get
			{
				return (string)this.GetValue(ChopTextProperty);
			}
			set
			{
				this.SetValue(ChopTextProperty, value);
			}
		}

		#endregion //ChopText

		#region ChopTextFontFamily

		/// <summary>
		/// Gets/sets the chop text font family
		/// </summary>
		/// <seealso cref="ChopTextFontFamilyProperty"/>
		public FontFamily ChopTextFontFamily
		{
			get
			{
				return (FontFamily)this.GetValue(ChopTextFontFamilyProperty);
			}
			set
			{
				this.SetValue(ChopTextFontFamilyProperty, value);
			}
		}

		#endregion //ChopTextFontFamily

		#region ChopTextFontSize

		/// <summary>
		/// Gets/sets the chop text font size
		/// </summary>
		/// <seealso cref="ChopTextFontSizeProperty"/>
		public double ChopTextFontSize
		{
			get
			{
				return (double)this.GetValue(ChopTextFontSizeProperty);
			}
			set
			{
				this.SetValue(ChopTextFontSizeProperty, value);
			}
		}

		#endregion //ChopTextFontSize

		#region ChopTextForeground

		/// <summary>
		/// Gets/sets the chop text foreground
		/// </summary>
		/// <seealso cref="ChopTextForegroundProperty"/>
		public Brush ChopTextForeground
		{
			get
			{
				return (Brush)this.GetValue(ChopTextForegroundProperty);
			}
			set
			{
				this.SetValue(ChopTextForegroundProperty, value);
			}
		}
		#endregion //ChopTextForeground

		#region ChopTextFontStyle

		/// <summary>
		/// Gets/sets the chop text font style
		/// </summary>
		/// <seealso cref="ChopTextFontStyleProperty"/>
		public FontStyle ChopTextFontStyle
		{
			get
			{
				return (FontStyle)this.GetValue(ChopTextFontStyleProperty);
			}
			set
			{
				this.SetValue(ChopTextFontStyleProperty, value);
			}
		}

		#endregion //ChopTextFontStyle

		#region ChopTextFontStretch

		/// <summary>
		/// Gets/sets the chop text font stretch
		/// </summary>
		/// <seealso cref="ChopTextFontStretchProperty"/>
		public FontStretch ChopTextFontStretch
		{
			get
			{
				return (FontStretch)this.GetValue(ChopTextFontStretchProperty);
			}
			set
			{
				this.SetValue(ChopTextFontStretchProperty, value);
			}
		}

		#endregion //ChopTextFontStretch

		#region ChopTextFontWeight

		/// <summary>
		/// Gets/sets the chop text font weight
		/// </summary>
		/// <seealso cref="ChopTextFontWeightProperty"/>
		public FontWeight ChopTextFontWeight
		{
			get
			{
				return (FontWeight)this.GetValue(ChopTextFontWeightProperty);
			}
			set
			{
				this.SetValue(ChopTextFontWeightProperty, value);
			}
		}

		#endregion //ChopTextFontWeight

		#region ChopTextDecorations

		/// <summary>
		/// Gets/sets the decorations applied to the chop text
		/// </summary>
		/// <seealso cref="ChopTextDecorationsProperty"/>
		public TextDecorationCollection ChopTextDecorations
		{
			get
			{
				return (TextDecorationCollection)this.GetValue(ChopTextDecorationsProperty);
			}
			set
			{
				this.SetValue(ChopTextDecorationsProperty, value);
			}
		}

		#endregion //ChopTextDecorations

		#region InnerTextBlockStyle

		/// <summary>
		/// Gets/sets the <see cref="Style"/> applied to the inner TextBlock that will display text.
		/// </summary>
		/// <seealso cref="InnerTextBlockStyleProperty"/>
		/// <seealso cref="System.Windows.Controls.TextBlock"/>
		public Style InnerTextBlockStyle
		{
			get { return (Style)this.GetValue(InnerTextBlockStyleProperty); }
			set { this.SetValue(InnerTextBlockStyleProperty, value); }
		}

		#endregion //InnerTextBlockStyle

		#region IsEllipseVisible
		/// <summary>
		/// Returns a boolean indicating whether the text is wider than the TextBlock width
		/// </summary>
		/// <seealso cref="IsEllipseVisibleProperty"/>
		public bool IsEllipseVisible
		{
			get
			{
				return (bool)this.GetValue(IsEllipseVisibleProperty);
			}
			private set
			{
				this.SetValue(IsEllipseVisibleProperty, value);
			}
		}

		#endregion //IsEllipseVisible

		#region ShowToolTipWhenChopped

		/// <summary>
		/// Returns/Sets a boolean indicating whether the tooltip should be set to the text when it is chopped.
		/// </summary>
		/// <seealso cref="ShowToolTipWhenChoppedProperty"/>
		public bool ShowToolTipWhenChopped
		{
			get
			{
				return (bool)this.GetValue(ShowToolTipWhenChoppedProperty);
			}
			set
			{
				this.SetValue(ShowToolTipWhenChoppedProperty, value);
			}
		}

		#endregion //ShowToolTipWhenChopped
		#endregion //Public Properties

		#endregion //Properties

		#region Base Class Overrides

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// MeasureOverride and MeasureText read _innerTextBlock and _measureTextBlock without
			// null checks, so the template is expected to supply a TextBlock named TextBlockPart.
			_innerTextBlock = GetTemplateChild("TextBlockPart") as TextBlock;
		
			if (_innerTextBlock != null)
			{
				_measurePanel = new StackPanel();
				_measureTextBlock = new TextBlock();
				_measurePanel.Children.Add(_measureTextBlock);
				ApplyTextBoxStyles();
				this.SizeChanged += ControlSizeChanged;
				// Seeds the snapshot so the first MeasureOverride compares against the values in
				// effect when the template was applied.
				_previousFontSize = this.FontSize;
				_previousFontFamily = this.FontFamily;
				_previousFontStyle = this.FontStyle;
				_previousFontStretch = this.FontStretch;
				_previousFontWeight = this.FontWeight;
				_previousForeground = this.Foreground;

				if (Text != null)
					SetTextBlock();
			}
		}

		/// <summary>
		/// Determines the <see cref="Size"/> of the text with current styling.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public Size MeasureText(string text)
		{
			// Always measures without wrapping, whatever TextWrapping is set to.
			return MeasureText(text, TextWrapping.NoWrap);
		}

		/// <summary>
		/// Measures
		/// </summary>
		/// <param name="availableSize"></param>
		/// <returns></returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			base.MeasureOverride(availableSize);
			_availableSize = availableSize;
			Size size;
			Size stringSize = MeasureText(Text, TextWrapping, false);
			// An unbounded axis takes the text's size; a bounded one takes the smaller of the two.
			// E.g. text 240 wide in a 150 wide slot gives 150, while an infinite slot gives 240.
			size = new Size(
				double.IsInfinity(availableSize.Width) ? stringSize.Width : Math.Min(stringSize.Width, availableSize.Width),
				double.IsInfinity(availableSize.Height) ? stringSize.Height : Math.Min(stringSize.Height, availableSize.Height));

			// Rebuild only when a font or foreground value differs from the snapshot, since split
			// points and the chop run depend on them.
			if (!_previousFontSize.Equals(FontSize) ||
				!_previousFontStretch.Equals(FontStretch) ||
				!_previousFontWeight.Equals(FontWeight) ||
				!_previousFontStyle.Equals(FontStyle) ||
				!_previousFontFamily.Equals(FontFamily) ||
				!_previousForeground.Equals(Foreground))
			{
				SetTextBlock();
			}

			// Refresh the snapshot after every measure so an unchanged font does not rebuild on
			// the next pass.
			_previousFontFamily = FontFamily;
			_previousFontStyle = FontStyle;
			_previousFontSize = FontSize;
			_previousFontStretch = FontStretch;
			_previousFontWeight = FontWeight;
			_previousForeground = Foreground;
			return size;
		}

		/// <summary>
		/// Called when the visibility of the text blocks has changed
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void OnIsEllipseVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EllipticalTextBlock)d).UpdateTooTtip(false);
		}

		/// <summary>
		/// Passing true clears the tool tip when this property is turned off; IsEllipseVisible
		/// changes pass false, so a tool tip set elsewhere is left alone while the property is off.
		/// </summary>
		private static void OnShowToolTipWhenChoppedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EllipticalTextBlock)d).UpdateTooTtip(true);
		}

		/// <summary>
		/// Shared by Text, TextWrapping, ChopText and the ChopText font properties: rebuild the
		/// inlines, then request a new measure because the desired size may change.
		/// </summary>
		private static void RefreshTextBlockPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var textBlock = d as EllipticalTextBlock;
			if (textBlock != null)
			{
				textBlock.SetTextBlock();
				textBlock.InvalidateMeasure();
			}
		}

		/// <summary>
		/// Only copied to the inner block, and only once the template part exists; alignment does
		/// not change widths, so no rebuild is needed.
		/// </summary>
		private static void TextAlignmentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var textBlock = d as EllipticalTextBlock;
			if (textBlock != null && textBlock._innerTextBlock != null)
			{
				textBlock._innerTextBlock.TextAlignment = (TextAlignment)e.NewValue;
			}
		}

		private static void InnerTextBlockStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var textBlock = d as EllipticalTextBlock;
			if (textBlock != null && textBlock._innerTextBlock != null)
			{
				textBlock._innerTextBlock.Style = (Style)e.NewValue;
			}
		}

		/// <summary>
		/// "\r\n" is listed first so a Windows line end counts as one break, not two. Empty lines
		/// are kept, e.g. "a\n\nb" gives three lines.
		/// </summary>
		private static string[] SplitInLines(string text)
		{
			var separator = new[] { "\r\n", "\n", "\r" };
			return text.Split(separator, StringSplitOptions.None);
		}

		private void ControlSizeChanged(object sender, SizeChangedEventArgs e)
		{
			SetTextBlock();
		}

		/// <summary>
		/// With ShowToolTipWhenChopped on, the tool tip is the full Text while the ellipsis shows
		/// and is removed otherwise.
		/// </summary>
		private void UpdateTooTtip(bool clearIfSet)
		{
			if (this.ShowToolTipWhenChopped)
			{
				if (this.IsEllipseVisible)
					ToolTipService.SetToolTip(this, this.Text);
				else
					ToolTipService.SetToolTip(this, null);
			}
			else if (clearIfSet)
				ToolTipService.SetToolTip(this, null);
		}

		private void SetTextBlock()
		{
			// Reset first; any branch below that appends the chop run sets it back to true, and
			// the change callback updates the tool tip.
			this.IsEllipseVisible = false;

			if (_innerTextBlock != null)
			{
				ApplyTextBoxStyles();

				
				// Null or empty text returns here, before TextChanged is raised.
				if (string.IsNullOrEmpty(this.Text))
				{
					_innerTextBlock.Text = this.Text;
					return;
				}

				var plainOriginalSize = MeasureText(this.Text, this.TextWrapping);
				// Measuring an empty string yields the height of one line in the current font, the
				// unit for how many more lines fit.
				var plainLineSize = MeasureText(string.Empty);
				double plainLineHeight = plainLineSize.Height;

				// The control may be hosted in an element that does not lay out its content with a bounded height so
				// this needs to handle bounded and unbounded layouts. The simple check to determine "chopped text" is to
				// check whether the desired size is > than the available size.
				bool isChoppedText = plainOriginalSize.Width > _availableSize.Width || plainOriginalSize.Height > _availableSize.Height;
				
				// Evaluating whether the text has to be chopped or displayed as is.
				if (isChoppedText && plainLineHeight <= _availableSize.Height)
				{
					//current text that needs to be chopped.
					var lines = SplitInLines(this.Text);
					// Reached only when the text overflows and at least one full line fits.
					// Unbounded axes are replaced by the text's own size so the height arithmetic
					// below stays finite.
					var availableSize = new Size(
						double.IsInfinity(_availableSize.Width) ? plainOriginalSize.Width : _availableSize.Width,
						double.IsInfinity(_availableSize.Height) ? plainOriginalSize.Height : _availableSize.Height);

					//Clear inline collection.
					_innerTextBlock.Inlines.Clear();

					// Each source line uses up remaining height; the loop stops once less than one
					// line's height is left, so later lines are dropped.
					for (int lineNumber = 0; lineNumber < lines.Length; lineNumber++)
					{
						string lineText = lines[lineNumber];
						var plainLineText = MeasureText(lineText, TextWrapping);

						if (plainLineText.Width > availableSize.Width ||
							plainLineText.Height > availableSize.Height)
						{
							// This line alone overflows: keep the leading part that fits together
							// with the chop text.
							int splitIndex = CalculateSplitIndex(lineText, availableSize);
							var splitString = lineText.Substring(0, splitIndex);
							var splitStringSize = MeasureText(splitString, TextWrapping, true);
							availableSize.Height = Math.Max(0, availableSize.Height - splitStringSize.Height);

							// A LineBreak goes only between lines, never before the first one.
							if (_innerTextBlock.Inlines.Count != 0)
								_innerTextBlock.Inlines.Add(new LineBreak());

							_innerTextBlock.Inlines.Add(splitString);
							_innerTextBlock.Inlines.Add(BuildRunObject());
							this.IsEllipseVisible = true;
						}
						else
						{
							if (_innerTextBlock.Inlines.Count != 0) _innerTextBlock.Inlines.Add(new LineBreak());
							var lineSize = MeasureText(lineText, TextWrapping, true).Height;
							if (lineNumber < lines.Length - 1 &&
								availableSize.Height - lineSize < plainLineHeight)
							{
								var splitIndex = CalculateSplitIndex(lineText, availableSize);
								var splitString = lineText.Substring(0, splitIndex);
								var splitStringSize = MeasureText(splitString, TextWrapping, true);
								lineSize = splitStringSize.Height;
								_innerTextBlock.Inlines.Add(splitString);
								_innerTextBlock.Inlines.Add(BuildRunObject());
								this.IsEllipseVisible = true;
							}
							else
							{
								lineSize = plainLineText.Height;
								_innerTextBlock.Inlines.Add(lineText);
							}

							availableSize.Height = Math.Max(0, availableSize.Height - lineSize);
						}

						//Exit when reached maximum lines.
						if (availableSize.Height < plainLineHeight) break;
					}
				}
				else
				{
					// Text fits, or not even one line fits: show it unchanged and let layout clip
					// it.
					_innerTextBlock.Inlines.Clear();
					_innerTextBlock.Inlines.Add(this.Text);
					InvalidateMeasure();
				}
				
				// Raised after every rebuild, not only when Text changes, and with null event
				// data, so handlers must not read e.
				if (TextChanged != null)
				{
					TextChanged(this, null);
				}
			}
		}

		/// <summary>
		/// Family, foreground and decorations fall back to the inner block when null, and size when
		/// 0; style, stretch and weight are used as set, with no fallback.
		/// </summary>
		private Run BuildRunObject()
		{
			var chopRun = new Run
			{
				Text = ChopText,
				FontFamily = ChopTextFontFamily ?? _innerTextBlock.FontFamily
			};

			chopRun.FontSize = (ChopTextFontSize == 0)
				? _innerTextBlock.FontSize : ChopTextFontSize;
			chopRun.FontStyle = ChopTextFontStyle;
			chopRun.FontStretch = ChopTextFontStretch;
			chopRun.FontWeight = ChopTextFontWeight;
			chopRun.Foreground = ChopTextForeground ?? _innerTextBlock.Foreground;
			chopRun.TextDecorations = ChopTextDecorations ?? _innerTextBlock.TextDecorations;

			return chopRun;
		}
		private Size MeasureText(string text, TextWrapping wrapping)
		{
			return MeasureText(text, wrapping, false);
		}

		private Size MeasureText(string text, TextWrapping wrapping, bool includeChopText)
		{
			_measureTextBlock.FontFamily = _innerTextBlock.FontFamily;
			_measureTextBlock.FontSize = _innerTextBlock.FontSize;
			_measureTextBlock.FontStretch = _innerTextBlock.FontStretch;
			_measureTextBlock.FontStyle = _innerTextBlock.FontStyle;
			_measureTextBlock.FontWeight = _innerTextBlock.FontWeight;
			_measureTextBlock.TextDecorations = _innerTextBlock.TextDecorations;
			_measureTextBlock.TextWrapping = wrapping;
			_measureTextBlock.Inlines.Clear();

			if (text != null) _measureTextBlock.Inlines.Add(text);

			if (includeChopText) _measureTextBlock.Inlines.Add(BuildRunObject());

			// Wrapped text needs a fixed width to break at the available width; NoWrap or an
			// unbounded width leaves the width automatic (NaN).
			_measureTextBlock.Width = (wrapping == TextWrapping.NoWrap || double.IsInfinity(_availableSize.Width)) ? double.NaN : _availableSize.Width;
			// Height stays unbounded so wrapped text reports the full height of all its lines.
			_measurePanel.Measure(wrapping == TextWrapping.NoWrap ? _InfiniteSize : new Size(_availableSize.Width, double.PositiveInfinity));
			var size = _measureTextBlock.DesiredSize;
			return new Size(size.Width, _measureTextBlock.DesiredSize.Height);
		}

		/// <summary>
		/// Returns how many leading characters still fit together with the chop text: by width for
		/// NoWrap, by height when wrapping. It guesses from the average character width, then steps
		/// one character at a time.
		/// </summary>
		private int CalculateSplitIndex(string text, Size availableSize)
		{
			if (string.IsNullOrEmpty(text))
			{
				return 0;
			}
			var plainOriginalSize = MeasureText(text);

			// Average width per character, e.g. 200 wide over 40 characters gives 5. The empty
			// check above keeps the divisor non-zero.
			var lineWidthPerCharacter = plainOriginalSize.Width / text.Length;
			var lineHeight = plainOriginalSize.Height;

			// Without wrapping we get our index on basis of width, otherwise on basis of height. When wrapping we
			// start from 0.9 of the width. Otherwise chopText isnt displayed because width of element after chopText
			// might be "less" even though the text overflows.
			var charWrapPerLineFactor = TextWrapping == TextWrapping.Wrap ? 0.9 : 1;
			// Since NoWrap text will only be calculated on the basis of width, we should keep it "1".
			var charWrapFactor = TextWrapping == TextWrapping.NoWrap ? 1 : Math.Max(1, availableSize.Height / lineHeight);

			// E.g. 150 available at 5 per character gives 30 characters for NoWrap; with Wrap, 150
			// × 0.9 / 5 = 27 per line, times 48 / 16 = 3 lines gives an estimate of 81.
			var charactersPerWrap = availableSize.Width * charWrapPerLineFactor / lineWidthPerCharacter;

			// Getting the final index required to split.
			var factoredIndex = (int)(charactersPerWrap * charWrapFactor);

			int previousIndex = -1;
			double extraWidth = 0;
			var direction = 0;

			// Making sure we dont call MeasureText for a text which exists already or exceeds the text.
			factoredIndex = Math.Min(factoredIndex, text.Length);
			Size chopTextMeasure;
			do
			{
				// Seeking to the bufferIndex
				if (previousIndex != factoredIndex)
					break;

				previousIndex = factoredIndex;

				// Getting extra length to seek into text after splitindex ot before it.
				chopTextMeasure = MeasureText(text.Substring(0, factoredIndex), TextWrapping, true);
				extraWidth = TextWrapping == TextWrapping.NoWrap ? (availableSize.Width - chopTextMeasure.Width) / lineWidthPerCharacter : (availableSize.Height - chopTextMeasure.Height) / lineHeight;
				if (direction == 0) direction = Math.Sign(extraWidth);

				if (Math.Floor(Math.Abs(extraWidth)) > 0)
				{
					var increment = TextWrapping == TextWrapping.NoWrap 
						? (int)extraWidth 
						: (int)(extraWidth * charactersPerWrap);

					factoredIndex += increment;

					factoredIndex = Math.Min(Math.Max(0, factoredIndex), text.Length);
				}
			} while (Math.Floor(Math.Abs(extraWidth)) != 0 && direction == Math.Sign(extraWidth) && factoredIndex != 0);

			// Measure the estimate with the chop text appended to decide which way to step.
			chopTextMeasure = MeasureText(text.Substring(0, factoredIndex), TextWrapping, true);

			// NoWrap: +1 when there is room, -1 when it overflows, 0 on an exact fit. When
			// wrapping, an exact height match counts as +1.
			int adjustment = TextWrapping == TextWrapping.NoWrap
				? Math.Sign(availableSize.Width - chopTextMeasure.Width)
				: availableSize.Height - chopTextMeasure.Height == 0 ? 1 : Math.Sign(availableSize.Height - chopTextMeasure.Height);

			// An exact NoWrap fit keeps the estimate without stepping.
			if (TextWrapping != TextWrapping.NoWrap || adjustment != 0)
			{
				bool textFits = true;

				// Fine tuned.
				do
				{
					// Growing continues while the text still fits; shrinking continues while it
					// still overflows.
					factoredIndex = factoredIndex + adjustment;
					
					// This can occur if our text is very short so the chopTextMeasure above throws us off by a pixel or so.
					if (factoredIndex < 0 || factoredIndex > text.Length)
					{
						// Shrinking below 0 stops at 0; growing past the end leaves text.Length +
						// 1, which the step back below returns to text.Length.
						factoredIndex = Math.Max(0, factoredIndex);
						break;
					}

					chopTextMeasure = MeasureText(text.Substring(0, factoredIndex), TextWrapping, true);

					if (TextWrapping == TextWrapping.NoWrap)
					{
						textFits = adjustment > 0 ? chopTextMeasure.Width < availableSize.Width : chopTextMeasure.Width > availableSize.Width;
					}
					else
					{
						textFits = adjustment > 0 ? chopTextMeasure.Height <= availableSize.Height : chopTextMeasure.Height > availableSize.Height;
					}
				} while (textFits);

				//adjustment is done only when mesaured text is more than needed text, so in that case take back one step before.
			}

			// Growing stops at the first index that no longer fits, so step back one; shrinking
			// stops at the first that fits and keeps it. E.g. 31 and 32 fit, 33 does not: return
			// 32.
			factoredIndex = factoredIndex + (adjustment == 1 ? -1 : 0);
			return factoredIndex;
		}

		private void ApplyTextBoxStyles()
		{
			// Local values set below take precedence over setters for the same properties in
			// InnerTextBlockStyle, so the style cannot change these font values.
			_innerTextBlock.Style = InnerTextBlockStyle;
			_innerTextBlock.TextDecorations = TextDecorations;
			_innerTextBlock.Foreground = this.Foreground;
			_innerTextBlock.FontSize = this.FontSize;
			_innerTextBlock.FontFamily = this.FontFamily;
			_innerTextBlock.FontStyle = this.FontStyle;
			_innerTextBlock.FontStretch = this.FontStretch;
			_innerTextBlock.FontWeight = this.FontWeight;
		}

		#endregion //Base Class Overrides
	}
}
