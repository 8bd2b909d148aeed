/*
 * Shows a text with each case-insensitive match of the query string from the nearest IQueryString
 * ancestor drawn in red. UpdateContent rebuilds LayoutRoot as a row of TextBlocks, one per plain
 * part and one per match, and tags the matches. UpdateStyles reapplies TextStyle to these blocks
 * and keeps the tagged ones red.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class FoundTextBlock : UserControl
    {
        public FoundTextBlock()
        {
            InitializeComponent();
        }

        private static Brush FoundBrush = new SolidColorBrush(Colors.Red);

        private Style _TextStyle;
        public Style TextStyle
        {
            get { return _TextStyle; }
            set { _TextStyle = value; UpdateStyles(); }
        }

        private void UpdateStyles()
        {
            foreach (UIElement Element in LayoutRoot.Children)
            {
                // The cast relies on UpdateContent putting only TextBlocks into LayoutRoot.
                TextBlock Block = (TextBlock)Element;
                Block.Style = TextStyle;
                if (Block.Tag != null)
                {
                    Block.Foreground = FoundBrush;
                }
            }
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(String), typeof(FoundTextBlock), new PropertyMetadata(null, delegate(DependencyObject Sender, DependencyPropertyChangedEventArgs Args)
        {
            ((FoundTextBlock)Sender).UpdateContent();
        }));

        public String Text
        {
            get
            {
                return GetValue(TextProperty) as String;
            }
            set
            {
                SetValue(TextProperty, value);
                // The property callback also calls UpdateContent when the value changes, so a
                // changed value rebuilds twice.
                UpdateContent();
            }
        }

        private void UpdateContent()
        {
            LayoutRoot.Children.Clear();
            if (String.IsNullOrWhiteSpace(Text))
                return;

            String Query = null;
            // The query is read only during a rebuild. A later change to the provider's
            // QueryString shows up only when Text changes.
            IQueryString QueryStringProvider = this.FindParentOfType<IQueryString>();
            if (QueryStringProvider != null)
            {
                Query = QueryStringProvider.QueryString;
            }
            if (String.IsNullOrWhiteSpace(Query))
            {
                LayoutRoot.Children.Add(new TextBlock() { Text = Text, Style = TextStyle, TextTrimming = TextTrimming.None, Padding = new Thickness(0) });
                return;
            }
            String Compare = Text.ToLower();
            String Regex = Query.ToLower();
            // Example: Text "Banana" with query "an" splits "banana" into "b", "" and "a". The
            // loop then emits "B", then the match "an" (StartIndex 3), skips the empty part, emits
            // "an" (StartIndex 5) and finally "a".
            String[] TextParts = Compare.Split(new String[] { Regex }, StringSplitOptions.None);
            Int32 StartIndex = 0;
            foreach (String Part in TextParts)
            {
                if (Part.Length > 0)
                {
                    LayoutRoot.Children.Add(new TextBlock() { Text = Text.Substring(StartIndex, Part.Length), Style = TextStyle, TextTrimming = TextTrimming.None, Padding = new Thickness(0) });
                    StartIndex += Part.Length;
                }
                // A match follows each part unless the end has been reached, which prevents an
                // extra match after the last part.
                if (StartIndex < Text.Length)
                {
                    LayoutRoot.Children.Add(new TextBlock() { Text = Text.Substring(StartIndex, Query.Length), Tag = Query, Style = TextStyle, Foreground = FoundBrush, TextTrimming = TextTrimming.None, Padding = new Thickness(0) });
                    StartIndex += Query.Length;
                }
            }
        }
    }
}
