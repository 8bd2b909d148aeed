/*
 * Holds one scene transition's read-only fields: source, root, trigger, data event name and target
 * strings, plus a condition parsed at construction.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using System;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    public class SceneTransitionReference
	{
		private readonly string _source;
		private readonly string _root;
		private readonly string _trigger;
		private readonly string _dataEventName;
		private readonly CommandCondition _condition;
		private readonly string _target;

		public SceneTransitionReference(string source, string root, string trigger, string dataEventName, string condition, string target)
		{
			this._source = source;
			this._root = root;
			this._trigger = trigger;
			this._dataEventName = dataEventName;
			// The condition XML is parsed once with DataXmlReader; a null or empty string gives a
			// null Condition.
			this._condition = String.IsNullOrEmpty(condition) ? null : DataXmlReader.LoadFromString<CommandCondition>(condition, null, null);
			this._target = target;
		}

		public string Source
		{
			get { return this._source; }
		}

		public string Root
		{
			get { return this._root; }
		}

		public string Trigger
		{
			get { return this._trigger; }
		}

		/// <summary>
		/// Exposes the dataEventName constructor argument.
		/// </summary>
		public string EventName
		{
			get { return this._dataEventName; }
		}

		public string Target
		{
			get { return this._target; }
		}

		public CommandCondition Condition
		{
			get { return this._condition; }
		}
	}
}
