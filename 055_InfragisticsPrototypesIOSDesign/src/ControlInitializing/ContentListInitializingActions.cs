/*
 * Prepares an iOS content list when it is placed on a design surface. If the list has no items, it
 * gets colors, a zero border and a row template. The template is a container holding labels, an
 * ellipse, an icon box and a badge. The list then gets three items whose shared parts override a
 * few template properties per row. For an iPhone in landscape, the right-hand label and the badge
 * are positioned from the viewport width. Finally, unless the insert is a platform adjustment, the
 * creation size comes from the control's design metadata, with full viewport width on an iPhone.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Converters;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

using Infragistics.Prototypes.Model.Views.Controls.Shapes;

using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Services;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Controls.Converters;
using Badge = Infragistics.Prototypes.IOS.Model.Badge;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using DoubleCollection = System.Windows.Media.DoubleCollection;
using Label = Infragistics.Prototypes.IOS.Model.Label;
using Path = System.Windows.Shapes.Path;
using Rect = System.Windows.Rect;

namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
    /// <summary>
    /// Implements the IOS functionality behind the logic of <see cref="ContentList"/>
    /// </summary>
    public class ContentListInitializingActions : ControlInitializingActions
    {
        /// <summary>
        /// Fills an empty list with sample items and returns the creation size for the given device.
        /// </summary>
        public override Size InitForDevice(DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            // This is a direct cast, so passing any object other than a ContentList throws
            // InvalidCastException instead of being skipped.
            ContentList contentList = (ContentList)obj;

            // Sample content is built only for an empty list, so re-initializing a list that
            // already has rows leaves its template and items alone, while the sizing below still
            // runs.
            if (contentList.Items.Count == 0)
            {
                // The device id prefix test is case-sensitive, so ids must begin exactly with
                // iPhone. Landscape then places the time label and badge relative to the viewport
                // and picks the untrimmed message lines.
                bool isIphoneLandscape = deviceInfo.Id.StartsWith("iPhone") && deviceInfo.Orientation == DeviceOrientation.Landscape;

                contentList.Background = Color.FromArgb(255, 245, 245, 245);
                contentList.BorderColor = Color.FromArgb(255, 225, 225, 225);
                contentList.Thickness = new Thickness(0, 0, 0, 0);

                // This container becomes the template's content, so every element added to it
                // below appears in each row; the nested braces that follow only limit variable
                // scope.
                Container container = new Container { ClipToContainer = true };

                // The template root gets a top-only thickness of 1 and no padding; the first item
                // later sets ContainerBox.ThicknessProperty on this root to 0 through its shared
                // part.
                ListItemContent content = new ListItemContent
                                            {
                                                Content = container,
                                                Color = Color.FromArgb(255, 225, 225, 225),
                                                Thickness = new Thickness(0, 1, 0, 0),
                                                Padding = new Thickness(0d)
                                            };
                Infragistics.Prototypes.Model.Views.Panel.LayoutExtensionProperty.SetValue(content, Layout.Left | Layout.Right);
                BoundsHelper.SetBounds(content, Bounds.Create(0, 0, 0, 78, 0, int.MaxValue, 0, int.MaxValue, true, false));
                // The template is set before its container is populated. The element variables
                // created next are later passed to OperationFactory.Set together with contentList,
                // so each row's overrides target them.
                contentList.Template = new Template { Content = content };

                {
                    Label label = new Label
                                    {
                                        Text = SR.IndigoStudio,
                                        FontSize = 16,
                                        FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold,
                                        Foreground = Colors.Black,
                                    };
                    BoundsHelper.SetBounds(label, Bounds.CreateAutoSize(71, 3, 0, 0));
                    container.Add(label);

                    {
                        Ellipse ellipse = new Ellipse();
                        ellipse.Thickness = 0;
                        ellipse.Background = Color.FromArgb(255, 41, 89, 177);
                        BoundsHelper.SetBounds(ellipse, Bounds.Create(54, 10, 11, 11));
                        container.Add(ellipse);

                        ContainerBox containerBox = new ContainerBox
                                                      {
                                                          Background = Colors.White,
                                                          Color = Color.FromArgb(255, 204, 204, 204),
                                                          CornerRadius = new CornerRadius(3)
                                                      };
                        BoundsHelper.SetBounds(containerBox, Bounds.Create(7, 7, 40, 40));
                        // The icon box holds its own clipped container, so the icon goes into that
                        // inner container's Children rather than the row container; the cast reads
                        // back the Content just assigned.
                        containerBox.Content = new Container { ClipToContainer = true };
                        Icon icon = new Icon
                                      {
                                          CatalogId = SR.Person,

                                      };
                        BoundsHelper.SetBounds(icon, Bounds.Create(4, 4, 30, 30));
                        ((Container)containerBox.Content).Children.Add(icon);

                        container.Add(containerBox);
                    }

                    {
                        Label timeLabel = new Label
                                        {
                                            Text = SR.Tuesday,
                                            Foreground = Color.FromArgb(255, 44, 117, 217),
                                            FontSize = 13,
                                            Align = TextAlignment.Right,
                                            FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold,
                                        };
                        // For an iPhone in landscape, the label's first bounds value is the
                        // viewport width minus 67, so a 480-wide viewport gives 413; otherwise it
                        // is a fixed 253. Convert.ToInt32 turns the computed width into an int.
                        BoundsHelper.SetBounds(timeLabel, Bounds.Create(isIphoneLandscape ? Convert.ToInt32(viewportSize.Width - 67) : 253,
                                                           3,
                                                           60,
                                                           18,
                                                           0,
                                                           int.MaxValue,
                                                           0,
                                                           int.MaxValue,
                                                           false,
                                                           true));
                        container.Add(timeLabel);


                        {
                            Label line1 = new Label
                                            {
                                                Text = SR.SubjectLineOfTheMessage,
                                                Foreground = Colors.Black,
                                                FontSize = 13,

                                            };
                            BoundsHelper.SetBounds(line1, Bounds.CreateAutoSize(53, 25, 0, 0));
                            container.Add(line1);

                            {
                                // Landscape rows show the full first message line and other
                                // layouts the trimmed resource string; line4 below follows the
                                // same rule for the second line.
                                Label line3 = new Label
                                                {
                                                    Text = isIphoneLandscape ? SR.FirstLineOfTheMessage : SR.FirstLineOfTheMessageTrimmed,
                                                    Foreground = Color.FromArgb(255, 132, 132, 132),
                                                    FontSize = 13,
                                                };
                                BoundsHelper.SetBounds(line3, Bounds.CreateAutoSize(53, 42, 0, 0));
                                container.Add(line3);

                                {
                                    Label line4 = new Label
                                                    {
                                                        Text = isIphoneLandscape ? SR.SecondLineOfTheMessage : SR.SecondLineOfTheMessageTrimmed,
                                                        Foreground = Color.FromArgb(255, 132, 132, 132),
                                                        FontSize = 13,
                                                    };
                                    BoundsHelper.SetBounds(line4, Bounds.CreateAutoSize(53, 56, 0, 0));
                                    container.Add(line4);

                                    {
                                        // The badge text 12 is the template value. Rows two and
                                        // three replace it with 2 and 3 through
                                        // Button.TextProperty, while row one keeps 12.
                                        Badge badge = new Badge
                                                        {
                                                            Background = Color.FromArgb(255, 141, 153, 177),
                                                            Foreground = Colors.White,
                                                            FontSize = 16,
                                                            FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold,
                                                            Text = "12",
                                                            Type = Badge.GetTypeName(BadgeType.OkNotification),
                                                        };
                                        // Uses the same width-relative rule as the time label with
                                        // an offset of 40: a 480-wide landscape viewport gives
                                        // 440, and all other cases give the fixed 280.
                                        BoundsHelper.SetBounds(badge, Bounds.Create(
                                                        isIphoneLandscape ? Convert.ToInt32(viewportSize.Width - 40) : 280,
                                                        29, 33, 20));

                                        container.Add(badge);

                                        {
                                            // Each ListItem's content is a SharedPart whose
                                            // Customizations are Set operations on template
                                            // elements scoped to contentList, so the rows share
                                            // one template and differ only by these overrides.
                                            var sp1 = new SharedPart();
                                            // Row one sets the template root's thickness to 0 and
                                            // replaces the time label text with the Time903AM
                                            // resource.
                                            sp1.Customizations.Add(OperationFactory.Set(contentList, content, ContainerBox.ThicknessProperty, new Thickness(0)));
                                            sp1.Customizations.Add(OperationFactory.Set(contentList, timeLabel, Infragistics.Prototypes.Model.Views.Controls.Label.TextProperty, SR.Time903AM));
                                            contentList.Items.Add(
                                                                new ListItem
                                                                {
                                                                    Content = sp1
                                                                });

                                            {
                                                var sp2 = new SharedPart();
                                                // Row two changes the subject line text and the
                                                // badge text, and keeps the template time label.
                                                sp2.Customizations.Add(OperationFactory.Set(contentList, line1, Infragistics.Prototypes.Model.Views.Controls.Label.TextProperty, SR.ADifferentSubjectLine));
                                                sp2.Customizations.Add(OperationFactory.Set(contentList, badge, Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "2"));
                                                contentList.Items.Add(
                                                                    new ListItem
                                                                    {
                                                                        Content = sp2
                                                                    });

                                                {
                                                    var sp3 = new SharedPart();
                                                    // Row three overrides only the badge text, giving
                                                    // three rows in total built from the one template.
                                                    sp3.Customizations.Add(OperationFactory.Set(contentList, badge, Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "3"));
                                                    contentList.Items.Add(
                                                                        new ListItem
                                                                        {
                                                                            Content = sp3
                                                                        });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // PlatformAdjust keeps the size passed in; any other insert kind replaces it, even for
            // a list that already had items.
            if (insertKind != ViewDesignSurface.InsertKind.PlatformAdjust)
            {
                // The default width and height come from the ControlDesignMetadata attached to the
                // list's data type.
                ControlDesignMetadata metadata = obj.GetDataType().GetMetadata<ControlDesignMetadata>(true);

                bool isIphone = deviceInfo.Id.StartsWith("iPhone");
                // An iPhone id gets the viewport width, so a 320-wide viewport gives a 320-wide
                // list, while any other device gets the metadata width. This check ignores
                // orientation, unlike isIphoneLandscape.
                defaultCreationSize.Width = isIphone ? viewportSize.Width : metadata.Width;
                defaultCreationSize.Height = metadata.Height;
            }

            // Size is a struct, so the assignments above changed only this local copy, which is
            // what reaches the caller.
            return defaultCreationSize;
        }
    }
}
