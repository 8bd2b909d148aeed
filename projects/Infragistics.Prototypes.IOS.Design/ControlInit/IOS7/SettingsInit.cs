/*
 * Sets up an iOS 7 settings list when it is placed on a device view and returns its creation size.
 * The device is classified as landscape iPhone 6 Plus, split view, or neither, and from that a
 * single separatorLineWidth is derived. That width sizes the row separator and also becomes the
 * returned width. If the list is empty, it builds a 44-high row template with a bold item label
 * and a separator, then adds three items whose SharedPart customizations change that template.
 * Non-New inserts get separatorLineWidth by the metadata height.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using SRIOS = Infragistics.Prototypes.IOS.Model.SR;

using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;
using Size = System.Windows.Size;
using Label = Infragistics.Prototypes.IOS.Model.IOS7.Label;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Design.ControlInit.IOS7
{
	public class SettingsInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		/// <summary>
		/// On a landscape iPhone 6 Plus this width is used for both the separator span and the
		/// creation width.
		/// </summary>
		private const int IPhone6PlusLeftColumnWidth = 295;

		public override Size InitForDevice(DataObject obj, Device device, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
		{
			bool isLandscapeIPhone6Plus = IsLandscapeIPhone6Plus(device, deviceInfo, viewportSize);

			bool isSplitView = !isLandscapeIPhone6Plus && ((deviceInfo.Orientation == DeviceOrientation.Portrait && deviceInfo.Id == @"iPhone6")
				|| (deviceInfo.Orientation == DeviceOrientation.Landscape && DeviceInfo.IsIphone(deviceInfo.Id)));

			// Metadata is read up front because both the separator width and the returned height
			// depend on it.
			ControlDesignMetadata controlDesignMetadata = obj.GetDataType().GetMetadata<ControlDesignMetadata>(true);
			// Yields 295 on a landscape 6 Plus, the viewport width in split view (e.g. 667), and
			// otherwise the metadata width truncated to int.
			int separatorLineWidth = isLandscapeIPhone6Plus ? IPhone6PlusLeftColumnWidth : (isSplitView ? viewportSize.Width : (int)controlDesignMetadata.Width);

			Settings settings = (Settings)obj;

			// Note: Check that List is empty instead of checking for insertKind == New, 
			//       since we need to initialize the List if it is a pasted item.
			if (settings.Items.Count == 0)
			{
				// Styling is set only when the list is empty, so pasted lists that already have
				// items keep their appearance.
				settings.Thickness = new Thickness();
				settings.Background = Color.FromArgb(255, 255, 255, 255);

				Container contentPanel = new Container { ClipToContainer = true };
				ListItemContent listItem = new ListItemContent
				{
					Content = contentPanel,
					Thickness = new Thickness(),
					Padding = new Thickness(),
				};

				Panel.LayoutExtensionProperty.SetValue(listItem, Layout.HStretch);
				// Each row stretches horizontally and is 44 high; the first item lowers this to 42
				// below.
				BoundsHelper.SetBounds(listItem, Bounds.Create(0, 0, 0, 44, 0, Int32.MaxValue, 0, Int32.MaxValue, true, false));

				settings.Template = new Template
				{
					Content = listItem,
				};

				Label itemLabel = new Label { Text = SRIOS.Item1, FontSize = 16, FontStyle = FontStyle.Bold, Foreground = Colors.Black };
				BoundsHelper.SetBounds(itemLabel, Bounds.CreateAutoSize(15, 12, 0, 0));
				contentPanel.Add(itemLabel);
				{
					Line separatorLine = new Line { Thickness = 1, Color = Color.FromArgb(255, 227, 227, 229) };
					// The separator starts at x 15, aligned with the label's left edge. Its width
					// is separatorLineWidth - 15, so it ends at the list's right edge; e.g. 667
					// gives width 652.
					BoundsHelper.SetBounds(separatorLine, Bounds.Create(15, 0, separatorLineWidth - 15, 3));
					separatorLine.StartPoint = new Point { X = 5 };
					separatorLine.Segments.Add(new Segment { EndPoint = new Point { X = separatorLineWidth - 10 } });

					contentPanel.Add(separatorLine);

					SharedPart listPart1 = new SharedPart();
					// update the bounds of the item label and of the list item
					listPart1.Customizations.Add(OperationFactory.Set(settings, itemLabel, Panel.BoundsExtensionProperty, Bounds.CreateAutoSize(15, 10, 0, 0)));
					// The first row is made 2 pixels shorter and its label moves up from y 12 to
					// 10; its separator is then removed, so only later rows show a line at the
					// top.
					listPart1.Customizations.Add(OperationFactory.Set(settings, listItem, Panel.BoundsExtensionProperty, Bounds.Create(0, 0, 0, 42, 0, Int32.MaxValue, 0, Int32.MaxValue, true, false)));
					// remove the separator line from the contentPanel children
					listPart1.Customizations.Add(OperationFactory.Remove(null, separatorLine.ParentContainer.Children, separatorLine));

					settings.Items.Add(new ListItem { Content = listPart1 });
				}
				{
					SharedPart listPart2 = new SharedPart();
					// The second and third rows change only the label text, keeping the template's
					// separator and bounds.
					listPart2.Customizations.Add(OperationFactory.Set(settings, itemLabel, Label.TextProperty, SRIOS.Item2));

					settings.Items.Add(new ListItem { Content = listPart2 });
				}
				{
					SharedPart listPart3 = new SharedPart();
					listPart3.Customizations.Add(OperationFactory.Set(settings, itemLabel, Label.TextProperty, SRIOS.Item3));

					settings.Items.Add(new ListItem { Content = listPart3 });
				}
			}

			// A New insert returns the caller's default size; other insert kinds use the width
			// computed above and the metadata height.
			if (insertKind != ViewDesignSurface.InsertKind.New)
			{
				defaultCreationSize = new Size(
					separatorLineWidth,
					controlDesignMetadata.Height);
			}

			return defaultCreationSize;
		}
	}
}
