using System;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// Represents the visual element, which reports the changes to the model.
	/// </summary>
	public interface IReportableElement
	{
		/// <summary>
		/// Receives a model together with the visual that renders it, so one element can serve
		/// several model and visual pairs. The element is registered per model through
		/// INotifyChangesService.RegisterElement, and the model it gets here is the source of the
		/// change. The visual may be any FrameworkElement, not only the element itself.
		/// </summary>
		void UpdateRelativeProperties(DataObject model, System.Windows.FrameworkElement visual);

		/// <summary>
		/// Receives the same model and visual pair as UpdateRelativeProperties, but once the visual
		/// has been unloaded. Anything the element keeps for that pair can be released here.
		/// </summary>
		void ElementUnloaded(DataObject model, System.Windows.FrameworkElement visual);
	}

	/// <summary>
	/// The service that maps the model changes to the UI updates.
	/// </summary>
	public interface INotifyChangesService
	{
		/// <summary>
		/// Registers the element, listening for changes in the specified model.
		/// </summary>
		/// <param name="sourceModel">The model that informs the element about related changes.</param>
		/// <param name="targetElement">The element to inform about the specified model changes.</param>
		void RegisterElement(DataObject sourceModel, IReportableElement targetElement);

		/// <param name="notify">False to register without marking the element for an update at once.</param>
		void RegisterElement(DataObject sourceModel, IReportableElement targetElement, bool notify);

		/// <summary>
		/// Unregisters the element from the receiving changes information from the specified model.
		/// </summary>
		/// <param name="sourceModel">The model that informs the <i>element</i> about the model changes.</param>
		/// <param name="element">The element to unregister.</param>
		void UnregisterElement(DataObject sourceModel, IReportableElement element);

		/// <summary>
		/// Updates the specified model.
		/// </summary>
		/// <param name="model">The model to be updated.</param>
		void Update(DataObject model);

		/// <summary>
		/// Marks the model to update on the next update cycle.
		/// </summary>
		/// <param name="model">The model to be updated</param>
		void MarkForUpdate(DataObject model);

        /// <summary>
        /// Marks the model for update is performed on the same update cycle if it is in the middle of
        /// update cycle. If it is invoked not in the middle of the update cycle it behaves the same as
        /// calling <see cref="MarkForUpdate(Infragistics.Models.Data.DataObject)">MarkForUpdate</see>(model)
        /// To update the model immidiatelly call <see cref="Update(Infragistics.Models.Data.DataObject)">
        /// Update</see>.
        /// </summary>
        void MarkForUpdate(DataObject model, bool onNextCycle);

		/// <summary>
		/// Occurs when the update cycle has been finished.
		/// </summary>
		event EventHandler<EventArgs> NotificationFinished;
	}
}
