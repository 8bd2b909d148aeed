using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Shares
{
	public partial class SharedProject
	{
		#region Member Variables
		private string _name;
		private DocRef _startScreen;
		private string _version;
		private string _majorVersion;
		private ShareOptions _options;
		private Toc _toc;
		#endregion //Member Variables

		#region Properties
		/// <summary>
		/// Gets/sets the name of the project.
		/// </summary>
		/// <seealso cref="NameProperty"/>
		public string Name
		{
			get { return _name; }
			set
			{
				// An unchanged value returns early, so no validation or SetValue call happens.
				if (_name != value)
				{
					// Validation runs before the field is assigned, so if it throws, _name keeps
					// its old value.
					DataObjectImpl.ValidateStringValue(value, "Name");
					DataObjectImpl.SetValue(this, SharedProject.NameProperty, value, (o, n) => { }, ref _name);
				}
			}
		}

		/// <summary>
		/// Gets/sets the starting screen for this share.
		/// </summary>
		/// <seealso cref="StartScreenProperty"/>
		public DocRef StartScreen
		{
			get { return _startScreen; }
			set
			{
				// StartScreen has no validation; null is allowed and is the declared default.
				if (_startScreen != value)
				{
					DataObjectImpl.SetValue(this, SharedProject.StartScreenProperty, value, (o, n) => { }, ref _startScreen);
				}
			}
		}

		/// <summary>
		/// Gets/sets the version string of the app that edited this file last
		/// </summary>
		/// <seealso cref="VersionProperty"/>
		public string Version
		{
			get { return _version; }
			set
			{
				if (_version != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Version");
					DataObjectImpl.SetValue(this, SharedProject.VersionProperty, value, (o, n) => { }, ref _version);
				}
			}
		}

		/// <summary>
		/// Gets/sets the portion of the <see cref="Version"/> that includes two each '.' torecord the major version (0.0)
		/// </summary>
		/// <seealso cref="MajorVersionProperty"/>
		public string MajorVersion
		{
			get { return _majorVersion; }
			set
			{
				// Nothing in this setter derives the value from Version or keeps the two in step.
				if (_majorVersion != value)
				{
					DataObjectImpl.ValidateStringValue(value, "MajorVersion");
					DataObjectImpl.SetValue(this, SharedProject.MajorVersionProperty, value, (o, n) => { }, ref _majorVersion);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="ShareOptions"/> for this <see cref="SharedProject"/>.
		/// </summary>
		/// <seealso cref="OptionsProperty"/>
		public ShareOptions Options
		{
			get { return _options; }
			set
			{
				if (_options != value)
				{
					// Options and Toc go through SetDataObjectValue, unlike the string and DocRef
					// properties, and are written as nested data objects.
					DataObjectImpl.SetDataObjectValue(this, SharedProject.OptionsProperty, value, (o, n) => { }, ref _options);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="Toc"/> for this <see cref="SharedProject"/>.
		/// </summary>
		/// <seealso cref="TocProperty"/>
		public Toc Toc
		{
			get { return _toc; }
			set
			{
				if (_toc != value)
				{
					DataObjectImpl.SetDataObjectValue(this, SharedProject.TocProperty, value, (o, n) => { }, ref _toc);
				}
			}
		}
		#endregion //Properties
	}
}
