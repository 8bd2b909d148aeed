/*
 * Keeps track of which data-object properties in open documents point at which document
 * references, so that when a reference changes they can be pointed at the new one. Attach
 * subscribes to a document's root object, and its property-change and attach events feed
 * AddReference and RemoveReference, which maintain References. Detach unsubscribes and drops the
 * entries for that document. UpdateReferences finds the entries that target the old reference. It
 * rewrites flow steps and navigate commands in each saved source file and saves the file, then
 * sets the in-memory properties to the new reference. While it runs, a flag makes AddReference and
 * RemoveReference return without changing References.
 */
using System;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using System.Linq;

namespace Infragistics.Prototypes.Services.Impl
{
	public class ReferenceUpdater
	{
		private readonly IEnvironmentServices _environmentServices;
		/// <summary>
		/// Set only for the span of UpdateReferences; while it is true, AddReference and
		/// RemoveReference leave References unchanged.
		/// </summary>
		private bool _updatingReferences;

		public ReferenceUpdater(IEnvironmentServices environmentServices)
		{
			_environmentServices = environmentServices;
			this.References = new Collection<ReferenceToUpdate>();
		}

		public Collection<ReferenceToUpdate> References { get; set; }

		/// <summary>
		/// Throws when the item's content is not an IDocument or when its root data object is
		/// missing or disposed. Each call adds one more subscription, so attaching the same item
		/// twice makes the handlers run twice.
		/// </summary>
		public void Attach(OpenItem item)
		{
			var document = item.Content as IDocument;
			if (document != null)
			{
				var rootDataObject = _environmentServices.GetOwnerDocument(document);
				if (rootDataObject != null && !rootDataObject.IsDisposed)
				{
					rootDataObject.PropertyChanged += this.OnDocumentPropertyChanged;
					rootDataObject.DataObjectAttached += this.OnDataObjectAttached;
				}
				else
				{
					throw DataContract.RaiseInvalidOperationException("Document must not be disposed");
				}
			}
			else
			{
                throw DataContract.RaiseInvalidOperationException("Item must contain an IDocument");
			}
		}

		/// <summary>
		/// Unlike Attach this does not throw; a missing or disposed root object only skips the
		/// unsubscribe, and the entries are still removed.
		/// </summary>
		public void Detach(OpenItem item)
		{
			var document = item.Content as IDocument;
			if (document != null)
			{
				var rootDataObject = _environmentServices.GetOwnerDocument(document);
				if (rootDataObject != null && !rootDataObject.IsDisposed)
				{
					rootDataObject.PropertyChanged -= this.OnDocumentPropertyChanged;
					rootDataObject.DataObjectAttached -= this.OnDataObjectAttached;
				}

				// Runs backwards so RemoveAt does not shift the entries that are still to be
				// checked.
				for (int i = References.Count - 1; i >= 0; i--)
				{
					var reference = this.References[i];
					if (reference.SourceDocument == item)
					{
						this.References.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// When savingInOtheProject is true nothing is changed, neither files nor in-memory
		/// properties.
		/// </summary>
		public void UpdateReferences(DocRef oldReference, DocRef newReference, bool savingInOtheProject = false)
		{
			if (savingInOtheProject)
			{
				return;
			}

			_updatingReferences = true;

			// Copied into a list so the loop below works on a fixed set even if References changes
			// while the properties are set.
			var referencesToUpdate = this.References.Where(x => x.TargetReference == oldReference).ToList();
			foreach (var reference in referencesToUpdate)
			{
				// A new, never-saved source document has no file to reopen, so only its in-memory
				// property is updated below.
				if (!reference.SourceDocument.IsNew)
				{
					var existingFile = reference.SourceDocument.File;
					// The file is reopened with NoCache and rewritten through the callback,
					// separately from the open item's in-memory objects.
					_environmentServices.Open(
						existingFile, RepositoryOptions.NoCache, (AsyncResult<DataObject> result) =>
							{
								if (result.Succeeded)
								{
									// Saved steps are matched on the Source of their ContentView
									// rather than on the reference object itself.
									var flow = result.Data as Flow;
									if (flow != null)
									{
										foreach (FlowItem item in flow.Items)
										{
											var step = item as Step;
											if (step != null &&
												step.ContentView != null &&
												step.ContentView.Source == oldReference.Source)
											{
												step.ContentView = newReference;
											}
										}
									}

									// The same Source match is applied to every navigate command
									// in the opened data, whether or not it is a flow.
									var navigationCommands = DataVisitor.GetObjects(result.Data).Where(x => x is CommandNavigate);
									foreach (var command in navigationCommands)
									{
										var navigateCommand = command as CommandNavigate;
										if (navigateCommand != null && navigateCommand.Screen != null && navigateCommand.Screen.Source == oldReference.Source)
										{
											navigateCommand.Screen = newReference;
										}
									}

									// The rewritten data is written back to the same file content
									// it came from.
									_environmentServices.SaveReference(existingFile.Content, result.Data);
								}
							});
				}
                
                // With a null new reference the entry keeps its old target, although saved files
                // may already have been rewritten above.
                if (newReference != null)
                {
                    reference.SourceProperty.SetValue(reference.SourceDataObject, newReference);
                    //In storyboard step ref attributes wont be presisted so we need to track the refence
                    reference.TargetReference = newReference;
                }
			}

			_updatingReferences = false;
		}

		/// <summary>
		/// Entries are keyed by source document, data object and property. An existing entry is
		/// retargeted rather than duplicated, so a property keeps at most one entry per source
		/// document.
		/// </summary>
		private void AddReference(DataObject sourceDataObject, DataProperty sourceProperty, OpenItem sourceDocument, DocRef targetReference)
		{
			if (_updatingReferences)
			{
				return;
			}

			var reference = References.FirstOrDefault(x => x.SourceDocument == sourceDocument && x.SourceDataObject == sourceDataObject && x.SourceProperty == sourceProperty);
			if (reference == null)
			{
				References.Add(new ReferenceToUpdate
				{
					SourceDataObject = sourceDataObject,
					SourceProperty = sourceProperty,
					SourceDocument = sourceDocument,
					TargetReference = targetReference
				});
			}
			else
			{
				reference.TargetReference = targetReference;
			}
		}

		/// <summary>
		/// Matching uses the target reference, data object and property; the source document is not
		/// part of the key. Only the first match is removed.
		/// </summary>
		private void RemoveReference(DataObject sourceDataObject, DataProperty sourceProperty, DocRef targetReference)
		{
			if (_updatingReferences)
			{
				return;
			}

			var reference = References.FirstOrDefault(x => x.TargetReference == targetReference && x.SourceDataObject == sourceDataObject && x.SourceProperty == sourceProperty);
			if (reference != null)
			{
				References.Remove(reference);
			}
		}

		/// <summary>
		/// All three handlers see every property change in order, and each decides on its own
		/// whether the change concerns it.
		/// </summary>
		private void OnDocumentPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			HandleGenericDocRefCase(sender, e);
			HandleExportToStoryboardCase(sender, e);
			HandleGoToInteractionCase(sender, e);
		}

		/// <summary>
		/// Covers navigate commands that appear anywhere in the attached tree, not only those
		/// assigned as a property value.
		/// </summary>
		private void OnDataObjectAttached(object sender, DataObjectAttachedEventArgs e)
		{
			var commandNavigate = e.Object as CommandNavigate;
			if (commandNavigate != null)
			{
				HandleGoToInteractionCase(commandNavigate);
			}
		}

		private void HandleGoToInteractionCase(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
		{
			var navigateCommand = dataPropertyChangedEventArgs.NewValue as CommandNavigate;
			if (navigateCommand != null)
			{
				HandleGoToInteractionCase(navigateCommand);
			}
		}

		private void HandleExportToStoryboardCase(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
		{
			Step step = null;
            // Only an exact Step matches here, not a subclass; otherwise the sender is used when
            // it is a Step, which covers changes to a step's own properties.
            if (dataPropertyChangedEventArgs.NewValue != null && dataPropertyChangedEventArgs.NewValue.GetType() == typeof(Step))
			{
                step = (Step)dataPropertyChangedEventArgs.NewValue;
			}
			else if (sender is Step)
			{
                step = sender as Step;
			}

			if (step != null)
			{
				var targetReference = step.ContentView;
				if (targetReference != null)
				{
					// This lookup only confirms that the referenced content is open. The entry
					// recorded below takes as its source document the open item for the step's
					// flow file.
					var sourceDocument = _environmentServices.Workspace.OpenItems.FirstOrDefault(x => x.File.Content == targetReference);
					if (sourceDocument != null)
					{
                        if (step.Flow != null)
						{
                            var targetDocument = _environmentServices.Workspace.OpenItems.FirstOrDefault(x => x.File == step.Flow.FlowFile);
							this.AddReference(step, Step.ContentViewProperty, targetDocument, targetReference);
						}
						else
						{
							// A step whose ContentView content is open but which has no flow has
							// its entry removed.
							this.RemoveReference(step, Step.ContentViewProperty, targetReference);
						}
					}
				}
			}
		}

		private void HandleGenericDocRefCase(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
		{
			// Only properties whose type is exactly DocRef are handled; subclasses are not.
			var isDocRef = dataPropertyChangedEventArgs.Property.Type.InstanceType == typeof(DocRef);
			if (isDocRef)
			{
				var newDocReference = dataPropertyChangedEventArgs.NewValue as DocRef;
				var sender_flowItem = sender as FlowItem;
				OpenItem sourceDocument = null;
				if (sender_flowItem != null && sender_flowItem.Flow != null)
				{
					// sourceDocument stays null when the sender is not a FlowItem or has no flow.
					sourceDocument = _environmentServices.Workspace.OpenItems.FirstOrDefault(x => x.File == sender_flowItem.Flow.FlowFile);
				}

				// Changing a property from A to B, with both open, first retargets the existing
				// entry for this sender, property and source document to B. The removal that
				// follows then looks for target A, finds no entry and removes nothing.
				if (newDocReference != null)
				{
					var targetDocument = _environmentServices.Workspace.OpenItems.FirstOrDefault(x => x.File.Content == newDocReference);
					if (targetDocument != null)
					{
						this.AddReference(sender as DataObject, dataPropertyChangedEventArgs.Property, sourceDocument, newDocReference);
					}
				}

				// The old reference is forgotten only when its content belongs to an open item.
				var oldDocReference = dataPropertyChangedEventArgs.OldValue as DocRef;
				if (oldDocReference != null)
				{
					var targetDocument = _environmentServices.Workspace.OpenItems.FirstOrDefault(x => x.File.Content == oldDocReference);
					if (targetDocument != null)
					{
						this.RemoveReference(sender as DataObject, dataPropertyChangedEventArgs.Property, oldDocReference);
					}
				}

			}
		}

		/// <summary>
		/// The entry is recorded even when Screen is null. The source document is the open item
		/// whose file content equals the content file that owns the command.
		/// </summary>
		private void HandleGoToInteractionCase(CommandNavigate navigateCommand)
		{
			var targetReference = navigateCommand.Screen;
			var sourceFile = _environmentServices.GetContentFile(navigateCommand);
			var sourceDocument = _environmentServices.Workspace.OpenItems.FirstOrDefault(x => x.File.Content == sourceFile.Content);
			this.AddReference(navigateCommand, CommandNavigate.ScreenProperty, sourceDocument, targetReference);
		}
	}
}
