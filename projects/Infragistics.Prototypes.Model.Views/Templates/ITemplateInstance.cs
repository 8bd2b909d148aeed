/*
 * Exposes a template instance: its SharedControl root, its ViewElement value, the customizations
 * applied and those that could not be, and whether a template is being applied. GetInstanceObject
 * finds the instance object for a template object, and two checks tell instance objects from
 * template parts.
 */
using System.Collections.Generic;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Templates
{
	public interface ITemplateInstance
	{
		SharedControl Root { get; }

		ViewElement Value { get; }

		IEnumerable<IAppliedOperation> AppliedCustomizations { get; }

		bool IsApplyingTemplate { get; }

		/// <summary>
		/// The customizations that could not be applied.
		/// </summary>
		IEnumerable<Operation> InvalidCustomizations { get; }

		void Reapply();

		void ApplyCustomizations();

		T GetInstanceObject<T>( T templateObject, bool throwIfNotFound = true ) where T : DataObject;

		bool IsTemplateInstance( DataObject instanceObject );

		bool IsTemplatePart( DataObject templateObject );
	}
}
