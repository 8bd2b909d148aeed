/*
 * Toolbar adorner for a connector, with one delete action. GetPartActions binds DeleteCommand to
 * the Delete handler and to the DeleteButton part. The handler deletes the adorned model through
 * its Connector view.
 */
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Models.Data;
using Infragistics.Designers.Features;
using Infragistics.Designers.Tools;
namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
	using System.Windows;
	using System.Windows.Controls;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Flows.Services;
	using Infragistics.Designers;
	using Point = System.Windows.Point;

	#region Documentation Tags
	// <summary index="4" Group = "Flows">
	// A floater adorner providing toolbar UI. </summary>
	#endregion Documentation Tags
	public partial class ConnectorToolbarAdorner : ToolbarAdorner
	{
		public ConnectorToolbarAdorner() : this(null)
		{

		}

		public ConnectorToolbarAdorner(IReusableAdornerProvider provider)
			: base(provider)
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// Null when the adorned model is not a Connector. Delete calls through this property
		/// directly, so in that case Delete throws NullReferenceException.
		/// </summary>
		Connector Connector
		{
			get
			{
				return AdornedModel as Connector;
			}
		}


		/// <summary>
		/// Static, so every toolbar instance shares one command object named "DeleteConnector".
		/// </summary>
		public static readonly ToolCommand DeleteCommand = new ToolCommand("DeleteConnector");
		protected override PartAction[] GetPartActions()
		{
			return new PartAction[]
			   {
					new PartAction(DeleteCommand,Delete, this.DeleteButton)
			   }; ;
		}

		private void Delete(object sender, ExecutedToolEventArgs args)
		{
			Connector.Delete();
		}


	}


}
