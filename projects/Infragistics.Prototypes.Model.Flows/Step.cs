using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Flows
{
	public partial class Step : ICustomBounds
	{
		public Step(bool isCommitted = true)
			: this()
		{
			StepInternals.SetIsCommitted(this, isCommitted);
		}

		public DocRef ContentImageBackup { get; set; }

		public virtual bool HasContent { get { return HasState || HasScene || HasImage; } }
		public virtual bool HasState { get { return this.ContentView != null; } }
		public virtual bool HasScene { get { return !string.IsNullOrEmpty(ContentScene); } }
		public virtual bool HasImage { get { return this.ContentImage != null; } }

		public bool HasOutgoingConnectors
		{
			get
			{
				for (int i = 0; i < this.Connectors.Count; i++)
				{
					Connector link = this.Connectors[i];
					if (link.Source == this)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool HasIncomingConnectors
		{
			get
			{
				for (int i = 0; i < this.Connectors.Count; i++)
				{
					Connector link = this.Connectors[i];
					if (link.Target == this)
					{
						return true;
					}
				}
				return false;
			}
		}

		public Project Project
		{
			get
			{
				Flow flow = this.Flow;
				File file = File.GetSource(flow);
				if (file == null)
					return null;
				return file.GetContainer<Project>();
			}
		}

		public void ClearStepForImage()
		{
			this.ContentView = null;
			this.ContentImage = null;
		}

		public IEnumerable<Step> GetAllPreviousSteps()
		{
			return this.Connectors.Where(c => c.Target == this).Select(c => c.Source);
		}

		public IEnumerable<Step> GetAllNextSteps()
		{
			return
				this.Connectors.Where(c => c.Source == this).Select(c => c.Target)
					.Union(
						this.Connectors.Where(c => c.Target == this && c.Bidirectional == true).Select(c => c.Source));
		}

		public Step GetNextStep()
		{
			Connector connector = this.Connectors.Where(c => c.Source == this).FirstOrDefault();
			return connector == null ? null : connector.Target;
		}

		public Step GetPreviousStep()
		{
			Connector connector = this.Connectors.Where(c => c.Target == this).FirstOrDefault();
			return connector == null ? null : connector.Source;
		}

		public File GetContentFile()
		{
			if (!this.HasState)
				return null;

			File file = File.GetSource(this.Flow);
			if (file == null)
				return null;

			Project project = file.GetContainer<Project>();
			return project.GetFile(this.ContentView);
		}

		public Rect GetBoundsRect()
		{
			return new Rect(this.X, this.Y, this.Width, this.Height);
		}


		public Bounds GetBounds()
		{
			var meta = DataTypeInstance.GetMetadata<DesignMetadata>(true);
			return Bounds.Create(this.X, this.Y,
				this.Width, this.Height,
				meta.MinWidth, int.MaxValue,
				meta.MinHeight, int.MaxValue,
				false, false);
		}

		public void SetBounds(Bounds bounds)
		{
			X = bounds.Left;
			Y = bounds.Top;
			Width = bounds.Width;
			Height = bounds.Height;
		}

		public void ConnectTo(Step step)
		{
			Connector link;

			for (int i = 0; i < this.Connectors.Count; i++)
			{
				link = this.Connectors[i];
				if (ReferenceEquals(link.Target, step))
				{
					// already connected as forward
					return;
				}
				else if (ReferenceEquals(link.Source, step))
				{
					// already connected as backward
					link.Bidirectional = true;
					return;
				}
			}

			link = new Connector();

			this.Flow.Items.Add(link);
			link.Source = this;
			link.Target = step;
		}

		public void DisconnectFrom(Step step)
		{
			for (int i = this.Connectors.Count - 1; i >= 0; i--)
			{
				Connector link = this.Connectors[i];

				if (ReferenceEquals(link.Target, step))
				{
					link.Delete();
					if (link.Bidirectional)
					{
						// switch the source/target for this connector and make it forward too
						step.ConnectTo(this);
					}
				}
				else if (ReferenceEquals(link.Source, step))
				{
					if (link.Bidirectional)
					{
						// unidirectional connection
						link.Bidirectional = false;
					}
				}
			}
		}

		public bool IsConnectedTo(Step step)
		{
			for (int i = 0; i < this.Connectors.Count; i++)
			{
				Connector link = this.Connectors[i];

				if (ReferenceEquals(link.Target, step))
					return true;
				else if (ReferenceEquals(link.Source, step) && link.Bidirectional)
					return true;
			}
			return false;
		}

		public override void Delete()
		{
			while (this.Connectors.Count > 0)
			{
				Connector connector = this.Connectors[0];
				connector.Delete();
			}
			if (this.Flow != null)
				this.Flow.Items.Remove(this);
		}

		public void Dissasociate()
		{
			this.ContentState = string.Empty;
			this.ContentView = null;
			this.ContentScene = string.Empty;
			this.ContentImage = null;

			RemoveConnectorsAssociations();
		}

		public Connector GetConnectorTo(Step step)
		{
			for (int i = 0; i < this.Connectors.Count; i++)
			{
				Connector link = this.Connectors[i];

				if (ReferenceEquals(link.Target, step) || (ReferenceEquals(link.Source, step) && link.Bidirectional))
					return link;
			}
			return null;
		}

		// Remove Connecxtors Associations
		private void RemoveConnectorsAssociations()
		{
			foreach (var connector in this.Connectors)
			{
				if (ReferenceEquals(connector.Target, this) || ReferenceEquals(connector.Source, this))
				{
					connector.RemoveAllAssociations();
				}
			}
		}

		private void Initialize()
		{
			this.Title = string.Empty;
			this.Text = string.Empty;
			this.ContentState = string.Empty;
			this.ContentScene = string.Empty;
		}
	}

	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class StepInternals
	{
		public static bool GetIsCommitted(this DataObject obj)
		{
			return (bool)IsCommittedExtensionProperty.GetValue(obj);
		}

		public static void SetIsCommitted(this DataObject obj, bool value)
		{
			IsCommittedExtensionProperty.SetValue(obj, value);
		}

		public static bool GetBranchIsMarkedToInsert(this DataObject obj)
		{
			return (bool)BranchIsMarkedToInsertExtensionProperty.GetValue(obj);
		}

		public static void SetBranchIsMarkedToInsert(this DataObject obj, bool value)
		{
			BranchIsMarkedToInsertExtensionProperty.SetValue(obj, value);
		}

		/// <summary>
		/// Gets the value of the <see cref="IsTransparentExtensionProperty"/> member on the provided <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The object to retrieve the value for.</param>
		/// <returns>The extension property value of the given instance.</returns>
		public static bool GetIsTransparent(this DataObject obj)
		{
			return (bool)IsTransparentExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the <see cref="IsTransparentExtensionProperty"/> member on the given <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The object to set the value for.</param>
		/// <param name="value">The value to set.</param>
		public static void SetIsTransparent(this DataObject obj, bool value)
		{
			IsTransparentExtensionProperty.SetValue(obj, value);
		}

		public static readonly DataType DataTypeInstance =
			new DataType("Infragistics.Prototypes.Model.Flows", "StepInternals", DataTypeKind.CompositeType, typeof(StepInternals), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
		/// <summary>
		/// Identifies an extension property used internally by the designers.
		/// </summary>
		public static readonly DataProperty IsCommittedExtensionProperty =
			DataProperty.Create(DataTypeInstance, "IsCommitted", typeof(bool), true, DataPropertyFlags.Extension | DataPropertyFlags.Hidden | DataPropertyFlags.NotPersistent);
		/// <summary>
		/// Identifies an extension property used internally by the designers.
		/// </summary>
		public static readonly DataProperty BranchIsMarkedToInsertExtensionProperty =
			DataProperty.Create(DataTypeInstance, "BranchIsMarkedToInsert", typeof(bool), false, DataPropertyFlags.Extension | DataPropertyFlags.Hidden | DataPropertyFlags.NotPersistent);
		/// <summary>
		/// Identifies an extension property used internally by the designers.
		/// </summary>
		public static readonly DataProperty IsTransparentExtensionProperty =
			DataProperty.Create(DataTypeInstance, "IsTransparent", typeof(bool), false, DataPropertyFlags.Extension | DataPropertyFlags.Hidden | DataPropertyFlags.NotPersistent);

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(IsCommittedExtensionProperty);
			collection.Add(BranchIsMarkedToInsertExtensionProperty);
			collection.Add(IsTransparentExtensionProperty);
		}
	}
}
