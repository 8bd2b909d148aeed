/*
 * Builds the starting design of an iOS 7 content list when it is placed on a device view, then
 * returns the size it should be created at. InitForDevice first sorts the device into landscape
 * iPhone 6 Plus, split view, or neither, and that choice drives nearly every coordinate below. If
 * the list has no items, it builds one shared row template: a white list item holding a clipped
 * container of labels, icons, a dot and a separator line. It then adds three list items whose
 * SharedPart customizations change that template for each row. For insert kinds other than New,
 * the returned size is replaced using the viewport width, the 295 column width or the control's
 * design metadata.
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

using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;
using Size = System.Windows.Size;
using Label = Infragistics.Prototypes.IOS.Model.IOS7.Label;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Design.ControlInit.IOS7
{
	public class ContentListInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		/// <summary>
		/// Left column width on a landscape iPhone 6 Plus; it becomes the creation width in that
		/// case.
		/// </summary>
		private const int IPhone6PlusLeftColumnWidth = 295;

		public override Size InitForDevice(DataObject obj, Device device, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
		{
			ContentList contentList = (ContentList)obj;

			// Computed first because the landscape 6 Plus case is excluded from isSplitView and
			// also switches most offsets and sizes below.
			bool isLandscapeIPhone6Plus = IsLandscapeIPhone6Plus(device, deviceInfo, viewportSize);

			// Note: At the moment all Landscape instances are assumed to be non-full-screen in the sense that we have room for 3 columns
			bool isSplitView = !isLandscapeIPhone6Plus && ((deviceInfo.Orientation == DeviceOrientation.Landscape && DeviceInfo.IsIphone(deviceInfo.Id))
				|| deviceInfo.Id == @"iPhone6");

			// Note: Check that List is empty instead of checking for insertKind == New, 
			//       since we need to initialize the List if it is a pasted item.
			if (contentList.Items.Count == 0)
			{
				// Styling is applied only inside the empty-list branch, so a list that already has
				// items keeps its existing background and thickness.
				contentList.Background = Colors.White;
				contentList.Thickness = new Thickness(0);

				Container contentPanel = new Container { ClipToContainer = true };
				ListItemContent listItem = new ListItemContent
				{
					Content = contentPanel,
					Color = Colors.White,
					Thickness = new Thickness(0),
					Padding = new Thickness(0),
				};

				Panel.LayoutExtensionProperty.SetValue(listItem, Layout.HStretch);
				// The row stretches horizontally and is 56 high on a landscape iPhone 6 Plus,
				// otherwise 96; the shorter row fits because that layout drops both preview lines.
				BoundsHelper.SetBounds(listItem, Bounds.Create(0, 0, 0, isLandscapeIPhone6Plus ? 56 : 96, 0, Int32.MaxValue, 0, Int32.MaxValue, true, false));

				// The customizations built below point at elements of this template, such as
				// dateLabel, subjectLabel and contentPanel, so every one of those elements must
				// exist before the SharedParts are created.
				contentList.Template = new Template
				{
					Content = listItem,
				};

				Label nameLabel = new Label { Text = SR.IndigoStudio, FontSize = 17, FontStyle = FontStyle.Normal, Foreground = Colors.Black };
				// Text starts at x 73 to clear the details icon (x 12 to 42) and the dot (x 54 to
				// 66); without the icon, the landscape 6 Plus layout moves it to 29.
				BoundsHelper.SetBounds(nameLabel, Bounds.CreateAutoSize(isLandscapeIPhone6Plus ? 29 : 73, 7, 0, 0));
				contentPanel.Add(nameLabel);
				{
					Ellipse dotElippse = new Ellipse { Thickness = 0, Background = Color.FromArgb(255, 0, 112, 255) };
					BoundsHelper.SetBounds(dotElippse, Bounds.Create(isLandscapeIPhone6Plus ? 8 : 54, 13, 12, 12));
					contentPanel.Add(dotElippse);

					// Note: Landscape does not include the Contact-Details icon
					if (!isLandscapeIPhone6Plus)
					{
						Icon detailsIcon = new Icon { CatalogId = @"iOS 7 Contacts" };
						BoundsHelper.SetBounds(detailsIcon, Bounds.Create(12, 11, 30, 30));
						contentPanel.Add(detailsIcon);
					}

					// Note: Split-View uses a ">" to indicate that the current item can show a Detail view
					Icon rightArrowIcon = new Icon { CatalogId = @"Greater Than", Color = Color.FromArgb(255, 204, 204, 204) };
					// In split view the arrow is anchored to the right edge, e.g. a viewport 667
					// wide gives x 644; otherwise fixed positions are used.
					BoundsHelper.SetBounds(
						rightArrowIcon,
						Bounds.Create(isSplitView ? Convert.ToInt32(viewportSize.Width - 23) : (isLandscapeIPhone6Plus ? 272 : 297),
							15, 13, 13));
					contentPanel.Add(rightArrowIcon);

					Label dateLabel = new Label { Text = SR.Tuesday, Foreground = Color.FromArgb(255, 142, 142, 142), Align = TextAlignment.Right };
					// The 80-wide right-aligned date ends just left of the arrow: 209 + 80 = 289
					// before the arrow at 297, or width - 31 before width - 23 in split view.
					BoundsHelper.SetBounds(
						dateLabel,
						Bounds.Create(isSplitView ? Convert.ToInt32(viewportSize.Width - 111) : (isLandscapeIPhone6Plus ? 184 : 209), 11, 80, 18, 0, Int32.MaxValue, 0, Int32.MaxValue, false, true));
					contentPanel.Add(dateLabel);

					Label subjectLabel = new Label { Text = SR.SubjectLineOfTheMessage, Foreground = Colors.Black };
					BoundsHelper.SetBounds(subjectLabel, Bounds.CreateAutoSize(isLandscapeIPhone6Plus ? 28 : 53, 30, 0, 0));
					contentPanel.Add(subjectLabel);

					// Note: Landscape does not show the text-preview
					if (!isLandscapeIPhone6Plus)
					{
						// Split view is wide enough for the untrimmed preview text; narrower
						// layouts use the trimmed strings.
						Label messageLine1Label = new Label { Text = isSplitView ? SR.FirstLineOfTheMessage : SR.FirstLineOfTheMessageTrimmed, Foreground = Color.FromArgb(255, 142, 142, 142) };
						BoundsHelper.SetBounds(messageLine1Label, isLandscapeIPhone6Plus ? Bounds.CreateAutoSize(28, 30, 0, 0) : Bounds.CreateAutoSize(53, 51, 0, 0));
						contentPanel.Add(messageLine1Label);

						Label messageLine2Label = new Label { Text = isSplitView ? SR.SecondLineOfTheMessage : SR.SecondLineOfTheMessageTrimmed, Foreground = Color.FromArgb(255, 142, 142, 142) };
						BoundsHelper.SetBounds(messageLine2Label, Bounds.CreateAutoSize(53, 69, 0, 0));
						contentPanel.Add(messageLine2Label);
					}
					{
						Line separatorLine = new Line { Thickness = 1, Color = Color.FromArgb(255, 227, 227, 229) };
						// The separator lies at y 0, the top edge of the row. In split view it
						// spans from x 53 to the viewport's right edge (667 gives width 614).
						// Otherwise it ends at 320, or at 295 (29 + 266) on a landscape 6 Plus,
						// matching IPhone6PlusLeftColumnWidth.
						BoundsHelper.SetBounds(
							separatorLine,
							isLandscapeIPhone6Plus ? Bounds.Create(29, 0, 266, 3) : Bounds.Create(53, 0, isSplitView ? Convert.ToInt32(viewportSize.Width - 53) : 267, 3));
						separatorLine.StartPoint = new Point { X = isLandscapeIPhone6Plus ? 49 : 42 };
						separatorLine.Segments.Add(new Segment { EndPoint = new Point { X = isLandscapeIPhone6Plus ? 315 : 310 } });
						contentPanel.Add(separatorLine);

						// First row: the separator is removed so no line sits above the top row,
						// and the date text is replaced with a time.
						SharedPart listPart = new SharedPart();
						// remove the separator line from the Content Panel children
						listPart.Customizations.Add(OperationFactory.Remove(null, separatorLine.ParentContainer.Children, separatorLine));
						// change the text of the label displaying the date
						listPart.Customizations.Add(OperationFactory.Set(contentList, dateLabel, Label.TextProperty, SR.Time903AM));

						contentList.Items.Add(new ListItem { Content = listPart });
					}
					{
						// Second row: the subject text changes, and an extra ">" icon is added 6
						// pixels left of the template arrow (width - 29, 278 or 291).
						SharedPart listPart = new SharedPart();
						// change the text of the label displaying the subject
						listPart.Customizations.Add(OperationFactory.Set(contentList, subjectLabel, Label.TextProperty, SR.ADifferentSubjectLine));
						// add the ">" icon which appears when a detail panel is shown
						Icon detailArrowIcon = new Icon { CatalogId = @"Greater Than", Color = Color.FromArgb(255, 204, 204, 204) };
						BoundsHelper.SetBounds(
							detailArrowIcon,
							Bounds.Create(isSplitView ? Convert.ToInt32(viewportSize.Width - 29) : (isLandscapeIPhone6Plus ? 278 : 291),
								15, 13, 13));
						listPart.Customizations.Add(OperationFactory.Add(contentList, contentPanel.Children, detailArrowIcon, null));

						contentList.Items.Add(new ListItem { Content = listPart });
					}
					{
						// Third row has no customizations, so it shows the template exactly as
						// built.
						SharedPart listPart = new SharedPart();

						contentList.Items.Add(new ListItem { Content = listPart });
					}
				}
			}

			// A New insert returns the caller's default size unchanged; any other insert kind gets
			// a computed size.
			if (insertKind != ViewDesignSurface.InsertKind.New)
			{
				ControlDesignMetadata metadata = obj.GetDataType().GetMetadata<ControlDesignMetadata>(true);
				bool isWpPhone = !isLandscapeIPhone6Plus && deviceInfo.Id.StartsWith(@"iPhone");

				// Width is the full viewport for any other device id starting with "iPhone", 295
				// for a landscape 6 Plus, and the metadata width otherwise; height is always the
				// metadata height.
				defaultCreationSize = new Size((isWpPhone ? (double)viewportSize.Width : (isLandscapeIPhone6Plus) ? IPhone6PlusLeftColumnWidth : metadata.Width), metadata.Height);
			}

			return defaultCreationSize;
		}
	}
}
