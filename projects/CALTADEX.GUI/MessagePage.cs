/*
 * Shows a Message overlay over a page's root Grid and removes it when a button is chosen. The
 * page's Content must be a Grid, or the cast throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CALTADEX.GUI
{
    public static class MessagePage
    {
		public static void ShowMessage(UIElement Base, String Text, Action<Message.Buttons> OnComplete)
		{
			var Page = DependencyObjectHelper.FindParentOfType<Page>(Base);
			ShowMessage(Page, Text, OnComplete);
		}

        public static void ShowMessage(this Page Page, String Text, Action<Message.Buttons> OnComplete)
        {
            var Msg = new Message();
            Msg.Text = Text;
			Grid Grid = (Grid)Page.Content;
            Grid.Children.Add(Msg);
            // Spans every row and column. Math.Max keeps the span at 1 for a Grid with no
            // definitions.
            Grid.SetRowSpan(Msg, Math.Max(1, Grid.RowDefinitions.Count));
            Grid.SetColumnSpan(Msg, Math.Max(1, Grid.ColumnDefinitions.Count));
            Msg.OnComplete = Btn =>
            {
                Grid.Children.Remove(Msg);
                if (OnComplete != null)
                    OnComplete(Btn);
            };
        }
    }
}
