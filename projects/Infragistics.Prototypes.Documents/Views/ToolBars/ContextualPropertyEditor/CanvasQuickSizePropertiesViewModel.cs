/*
 * Backs the canvas quick-size toolbar. It offers four fixed canvas presets plus one custom entry,
 * tracks which preset matches the current canvas size, and applies a chosen preset inside an undo
 * transaction. Picking the custom entry opens the custom size editor instead of resizing. Width
 * and height changes on the edited content re-run the matching, so the selection and the custom
 * entry's numbers follow the canvas. A change of edited state refreshes the node that is fed to
 * the property editor.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using ContextualViewDesigner = Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices;
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class CanvasQuickSizePropertiesViewModel : ViewModelBase
    {
        #region Fields

        private readonly ContextualViewDesigner _designerServices;
        private bool _customSizeOpen;
        private SizePreset _selectedDefaultSize;
        /// <summary>
        /// The last entry is the only custom one. Several methods call Single or First on Custom
        /// and rely on there being exactly one such entry.
        /// </summary>
        private readonly List<SizePreset> _sizes = new List<SizePreset>
                                                    {
                                                         new SizePreset() {Width = 640, Height = 480 },
                                                         new SizePreset() {Width = 800, Height = 600 },
                                                         new SizePreset() {Width = 1024, Height = 768 },
                                                         new SizePreset() {Width = 1280, Height = 1024 },
                                                         new SizePreset() {Custom = true , DisplaySizeIfCustom = true }
                                                    };

        #endregion // Fields

        #region Constructor

        public CanvasQuickSizePropertiesViewModel(ContextualViewDesigner designerServices)
        {
            _designerServices = designerServices;
            CloseSizeCombo += new DelegateCommand(OnCloseSizeCombo);
            // Matches a preset before subscribing, so the initial selection reflects the canvas at
            // construction time.
            UpdateSelectedSize();
            this.SizeContent.PropertyChanged += ContentPropertyChanged;
            // Also watches the designer view's content, so size changes arriving through either
            // content object trigger a re-match.
            this._designerServices.View.Content.PropertyChanged += ContentPropertyChanged;
            this._designerServices.SceneEditorServices.EditedStateChanged += EditedStateChanged;
        }

        #endregion // Constructor

        #region Properties

        public DelegateCommand CloseSizeCombo { get; set; }

        public ContextualViewDesigner ViewDesignerServices
        {
            get { return _designerServices; }
        }

        public List<SizePreset> DefaultSizes
        {
            get { return _sizes; }
        }

        public SizePreset SelectedDefaultSize
        {
            get
            {
                return _selectedDefaultSize;
            }
            set
            {
                // The setter acts after storing the value: the custom entry opens the custom
                // editor, and any other preset resizes the canvas at once. UpdateSelectedSize
                // writes the field directly, so matching a preset never triggers a resize.
                SetValue(ref _selectedDefaultSize, value);

                if (_selectedDefaultSize.Custom)
                {
                    CustomSizeOpen = true;
                }
                else
                {
                    ChangeCanvasSize(_selectedDefaultSize);
                }
            }
        }

        public ICollection<DataObjectTreeNode> PropertyEditorElement
        {
            get
            {
                // Builds a new single-node array on every read, wrapping the current scene's
                // content. EditedStateChanged raises a change for this property so the editor
                // rebinds to the new state's content.
                return new[]
                    {
                        new DataObjectTreeNode(null, SizeContent, null, null)
                    };
            }
        }
        public bool CustomSizeOpen
        {
            get { return _customSizeOpen; }
            set
            {
                _customSizeOpen = value;
                RaisePropertyChanged("CustomSizeOpen");
            }
        }

        #endregion // Properties

        #region Private Properities

        /// <summary>
        /// Reads through CurrentView each time, so it follows the scene being edited rather than a
        /// content object fixed at construction.
        /// </summary>
        private Content SizeContent { get { return _designerServices.SceneEditorServices.CurrentView.Content; } }

        #endregion // Private Properities

        #region Methods

        public bool ChangeViewObjectContentSize(int width, int height)
        {
            // Only the first scene and keyframe get a content update through the scene editor. In
            // any other state nothing is changed here, and false tells the caller so.
            if (_designerServices.IsEdittingFirstSceneAndKeyframe())
            {
                _designerServices.SceneEditorServices.UpdateViewObject(_designerServices.SceneEditorServices.CurrentView.Content,
                                                                       model =>
                                                                       {
                                                                           model.Width = width;
                                                                           model.Height = height;
                                                                       });
                return true;
            }

            return false;
        }


        #endregion // Methods

        #region Private Methods

        private void UpdateSelectedSize()
        {
            // The first preset with equal width and height wins, otherwise the custom entry: a
            // 1024 by 768 canvas selects the third preset, while 1000 by 700 selects custom.
            // Either way the custom entry copies the current size so it can display it.
            _selectedDefaultSize = DefaultSizes.FirstOrDefault(size => size.Width == SizeContent.Width
                                                              && size.Height == SizeContent.Height)
                                   ?? DefaultSizes.First(size => size.Custom);

            var custom = DefaultSizes.Single(ds => ds.Custom);
            custom.Width = SizeContent.Width;
            custom.Height = SizeContent.Height;
            RaisePropertyChanged("SelectedDefaultSize");
        }

        private void ChangeCanvasSize(SizePreset selected)
        {
            using (var transaction = _designerServices.UndoRedoServices.BeginTransaction("Change canvas size"))
            {
                // When the scene editor declines, the sizes are written straight onto the current
                // content, still inside the same transaction.
                if (!ChangeViewObjectContentSize(selected.Width, selected.Height))
                {
                    SizeContent.Width = selected.Width;
                    SizeContent.Height = selected.Height;
                }

                transaction.CommitChanges();
            }
        }

        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            RaisePropertyChanged("PropertyEditorElement");
        }

        private void ContentPropertyChanged(object sender, Infragistics.Models.Data.DataPropertyChangedEventArgs e)
        {
            if (e.Property.Name == Content.WidthProperty.Name ||
                e.Property.Name == Content.HeightProperty.Name)
            {
                UpdateSelectedSize();
            }
        }

        #endregion // Private Methods

        #region Event Handlers

        private void OnCloseSizeCombo()
        {
            // Opens the custom editor only when the custom preset is the current selection;
            // otherwise it does nothing.
            if (_selectedDefaultSize.Custom)
            {
                CustomSizeOpen = true;
            }
        }

        #endregion // Event Handlers
    }
}
