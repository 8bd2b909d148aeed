/*
 * Maps each model data type to a factory that builds the editor actions offered for that type,
 * plus a general factory applied to every model. LoadActions fills the built-in map once and must
 * run before GetAllAvailableActions can return the general or built-in actions. RegisterActions
 * adds more factories. GetAllAvailableActions combines, in order, the general actions, the
 * registered actions for the model's type and any actions from an IPropertyEditorPeer adapter for
 * the model.
 */
using System;
using System.Collections.Generic;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class EditActionsServices
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Values are factories rather than lists, so each lookup builds fresh action instances and
        /// the returned list can be extended without touching shared state. Several types share one
        /// factory delegate.
        /// </summary>
        private readonly Dictionary<DataType, Func<List<EditorAction>>> _registeredActions;
        /// <summary>
        /// Stays null until LoadActions runs, and GetAllAvailableActions then treats it as having
        /// no general actions.
        /// </summary>
        private Func<List<EditorAction>> _generalActions;

        /// <summary>
        /// Guards LoadActions so a second call doesn't re-add keys, which Dictionary.Add would
        /// reject with ArgumentException.
        /// </summary>
        private bool _loaded = false;

        public EditActionsServices(ViewDesignerServices services)
        {
            _services = services;
            _registeredActions = new Dictionary<DataType, Func<List<EditorAction>>>();
        }

        public ViewDesignerServices Services
        {
            get { return _services; }
        }

        /// <summary>
        /// Returns this so the call can be chained right after construction.
        /// </summary>
        public EditActionsServices LoadActions()
        {
            if (!_loaded)
            {
                _loaded = true;

                {
                    // Each block scopes its own getActions, so one factory is shared by the group
                    // of types registered right after it.
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new EditShapeEditorAction(_services) }; };

                    _registeredActions.Add(Polyline.DataTypeInstance, getActions);
                    _registeredActions.Add(Triangle.DataTypeInstance, getActions);
                    _registeredActions.Add(Arrow.DataTypeInstance, getActions);
                    _registeredActions.Add(Line.DataTypeInstance, getActions);
                    _registeredActions.Add(HotSpot.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new EditItemsControlTemplateEditorAction(_services), new AddItemEditorAction(_services) }; };

                    _registeredActions.Add(List.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new EditItemTemplateEditorAction(_services), new ResetItemTemplateEditorAction(_services) }; };

                    _registeredActions.Add(ListItem.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new AddItemEditorAction(_services) }; };

                    _registeredActions.Add(Tree.DataTypeInstance, getActions);
                    _registeredActions.Add(ListBox.DataTypeInstance, getActions);
                    _registeredActions.Add(OptionGroup.DataTypeInstance, getActions);
                    _registeredActions.Add(ComboBox.DataTypeInstance, getActions);
                    _registeredActions.Add(Tabs.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new RemoveItemEditorAction(_services), }; };

                    _registeredActions.Add(Item.DataTypeInstance, getActions);
                    _registeredActions.Add(TreeItem.DataTypeInstance, getActions);
                    _registeredActions.Add(TabItem.DataTypeInstance, getActions);
                    _registeredActions.Add(Option.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new PickImageEditorAction(_services), new AutoSizeEditorImageAction(_services) }; };

                    _registeredActions.Add(Image.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new AutoSizeEditorAction(_services),  }; };
                    _registeredActions.Add(Label.DataTypeInstance, getActions);
                    _registeredActions.Add(Title.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions =
                        () => { return new List<EditorAction>() { new EditGroupElementsEditorAction(_services), new UngroupEditorAction(_services) }; };

                    _registeredActions.Add(Group.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new PickIconEditorAction(_services) }; };

                    _registeredActions.Add(Icon.DataTypeInstance, getActions);
                }

                {
                    Func<List<EditorAction>> getActions = () => { return new List<EditorAction>() { new EditScreenPartAction(_services) }; };

                    _registeredActions.Add(ScreenPartInstance.DataTypeInstance, getActions);
                }

                // SupportsScreenParts is checked each time the factory runs, not once at load, so
                // ConvertToScreenPartAction follows the current state of the services.
                _generalActions = () =>
                                      {
                                          var actions = new List<EditorAction>() { new AddToRemoveFromGroupEditorAction(_services) };

                                          if (_services.SupportsScreenParts())
                                          {
                                              actions.Add(new ConvertToScreenPartAction(_services));
                                          }

                                          return actions;
                                      };
            }

            return this;
        }

        /// <summary>
        /// Uses Add, so registering a type twice throws ArgumentException. Registering a type here
        /// before LoadActions also makes that later LoadActions call throw, if LoadActions
        /// registers the same type.
        /// </summary>
        public void RegisterActions(DataType type, Func<List<EditorAction>> actions)
        {
            _registeredActions.Add(type, actions);
        }
        
        /// <summary>
        /// Returns null, not an empty sequence, when there are no general actions, no factory for
        /// the model's type and no peer, so callers must handle null. Example: for a Label after
        /// LoadActions, the result holds AddToRemoveFromGroupEditorAction, possibly
        /// ConvertToScreenPartAction, then AutoSizeEditorAction, then any peer actions.
        /// </summary>
        public IEnumerable<EditorAction> GetAllAvailableActions(DataObject model)
        {
            List<EditorAction> actions = null;

            if (_generalActions != null)
            {
                actions = _generalActions();
            }

            Func<List<EditorAction>> fromDataType;
            // The value from GetDataType() is the key, with no fallback to other registered types.
            // A null model throws here.
            if (_registeredActions.TryGetValue(model.GetDataType(), out fromDataType))
            {
                if (actions != null)
                {
                    // Appending doesn't affect later calls because each factory builds a new list
                    // every time it runs.
                    actions.AddRange(fromDataType());
                }
                else
                {
                    actions = fromDataType();
                }
            }

            // Peer actions always come last. The adapter service may return no peer for this
            // model, and then nothing is added.
            var peer = _services.AdapterService.Get<IPropertyEditorPeer>(model);
            if (peer != null)
            {
                if (actions == null)
                {
                    actions = new List<EditorAction>(peer.GetEditorActions());
                }
                else
                {
                    actions.AddRange(peer.GetEditorActions());
                }
            }

            return actions;
        }
    }
}
