/*
 * Supplies pooled outline adorners for the same drop-notification policy as the notification
 * provider. The adorners take no arguments, so the constructor only passes the services to the
 * base.
 */
using System.ComponentModel.Composition;
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	[UsesItemPolicy(typeof(ContainerDropNotificationPolicy))]
	public class ContainerDropOutlineNotificationProvider : ReusableAdornerProvider<ContainerDropOutlineNotificationAdorner>
	{
		public ContainerDropOutlineNotificationProvider(DesignerServices designerServices)
			: base(designerServices)
		{

		}

		protected override ContainerDropOutlineNotificationAdorner CreatePooledAdorner()
		{
			return new ContainerDropOutlineNotificationAdorner();
		}
	}
}
