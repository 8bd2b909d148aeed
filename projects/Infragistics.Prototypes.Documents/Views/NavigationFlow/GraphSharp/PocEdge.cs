/*
 * Graph edge linking two PocVertex nodes through the QuikGraph Edge base. It also carries a string
 * id and the Connector it stands for, so layout results can be mapped back to the real connector.
 * Setting the id raises PropertyChanged.
 */
using System.Diagnostics;
using System.Windows;
using GraphSharp.Algorithms.EdgeRouting;
using QuikGraph;
using System.ComponentModel;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
    [DebuggerDisplay("{Source.ID} -> {Target.ID}")]
    public class PocEdge : Edge<PocVertex>, INotifyPropertyChanged
    {
        /// <summary>
        /// Fixed at construction; the edge has no way to point at a different connector later.
        /// </summary>
        private readonly Connector _realConnector;
        private string _id;
    
        public PocEdge(string id, PocVertex source, PocVertex target, Connector realConnector) : base(source, target)
        {
            _realConnector = realConnector;
            Id = id;
        }

        public string Id
        {
            get { return _id; }
            set { _id = value;
                NotifyPropertyChanged("ID");
            }
        }

        public Connector RealConnector
        {
            get { return _realConnector; }
        }


        /// <summary>
        /// Raises only when at least one handler is attached, so setting Id before anything
        /// subscribes is silent.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
