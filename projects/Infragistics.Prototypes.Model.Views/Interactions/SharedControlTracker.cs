/*
 * Gathers the customizations applied to one shared control into the base tracker's
 * applied-operation list, and notes when the control's template is applied again. Initialize first
 * adds the control's own applied customizations. If a go-to scene is current for the control's
 * instance, it then adds that scene's applied operations, filtered to the definitions listed in
 * the matching scene customization of the control's view object. Initialize does this work only
 * once until Clear runs. Bind and Unbind attach and detach the TemplateApplied handler.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Tracks the applied customizations of a shared control.
    /// </summary>
    internal class SharedControlTracker : SceneOperationsTracker
    {
        #region Members

        private readonly SharedControl _sharedControl;

        /// <summary>
        /// Stops Initialize from adding the same applied operations twice; only Initialize sets it
        /// and only Clear resets it.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Only OnTemplateApplied writes this field, and it only ever sets it to true.
        /// </summary>
        private bool _isTemplateReapplied;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Creates a <see cref="SharedControlTracker"/> instance.
        /// </summary>
        /// <param name="viewDocument"></param>
        /// <param name="sceneDocument"></param>
        /// <param name="manager"></param>
        /// <param name="editor"></param>
        /// <param name="sharedControl"></param>
        public SharedControlTracker( DataDocument viewDocument, DataDocument sceneDocument, ITransactionManager manager, ISceneEditor editor, SharedControl sharedControl )
            : base( viewDocument, sceneDocument, manager, editor )
        {
            _sharedControl = sharedControl;
        }

        #endregion // Constructor

        #region Base class overrides

        #region IsTemplateReapplied

        public bool IsTemplateReapplied
        {
            get { return _isTemplateReapplied; }
        }

        #endregion // IsTemplateReapplied

        #region Initialize

        public override void Initialize()
        {
            // Placed before the guard, so the base initialization runs on every call, even when
            // this class's own work has already been done.
            base.Initialize();

            if ( _initialized )
                return;

            _initialized = true;
            foreach ( IAppliedOperation appliedCustomization in _sharedControl.AppliedCustomizations )
            {
                this.AddAppliedOperation( appliedCustomization );
            }

            // Go-to scene operations are added after the control's own customizations.
            var gotoScene = SceneManager.GetCurrentGoToScene( _sharedControl.Instance );
            if ( gotoScene != null )
            {
                var viewData = this.ToViewObject( _sharedControl, true );
                // Matches the scene customization whose Customizes id equals the current go-to
                // scene's id; if none matches, no go-to operations are added.
                var sceneCustomization = viewData.SceneCustomizations.FirstOrDefault( s => s.Customizes == gotoScene.Id );
                if ( sceneCustomization != null )
                {
                    // The set makes the per-operation membership test in the filter cheap; an
                    // applied operation is kept only if its Definition is one of this
                    // customization's operations.
                    var operations = new HashSet<Operation>( sceneCustomization.Operations );
                    Func<IAppliedOperation, bool> fnOperations = op => operations.Contains( op.Definition );

                    foreach ( IAppliedOperation appliedCustomization in SceneManager.GetGoToSceneAppliedOperations( _sharedControl.Instance ).Where(fnOperations) )
                    {
                        this.AddAppliedOperation( appliedCustomization );
                    }
                }
            }
        }

        #endregion // Initialize

        #region Bind

        public override void Bind()
        {
            base.Bind();

            // Pairs with the removal in Unbind so the handler is attached only while the tracker
            // is bound.
            _sharedControl.TemplateApplied += this.OnTemplateApplied;
        }

        #endregion // Bind

        #region Unbind

        public override void Unbind()
        {
            base.Unbind();

            _sharedControl.TemplateApplied -= this.OnTemplateApplied;
        }

        #endregion // Unbind

        #region Clear

        /// <summary>
        /// Invoked when the manager is clearing data.
        /// </summary>
        protected internal override void Clear()
        {
            base.Clear();
            // Clearing the flag lets the next Initialize rebuild the applied operations from the
            // shared control.
            _initialized = false;
        }

        #endregion // Clear

        #endregion // Base class overrides

        #region Event Handlers

        private void OnTemplateApplied( object sender, EventArgs e )
        {
            _isTemplateReapplied = true;
        }

        #endregion // Event Handlers
    }
}
