/*
 * Fills a newly dropped content list with a sample mail-style row and picks its creation size.
 * When the list is empty, it builds one template row from labels, a dot, a picture box with an
 * icon, and a badge. It then adds three items that share that template and differ only by their
 * own property overrides. On an iPhone in landscape, the day label and the badge are placed from
 * the viewport width and the message text is untrimmed. Unless the insert is a Replace, the size
 * comes from the control's design metadata, with the viewport width used on iPhones.
 */
using System;

using Infragistics.Models.Data;

using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.IOS.Model;
using Size = System.Windows.Size;
using Label = Infragistics.Prototypes.IOS.Model.Label;
using Button = Infragistics.Prototypes.Model.Views.Controls.Button;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class ContentListInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		/// <summary>
		/// Sets the values of the control's properties as soon as it is dropped on the DesignSurface.
		/// </summary>
		/// <param name="deviceInfo">DeviceInfo about device being designed.</param>
		/// <param name="viewportSize">Size of the viewer on the device. Use this to set the size if you wish the controls to fill specific sizing areas.</param>
		/// <param name="insertKind">The insert kind.</param>
		/// <param name="defaultCreationSize">The default creation size.</param>
		public override Size InitForDevice(DataObject obj, Device device, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
		{
			// A direct cast, so obj must be a ContentList; any other type throws
			// InvalidCastException.
			ContentList control = (ContentList)obj;
			// A list that already has items keeps them untouched; only the returned size below
			// still depends on the insert kind.
			if (control.Items.Count == 0)
			{
				// This flag drives three choices below: the day label's x position, the badge's x
				// position, and whether the message lines use the full or trimmed text.
				bool isIPhoneLandscape = deviceInfo.Id.StartsWith("iPhone") && deviceInfo.Orientation == DeviceOrientation.Landscape;

				// Ignore the dimensions of the control that are passed in;
				// we're going to assume everything is the default size.
				control.Background = Color.FromArgb(255, 245, 245, 245);
				control.BorderColor = Color.FromArgb(255, 225, 225, 225);
				control.Thickness = new Thickness(0, 0, 0, 0);

				Container contentItemContent = new Container
				{
					ClipToContainer = true
				};

				// Create a list item template to get into the design template, 
				// wrapping our own container in it
				ListItemContent listItemTemplate = new ListItemContent
				{
					Content = contentItemContent,
					Color = Color.FromArgb(255, 225, 225, 225),
					Thickness = new Thickness(0, 1, 0, 0),
					Padding = new Thickness(0)
				};

				// Set its height to 78 pixels, which is to match the mostly-default,
				// desired height of the app.
				Panel.LayoutExtensionProperty.SetValue(listItemTemplate, Layout.HorizontalLeft | Layout.VerticalTop);
				BoundsHelper.SetBounds(listItemTemplate, Bounds.Create(0, 0, 0, 78, 0, int.MaxValue, 0, int.MaxValue, true, false));
				// Every item renders this single template; the items added below carry only
				// per-item customizations on its elements.
				control.Template = new Template { Content = listItemTemplate };

				Label timeLabel = new Label
				{
					Text = SR.IndigoStudio,
					FontSize = 16.0,
					FontStyle = FontStyle.Bold,
					Foreground = Colors.Black
				};
				BoundsHelper.SetBounds(timeLabel, Bounds.CreateAutoSize(71, 3, 0, 0));
				contentItemContent.Add(timeLabel);

				Ellipse unreadMessageDot = new Ellipse
				{
					Thickness = 0,
					Background = Color.FromArgb(255, 41, 89, 177)
				};
				BoundsHelper.SetBounds(unreadMessageDot, Bounds.Create(54, 10, 11, 11));
				contentItemContent.Add(unreadMessageDot);

				ContainerBox pictureBox = new ContainerBox
				{
					Background = Colors.White,
					Color = Color.FromArgb(255, 204, 204, 204),
					CornerRadius = new CornerRadius(3),
				};
				BoundsHelper.SetBounds(pictureBox, Bounds.Create(7, 7, 40, 40));
				pictureBox.Content = new Container { ClipToContainer = true };

				// The 30x30 icon sits 4 px in from the top left of the 40x40 box, leaving 6 px at
				// the right and bottom.
				Icon icon = new Icon { CatalogId = SR.Person };
				BoundsHelper.SetBounds(icon, Bounds.Create(4, 4, 30, 30));
				pictureBox.Content.Children.Add(icon);
				contentItemContent.Add(pictureBox);

				Label dayLabel = new Label
				{
					Text = SR.Tuesday,
					Foreground = Color.FromArgb(255, 44, 117, 217),
					FontSize = 13.0,
					Align = TextAlignment.Right,
					FontStyle = FontStyle.Bold,
				};
				// In iPhone landscape the 60 px wide label starts 67 px from the viewport's right
				// edge, leaving 7 px; a 568 wide viewport gives x = 501. Otherwise it is fixed at
				// 253.
				BoundsHelper.SetBounds(dayLabel, Bounds.Create(isIPhoneLandscape ? viewportSize.Width - 67 : 253, 3, 60, 18, 0, int.MaxValue, 0, int.MaxValue, false, true));
				contentItemContent.Add(dayLabel);

				Label firstLineOfTheMessage = new Label
				{
					Text = SR.SubjectLineOfTheMessage,
					Foreground = Colors.Black,
					FontSize = 13.0,
				};
				BoundsHelper.SetBounds(firstLineOfTheMessage, Bounds.CreateAutoSize(53, 25, 0, 0));
				contentItemContent.Add(firstLineOfTheMessage);

				Label secondLineOfTheMessage = new Label
				{
					Text = isIPhoneLandscape ? SR.FirstLineOfTheMessage : SR.FirstLineOfTheMessageTrimmed,
					Foreground = Color.FromArgb(255, 132, 132, 132),
					FontSize = 13.0,
				};
				BoundsHelper.SetBounds(secondLineOfTheMessage, Bounds.CreateAutoSize(53, 42, 0, 0));
				contentItemContent.Add(secondLineOfTheMessage);

				Label thirdLineOfTheMessage = new Label
				{
					Text = isIPhoneLandscape ? SR.SecondLineOfTheMessage : SR.SecondLineOfTheMessageTrimmed,
					Foreground = Color.FromArgb(255, 132, 132, 132),
					FontSize = 13.0,
				};
				BoundsHelper.SetBounds(thirdLineOfTheMessage, Bounds.CreateAutoSize(53, 56, 0, 0));
				contentItemContent.Add(thirdLineOfTheMessage);

				Badge unreadMessagesBadge = new Badge
				{
					Background = Color.FromArgb(255, 141, 153, 177),
					Foreground = Colors.White,
					FontSize = 16.0,
					FontStyle = FontStyle.Bold,
					Text = "12",
					Type = Badge.GetTypeName(BadgeType.TableView),
				};
				// Same rule for the 33 px wide badge: 40 px from the right edge in landscape,
				// leaving 7 px, or fixed at x = 280 otherwise.
				BoundsHelper.SetBounds(unreadMessagesBadge, Bounds.Create(isIPhoneLandscape ? viewportSize.Width - 40 : 280, 29, 33, 20));
				contentItemContent.Add(unreadMessagesBadge);

				SharedPart sharedPart1 = new SharedPart();
				// Each customization is an operation that sets one property of a template element
				// for this item only; the first item shows the time string in the day label.
				sharedPart1.Customizations.Add(OperationFactory.Set(control, dayLabel, Label.TextProperty, SR.Time903AM));
					
				control.Items.Add(
					new ListItem
					{
						Content = sharedPart1
					});

				// Subject line is different
				SharedPart sharedPart2 = new SharedPart();
				sharedPart2.Customizations.Add(OperationFactory.Set(control, firstLineOfTheMessage, Label.TextProperty, SR.ADifferentSubjectLine));
				// The second item also replaces the template badge count of 12 with 2, set through
				// Button.TextProperty.
				sharedPart2.Customizations.Add(OperationFactory.Set(control, unreadMessagesBadge, Button.TextProperty, "2"));

				control.Items.Add(
					new ListItem
					{
						Content = sharedPart2
					});

				// New mail badge has a count of 3
				SharedPart sharedPart3 = new SharedPart();
				// The third item overrides only the badge count, so its day label and subject keep
				// the template values.
				sharedPart3.Customizations.Add(OperationFactory.Set(control, unreadMessagesBadge, Button.TextProperty, "3"));

				control.Items.Add(
					new ListItem
					{
						Content = sharedPart3
					});
			}

			// On a Replace the incoming size is returned unchanged, whether or not sample content
			// was just built.
			if (insertKind != ViewDesignSurface.InsertKind.Replace)
			{
				ControlDesignMetadata controlMetadata = obj.GetDataType().GetMetadata<ControlDesignMetadata>(true);

				bool isIPhone = deviceInfo.Id.StartsWith("iPhone");

				// An iPhone gets the full viewport width, for example 320 in portrait, while other
				// devices use the metadata width; the height always comes from the metadata.
				defaultCreationSize = new Size(isIPhone ? viewportSize.Width : controlMetadata.Width, controlMetadata.Height);
			}

			return defaultCreationSize;
		}
	}
}
