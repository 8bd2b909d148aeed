using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Infragistics.Reports.Engine
{
	/// <summary>
	/// Serves for all stuff about processing Report Fragments.
	/// </summary>
	[Export(typeof(IEngineService))]
	[ExportMetadata("ServiceType", typeof(IFragmentsManager))]
	internal class FragmentsManager : ServiceModelFacade<IFragmentsManager>, IFragmentsManager
	{
		#region Constants.

		/// <summary>
		/// All entries of this manager are saved and restored in report storage under this module
		/// name, so they stay apart from entries kept by other services.
		/// </summary>
		private const string ModuleName = "FRAGMENTS";
		private const string FragmentsCountEntry = "COUNT";
		private const string FragmentsEntry = "FRAGMENT";
		private const string PageHeaderEntry = "PAGEHEADER";
		private const string PageFooterEntry = "PAGEFOOTER";

		#endregion

		#region Members
		
		private readonly ISerializer<Infragistics.Reports.Instance.Fragment> _fragmentSerializer;
		private readonly ISerializer<Infragistics.Reports.Instance.Section> _sectionSerializer;
		private readonly DisplacementManagerForMeasuring _displacementManager;

		private Infragistics.Reports.Instance.Fragment _currentFragment;
		private Infragistics.Reports.Instance.Section _lastProcessedSection;
		private int _currentPosition;
		private bool _finishing;

		#endregion //Members

		#region Ctor.
		/// <summary>
		/// Initializes a new instance of the <see cref="T:FragmentsManager"/> class.
		/// </summary>
		/// <param name="serviceModel">The service model.</param>
		[ImportingConstructor]
		public FragmentsManager(IServiceModelManager serviceModel)
			:
			base(serviceModel)
		{
			_fragmentSerializer = new FragmentSerializer(ReportModel.ReportDocument);
			_sectionSerializer = new SectionSerializer(ReportModel.ReportDocument);
			_displacementManager = new DisplacementManagerForMeasuring();
			// A fragment is allowed to grow to this height in pixels until it is closed.
			// MaximumFragmentWidth is never set here, so it stays 0.
			MaximumFragmentHeight = 1000d; 
		}

		#endregion // Ctor.

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion

		#region IFragmentsManager Members

		/// <summary>
		/// Gets the total fragments count.
		/// </summary>
		public int TotalFragments
		{
			// The stored count is the position of the last saved fragment, not a tally of how many
			// saves were made.
			get { return ReportStorage.Restore<int>(ModuleName, FragmentsCountEntry); }
			set { ReportStorage.Save(ModuleName, FragmentsCountEntry, value); }
		}
		
		/// <summary>
		/// Gets the page header.
		/// </summary>
		public Infragistics.Reports.Instance.Section PageHeader
		{
			get
			{
				return ReportStorage.Restore<Infragistics.Reports.Instance.Section>(ModuleName, PageHeaderEntry, _sectionSerializer);
			}
			set
			{
				ReportStorage.Save(ModuleName, PageHeaderEntry, value, _sectionSerializer);
			}
		}

		/// <summary>
		/// Gets the page footer.
		/// </summary>
		public Infragistics.Reports.Instance.Section PageFooter
		{
			get
			{
				return ReportStorage.Restore<Infragistics.Reports.Instance.Section>(ModuleName, PageFooterEntry, _sectionSerializer);
			}
			set
			{
				ReportStorage.Save(ModuleName, PageFooterEntry, value, _sectionSerializer);
			}
		}


		/// <summary>
		/// Gets the fragment.
		/// </summary>
		/// <param name="position">The position.</param>
		public Infragistics.Reports.Instance.Fragment GetFragment(int position)
		{
			return ReportStorage.Restore<Infragistics.Reports.Instance.Fragment>(ModuleName, FragmentsEntry, position, _fragmentSerializer);
		}

		/// <summary>
		/// Gets all fragments.
		/// </summary>
		public IEnumerable<Infragistics.Reports.Instance.Fragment> AllFragments
		{
			// Positions run from 1. Math.Max makes the sequence yield position 1 even when the
			// count is 0, and that restore may give null.
			get { return Enumerable.Range(1, Math.Max(1, TotalFragments)).Select<int, Infragistics.Reports.Instance.Fragment>(GetFragment); }
		}

		/// <summary>
		/// Saves the fragment.
		/// </summary>
		/// <param name="fragment">The fragment.</param>
		public void SaveFragment(Infragistics.Reports.Instance.Fragment fragment)
		{
			// Saving position 5 sets the count to 5 even when a higher position was saved earlier.
			// Fragments must therefore be saved in ascending order.
			TotalFragments = fragment.Position;

			ReportStorage.Save(ModuleName, FragmentsEntry, fragment.Position, fragment, _fragmentSerializer);
		}

		/// <summary>
		/// Occurs when [fragment available for assigning].
		/// </summary>
		public event EventHandler<FragmentAvailableEventArgs> FragmentAddedHanlder;

		#endregion // IFragmentsManager Members

		#region IFragmentProcessor Members

		/// <summary>
		/// Gets or sets the maximum width of the fragment.
		/// </summary>
		/// <value>The width of the fragment.</value>
		public double MaximumFragmentWidth { get; protected set; }

		/// <summary>
		/// Gets or sets the height of the fragment.
		/// </summary>
		/// <value>The height of the fragment.</value>
		public double MaximumFragmentHeight { get; protected set; }

		/// <summary>
		/// Gets the current fragment.
		/// </summary>
		/// <value>The fragment.</value>
		public Infragistics.Reports.Instance.Fragment CurrentFragment
		{
			// The first fragment is created lazily at position 1. Reset and MoveNext set the field
			// to null, which makes the next read start a new fragment at position 1.
			get { return _currentFragment ?? (_currentFragment = new Infragistics.Reports.Instance.Fragment { Position = 1 }); }
			protected set { _currentFragment = value; }
		}

		/// <summary>
		/// Gets the height of the fragment.
		/// </summary>
		/// <value>The height of the fragment.</value>
		public double CurrentFragmentHeight { get; protected set; }

		/// <summary>
		/// Gets the current fragment available space.
		/// </summary>
		/// <value>The current fragment available space.</value>
		public Rectangle CurrentFragmentAvailableSpace
		{
			get
			{
				// The space still free runs from the current height down to the maximum height.
				// With a height of 300 and the maximum of 1000, Top is 300 and Bottom is 1000.
				return new Rectangle
				{
					Left = 0,
					Right = MaximumFragmentWidth,
					Top = CurrentFragmentHeight,
					Bottom = MaximumFragmentHeight
				};
			}
		}

		/// <summary>
		/// Adds the section to current fragment.
		/// </summary>
		/// <param name="section">The section.</param>
		/// <param name="closeFragment">if set to <c>true</c> then fragment should be closed.</param>
		public void AddToCurrentFragment(Infragistics.Reports.Instance.Section section, bool closeFragment)
		{
			if (section == null)
			{	// nothing to add here
				return;
			}

			// page header, page footer and report footer sections start a new fragment
			if (section.RelatedSection is PageHeaderSection 
				|| section.RelatedSection is PageFooterSection 
				|| section.RelatedSection is ReportFooterSection)
			{
				// if not empty - close current and start over
				if (CurrentFragment.Items.Any())
				{
					AddCurrentFragment();
				}
			}

			// The section is stacked below the items already in the fragment. MeasureAndLayout
			// later recomputes this offset from measured heights.
			section.PositionYInPx = CurrentFragment.HeightInPx;
			CurrentFragment.Items.Add(section);
			// The header and footer flags come from the last section added, so a fragment reports
			// the state of its final section.
			CurrentFragment.HeaderAndFooter = section.HeaderAndFooter;
			CurrentFragment.BelongsToPageHeader = section.BelongsToPageHeader;
			CurrentFragment.BelongsToPageFooter = section.BelongsToPageFooter;
			CurrentFragment.WidthInPx = Math.Max(CurrentFragment.WidthInPx, section.WidthInPx);
			CurrentFragment.HeightInPx += section.HeightInPx;
			CurrentFragmentHeight = CurrentFragment.HeightInPx;

			if (closeFragment)
			{
				AddCurrentFragment();
			}
		}

		/// <summary>
		/// Finishes processing.
		/// </summary>
		public void Finish()
		{
			// The flag is never cleared, so every fragment added after Finish reports itself as
			// final.
			_finishing = true;
			AddCurrentFragment();
		}
		#endregion // IFragmentProcessor Members

		#region ISectionsProvider Members

		/// <summary>
		/// Resets the sequance.
		/// </summary>
		public void Reset()
		{
			// Position 0 means the next MoveNext call loads fragment 1.
			_currentPosition = 0;
			CurrentFragment = null;
		}

		/// <summary>
		/// Moves to the next item in the reporting sequance.
		/// </summary>
		/// <returns>this method should return true if there is next fragment and false otherwise</returns>
		public bool MoveNext()
		{
			// This advances through the stored positions 1..TotalFragments. At the end it clears
			// CurrentFragment and returns false.
			if (0 <= _currentPosition && _currentPosition < TotalFragments)
			{
				CurrentFragment = GetFragment(++_currentPosition);
				return true;
			}

			CurrentFragment = null;
			return false;
		}

		/// <summary>
		/// Finished.
		/// </summary>
		public void Finished()
		{
		}

		#endregion //ISectionsProvider Members

		#region Protected Methods.

		protected virtual void AddCurrentFragment()
		{
			// The background processing thread blocks here until the UI thread has measured the
			// fragment. Calling this from the UI thread would deadlock, because the queued work
			// could never run.
			ManualResetEvent mre = new ManualResetEvent(false);
			// invoking on the UI thread since the measuring is intended to be done there
			MeasuringThread.BeginInvoke(() =>
				{
					try
					{
						MeasureAndLayout(CurrentFragment);
					}
					finally
					{
						// The event is released even when measuring throws, so the waiting thread
						// is not left blocked.
						mre.Set();
					}
				});
			
			// waiting until done
			mre.WaitOne();
			// The fragment is saved only after measuring, so the stored heights are the measured
			// ones.
			SaveFragment(CurrentFragment);

			if (FragmentAddedHanlder != null)
			{
				// The position is captured before CurrentFragment is replaced below.
				int fragmentPosition = CurrentFragment.Position;
				FragmentAddedHanlder(CurrentFragment, new FragmentAvailableEventArgs(fragmentPosition, _finishing));
			}

			// The next fragment continues at the position after the last saved one, and its height
			// starts at 0.
			CurrentFragment = new Instance.Fragment { Position = TotalFragments + 1 };
			CurrentFragmentHeight = 0;
		}

		/// <summary>
		/// Measures the and layout.
		/// </summary>
		/// <param name="fragment">The fragment.</param>
		protected void MeasureAndLayout(Infragistics.Reports.Instance.Fragment fragment)
		{
			double fragmentHeight = 0;
			_lastProcessedSection = null;

			foreach (var section in fragment.Items.OfType<Infragistics.Reports.Instance.Section>())
			{
				_displacementManager.NotifyNewInstanceToMeasure(section);
				Infragistics.Reports.Engine.Controls.SectionMeasurer sectionMeasurer = new Infragistics.Reports.Engine.Controls.SectionMeasurer(section, ControlModel, _displacementManager);
				sectionMeasurer.MeasureAndRelayout();

				// Sections are re-stacked top to bottom using their measured heights. With heights
				// of 40 and 60, the second section starts at 40 and the fragment height is 100.
				section.PositionYInPx = fragmentHeight;
				fragmentHeight += section.HeightInPx;
				_lastProcessedSection = section;
			}

			// An empty fragment has no last section, so its heights are left unchanged.
			if (_lastProcessedSection != null)
			{
				fragment.HeightInPx = fragmentHeight;
				// SafeHeight ends where the last section's safe height ends, measured from the top
				// of the fragment.
				fragment.SafeHeight = _lastProcessedSection.PositionYInPx + _lastProcessedSection.SafeHeight;
			}
		}

		#endregion // Protected Methods.
	}
}
