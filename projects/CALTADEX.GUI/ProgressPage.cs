/*
 * Attaches a LoadingProgressPage overlay to a page. BeginLoading creates the overlay, records it
 * in an attached property and adds it to the page's root Grid across all rows and columns.
 * SetProgress forwards to the recorded overlay, and EndLoading removes it. BeginLoading must come
 * first, and the page's Content must be a Grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;


namespace CALTADEX.GUI
{
    public static class ProgressPage
    {
        /// <summary>
        /// Holds one overlay per page. It is registered with Page as its owner and defaults to
        /// null.
        /// </summary>
        public static readonly DependencyProperty PropProgressPage = DependencyProperty.RegisterAttached(
            "ProgressPage",
            typeof(LoadingProgressPage),
            typeof(Page),
            new PropertyMetadata(null, null));

        public static void Set(Page Page, LoadingProgressPage value)
        {
            Page.SetValue(PropProgressPage, value);
        }

        public static LoadingProgressPage Get(Page Page)
        {
            return (LoadingProgressPage)Page.GetValue(PropProgressPage);
        }

        public static void BeginLoading(this Page Page, string Title)
        {
            LoadingProgressPage LPP = new LoadingProgressPage();
            LPP.Title = Title;
            Set(Page, LPP);
            Grid Content = (Grid)Page.Content;
            Content.Children.Add(LPP);
            // Spans every row and column so the overlay covers the whole grid. Math.Max keeps the
            // span at 1 for a grid with no row or column definitions.
            Grid.SetRowSpan(LPP, Math.Max(1, Content.RowDefinitions.Count));
            Grid.SetColumnSpan(LPP, Math.Max(1, Content.ColumnDefinitions.Count));
        }

        public static void EndLoading(this Page Page)
        {
            Grid Content = (Grid)Page.Content;
            // Removes the overlay from the grid, but the attached property still refers to it
            // afterwards.
            Content.Children.Remove(ProgressPage.Get(Page));
        }

        /// <summary>
        /// Blocking form, in which the overlay keeps receiving clicks.
        /// </summary>
        public static void SetProgress(this Page Page, string Part, string From, int Progress, int Total)
        {
            Get(Page).SetProgress(Part, From, Progress, Total, false);
        }

        /// <summary>
        /// With NonBlocking set to true, clicks pass through the overlay.
        /// </summary>
        public static void SetProgress(this Page Page, string Part, string From, int Progress, int Total, bool NonBlocking)
        {
            Get(Page).SetProgress(Part, From, Progress, Total, NonBlocking);
        }
    }
}
