/*
 * Models the answer to a screenpart deletion prompt as one of two shared instances, delete all or
 * canceled, which callers check by reference identity.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    public sealed class DeleteScreenpartsResult
    {
        /// <summary>
        /// Because construction is private, these are the only two values, and exactly one Is
        /// property is true for any instance.
        /// </summary>
        private static readonly DeleteScreenpartsResult _DeleteAllScreenparts = new DeleteScreenpartsResult();
        private static readonly DeleteScreenpartsResult _Canceled = new DeleteScreenpartsResult();

        private DeleteScreenpartsResult() { }

        public static DeleteScreenpartsResult DeleteAllScreenparts
        {
            get { return _DeleteAllScreenparts; }
        }

        public static DeleteScreenpartsResult Canceled
        {
            get { return _Canceled; }
        }

        public bool IsDeleteAllScreenparts
        {
            get { return ReferenceEquals(this, _DeleteAllScreenparts); }
        }

        public bool IsCanceled
        {
            get { return ReferenceEquals(this, _Canceled); }
        }
    }
}
