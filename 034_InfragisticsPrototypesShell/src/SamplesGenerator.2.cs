/*
 * Copies sample project files embedded as manifest resources of the running assembly into folders
 * under the application settings path, and records their top-level folders in the user profile.
 * CreateSamples walks every resource whose name mentions samples and turns each dotted resource
 * name into a folder path plus a file name. It writes the missing files, collects each affected
 * project root in a set, and finally hands that set to UpdateProfileWithGeneratedSamples, which
 * saves the profile. EnsureSampleExists does the same path mapping for one sample id but never
 * reads or saves the profile. Both read resource bytes through ReadBytesFromStream, and every
 * failure is logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Resources;

using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;

using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell
{
    /// <summary>
    /// Create samples when the app starts the first time.
    /// </summary>
    public class SamplesGenerator
    {
        #region Private Members

        /// <summary>
        /// The logger for this class.
        /// </summary>
        static readonly ILog _Log = LogFactory.GetLogger(typeof(EnvironmentServices));

        /// <summary>
        /// The environment services provider.
        /// </summary>
        readonly IEnvironmentServices _environmentServices;

        #endregion // Private Members

        #region Constructor

        /// <summary>
        /// Create the instance.
        /// </summary>
        /// <param name="environmentServices">The environment services provider.</param>
        public SamplesGenerator(IEnvironmentServices environmentServices)
        {
            // Kept for reading and saving the user profile; CreateSamples and
            // UpdateProfileWithGeneratedSamples dereference it without a null check.
            _environmentServices = environmentServices;
        }

        #endregion // Constructor

        #region Implementation

        /// <summary>
        /// Retrieve sample files from the sl5's asset and create projects in the profile
        /// directory.
        /// </summary>
        public void CreateSamples()
        {
            var assembly = Assembly.GetExecutingAssembly();

            var resourceNames = assembly.GetManifestResourceNames();
            var sampleProjectsFolders = _environmentServices.UserRoot.Profile.SampleProjectsFolders;
            // Project roots to add to the profile; it also lets later resources of a root created
            // earlier in this same loop pass the existence test below.
            HashSet<string> generatedSampleFolders = new HashSet<string>();

            foreach (var name in resourceNames)
            {
                if (name.ToLower().Contains("samples"))
                {
                    try
                    {
                        // Worked example: "A.B.Samples.Demo.Main.xaml" gives samplesString
                        // "Samples.Demo.Main.xaml", lastFolderName "Main", extension ".xaml" and
                        // sourceFolderTree "Samples.Demo", so the file lands at
                        // settings/Samples/Demo/Main.xaml and the root is settings/Samples/Demo.
                        // This search is case-sensitive while the filter above is not, and any
                        // exception raised here or in the steps below goes to the outer catch for
                        // this resource only.
                        var samplesString = name.Substring(name.IndexOf("Samples"), name.Length - name.IndexOf("Samples"));
                        
                        /* 
                         * we get string like "Infragistics.Prototypes.Shell.Samples.Feat_02_Blur.Feat_02_Blur.Feat";
                         * the most right part is extension, then from the beginning up to the prev part is the name
                         * with the fixed application folder - Infragistics.Prototypes.
                         * the remaining id the sample project folder chain
                         */
                        var stringNoExtension = samplesString.Substring(0, samplesString.LastIndexOf("."));
                        var lastFolderName = stringNoExtension.Substring(stringNoExtension.LastIndexOf(".") + 1, stringNoExtension.Length - stringNoExtension.LastIndexOf(".") - 1);
                        var extension = name.Substring(name.LastIndexOf("."), name.Length - name.LastIndexOf("."));
                        // LastIndexOf(lastFolderName) - 1 cuts off the file name and the dot
                        // before it, leaving only the folder chain.
                        var sourceFolderTree = samplesString.Substring(0, samplesString.LastIndexOf(lastFolderName) - 1);
                        var sourcePath = AppConfig.ApplicationSettingsPath + FileExtensions.Separator + sourceFolderTree.Replace(".", FileExtensions.Separator);
                        // The root is the first two segments of the folder chain, the Samples
                        // segment plus the project folder; a chain with a single segment makes
                        // Split('.')[1] throw, which the outer catch logs.
                        var rootFolderName = AppConfig.ApplicationSettingsPath + FileExtensions.Separator + sourceFolderTree.Split('.')[0] + FileExtensions.Separator + sourceFolderTree.Split('.')[1];
                        // A root counts as new when it is missing on disk, or when an earlier
                        // resource in this loop already created it; without the second test only
                        // the first file of each project would be written.
                        if (!DirectoryInfoExtensions.Exists(rootFolderName, true) || generatedSampleFolders.Contains(rootFolderName) )
                        {
                            // A root already listed in the profile is skipped even when its folder
                            // is missing, so a sample project once recorded is not recreated here.
                            if (!sampleProjectsFolders.Contains(rootFolderName) )
                            {
                                if (!generatedSampleFolders.Contains(rootFolderName))
                                    generatedSampleFolders.Add(rootFolderName);   
                                //create folder structure
                                if( !DirectoryInfoExtensions.Exists( sourcePath, true ) )
                                {
                                    try
                                    {
                                        // A failure here is only logged; the file write below
                                        // still runs and fails into its own log entry.
                                        Directory.CreateDirectory(sourcePath);
                                    }
                                    catch(Exception ex)
                                    {
                                        _Log.Error(ex, "Unable to create sample folder {0}", sourcePath);
                                    }
                                }

                                //create and populate the files
                                var samplePath = sourcePath + FileExtensions.Separator + lastFolderName + extension;
                                // Existing files are never overwritten, so edits to a generated
                                // sample survive later runs.
                                if (!File.Exists(samplePath))
                                {
                                    try
                                    {
                                        var bytes = this.ReadBytesFromStream(name);
                                        File.WriteAllBytes(samplePath, bytes);
                                    }
                                    catch (Exception ex)
                                    {
                                        _Log.Error(ex, "Unable to create sample file {0}", samplePath);
                                    }
                                }
                            }
                        }
                        else if( DirectoryInfoExtensions.Exists(rootFolderName, true) && !sampleProjectsFolders.Contains( rootFolderName ) )
                        {
                            // A root present on disk but absent from the profile is recorded
                            // without writing any files, so the profile catches up with folders
                            // that already exist.
                            generatedSampleFolders.Add(rootFolderName);
                        }
                    }
                    catch(Exception ex)
                    {
                        _Log.Error(ex, "Unable to create sample ");
                    }
                }
            }

            // Runs after the loop even when the set is empty, so the profile is saved on every
            // call.
            this.UpdateProfileWithGeneratedSamples(generatedSampleFolders);
        }

		/// <summary>
		/// Ensures that a given sample exists as Sample project in the local profile.
		/// </summary>
		/// <param name="sampleId"></param>
		public void EnsureSampleExists( string sampleId )
		{
			var assembly = Assembly.GetExecutingAssembly();

			var resourceNames = assembly.GetManifestResourceNames();
			// Matching is a case-insensitive substring test, so every resource whose lowercased
			// name contains "samples." plus the id is written, using the same path mapping as
			// CreateSamples.
			var sampleProjectIdString = "samples." + sampleId.ToLower();

			foreach( var name in resourceNames )
			{
				if( name.ToLower().Contains( sampleProjectIdString ) )
				{
					try
					{
						var samplesString = name.Substring( name.IndexOf( "Samples" ), name.Length - name.IndexOf( "Samples" ) );

						/* 
							 * we get string like "Infragistics.Prototypes.Shell.Samples.Feat_02_Blur.Feat_02_Blur.Feat";
							 * the most right part is extension, then from the beginning up to the prev part is the name
							 * with the fixed application folder - Infragistics.Prototypes.
							 * the remaining id the sample project folder chain
							 */
						var stringNoExtension = samplesString.Substring( 0, samplesString.LastIndexOf( "." ) );
						var lastFolderName = stringNoExtension.Substring( stringNoExtension.LastIndexOf( "." ) + 1, stringNoExtension.Length - stringNoExtension.LastIndexOf( "." ) - 1 );
						var extension = name.Substring( name.LastIndexOf( "." ), name.Length - name.LastIndexOf( "." ) );
						var sourceFolderTree = samplesString.Substring( 0, samplesString.LastIndexOf( lastFolderName ) - 1 );
						var sourcePath = AppConfig.ApplicationSettingsPath + FileExtensions.Separator + sourceFolderTree.Replace( ".", FileExtensions.Separator );
						// Stays true when the folder already exists; only a failed CreateDirectory
						// clears it, which skips the file write for that resource.
						bool isCreated = true;
						//create folder structure
						if( !DirectoryInfoExtensions.Exists( sourcePath, true ) )
						{
							try
							{
								Directory.CreateDirectory( sourcePath );
							}
							catch( Exception ex )
							{
								isCreated = false;
								_Log.Error( ex, "Unable to create sample folder {0}", sourcePath );
							}
						}

						if( isCreated )
						{
							//create and populate the files
							var samplePath = sourcePath + FileExtensions.Separator + lastFolderName + extension;
							// Same no-overwrite rule as CreateSamples; nothing is added to the
							// profile on this path.
							if( !File.Exists( samplePath ) )
							{
								try
								{
									var bytes = this.ReadBytesFromStream( name );
									File.WriteAllBytes( samplePath, bytes );
								}
								catch( Exception ex )
								{
									_Log.Error( ex, "Unable to create sample file {0}", samplePath );
								}
							}							
						}
					}
					catch( Exception ex )
					{
						_Log.Error( ex, "Unable to create sample " );
					}
				}
			}
		}

        #endregion // Implementation

        #region Private Methods

        /// <summary>
        /// Update user profile with the generated samples.
        /// </summary>
        /// <param name="generatedFolders">The sample folders generated in the samples folders.</param>
        void UpdateProfileWithGeneratedSamples(IEnumerable<string> generatedFolders)
        {
            foreach (var folder in generatedFolders)
            {
                if (!_environmentServices.UserRoot.Profile.SampleProjectsFolders.Contains(folder))
                {
                    _environmentServices.UserRoot.Profile.SampleProjectsFolders.Add(folder);
                }
            }
			// Saves the profile once after all additions; already-listed folders are filtered out,
			// so repeated runs leave the list unchanged.
			_environmentServices.UpdateUserProfile();
        }

        /// <summary>
        /// Read stream by name in the sl5's asset.
        /// </summary>
        /// <param name="streamName">The name of the stream to read.</param>
        /// <returns></returns>
        byte[] ReadBytesFromStream(string streamName)
        {
            using (var stream = GetType().Assembly.GetManifestResourceStream(streamName))
            {
                // Sized from the stream length and filled by a single Read call; the cast limits
                // the count to the int range.
                var data = new byte[stream.Length];
                stream.Read(data, 0, (int)stream.Length);
                return data;
            }
        }

        #endregion // Private Methods
    }
}
