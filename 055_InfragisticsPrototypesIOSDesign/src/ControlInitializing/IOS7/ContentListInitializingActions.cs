/*
 * Fills an empty content list with a sample mail-style row and three list items, then picks the
 * size the control is created at. A single Container is the shared item template: a bold title, a
 * dot, a contacts icon, a chevron, a right-aligned day label, a subject line and two preview
 * lines. Each list item holds a SharedPart whose customizations change only its own copy of that
 * template. The creation size is changed only for non-default inserts.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Documents.Views;
using ContentList = Infragistics.Prototypes.IOS.Model.IOS7.ContentList;
using Label = Infragistics.Prototypes.IOS.Model.IOS7.Label;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.IOS.Design.ControlInitializing.IOS7
{
    public class ContentListInitializingActions : ControlInitializingActions
    {
        /// <summary>
        /// Returns the size used to create the control. It is the passed default unless the insert
        /// kind is not Default.
        /// </summary>
        public override Size InitForDevice( DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize )
        {
			var list = (ContentList) obj;

			// The sample content is built only when the list has no items, so running this again
			// on a populated list leaves its items and template alone.
			if ( list.Items.Count == 0 )
			{


				// True only when the id starts with "iPhone" and the device is in landscape.
				// Portrait iPhones and other devices get the fixed x positions and the trimmed
				// preview text below.
				var deviceTypeIsPhone = deviceInfo.Id.StartsWith( "iPhone" ) &&
										deviceInfo.Orientation == DeviceOrientation.Landscape;

				list.Background = Colors.White;
				list.Thickness = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 };

				var container = new Container { ClipToContainer = true };

				var itemTemplate = new ListItemContent
				{
					Content = container,
					Color = Colors.White,
					Thickness = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 },
					Padding = new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 }
				};


				Panel.LayoutExtensionProperty.SetValue( itemTemplate, Layout.HorizontalStretchToFitEachItemVertically );
				BoundsHelper.SetBounds( itemTemplate, Bounds.Create( 0, 0, 0, 96, 0, int.MaxValue, 0, int.MaxValue, true, false ) );
				// Every child added to container below becomes part of the template that all three
				// list items render.
				list.Template = new Template { Content = itemTemplate };

				#region Template

				var label1 = new Label
				{
					Text = SR.IndigoStudio,
					FontSize = 17,
					FontStyle = FontStyle.Bold,
					Foreground = Colors.Black
				};

				BoundsHelper.SetBounds( label1, Bounds.CreateAutoSize( 73, 7 ) );

				container.Add( label1 );

				var ellipse = new Ellipse
				{
					Thickness = 0,
					Background = Color.FromArgb( 255, 0, 112, 255 )
				};

				BoundsHelper.SetBounds( ellipse, Bounds.Create( 54, 13, 12, 12 ) );


				container.Add( ellipse );

				var img = new Icon { CatalogId = "iOS 7 Contacts" };

				BoundsHelper.SetBounds( img, Bounds.Create( 12, 11, 30, 30 ) );

				container.Add( img );



				var icon1 = new Icon
				{
					CatalogId = "Greater Than",
					Color = Color.FromArgb( 255, 204, 204, 204 )
				};

				// The chevron sits 23 units in from the viewport's right edge when
				// deviceTypeIsPhone is true: a 568-wide viewport gives x = 545. Otherwise it sits
				// at a fixed x of 297.
				BoundsHelper.SetBounds( icon1, Bounds.Create( deviceTypeIsPhone ? Convert.ToInt32( viewportSize.Width - 23 ) : 297, 15, 13, 13 ) );

				container.Add( icon1 );

				var label2 = new Label
				{
					Text = SR.Tuesday,
					Foreground = Color.FromArgb( 255, 142, 142, 142 ),
					Align = System.Windows.TextAlignment.Right
				};

				// The day label is 60 wide and right-aligned, with x = width - 91 (568 gives 477).
				// The fixed x of 229 puts its right edge at 289.
				BoundsHelper.SetBounds( label2, Bounds.Create( deviceTypeIsPhone ? Convert.ToInt32( viewportSize.Width - 91 ) : 229, 11, 60, 18, 0, int.MaxValue, 0, int.MaxValue, false, true ) );

				container.Add( label2 );

				var label3 = new Label
				{
					Text = SR.SubjectLineOfTheMessage,
					Foreground = Colors.Black
				};

				BoundsHelper.SetBounds( label3, Bounds.CreateAutoSize( 53, 30 ) );

				container.Add( label3 );

				// Landscape iPhones get the full preview lines; all other devices get the trimmed
				// strings, which suit the fixed 320-wide layout.
				var label4 = new Label
				{
					Text = deviceTypeIsPhone ? SR.FirstLineOfTheMessage : SR.FirstLineOfTheMessageTrimmed,
					Foreground = Color.FromArgb( 255, 142, 142, 142 )
				};

				BoundsHelper.SetBounds( label4, Bounds.CreateAutoSize( 53, 51 ) );

				container.Add( label4 );

				var label5 = new Label
				{
					Text = deviceTypeIsPhone ? SR.SecondLineOfTheMessage : SR.SecondLineOfTheMessageTrimmed,
					Foreground = Color.FromArgb( 255, 142, 142, 142 )
				};

				BoundsHelper.SetBounds( label5, Bounds.CreateAutoSize( 53, 69 ) );

				container.Add( label5 );

				#endregion Template

				// add the separator line

				var separatorLine = new Line { Thickness = 1, Color = Color.FromArgb( 255, 200, 199, 186 ) };

				// The separator starts at x 53. With deviceTypeIsPhone its width is width - 53
				// (568 gives 515), so it ends at the viewport edge. Otherwise it is 267 wide and
				// ends at 320.
				BoundsHelper.SetBounds( separatorLine, Bounds.Create( 53, 0, deviceTypeIsPhone ? Convert.ToInt32( viewportSize.Width - 53 ) : 267, 3 ) );

				// The start and end points are fixed at 42 and 310, whatever the device.
				separatorLine.StartPoint = new Point { X = 42 };
				separatorLine.Segments.Add( new Segment { EndPoint = new Point { X = 310 } } );

				container.Add( separatorLine );

				// First item: its customizations remove the separator from its copy, zero the item
				// template's thickness and replace the day text with a time.
				var sharedSeparatorLine = new SharedPart();
				// This reads separatorLine.ParentContainer, so it must stay after the line is
				// added to container above.
				sharedSeparatorLine.Customizations.Add( OperationFactory.Remove( null, separatorLine.ParentContainer.Children, separatorLine ) );

				sharedSeparatorLine.Customizations.Add( OperationFactory.Set( list, itemTemplate, ContainerBox.ThicknessProperty, new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 } ) );
				sharedSeparatorLine.Customizations.Add( OperationFactory.Set( list, label2, Label.TextProperty, SR.Time903AM ) );

				list.Items.Add( new ListItem { Content = sharedSeparatorLine } );

				// add the arrow

				var sharedSecondArrow = new SharedPart();

				sharedSecondArrow.Customizations.Add( OperationFactory.Set( list, label3, Label.TextProperty, SR.ADifferentSubjectLine ) );

				var icon2 = new Icon
				{
					CatalogId = "Greater Than",
					Color = Color.FromArgb( 255, 204, 204, 204 )
				};

				// The second chevron sits 6 units left of the first one: width - 29 instead of
				// width - 23, or 291 instead of 297.
				BoundsHelper.SetBounds( icon2, Bounds.Create( deviceTypeIsPhone ? Convert.ToInt32( viewportSize.Width - 29 ) : 291, 15, 13, 13 ) );

				sharedSecondArrow.Customizations.Add( OperationFactory.Add( list, container.Children, icon2 ) );

				list.Items.Add( new ListItem { Content = sharedSecondArrow } );

				// add the last item

				var sharedLastItem = new SharedPart();

				list.Items.Add( new ListItem { Content = sharedLastItem } );
			}

			// For non-default inserts, the size is rebuilt from the control type's design
			// metadata. This also happens when the list already had items.
			if ( insertKind != ViewDesignSurface.InsertKind.Default )
			{
				var designMetadata = obj.GetDataType().GetMetadata<ControlDesignMetadata>();
				var deviceIsIPhone = deviceInfo.Id.StartsWith( "iPhone" );

				// Width is the full viewport on any iPhone, in either orientation, unlike
				// deviceTypeIsPhone. Other devices use the metadata width. Height always comes
				// from metadata.
				defaultCreationSize = new Size( deviceIsIPhone ? viewportSize.Width : designMetadata.Width, designMetadata.Height );
			}

			return defaultCreationSize;
		}
	}
}
