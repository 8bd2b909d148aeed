/*
 * Gives design peers one entry point into the designer: transaction state and execution, the
 * edited document and selection state, hit testing, model-to-visual lookup and bounds, scroll bar
 * activation, metadata, services and adapters. ExecuteTransaction takes a description and an
 * action, the same shape as the doTx delegates other peers receive, so its method group can be
 * passed as one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design
{
	public interface IDesignManagerHelper
	{
		bool IsTransactionInProgress { get; }

		DataObject EditedDocument { get; }

		bool HasMultipleSelection { get; }

		Model.Primitives.Dimensions CurrentViewport { get; }

        GeneralTransform GetModelViewToElementTransform(UIElement element);

		IEnumerable<UIElement> VisualHitTest(Point point);
		IEnumerable<DataObject> HitTest(Point point);

		UIElement ToVisual(DataObject dataObject);

		Rect GetBounds(DataObject dataObject);

		IEditorCanvas GetEditorCanvas(DataObject dataObject);

        void FocusDesignSurface();

		/// <summary>
		/// Each overload finds the control's scroll parts through delegates on its visual: one
		/// picks a ScrollViewer, the others pick horizontal and vertical RangeBase parts,
		/// optionally with a thumb size, flags, or per-axis callbacks that receive the control and
		/// a double.
		/// </summary>
		void ActivateScrollbars(DataObject control, Func<FrameworkElement, ScrollViewer> viewer);
		void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll, int thumbSize);
		void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll);
		void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll, bool showScrollParts, bool useTransactionOnScrollChange);
		void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll, Action<DataObject, double> scrollHorizontally, Action<DataObject, double> scrollVertically, bool showScrollParts, bool useTransactionOnScrollChange);

		/// <summary>
		/// Used to indicate whether to deactivate the scroll bars.
		/// </summary>
		void DeactivateScrollbars();
		IDesignMetadata GetMetadata(DataObject control);

		TService GetService<TService>();

		TTarget GetAdapter<TTarget>(object adaptedObject)
			where TTarget : class;

		void ExecuteTransaction(string description, Action action);

		/// <summary>
		/// Returns whether this element can be selected.
		/// </summary>
		bool IsSelectable(DataObject element);
	}
}
