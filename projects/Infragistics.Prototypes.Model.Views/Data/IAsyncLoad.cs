namespace Infragistics.Prototypes.Model.Views.Data
{
    /// <summary>
    /// Interface that should be implemented by controls that want to be taken into
    /// consideration when the view load operation is under way.
    /// </summary>
    /// <seealso cref="ViewElement.AsLoad"/>
    public interface IAsyncLoad
    {

        /// <summary>
        /// Starts loading the control's data as part of loading the view.
        /// </summary>
        void Load();
        

    }
}
