using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
	/// <summary>
	/// A ViewModel for a single facet (screen, storyboard, ...)
	/// </summary>
	[LocalizationRequired(false)]
	public class ProjectHomeFacetViewModel : ViewModelBase
	{
		private readonly FacetType _facetType;
		private ProjectHomepageViewModel _projectHomeViewModel;
		private bool _isSelected;
		private bool _isRefreshingStatus;

		/// <summary>
		/// Creates a new instance of the <see cref="ProjectHomeFacetViewModel"/>
		/// </summary>
		/// <param name="projectHomeViewModel"></param>
		/// <param name="facetType"></param>
		public ProjectHomeFacetViewModel(ProjectHomepageViewModel projectHomeViewModel, FacetType facetType)
		{
			_projectHomeViewModel = projectHomeViewModel;
			_facetType = facetType;

			Bind();
		}

		/// <summary>
		/// Returns a mapping of Facet Types to File Extensions
		/// </summary>
		internal static readonly Dictionary<FacetType, string> FacetTypeExtensionMapping = new Dictionary<FacetType, string>
		                                                                                   	{
		                                                                                   		{ FacetType.Screen,     ".screen" },
		                                                                                   		{ FacetType.Storyboard, ".story" },
		                                                                                   		{ FacetType.ScreenPart, ".screenpart" },
		                                                                                   	};

		private static readonly Dictionary<FacetType, string> _FacetTypeHeaderMapping = new Dictionary<FacetType, string>
		                                                                                {
		                                                                                	{ FacetType.Screen, SR.ProjectHome_ScreensFacet },
		                                                                                	{ FacetType.Storyboard, SR.ProjectHome_StoryboardsFacet },
		                                                                                	{ FacetType.ScreenPart, SR.ProjectHome_ScreenPartsFacet }
		                                                                                };


		#region Bindings

		/// <summary>
		/// Gets the Header for the Facet
		/// </summary>
		public string Header
		{
			get
			{
				// Counts only files surviving the current search, matched by ordinal,
				// case-sensitive suffix; a file named "a.SCREEN" is not counted. The lookup throws
				// for any facet type missing from the extension map.
				var count = _projectHomeViewModel.ProjectHomeFilesViewModel.SearchedProjectFiles.Where(x => x.File.Extension.EndsWith(FacetTypeExtensionMapping[_facetType], StringComparison.Ordinal)).Count();
				// The count suffix is dropped at zero, so an empty facet shows just its name, e.g.
				// "Screens" rather than "Screens (0)", while three matches give "Screens (3)".
				return _FacetTypeHeaderMapping[_facetType] + (count > 0 ? (" (" + count + ")") : string.Empty);
			}
		}

		/// <summary>
		/// Gets if the Facet Filter can be applied
		/// </summary>
		public bool IsEnabled { get { return true; } }

		/// <summary>
		/// Gets or sets if the Facet Filter is applied
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				// Only a real change of value reaches the filters, so setting the same value twice
				// triggers no update.
				if (SetValue(ref _isSelected, value))
				{
					// Filtering is applied only when the user toggles the facet; during
					// RefreshStatus the flag suppresses it, so the caller decides through
					// applyFilter.
					_projectHomeViewModel.UpdateFilters(_facetType, _isSelected, !_isRefreshingStatus);
				}
			}
		}

		#endregion Bindings

		/// <summary>
		/// Sets the state of __filtered__ facet.
		/// </summary>
		/// <param name="applyFilter"></param>
		public void RefreshStatus(bool applyFilter)
		{
			// The flag must be set before UpdateFilters, since that call may set IsSelected back
			// on this facet and its setter reads the flag.
			_isRefreshingStatus = true;
			try
			{
				_projectHomeViewModel.UpdateFilters(_facetType, _isSelected, applyFilter);
			}
			finally
			{
				// Reset in finally so a failed update cannot leave later user toggles permanently
				// unfiltered.
				_isRefreshingStatus = false;
			}
		}


		#region Binding Lifecycle

		/// <summary>
		/// Called when the ViewModel is being bound
		/// </summary>
		protected override void OnBind()
		{
			base.OnBind();

			_projectHomeViewModel.ProjectHomeFilesViewModel.SearchedProjectFiles.CollectionChanged += OnSearchedProjectFilesChanged;
		}

		/// <summary>
		/// Called when the ViewModel is being unbound
		/// </summary>
		protected override void OnUnbind()
		{
			// Detach before clearing the link below; after the reference is null the handler could
			// no longer be removed and the collection would keep this instance alive.
			_projectHomeViewModel.ProjectHomeFilesViewModel.SearchedProjectFiles.CollectionChanged -= OnSearchedProjectFilesChanged;

			//unbinding the top facet -> remove the link to the project home
			_projectHomeViewModel = null;

			base.OnUnbind();
		}

		/// <summary>
		/// Raised on every change, not only on adds or removes of this facet's extension, because
		/// the header count is recomputed from the whole searched list.
		/// </summary>
		private void OnSearchedProjectFilesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// when searched files are changed -> Refresh header as it contains counter
			RaisePropertyChanged("Header");
		}

		#endregion Binding Lifecycle
	}
}
