/*
 * Toolbox item for a screen-part file. Its image is a thumbnail rendered from the file content.
 * Inserting it creates a ScreenPartInstance that references that content. A double-click opens the
 * file instead of inserting it.
 */
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.ToolBars;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;


namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	/// <summary>
	/// Represents an item which should be visible in toolbox.
	/// </summary>
	public class ScreenPartToolboxItemViewModel : ToolboxItemViewModel
	{
		private readonly File _screenPartFile;
		private readonly IThumbnailServices _thumbnailServices;

		/// <summary>
		/// The default size is NaN by NaN, the name is the file name without its extension, and
		/// there is no image resource, no search terms and an empty tooltip.
		/// </summary>
		public ScreenPartToolboxItemViewModel(File screenPartFile, IThumbnailServices thumbnailServices)
			: base(new Size(double.NaN, double.NaN), null, screenPartFile.NameWithoutExtension, null, ScreenPartInstance.DataTypeInstance, string.Empty)
		{
		    _screenPartFile = screenPartFile;
		    _thumbnailServices = thumbnailServices;
		}

		/// <summary>
		/// Overrides the resource-based image, so theme updates from the toolbox do not change what
		/// is shown.
		/// </summary>
		public override object ImagePath
		{
			get
			{
				return Thumbnail;
			}
		}


	    public File ScreenPartFile
	    {
	        get
	        {
	            return _screenPartFile;
	        }
	    }


	    /// <summary>
	    /// Renders a new 64x64 thumbnail from the file content on every get.
	    /// </summary>
	    public ImageSource Thumbnail 
		{
			get
			{
			    return _thumbnailServices.GetThumbnail(_screenPartFile.Content, new ThumbnailRenderOptions(64, 64));
			}
		}

		    
		public bool Highlight
		{
			get;
			set;
		}
		
		public override Infragistics.Models.Data.DataObject CreateInstance()
		{
			return new ScreenPartInstance
			       	{
			       		TemplateReference = _screenPartFile.Content
			       	};
		}

		/// <summary>
		/// Returns true, so ControlToolbox opens the file and does not insert the screen part.
		/// </summary>
		public override bool TryHandleDoubleClick(ViewDesignerServices services)
		{
			services.EnvironmentServices.OpenAndActivate(_screenPartFile, x => { }, null, true, false);
			return true;
		}
	}
}
