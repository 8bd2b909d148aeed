/*
 * Bundles what an input gesture hit and was issued with: sender, adorner, model, command parameter
 * and active tool. It travels as the Parameter of ExecutedToolEventArgs, and FromEventArgs
 * recovers it from there. Handled and InputGesture can be set later by whoever processes the
 * gesture.
 */
using System;
using Infragistics.Designers.Features;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Input
{
    public class GestureData
    {
        public GestureData(object sender, IAdorner adorner, DataObject model, object commandParameter, Tool activeTool)
        {
            Sender = sender;
            Adorner = adorner;
            ModelItem = model;
            CommandParameter = commandParameter;
            ActiveTool = activeTool;
        }

        public IAdorner Adorner { get; set; }

        /// <summary>The adorners the gesture hit: the hit adorner, or none.</summary>
        public IAdorner[] Adorners
        {
            // Builds a new array on each read, with zero elements when Adorner is null and exactly
            // one otherwise.
            get { return Adorner == null ? new IAdorner[0] : new[] { Adorner }; }
        }

        public DataObject ModelItem { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public InputGesture InputGesture { get; set; }

        public object Sender { get; set; }

        public object CommandParameter { get; set; }

        public Tool ActiveTool { get; set; }

        public bool Handled { get; set; }

        public static GestureData FromEventArgs(EventArgs eventArgs)
        {
            ExecutedToolEventArgs tea = eventArgs as ExecutedToolEventArgs;
            if (tea != null)
            {
                // Gives null when Parameter is null, while a non-null Parameter of another type
                // makes this cast throw.
                return (GestureData)tea.Parameter;
            }
            // Any other EventArgs type, and null, gives null.
            return null;
        }
    }
}
