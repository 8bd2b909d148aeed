/*
 * A grid column holds a width setting, which defaults to max width, optional horizontal margins
 * and an ActiveWidth assigned from outside. It has no children: Process only enters and exits the
 * visitor.
 */
using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Grid
{
	internal class GridColumn : Element, IGridColumn
	{
		#region Constructors

		public GridColumn( Report report, Grid grid ) : base( report )
		{
			this._grid  = grid;
			this._width = MaxWidth.Instance;
		}



		#endregion Constructors

		#region Export

        public float ActiveWidth
        {
            get
            {
                return this._activeWidth;
            }

            set
            {
                this._activeWidth = value;
            }
        }
    
		public Grid Grid
		{
			get
			{
				return this._grid;
			}
		}

		public IGrid Parent
		{
			get
			{
				return this.parent;
			}
		}

		/// <summary>
		/// Reading this getter creates and stores margins. MarginsResolved returns a static default
		/// shared by all columns without allocating.
		/// </summary>
		public HorizontalMargins Margins
		{
			get
			{
				if ( this._margins == null )
					this._margins = new HorizontalMargins();

				return this._margins;
			}

			set
			{
				this._margins = value;
			}
		}

		internal HorizontalMargins MarginsResolved
		{
			get
			{
				if ( this._margins == null )
					return DefaultMargins;
				else
					return this._margins;
			}
		}

		/// <summary>
		/// Null is rejected, so a column always has a width setting.
		/// </summary>
		public Width Width
		{
			get
			{
				return this._width;
			}

			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._width = value;
			}
		}



		public void InitializeParent( IGrid parent )
		{
			if ( parent == null )
				throw new ArgumentNullException( "parent" );

			this.parent = parent;
		}

		public override void Process( Visitor visitor )
		{
			visitor.Process( this );
			visitor.Exit( this );
		}

		/// <summary>
		/// Only ActiveWidth is cleared here; base.Reset is not called.
		/// </summary>
		public override void Reset()
		{
			this._activeWidth = 0.0f;
		}

		public override ElementType Type
		{
			get
			{
				return ElementType.GridColumn;
			}
		}



		private static HorizontalMargins DefaultMargins = new HorizontalMargins();

		Grid _grid;
		Width _width;
		HorizontalMargins _margins;
		float _activeWidth;
		IGrid parent;

		#endregion Export
	}
}
