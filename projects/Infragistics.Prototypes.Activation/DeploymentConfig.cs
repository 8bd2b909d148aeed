/*
 * Reports a deployment mode that is fixed at Production and derives two flags from it. As a
 * result, IsDevelopmentVersion always returns false and IsProduction always returns true. Dev and
 * Local are the modes that would count as development.
 */
namespace Infragistics.Prototypes.Activation
{
    public static class DeploymentConfig
    {
        public static DeploymentMode DeploymentMode
        {
            get
            {
                return DeploymentMode.Production;
            }
        }

        public static bool IsDevelopmentVersion
        {
            get
            {
                return DeploymentMode == DeploymentMode.Dev ||
                    DeploymentMode == DeploymentMode.Local;
            }
        }

        public static bool IsProduction
        {
            get { return DeploymentMode == DeploymentMode.Production; }
        }
    }
}
