namespace Infragistics.Prototypes.Services.Licensing
{
    /// <summary>
    /// The view model behind the licensing screens, as the dev tools show it.
    /// </summary>
    public interface ILicensingViewModel
    {
    }
}
