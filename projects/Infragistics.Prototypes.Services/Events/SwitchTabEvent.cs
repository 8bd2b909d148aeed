/*
 * MEF-exported composite event whose arguments carry a WPF FlowDirection fixed at construction and
 * a settable Released flag.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(SwitchTabEvent))]
    public class SwitchTabEvent : CompositePresentationEvent<SwitchTabEventArgs>
    {
    }

    public class SwitchTabEventArgs : EventArgs
    {
        /// <summary>
        /// An argument-free call binds here and leaves FlowDirection at its default, LeftToRight;
        /// the other constructor sets it explicitly.
        /// </summary>
        public SwitchTabEventArgs()
        {
        }

        public SwitchTabEventArgs(FlowDirection direction = FlowDirection.LeftToRight)
        {
            FlowDirection = direction;
        }

        public FlowDirection FlowDirection
        {
            get; 
            private set;
        }
        
        public bool Released { get; set; }
    }
}
