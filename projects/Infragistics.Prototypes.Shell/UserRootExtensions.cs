/*
 * Reports that the license agreement must still be accepted whenever the profile's accepted
 * agreement version is below 1.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

using Infragistics.Prototypes.Controls;
namespace Infragistics.Prototypes.Shell
{
  public static class UserRootExtensions
  {
    #region Properties

    public static bool ShouldAcceptLicenseAgreement(this UserRoot userRoot)
    {
      return userRoot.Profile.LicenseAgreementVersionAccepted < 1;
    }
    #endregion
  }
}
