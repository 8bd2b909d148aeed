/*
 * Extends a trial with an extension key and reports the outcome through a callback.
 */
using System;

namespace Infragistics.Prototypes.Activation
{
    public interface ITrialExtender
    {
        void ExtendTrial(string extensionKey, Action<TrialExtenderResult> callback);
    }
}
