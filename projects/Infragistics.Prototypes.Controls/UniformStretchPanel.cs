using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// The UniformStretchPanel arranges it's children such that they are all stretched out to the same width and height(based on the Orientation)as the child with the largest desired size.
	/// The UniformStretchPanel might enforce the children to be the same width or height if the control size is larger then the combined children width or height, this could happen
	/// because the UniformStretchPanel shrinks to fit the size of it's children. This is an undesirable effect which can be easily solved by setting the VerticalAlignment and HorizontalAlignment
	/// to something other then Strecth (e.g. center, left, right, top, bottom).
	/// </summary>
	public class UniformStretchPanel : Panel
	{
		/// <summary>
		/// Gets or sets the Orientation of the children.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue( OrientationProperty ); }
			set { SetValue( OrientationProperty, value ); }
		}

		/// <summary>
		/// Defines whether the children will be forced to be always the same size.
		/// </summary>
		public bool UniformSize
		{
			get { return (bool)GetValue( UniformSizeProperty ); }
			set { SetValue( UniformSizeProperty, value ); }
		}

		#region Position Attached Property
		/// <summary>
		/// Position Attached Property
		/// </summary>
		public static readonly DependencyProperty PositionProperty =
		   DependencyProperty.RegisterAttached( "Position", typeof( PositionEnum ), typeof( UniformStretchPanel ), null );

		/// <summary>
		/// Gets the Position
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static PositionEnum GetPosition( DependencyObject obj )
		{
			return (PositionEnum)obj.GetValue( PositionProperty );
		}

		/// <summary>
		/// Sets the position
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetPosition( DependencyObject obj, PositionEnum value )
		{
			obj.SetValue( PositionProperty, value );
		}
		#endregion

		#region DP
		/// <summary>
		/// UniformStretchPanel Orientation
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register( "Orientation", typeof( Orientation ), typeof( UniformStretchPanel ), new PropertyMetadata( Orientation.Horizontal, new PropertyChangedCallback( OnOrientationChanged ) ) );

		/// <summary>
		/// UniformSize DP
		/// </summary>
		public static readonly DependencyProperty UniformSizeProperty =
			DependencyProperty.Register( "UniformSize", typeof( bool ), typeof( UniformStretchPanel ), new PropertyMetadata( true ) );
		#endregion

		#region Measuring

		/// <summary>
		/// Slot size per child, indexed like Children. It is filled by measure and read by arrange,
		/// so arrange depends on a measure with the same child count.
		/// </summary>
		private Size[] _itemSizes;

		/// <summary>
		/// Determines the desired size for the UniformStretchPanel.
		/// </summary>
		/// <param name="availableSize"></param>
		/// <returns></returns>
		protected override Size MeasureOverride( Size availableSize )
		{
			// Save the orientation as it will be used more then once.
			Orientation orientation = Orientation;

			// Width and Heght values will be the sum of all item width and height
			double width = 0;
			double height = 0;

			UIElementCollection children = Children;
			if ( _itemSizes == null || _itemSizes.Length != children.Count )
			{
				_itemSizes = new Size[children.Count];
			}

			#region Uniform Size Algo
			if ( UniformSize )
			{
				// As we want all items to have the same size
				// we must know the combined size of all items first.
				// Apply available space to all children
				if ( children.Count == 0 )
				{
					// An empty panel takes no space. Returning here also keeps the divisions below
					// from dividing by zero.
					return new Size( 0, 0 );
				}

				// The uniform path always starts from a fresh array, whatever the check above did.
				_itemSizes = new Size[children.Count];

				// Get the total width	and height of all children
				for ( int i = 0; i < _itemSizes.Length; i++ )
				{
					// The first pass uses the full available size, only to learn natural sizes for
					// an unbounded axis.
					children[i].Measure( availableSize );
				}

				// A bounded axis is shared out in full. An unbounded one falls back to the sum of
				// the children's desired sizes.
				double totalWidth = double.IsInfinity( availableSize.Width ) ? children.Cast<UIElement>().Sum( child => child.DesiredSize.Width ) : availableSize.Width;
				double totalHeight = double.IsInfinity( availableSize.Height ) ? children.Cast<UIElement>().Sum( child => child.DesiredSize.Height ) : availableSize.Height;

				// The int casts drop fractions and the remainder is handed out one unit at a time
				// to the first children. For example, a width of 100 over 3 children gives slots
				// of 34, 33 and 33.
				int widthPerChild = (int)totalWidth / _itemSizes.Length;
				int heightPerChild = (int)totalHeight / _itemSizes.Length;

				int widthRemainder = (int)totalWidth % _itemSizes.Length;
				int heightRemainder = (int)totalHeight % _itemSizes.Length;

				// Now set each item to the new desired size
				for ( int i = 0; i < _itemSizes.Length; i++ )
				{
					if ( Orientation == Orientation.Horizontal )
					{
						// On the cross axis each child gets the full available size if bounded,
						// otherwise its own desired size.
						_itemSizes[i].Height = double.IsInfinity( availableSize.Height ) ? children[i].DesiredSize.Height : availableSize.Height;
						_itemSizes[i].Width = widthPerChild;
						if ( i < widthRemainder )
						{
							_itemSizes[i].Width++;
						}
					}
					else
					{
						_itemSizes[i].Width = double.IsInfinity( availableSize.Width ) ? children[i].DesiredSize.Width : availableSize.Width;
						_itemSizes[i].Height = heightPerChild;
						if ( i < heightRemainder )
						{
							_itemSizes[i].Height++;
						}
					}

					children[i].Measure( new Size( _itemSizes[i].Width, _itemSizes[i].Height ) );
				}

				// Return combined width and height
				if ( Orientation == Orientation.Horizontal )
				{
					// The reported size leaves out the remainder units, so it is 99 in the example
					// above, although the slots add up to 100. The cross size is the tallest slot.
					return new Size( widthPerChild * _itemSizes.Length, _itemSizes.Max( s => s.Height ) );
				}
				else
				{
					return new Size( _itemSizes[0].Width, heightPerChild * _itemSizes.Length );
				}
			}
			#endregion
			#region Non Uniform Size Algo
			else
			{
				#region Measure Loop
				for ( int i = 0; i < children.Count; i++ )
				{
					UIElement child = children[i];

					child.Measure( availableSize );

					// if horizontal, we want to know how wide all of the children come to
					if ( orientation == Orientation.Horizontal )
					{
						width += child.DesiredSize.Width;
						// and the height of the tallest child
						height = Math.Max( height, child.DesiredSize.Height );
					}
					// if vertical, we want the width of the widest child
					else
					{
						height += child.DesiredSize.Height;
						// and the hegiht of all the children
						width = Math.Max( width, child.DesiredSize.Width );
					}

					// need to remember the size as seciond measurement loop may not be necessary
					_itemSizes[i] = child.DesiredSize;
				}

				#endregion

				#region Layout Width
				// Now we know about our combined children size we can expand them and see if that 
				// suits our panel's layout.
				// First expand to the panel width
				if ( !double.IsPositiveInfinity( availableSize.Width ) )
				{
					// On overflow only the reported width is clamped. The children keep their
					// desired widths and are not shrunk.
					if ( width > availableSize.Width )
					{
						// Width is smaller then combined children, bail we cannot layout because there is not enough space.
						width = availableSize.Width;
					}
					else if ( width < availableSize.Width )
					{
						// combined children width smaller then width, expand all children size's proportionally
						double extra = availableSize.Width - width;
						UIElementCollection c = Children;
						// When horizontal, spare width is dealt out in whole units: each child gets
						// what is left divided by the children still to go, truncated. For example,
						// 10 spare over 3 children gives 3, 3 and 4. A fraction below one unit is not
						// given to any child. When vertical, each child stretches to the full width.
						for ( int i = 0, count = c.Count; i < count; ++i )
						{
							UIElement child = c[i];
							int current = (int)( extra / ( count - i ) );
							extra -= current;
							Size newSize = new Size( orientation == Orientation.Vertical ? availableSize.Width : _itemSizes[i].Width + current, _itemSizes[i].Height );
							child.Measure( newSize );
							_itemSizes[i] = newSize;
						}

						width = availableSize.Width;
					}
				}
				#endregion

				#region Layout Height
				// Expand to the panel height
				if ( !double.IsPositiveInfinity( availableSize.Height ) )
				{
					// Same rule as for the width: on overflow only the reported height is clamped.
					if ( height > availableSize.Height )
					{
						// Height is smaller then combined children, bail we cannot layout because there is not enough space.
						height = availableSize.Height;
					}
					else if ( height < availableSize.Height )
					{
						// combined children height smaller then height, expand all children size's proportionally
						double extra = availableSize.Height - height;
						UIElementCollection c = Children;
						// When vertical, same whole-unit sharing of the spare height as for the width above.
						// When horizontal, each child stretches to the full height.
						for ( int i = 0, count = c.Count; i < count; ++i )
						{
							UIElement child = c[i];
							int current = (int)( extra / ( count - i ) );
							extra -= current;
							Size newSize = new Size( _itemSizes[i].Width, orientation == Orientation.Horizontal ? availableSize.Height : _itemSizes[i].Height + current );
							child.Measure( newSize );
							_itemSizes[i] = newSize;
						}

						height = availableSize.Height;
					}
				}
				#endregion

				return new Size( width, height );
			}
			#endregion
		}

		/// <summary>
		/// Determines the final position of visual objects placed in the UniformStretchPanel.
		/// </summary>
		/// <param name="finalSize"></param>
		/// <returns></returns>
		protected override Size ArrangeOverride( Size finalSize )
		{
			Orientation orientation = this.Orientation;

			double offset = 0;
			double offsetY = 0;
			// Slots are laid back to back along the orientation, using the measured sizes rather
			// than finalSize. The cross-axis offset stays 0.
			for ( int i = 0; i < Children.Count; i++ )
			{
				UIElement child = Children[i];

				// Each child is tagged with where it sits in the row, so it can tell whether it is
				// alone, at an end or in the middle.
				if ( Children.Count == 1 )
				{
					SetPosition( Children[i], PositionEnum.Single );
				}
				else if ( i == 0 )
				{
					SetPosition( Children[i], PositionEnum.First );
				}
				else if ( i == Children.Count - 1 )
				{
					SetPosition( Children[i], PositionEnum.Last );
				}
				else
				{
					SetPosition( Children[i], PositionEnum.Middle );
				}

				Rect rect = new Rect( offset, offsetY, _itemSizes[i].Width, _itemSizes[i].Height );
				child.Arrange( rect );
				if ( orientation == Orientation.Horizontal )
				{
					offset += rect.Width;
				}
				else
				{
					offsetY += rect.Height;
				}
			}

			return base.ArrangeOverride( finalSize );
		} 
		#endregion

		private static void OnOrientationChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var panel = ( (UniformStretchPanel)d );
			// Orientation changes both the slot sizes and their positions, so measure and arrange
			// are both redone.
			panel.InvalidateMeasure();
			panel.InvalidateArrange();
		}
	}
}
