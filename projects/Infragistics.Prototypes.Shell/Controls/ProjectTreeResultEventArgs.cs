/*
 * Represents a tree outcome as one of two shared instances, Ok or Cancel, told apart by reference
 * identity.
 */
using System;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class ProjectTreeResultEventArgs : EventArgs
    {
        private static readonly ProjectTreeResultEventArgs _Ok = new ProjectTreeResultEventArgs();
        private static readonly ProjectTreeResultEventArgs _Cancel = new ProjectTreeResultEventArgs();

        private ProjectTreeResultEventArgs() {}

        public static ProjectTreeResultEventArgs Cancel { get { return _Cancel; } }

        public string RelativePath { get; set; }

        public bool IsOk { get { return ReferenceEquals(this, _Ok); } }

        public bool IsCancel { get { return ReferenceEquals(this, _Cancel); } }

        public static ProjectTreeResultEventArgs Ok(string relativePath)
        {
            // Ok returns the same instance every time, so each call overwrites the RelativePath
            // that earlier receivers of this object see.
            _Ok.RelativePath = relativePath;
            return _Ok;
        }
    }
}
