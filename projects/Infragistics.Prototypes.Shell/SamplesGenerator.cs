/*
 * Copies sample files embedded as manifest resources into folders under the application settings
 * path, taking each target folder and file name from the dotted resource name. CreateSamples walks
 * every resource whose name contains "samples" and writes files only for sample projects that the
 * user profile does not list yet. It then records every project folder it marked in the profile
 * through UpdateProfileWithGeneratedSamples. EnsureSampleExists does the same extraction for one
 * sample id without reading or changing the profile. Both load resource bytes through
 * ReadBytesFromStream and write only files that are missing, so existing files are never
 * overwritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Model;
using Infragistics.UX.Logging;
using File = System.IO.File;

namespace Infragistics.Prototypes.Shell
{
    public class SamplesGenerator
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(EnvironmentServices));

        /// <summary>
        /// Supplies the user profile whose SampleProjectsFolders list decides which sample projects
        /// CreateSamples may write, and which it updates afterwards.
        /// </summary>
        private readonly IEnvironmentServices _environmentServices;

        public SamplesGenerator(IEnvironmentServices environmentServices)
        {
            _environmentServices = environmentServices;
        }

        public void CreateSamples()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] streamNames = asm.GetManifestResourceNames();
            var projectFolders = _environmentServices.UserRoot.Profile.SampleProjectsFolders;
            // Top-level project folders marked during this run; it lets later resources of a
            // marked project be written and becomes the list added to the profile at the end.
            var newFolders = new HashSet<string>();
            foreach (var streamName in streamNames)
            {
                // The test ignores case, but the IndexOf("Samples") calls below do not; a name
                // that matches only in another casing gets -1 there, so Substring throws and the
                // outer catch logs it.
                if (streamName.ToLower().Contains("samples"))
                {
                    try
                    {
                        // For a resource named "X.Shell.Samples.Demo.Pages.Home.xaml":
                        // noInitialPath is "Samples.Demo.Pages.Home.xaml", noFileName
                        // "Samples.Demo.Pages.Home", fileName "Home", extension ".xaml" and
                        // noProjectName "Samples.Demo.Pages".
                        string noInitialPath = streamName.Substring(streamName.IndexOf("Samples"), streamName.Length - streamName.IndexOf("Samples"));
                        string noFileName = noInitialPath.Substring(0, noInitialPath.LastIndexOf("."));
                        string fileName = noFileName.Substring(noFileName.LastIndexOf(".") + 1, noFileName.Length - noFileName.LastIndexOf(".") - 1);
                        string extension = streamName.Substring(streamName.LastIndexOf("."), streamName.Length - streamName.LastIndexOf("."));

                        string noProjectName = noInitialPath.Substring(0, noInitialPath.LastIndexOf(fileName) - 1);

                        // Every dot of noProjectName becomes a separator, so the example gives
                        // <settings>/Samples/Demo/Pages.
                        string folderToCreate = AppConfig.ApplicationSettingsPath + FileExtensions.Separator + noProjectName.Replace(".", FileExtensions.Separator);

                        // Only the first two segments form the project folder,
                        // <settings>/Samples/Demo in the example; a name with just one segment
                        // before the file name makes Split('.')[1] throw, which the outer catch
                        // logs.
                        var topLevelFolderName = AppConfig.ApplicationSettingsPath + FileExtensions.Separator + noProjectName.Split('.')[0] + FileExtensions.Separator + noProjectName.Split('.')[1];

                        if (!DirectoryInfoExtensions.Exists(topLevelFolderName, true) || newFolders.Contains(topLevelFolderName))  // We haven't created the example project.  We should just to make sure we have the latest.
                        {
                            // A project folder already listed in the profile is never written here
                            // again, even when it is missing from disk.
                            if (!projectFolders.Contains(topLevelFolderName))   // User hasn't touched example project.  We should just to make sure we have the latest.
                            {
                                if (!newFolders.Contains(topLevelFolderName))
                                {
                                    newFolders.Add(topLevelFolderName);
                                }
                                if (!DirectoryInfoExtensions.Exists(folderToCreate, true))
                                {
                                    try
                                    {
                                        Directory.CreateDirectory(folderToCreate);
                                    }
                                    catch (Exception ex)
                                    {
                                        _Log.Error(ex, "Unable to create sample folder {0}", folderToCreate);
                                    }
                                }
                                string fileToCreate = folderToCreate + FileExtensions.Separator + fileName + extension;
                                // Existing files are left as they are, so changes made to an
                                // extracted sample survive later runs.
                                if (!File.Exists(fileToCreate))
                                {
                                    try
                                    {
                                        byte[] buffer = ReadBytesFromStream(streamName);
                                        File.WriteAllBytes(fileToCreate, buffer);
                                    }
                                    catch (Exception ex)
                                    {
                                        _Log.Error(ex, "Unable to create sample file {0}", fileToCreate);
                                    }
                                }
                            }
                        }
                        else if (DirectoryInfoExtensions.Exists(topLevelFolderName, true) && !projectFolders.Contains(topLevelFolderName))
                        {
                            // An existing project folder not yet in the profile is marked without
                            // writing this resource; later resources of the same project then pass
                            // the newFolders check above and fill in only missing files.
                            newFolders.Add(topLevelFolderName);
                        }

                    }
                    catch (Exception ex)
                    {
                        _Log.Error(ex, "Unable to create sample ");
                    }

                }
            }

            // Runs once after the loop even when nothing was marked, so UpdateUserProfile is
            // called on every CreateSamples call.
            UpdateProfileWithGeneratedSamples(newFolders);
        }

        /// <summary>
        /// Matches "samples." plus the lowercased id anywhere in the lowercased name, so id "Demo"
        /// also matches a project named "Demo2"; a null id throws before the loop, outside any try.
        /// </summary>
        public void EnsureSampleExists(string sampleId)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] streamNames = asm.GetManifestResourceNames();
            var sampleIdMatch = "samples." + sampleId.ToLower();
            foreach (var streamName in streamNames)
            {
                if (streamName.ToLower().Contains(sampleIdMatch))
                {
                    try
                    {
                        string noInitialPath = streamName.Substring(streamName.IndexOf("Samples"), streamName.Length - streamName.IndexOf("Samples"));
                        string noFileName = noInitialPath.Substring(0, noInitialPath.LastIndexOf("."));
                        string fileName = noFileName.Substring(noFileName.LastIndexOf(".") + 1, noFileName.Length - noFileName.LastIndexOf(".") - 1);
                        string extension = streamName.Substring(streamName.LastIndexOf("."), streamName.Length - streamName.LastIndexOf("."));

                        string noProjectName = noInitialPath.Substring(0, noInitialPath.LastIndexOf(fileName) - 1);

                        string folderToCreate = AppConfig.ApplicationSettingsPath + FileExtensions.Separator + noProjectName.Replace(".", FileExtensions.Separator);
                        bool folderExists = true;

                        if (!DirectoryInfoExtensions.Exists(folderToCreate, true))
                        {
                            try
                            {
                                Directory.CreateDirectory(folderToCreate);
                            }
                            catch (Exception ex)
                            {
                                folderExists = false;
                                _Log.Error(ex, "Unable to create sample folder {0}", folderToCreate);
                            }
                        }
                        if (folderExists)
                        {
                            string fileToCreate = folderToCreate + FileExtensions.Separator + fileName + extension;
                            if (!File.Exists(fileToCreate))
                            {
                                try
                                {
                                    byte[] buffer = ReadBytesFromStream(streamName);
                                    File.WriteAllBytes(fileToCreate, buffer);
                                }
                                catch (Exception ex)
                                {
                                    _Log.Error(ex, "Unable to create sample file {0}", fileToCreate);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        _Log.Error(ex, "Unable to create sample ");
                    }

                }
            }
        }

        /// <summary>
        /// Adds each folder that is not listed yet, so no duplicates are added, then calls
        /// UpdateUserProfile with all four arguments null.
        /// </summary>
        private void UpdateProfileWithGeneratedSamples(IEnumerable<string> generatedFolders)
        {
            foreach (var folder in generatedFolders)
            {
                if (!_environmentServices.UserRoot.Profile.SampleProjectsFolders.Contains(folder))
                {
                    _environmentServices.UserRoot.Profile.SampleProjectsFolders.Add(folder);
                }
            }

            _environmentServices.UpdateUserProfile(null, null, null, null);
        }

        /// <summary>
        /// Sizes the buffer to the resource's full length and fills it with one Read call; if the
        /// name resolves to no resource, the stream is null, reading Length throws and the caller's
        /// catch logs it.
        /// </summary>
        private byte[] ReadBytesFromStream(string streamName)
        {
            using (Stream resource = this.GetType().Assembly.GetManifestResourceStream(streamName))
            {
                byte[] buffer = new byte[resource.Length];
                resource.Read(buffer, 0, (int)resource.Length);
                return buffer;
            }
        }
    }
}
