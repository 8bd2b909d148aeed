/*
 * Offers a user-control file as a toolbox entry. Its name comes from the file name and its image
 * from a thumbnail rendered from the file content. Dropping it creates a CustomControlInstance
 * that refers to that same content.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public class CustomControlToolboxItem : ToolboxItem
	{
		private readonly File _userControlFile;
		private readonly IThumbnailServices _thumbnailServices;
		private BitmapImage _bitmap;

		/// <summary>
		/// NaN width and height, a null image path and no search terms go to the base. ImagePath is
		/// overridden below to supply the thumbnail instead.
		/// </summary>
		public CustomControlToolboxItem(File userControlFile, IThumbnailServices thumbnailServices)
			: base(
			new Size(double.NaN, double.NaN),
			null,
			userControlFile.NameWithoutExtension, null, CustomControlInstance.DataTypeInstance, string.Empty)
		{
			this._userControlFile = userControlFile;
			this._thumbnailServices = thumbnailServices;
		}

		public override object ImagePath
		{
			get { return Thumbnail; }
		}

		/// <summary>
		/// A single BitmapImage is created lazily and reused. LoadThumbnail still runs on every
		/// get, rendering the file content at 64 by 64 into that same bitmap.
		/// </summary>
		public BitmapImage Thumbnail
		{
			get
			{
				if (this._bitmap == null)
					this._bitmap = new BitmapImage();
				this._thumbnailServices.LoadThumbnail(this._userControlFile.Content, new ThumbnailRenderOptions(64, 64), this._bitmap);
				return this._bitmap;
			}
		}

		/// <summary>
		/// Each call returns a new instance whose TemplateReference is the file's Content.
		/// </summary>
		public override DataObject CreateInstance()
		{
			return new CustomControlInstance
			{
				TemplateReference = this._userControlFile.Content
			};
		}
	}
}
