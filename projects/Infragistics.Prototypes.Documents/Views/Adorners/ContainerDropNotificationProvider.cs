/*
 * Supplies pooled drop-notification adorners, handing each one the policy instance received
 * through the constructor, so every adorner it creates deactivates items on that one policy.
 */
using System.ComponentModel.Composition;
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	[UsesItemPolicy(typeof(ContainerDropNotificationPolicy))]
	public class ContainerDropNotificationProvider : ReusableAdornerProvider<ContainerDropNotificationAdorner>
	{
		private readonly ContainerDropNotificationPolicy _containerDropNotificationPolicy;

		public ContainerDropNotificationProvider(DesignerServices designerServices, ContainerDropNotificationPolicy containerDropNotificationPolicy)
			: base(designerServices)
		{
			_containerDropNotificationPolicy = containerDropNotificationPolicy;
		}

		/// <summary>
		/// Called for each new pooled adorner; all of them share _containerDropNotificationPolicy.
		/// </summary>
		protected override ContainerDropNotificationAdorner CreatePooledAdorner()
		{
			return new ContainerDropNotificationAdorner(_containerDropNotificationPolicy);
		}
	}
}
