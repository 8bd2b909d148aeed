/*
 * Two transitions match when their type, duration and direction are all equal.
 */
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using System;
    using Infragistics.Models.Data;

    public partial class NavigateTransition : DataObject
    {
        public bool Matches(NavigateTransition transition)
        {
            return this.Type == transition.Type && this.Duration == transition.Duration && this.Direction == transition.Direction;
        }
    }
}
