/*
 * A connector that reports itself as shared and exposes pointer offsets measured from its own
 * origin, raising change notices for them on each Update.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace Infragistics.Prototypes.Documents.Views.ToolBars.States {
	public class SharedConnector : Connector{
		public override Boolean IsShared { get { return true; } }

		public Int32 ConnectorPointerTop{
			get { return EndY - Y - Flow.SharedConnectorPointerWidth/2; }
		}
		public Int32 ConnectorPointerLeft {
			get {
				var endx = EndX - X;
				// With pointer width 10, EndX-X of 50 gives 40, while 0 or less gives 10.
				if (endx <= 0){ return Flow.SharedConnectorPointerWidth; }
				return endx - Flow.SharedConnectorPointerWidth;
			}
		}

		internal override void Update() {
			base.Update();
			this.RaisePropertyChanged("ConnectorPointerTop", "ConnectorPointerLeft");
		}
	}
}
