/*
 * Shows a banner notice that offers to convert the open screen while ControlPack.IPhone is the
 * selected pack, and removes the notice for any other pack. The constructor subscribes to the pack
 * manager's SelectedPackChanged event and builds one notice view model whose Convert and Dismiss
 * commands call back into this class. It also registers the notice resource dictionary. Dispose
 * unsubscribes from that event, because otherwise the pack manager keeps a reference to this
 * object through the handler.
 */
namespace Infragistics.Prototypes.IOS.Design.Converter
{
	using global::Infragistics.Models.Data;
	using global::Infragistics.Prototypes.Documents.Views.Services;
	using global::Infragistics.Prototypes.Extensions.Commands;
	using global::Infragistics.Prototypes.IOS.Model.Converter;
	using global::Infragistics.Prototypes.Model.Views;
	using global::Infragistics.Prototypes.Services;
	using global::System;

	public class PackConverter : IDisposable
	{
		private readonly IViewDesignerShellServices viewDesignerShellServices;
		private readonly SceneEditorServices sceneEditorServices;
		private readonly PackManager packManager;
		/// <summary>
		/// Holds the notice currently in the action banner, or null when none is shown. Dismiss
		/// resets it to null, so calling Dismiss a second time does nothing.
		/// </summary>
		private IDesignerNotice convertNotice;
		private ConvertToIOS7NoticeViewModel noticeViewModel;
		private ConverterToIOS7 Converter;

		public PackConverter(
			IViewDesignerShellServices viewDesignerShellServices,
			ControlInitializingServices themeServices,
			SceneEditorServices sceneEditorServices,
			PackManager packManager,
			ResourceRegistry resourceRegistry)
		{
			this.viewDesignerShellServices = viewDesignerShellServices;
			this.sceneEditorServices = sceneEditorServices;
			this.packManager = packManager;
 			this.packManager.SelectedPackChanged += this.OnSelectedPackChanged;
			this.noticeViewModel = new ConvertToIOS7NoticeViewModel();
			this.noticeViewModel.IsExpanded = true;
			this.noticeViewModel.Convert = new DelegateCommand(this.Convert);
			this.noticeViewModel.Dismiss = new DelegateCommand(this.Dismiss);
			this.Converter = new ConverterToIOS7(new ThemeStrategy(themeServices));
			resourceRegistry.Register(Module.Instance, "Converter/ConverterNotices.xaml");

		}
		/// <summary>
		/// Adapts ControlInitializingServices to the converter's strategy interface by forwarding
		/// both theme queries to it unchanged.
		/// </summary>
		private class ThemeStrategy : IConverterThemeStrategy
		{
			private readonly ControlInitializingServices themeServices;

			public ThemeStrategy(ControlInitializingServices themeServices)
			{
				this.themeServices = themeServices;
			}
			public bool HasThemeApplied(DataObject obj)
			{
				return this.themeServices.HasThemeApplied(obj);
			}

			public bool IsThemedProperty(DataType dataType, DataProperty property)
			{
				return this.themeServices.IsThemedProperty(dataType, property);
			}
		}

		public void Dispose()
		{
			this.packManager.SelectedPackChanged -= this.OnSelectedPackChanged;
		}

		private void OnSelectedPackChanged(object sender, EventArgs e)
		{
			if (this.packManager.SelectedPack == ControlPack.IPhone)
			{
				// The notice is added only when the converter reports that the current view has
				// something it can convert.
				if (Converter.CanConvert(this.sceneEditorServices.View))
				{
					this.convertNotice = this.viewDesignerShellServices.AddNotice(NotificationArea.ActionBanner,
						this.noticeViewModel);
				}
			}
			else
			{
				// Choosing any other pack removes a pending notice.
				Dismiss();
			}
		}

		private void Convert()
		{
			// Runs the conversion as one named edit on the screen and reloads it, then removes the
			// notice because its action is done.
			this.sceneEditorServices.EditScreenAndReload(SR.TransactionConvertToIOS7, this.Converter.Convert);
			this.Dismiss();
		}



		private void Dismiss()
		{
			if (this.convertNotice != null)
			{
				this.viewDesignerShellServices.RemoveNotice(this.convertNotice);
				this.convertNotice = null;
			}
		}








	}
}
