namespace Infragistics.Prototypes.IOS.Design.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    // Summary:
    //     Represents a control that has a switch appearance. A System.Windows.Controls.Primitives.ToggleButton
    //     can be checked, unchecked, or indeterminate.
    [TemplatePart(Name = "offTextBlock",  Type = typeof(TextBlock))]
    [TemplatePart(Name = "onTextBlock", Type = typeof(TextBlock))]
    [TemplatePart(Name = "switchThumb", Type = typeof(Thumb))]
    public class Switch : ToggleButton
    {
        // Summary:
        //     Identifies the UncheckedText dependency property.
        //
        // Returns:
        //     The identifier for the UncheckedText.
        public static readonly DependencyProperty UncheckedTextProperty =
            DependencyProperty.Register("UncheckedText", typeof(string), typeof(Switch), null);

        // Summary:
        //     Identifies the CheckedText dependency property.
        //
        // Returns:
        //     The identifier for the CheckedText.
        public static readonly DependencyProperty CheckedTextProperty =
            DependencyProperty.Register("CheckedText", typeof(string), typeof(Switch), null);

        // Summary:
        //     Identifies the OffForeground dependency property.
        //
        // Returns:
        //     The identifier for the OffForeground.
        public static readonly DependencyProperty OffForegroundProperty =
            DependencyProperty.Register("OffForeground", typeof(Brush), typeof(Switch), null);

        // Summary:
        //     Identifies the OffBackground dependency property.
        //
        // Returns:
        //     The identifier for the OffBackground.
        public static readonly DependencyProperty OffBackgroundProperty =
            DependencyProperty.Register("OffBackground", typeof(Brush), typeof(Switch), null);

        // Summary:
        //     Gets or sets the brush that paints the OffForeground. This is a dependency
        //     property.
        //
        // Returns:
        //     The brush that paints the OffForeground.
        public Brush OffForeground { get { return (Brush)GetValue(OffForegroundProperty); } set { SetValue(OffForegroundProperty, value); } }
        // Summary:
        //     Gets or sets the brush that paints the OffBackground. This is a dependency
        //     property.
        //
        // Returns:
        //     The brush that paints the OffBackground.
        public Brush OffBackground { get { return (Brush)GetValue(OffBackgroundProperty); } set { SetValue(OffBackgroundProperty, value); } }
        /// <summary>
        /// No default value is set, so this text stays null until it is assigned.
        /// </summary>
        public string UncheckedText { get { return (string)GetValue(UncheckedTextProperty); } set { SetValue(UncheckedTextProperty, value); } }
        /// <summary>
        /// No default value is set, so this text stays null until it is assigned.
        /// </summary>
        public string CheckedText { get { return (string)GetValue(CheckedTextProperty); } set { SetValue(CheckedTextProperty, value); } }

        public Switch()
        {
            DefaultStyleKey = typeof(Switch);
        }

        /// <summary>
        /// Null before the template is applied, or when the template has no part named switchThumb
        /// of type Thumb. Every read looks the part up again.
        /// </summary>
        public Thumb Thumb { get { return GetTemplateChild("switchThumb") as Thumb; } }
        /// <summary>
        /// Null when onTextBlock is missing or is not a TextBlock. Callers need to check for null
        /// before use.
        /// </summary>
        public TextBlock OnTextBlock { get { return GetTemplateChild("onTextBlock") as TextBlock; } }
        /// <summary>
        /// Null when offTextBlock is missing or is not a TextBlock, and also before the template is
        /// applied.
        /// </summary>
        public TextBlock OffTextBlock { get { return GetTemplateChild("offTextBlock") as TextBlock; } }
    }
}
