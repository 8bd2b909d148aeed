/*
 * Offers an icon picker for a tab bar item. Load accepts only TabBarItem models and starts the
 * picker from that item's current icon.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Actions
{
	public class SetTabBarIconAction : PickIconEditorAction
	{
		private TabBarItem _item;
		public SetTabBarIconAction(Documents.Views.Services.ViewDesignerServices services) : base(services)
		{
		}

		protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
		{
			_item = model as TabBarItem;
			if (_item != null)
			{
				// The item's existing icon becomes the picker's starting model.
				IconModel = _item.Icon;
				return true;
			}
			return false;
		}
	}
}
