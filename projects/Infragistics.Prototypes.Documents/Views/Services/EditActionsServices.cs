/*
 * Builds the editor actions offered for a designer model object by mapping data types to factories
 * and adding a general action factory shared by all objects. LoadActions fills the table once and
 * must run before lookups return registered actions. GetSpecificActions combines the factory
 * output for the model's exact data type with any actions from an IPropertyEditorPeer found
 * through the adapter service. Factories run on every query, so each call builds new action
 * instances around the shared ViewDesignerServices.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Services;
using System;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class EditActionsServices
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Each value is a factory invoked on every lookup, not a cached list. Several types share
        /// one delegate, and Dictionary.Add throws ArgumentException if a type is added twice.
        /// </summary>
        private readonly Dictionary<DataType, Func<IEnumerable<IEditorAction>>> 
            _registeredActions =
                new Dictionary<DataType, Func<IEnumerable<IEditorAction>>>();

        /// <summary>
        /// Stays null until LoadActions runs, and GetGeneralActions checks for that.
        /// </summary>
        private Func<List<IEditorAction>> _generalActions;

        /// <summary>
        /// Makes LoadActions run its body only once, so a second call does not re-add keys, which
        /// would throw on the duplicates.
        /// </summary>
        private bool _loaded;

        public EditActionsServices(ViewDesignerServices services)
        {
            _services = services;
        }

        public ViewDesignerServices Services
        {
            get
            {
                return _services;
            }
        }



        /// <summary>
        /// Returns this so a caller can chain it, e.g. new EditActionsServices(s).LoadActions(),
        /// and then query.
        /// </summary>
        public EditActionsServices LoadActions()
        {
            if (!_loaded)
            {
                // The flag is set before any registration, so every later call skips the whole
                // block and just returns this.
                _loaded = true;

                // One delegate is registered for five shape types, and each call still builds a
                // new EditShapeEditorAction.
                Func<List<IEditorAction>> shapeActions = () => new List<IEditorAction>
                {
                    new EditShapeEditorAction(_services),
                };



                _registeredActions.Add(Polyline.DataTypeInstance, shapeActions);
                _registeredActions.Add(Triangle.DataTypeInstance, shapeActions);
                _registeredActions.Add(Arrow.DataTypeInstance, shapeActions);
                _registeredActions.Add(Line.DataTypeInstance, shapeActions);
                _registeredActions.Add(HotSpot.DataTypeInstance, shapeActions);


                _registeredActions.Add(List.DataTypeInstance, () => new List<IEditorAction>
                {
                    new EditItemsControlTemplateEditorAction(_services),
                    new AddItemEditorAction(_services)
                });

                // A ListItem gets a grouped EditorActionList holding the content-edit and reset
                // actions, followed by a separate template edit action.
                _registeredActions.Add(ListItem.DataTypeInstance, () => new List<IEditorAction>() 
                {
                    new EditorActionList()
                    {
                        // This collection initializer calls Add on the Actions collection the
                        // EditorActionList already holds rather than assigning a new one, so that
                        // property must be non-null after construction.
                        Actions =
                        {
                            new EditListItemContentAction(_services, SR.EditItemContent)
                            {
                                SecondaryText = string.Empty
                            },
                            new ResetItemTemplateEditorAction(_services)
                        },
                        SecondaryText = SR.SpaceClickToSelectElementsInside
                    },
                    new EditItemTemplateEditorAction(_services),
                });

                _registeredActions.Add(ListItemContent.DataTypeInstance, () => new List<IEditorAction>()
                {
                    new EditorActionList()
                    {
                        Actions =
                        {
                            new EditListItemContentTemplate(_services),
                            new ResetListItemContentTemplateEditorAction(_services)
                        },
                    }
                });

                // Item-holding controls such as Tree, ListBox, OptionGroup and ComboBox share this
                // single add-item factory.
                var itemsControlActions = new Func<List<IEditorAction>>(() => new List<IEditorAction>
                {
                    new AddItemEditorAction(_services)
                });

                _registeredActions.Add(Tree.DataTypeInstance, itemsControlActions);
                _registeredActions.Add(ListBox.DataTypeInstance, itemsControlActions);
                _registeredActions.Add(OptionGroup.DataTypeInstance, itemsControlActions);
                _registeredActions.Add(ComboBox.DataTypeInstance, itemsControlActions);

                var itemActions = new Func<List<IEditorAction>>(
                    () => new List<IEditorAction>
                    {
                        new RemoveItemEditorAction(_services)
                    });

                _registeredActions.Add(Item.DataTypeInstance, itemActions);
                _registeredActions.Add(TreeItem.DataTypeInstance, itemActions);
                _registeredActions.Add(TabItem.DataTypeInstance, itemActions);
                _registeredActions.Add(Option.DataTypeInstance, itemActions);

                // Features.SupportsChromes() is evaluated each time the factory runs, not at load
                // time. When it is true, the group holds AutoSize and SizeToDevice. When it is
                // false, the group holds only AutoSize.
                _registeredActions.Add(Image.DataTypeInstance, () => new List<IEditorAction>
                {
                    new PickImageEditorAction(_services),
                    new EditorActionList
                    {
                        Actions = Features.SupportsChromes() ? 
                        new List<IEditorAction>
                        {
                            new AutoSizeEditorImageAction(_services),
                            new SizeToDeviceImageAction(_services)
                        } : new List<IEditorAction>
                        {
                            new AutoSizeEditorImageAction(_services)
                        }
                    }
                });

                var autosizeAction = new Func<List<IEditorAction>>(() => new List<IEditorAction>
                {
                    new AutoSizeEditorAction(_services)
                });

                _registeredActions.Add(Label.DataTypeInstance, autosizeAction);
                _registeredActions.Add(Title.DataTypeInstance, autosizeAction);

                _registeredActions.Add(Group.DataTypeInstance, () => new List<IEditorAction>()
                {
                    new UngroupEditorAction(_services),
                    new EditContainerElementsEditorAction(_services, SR.EditGroupElements),
                });

                _registeredActions.Add(ContainerBox.DataTypeInstance, () => new List<IEditorAction>()
                {
                    new EditContainerElementsEditorAction(_services,
                        SR.EditContainerContent)
                });

                _registeredActions.Add(Tabs.DataTypeInstance, () => new List<IEditorAction>()
                {
                    new AddItemEditorAction(_services),
                    new EditItemsControlSelectedElementAction(_services, SR.EditTabItem)
                });

                _registeredActions.Add(Icon.DataTypeInstance, () => new List<IEditorAction>()
                {
                    new PickIconEditorAction(_services)
                });

  

                // Screen part instances get the state-change action, a group of edit and reset,
                // and then the screen part edit action, in that order.
                _registeredActions.Add(ScreenPartInstance.DataTypeInstance, () => new List<IEditorAction>()
                {
                    new ChangeScreenPartInstanceStateAction(_services),
                    new EditorActionList
                    {
                        Actions =
                        {
                            new EditScreenPartInstanceAction(_services), 
                            new ResetScreenPartInstanceAction(_services),
                        }
                    },
                    new EditScreenPartAction(_services),
                });

                // Services.SupportsScreenParts() is checked on each call, so the result holds
                // three actions, or four with ConvertToScreenPartAction appended last.
                _generalActions = () =>
                    {
                        var result = new List<IEditorAction>
                        {
                            new AddToRemoveFromGroupEditorAction(_services),
                            new AddToRemoveFromContainerAction(_services),
                            new EnableDisableAllInteractionsAction(_services),
                        };

                        if(Services.SupportsScreenParts())
                        {
                            result.Add(new ConvertToScreenPartAction(_services));
                        }

                        return result;
                    };
            }

            return this;
        }

        /// <summary>
        /// Adds a factory for another data type. Any type already present, including one registered
        /// by LoadActions, throws, so a built-in type registered before LoadActions makes
        /// LoadActions throw instead.
        /// </summary>
        public void RegisterActions(DataType type, Func<IEnumerable<IEditorAction>> actions)
        {
            _registeredActions.Add(type, actions);
        }

        /// <summary>
        /// The lookup uses the model's exact DataType as the key, with no fallback to base types.
        /// Registered actions come first, then peer actions.
        /// </summary>
        public IEnumerable<IEditorAction> GetSpecificActions(DataObject model)
        {
            var actions = new List<IEditorAction>();

            Func<IEnumerable<IEditorAction>> result;
            if (_registeredActions.TryGetValue(
                model.GetDataType(), out result))
            {
                actions.AddRange(result());
            }

            // The peer comes from the adapter service. A null peer or a null action list adds
            // nothing to the result.
            var peer = _services.AdapterService.Get<IPropertyEditorPeer>(model);
            if(peer != null)
            {
                var peerActions = peer.GetEditorActions();
                if (peerActions != null)
                {
                    actions.AddRange(peer.GetEditorActions());
                }
            }

            // Can be empty but is never null. Before LoadActions, it holds only the peer's
            // actions.
            return actions;
        }



        /// <summary>
        /// Invokes the general factory, so each call returns a new list.
        /// </summary>
        public IEnumerable<IEditorAction> GetGeneralActions()
        {
            if (_generalActions != null)
            {
                return _generalActions();
            }

            // Before LoadActions, an empty array is returned in place of null.
            return new IEditorAction[] {};
        }
    }
}
