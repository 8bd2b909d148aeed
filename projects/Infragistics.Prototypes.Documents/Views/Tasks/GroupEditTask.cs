/*
 * Turns a double-click on the design surface into group editing: the constructor keeps the
 * designer services and subscribes the handler, which takes the mouse position, hit-tests it for a
 * Group model and, if one is found, passes it to the grouping services.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Model.Views;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public partial class GroupEditTask : BaseTask
    {
        private readonly ViewDesignerServices _services;

        public GroupEditTask(ViewDesignerServices services)
        {
            _services = services;
            // A double-click is routed to OnDoubleClick; the handler receives the gesture, and
            // _services gives it the designer services it needs to enter group editing.
            SubscribeAndActivate(DoubleClickInput, OnDoubleClick);
        }

        private void OnDoubleClick(object sender, ExecutedToolEventArgs e)
        {
            // The parameter must be GestureData wrapping a MouseGesture, because any other shape
            // throws InvalidCastException here.
            var position = ((MouseGesture)((GestureData)e.Parameter).InputGesture).MouseHostPosition;
            // The predicate accepts only groups, so a click on empty space or a non-group model
            // yields null and nothing happens.
            var group = _services.GetHitModel(position, o => o is Group) as Group;
            if (group != null)
                _services.GroupingServices.EditGroup(group);
        }
    }
}
