using System;

using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	// Summary:
	//     This is an abstract base class that should be implemented by an entity
	//     that has to be measured and rendered to canvas.
	internal abstract class Element
	{
		#region Member Variables

		protected Report _report;
		protected IPanel _panel;
		protected bool _freshBreak;
		protected MeasureState _state;

		#endregion Member Variables

		#region Constructor
		
		public Element( Report report )
		{
			this._report = report;
			this._state = MeasureState.Start;
		}
		
		#endregion Constructor
		
		#region Properties

		/// <summary>
		/// True only after a measure pass sets End; Reset returns it to false.
		/// </summary>
		public bool Measured
		{
			get
			{
				if ( this._state == MeasureState.End ) return true;
				else return false;
			}
		}

		public virtual IPanel Panel
		{
			get
			{
				return this._panel;
			}
			set
			{
				this._panel = value;
			}
		}

		public virtual Report Report
		{
			get
			{
				return this._report;
			}
		}

		public abstract ElementType Type { get; }
		#endregion Properties

		#region Methods

		/// <summary>
		/// By default the element spans the full scene width, starting at zero.
		/// </summary>
		public virtual Bounds GetBounds( Composition composition, IGraphics graphics )
		{
			return new Bounds( (float)0, composition.Scene.Width );
		}
		
		//
		// Summary:
		//     Measures an entity with the specific mode. The entity adds its projection
		//     to the canvas.
		//
		// Returns:
		//     Returns MeasureResult flags.
		public virtual MeasureResult Measure( Composition composition, IGraphics graphics, MeasureMode mode )
		{
			// The base element produces nothing and finishes in one pass.
			this._state = MeasureState.End;
			return MeasureResult.Ok;
		}

		//
		// Summary:
		//     Processes an entity using specific visitor.
		public virtual void Process( Visitor visitor )
		{ }

		//
		// Summary:
		//     Resets the entity for the next measure/render/process.
		public virtual void Reset()
		{
			this._state = MeasureState.Start;
		}
		
		//
		// Summary:
		//     Measures the size of entity on a letter-sized page.
		//
		// Returns:
		//     Returns the measured size of the entity.
		public Size Measure()
		{
			// Measures on a throwaway letter-sized projection so the report's own pages are left
			// untouched.
			Projection.Projection projection = new Projection.Projection();
			ProjectionPage page = projection.AddPage( PageSizes.Letter.Width, PageSizes.Letter.Height );
			Composition composition = page.AddComposition();
			composition.Width = PageSizes.Letter.Width;
			composition.Height = PageSizes.Letter.Height;
			composition.ResetScene();

			VirtualGraphics graphics = new VirtualGraphics( this._report.TTFonts );
			this.Measure( composition, graphics, MeasureMode.MasterFlush );

			float width = 0f, height = 0f;
			// An element that adds no area measures as 0 by 0.
			if ( composition.Content.Count > 0 )
			{
				Area area = composition.Content[ 0 ];
				width = area.Width;
				height = area.Height;
			}
			// Resets state so the element can be measured again for real layout.
			this.Reset();
			return new Size( width, height );
		}
		
		#endregion Methods
	}
}
