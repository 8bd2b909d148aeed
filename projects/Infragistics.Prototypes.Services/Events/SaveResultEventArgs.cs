/*
 * Immutable event arguments wrapping one SaveResult, set by the constructor and read through a
 * get-only property; AfterSaveAsEvent uses them as its payload.
 */
using System;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    public class SaveResultEventArgs : EventArgs
    {
        private readonly SaveResult _saveResult;

        public SaveResultEventArgs(SaveResult saveResult)
        {
            _saveResult = saveResult;
        }

        public SaveResult SaveResult
        {
            get
            {
                return _saveResult;
            }
        }
    }
}
