using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using System;
using Infragistics.Prototypes.Model.Views;
namespace Infragistics.Prototypes.IOS.Model
{/// <summary>
	/// Represents an interface that allows manipulating the collection of items within a button bar.
	/// </summary>
	public interface IButtonBar
	{
		/// <summary>
        /// Creates a new item to be added to the button bar.
        /// </summary>
        ButtonBarItem CreateItem(string content, bool isSelected);

        /// <summary>
        /// Adds an item to the button bar.
        /// </summary>
        void AddItem(ButtonBarItem bbi);

        /// <summary>
        /// Selects an item within the button bar.
        /// </summary>
        void SelectItem(ButtonBarItem bbi);

        /// <summary>
        /// Removes an item from the button bar.
        /// </summary>
        void Remove(ButtonBarItem bbi);

        /// <summary>
        /// Returns the item at the specified index.
        /// </summary>
        ButtonBarItem ElementAt(int index);

        /// <summary>
        /// Returns the first item that matches the specified expression, if no match is found <c>null</c> will be returned.
        /// </summary>
        ButtonBarItem FindItem(Func<ButtonBarItem, bool> condition);
	}	
}
