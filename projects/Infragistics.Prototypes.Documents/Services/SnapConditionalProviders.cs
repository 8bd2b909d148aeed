/*
 * Groups snap providers behind a predicate that is evaluated anew on every ConditionHolds read;
 * SnapServices.LoadSnaps checks it on each call and asks the group's providers only while it
 * returns true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Documents.Services.Alignment;

namespace Infragistics.Prototypes.Documents.Services
{
    public class SnapConditionalProviders
    {
        private readonly Func<bool> _condition;
        private readonly ICollection<ISnapProvider> _providers;

        public SnapConditionalProviders(Func<bool> condition)
        {
            _condition = condition;
            _providers = new Collection<ISnapProvider>();
        }

        public bool ConditionHolds
        {
            get { return _condition(); }
        }

        public ICollection<ISnapProvider> Providers
        {
            get { return _providers; }
        }
    }
}
