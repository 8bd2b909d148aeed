/*
 * Holds the project that is active in the application menu, with flags for new and empty projects.
 * Name reads through to the attached Project when one is set and stores it in _name; with no
 * project, it returns the last assigned value.
 */
using System.Diagnostics.CodeAnalysis;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.LayoutRules", "SA1502:ElementMustNotBeOnSingleLine", Justification = "Automatic properties should be in single lines.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Root namespaces used for name resolution.")]
	public class ActiveProject
	{
		private string _name;

		public Project Project { get; set; }

		public bool IsNewProject { get; set; }

		public bool IsEmpty { get; set; }

		public string Name
		{
			get
			{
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
