/*
 * Keeps a serialized XML copy of the active document only while the XML console is visible.
 * Turning visibility on subscribes to ActiveDocumentModified and serializes at once; turning it
 * off unsubscribes and clears the text. A null serialization is shown as an empty string.
 */
using System;
using Infragistics.Prototypes.Model.Views;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents;

namespace Infragistics.Prototypes.DevTools
{
	public class XmlConsoleViewModel : ViewModelBase
	{
		#region Constructor

		public XmlConsoleViewModel( DevServices services )
		{
			_services = services;
		}

		#endregion // Constructor

		#region Private members

		private readonly DevServices _services;
		private bool _isSerializedXmlVisible = false;
		private string _serializedXml;

		#endregion // Private members

		#region Bindings

		public bool IsSerializedXmlVisible
		{
			get
			{
				return _isSerializedXmlVisible;
			}
			set
			{
				// Subscription and unsubscription happen only when SetValue returns true, so they
				// stay paired as long as an unchanged value returns false.
				if ( this.SetValue( ref _isSerializedXmlVisible, value, "IsSerializedXmlVisible" ) )
				{
					if ( _isSerializedXmlVisible )
					{
						// Subscribe the event
						this._services.ActiveDocumentModified += OnActiveDocumentModified; ;

						// Force updating the serialized active document
						this.SerializedXml = _services.GetSerializedActiveDocument() ?? string.Empty;
					}
					else
					{
						// Unsubscribe the event
						this._services.ActiveDocumentModified -= OnActiveDocumentModified;

						// Clear the serialized xml
						this.SerializedXml = string.Empty;
					}
				}
			}
		}

		public string SerializedXml
		{
			get
			{
				return _serializedXml;
			}
			set
			{
				this.SetValue( ref _serializedXml, value, "SerializedXml" );
			}
		}

		#endregion // Bindings

		#region Private Methods

		/// <summary>
		/// Reserializes the whole active document on every modification event and replaces the
		/// previous text.
		/// </summary>
		void OnActiveDocumentModified( object sender, EventArgs e )
		{
			// Serialize the current Model database as XML
			this.SerializedXml = _services.GetSerializedActiveDocument() ?? string.Empty;
		}

		#endregion // Private Methods
	}
}
