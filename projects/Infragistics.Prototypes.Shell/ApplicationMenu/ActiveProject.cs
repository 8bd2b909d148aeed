/*
 * Tracks a current Project with new and empty flags, plus a name that follows the attached project
 * whenever one is set.
 */
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class ActiveProject
    {
        private string _name;
        public Project Project
        {
            get;
            set;
        }
        public bool IsNewProject { get; set; }
        public bool IsEmpty { get; set; }
        public string Name
        {
            get
            {
                // Reading copies Project.Name into _name, so a name set while a project is
                // attached is replaced; once Project is null, the last cached or assigned name is
                // returned.
                if (Project != null)
                {
                    _name = Project.Name;
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
    }
}
