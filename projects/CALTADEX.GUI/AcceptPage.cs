/*
 * Attached properties hang callbacks and a text on visual elements: an accept action, a cancel
 * action, a page description and a save action. Callers store a delegate with Set, and later Do
 * reads it back and runs it, doing nothing when none was stored. Only AcceptPage.Set combines the
 * new delegate with one already stored, so accept handlers pile up. CancelPage.Set and
 * SavePage.Set replace the previous value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace CALTADEX.GUI {
    public static class AcceptPage {
        /// <summary>
        /// Registered with null metadata, so the default is null and Get returns null until Set is
        /// called.
        /// </summary>
        public static readonly DependencyProperty PropAcceptPage = DependencyProperty.RegisterAttached("AcceptPage", typeof(Action), typeof(UIElement), null);
        public static void Set(UIElement Page, Action value) {
            var aa = Get(Page);
            if (aa == null) Page.SetValue(PropAcceptPage, value);
            else {
                // Delegate combination keeps the order of addition, and Do runs them in that
                // order. Adding the same delegate twice makes it run twice.
                aa += value;
                Page.SetValue(PropAcceptPage, aa);
            }
        }
        public static Action? Get(UIElement Page) => (Action)Page.GetValue(PropAcceptPage);
        public static void Do(UIElement Page) { var a = Get(Page); if (a != null) a(); }

    }

    public static class CancelPage {
        public static readonly DependencyProperty PropCancelPage = DependencyProperty.RegisterAttached("CancelPage", typeof(Action), typeof(UIElement), null);
        /// <summary>
        /// Overwrites any earlier cancel action, unlike AcceptPage.Set.
        /// </summary>
        public static void Set(UIElement Page, Action value) => Page.SetValue(PropCancelPage, value);
        public static Action? Get(UIElement Page) => (Action)Page.GetValue(PropCancelPage);
        public static void Do(UIElement Page) { var a = Get(Page); if (a != null) a(); }
    }

		#region Описание страницы
		/// <summary>
		/// Описание страницы
		/// </summary>
		public static class PageDescription {
			/// <summary>
			/// Unlike the accept and cancel properties, the owner type here is Page, not UIElement.
			/// </summary>
			public static readonly DependencyProperty PropPageDescription = DependencyProperty.RegisterAttached("PageDescription", typeof(string), typeof(Page), null);
			public static void Set(Page Page, string? value) => Page.SetValue(PropPageDescription, value);
			public static string? Get(Page Page) => (string?)Page.GetValue(PropPageDescription);
		}
    #endregion

    #region Функция подтверждения ввода формы
    /// <summary>
    /// Функция подтверждения ввода формы
    /// </summary>
    public static class SavePage {
      public static readonly DependencyProperty PropSavePage = DependencyProperty.RegisterAttached("SavePage", typeof(Action), typeof(Page), null);
      /// <summary>
      /// Replaces any earlier save action.
      /// </summary>
      public static void Set(Page Page, Action value) => Page.SetValue(PropSavePage, value);
      public static Action? Get(Page Page) => (Action)Page.GetValue(PropSavePage);
      public static void Do(Page Page) { var a = Get(Page); if (a != null) a(); }
    }
    #endregion


  }
