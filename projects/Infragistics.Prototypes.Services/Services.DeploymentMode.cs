/*
 * Names the deployment environments, from local and development through QA, staging, production
 * and cloud.
 */
namespace Infragistics.Prototypes.Services
{
    public enum DeploymentMode
    {
        Local,
        Labs,
        QA,
        Staging,
        Production,
        Player,
        Cloud,
        Development
    }
}
