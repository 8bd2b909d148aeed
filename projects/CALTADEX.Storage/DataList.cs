/*
 * Attached properties on a Page carry the state of a chooser list between the code that opens it
 * and the page itself. Before showing the page, callers store the reference being looked for, an
 * optional folders-only flag and a callback. The page stores its selection in ChoosedRef and then
 * calls DoChoose, which runs that callback.
 */
using System.Windows.Controls;
using System.Windows;
using System;
using CALTADEX.Data;
using System.Runtime.CompilerServices;

namespace CALTADEX.Storage
{
    public static class DataList
    {
        /// <summary>
        /// Holds the callback that DoChoose runs; the Forms chooser methods read ChoosedRef inside
        /// it and copy the selection back.
        /// </summary>
        public static readonly DependencyProperty PropOnChoose = DependencyProperty.Register("OnChoose", typeof(Action), typeof(Page), new PropertyMetadata(null));
        public static void SetOnChoose(Page Page, Action value)
        {
            Page.SetValue(PropOnChoose, value);
        }
        public static Action GetOnChoose(Page Page)
        {
            return (Action)Page.GetValue(PropOnChoose);
        }
        public static void DoChoose(Page Page)
        {
            var OnChoose = GetOnChoose(Page);
            // With no callback stored, choosing does nothing.
            if (OnChoose != null) OnChoose();
        }
        public static readonly DependencyProperty PropRefToFind = DependencyProperty.RegisterAttached("RefToFind", typeof(DataRef), typeof(Page), new PropertyMetadata(null));
        public static void SetRefToFind(Page Page, DataRef value)
        {
            Page.SetValue(PropRefToFind, value);
        }
        public static DataRef GetRefToFind(Page Page)
        {
            return (DataRef)Page.GetValue(PropRefToFind);
        }
        /// <summary>
        /// Defaults to false, so a page shows every entry unless the caller sets this flag.
        /// </summary>
        public static readonly DependencyProperty PropFoldersOnly = DependencyProperty.RegisterAttached("FoldersOnly", typeof(bool), typeof(Page), new PropertyMetadata(false));
        public static void SetFoldersOnly(Page Page, bool value)
        {
            Page.SetValue(PropFoldersOnly, value);
        }
        public static bool GetFoldersOnly(Page Page)
        {
            return (bool)Page.GetValue(PropFoldersOnly);
        }
        public static readonly DependencyProperty PropChoosedRef = DependencyProperty.RegisterAttached("ChoosedRef", typeof(DataRef), typeof(Page), new PropertyMetadata(null));
        public static void SetChoosedRef(Page Page, DataRef value)
        {
            Page.SetValue(PropChoosedRef, value);
        }
        public static DataRef GetChoosedRef(Page Page)
        {
            return (DataRef)Page.GetValue(PropChoosedRef);
        }
    }
}
