/*
 * Declares a policy that adds no members to ExplicitPolicy, so all its behavior comes from that
 * base class.
 */
using Infragistics.Prototypes.Documents.Policies;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class ContainerDropNotificationPolicy : ExplicitPolicy
    {
    }
}
