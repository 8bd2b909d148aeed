/*
 * Runs the application as a single instance through the Visual Basic application framework. The
 * first launch creates NativeHost as the main form, and later launches hand their command line to
 * it so it opens the given file. Startup installs a resolver for DLLs embedded as resources, then
 * sets up file logging.
 */
using System;
using System.IO;
using System.Reflection;

using Microsoft.VisualBasic.ApplicationServices;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Win
{
    public class SingleInstanceController : WindowsFormsApplicationBase
    {
        public SingleInstanceController(string startupParam = null) {
            IsSingleInstance = true;
            _startupParam = startupParam;
            StartupNextInstance += OnStartupNextInstance;
        }

        public void OnStartupNextInstance(object sender, StartupNextInstanceEventArgs e) {
            var mainForm = MainForm as NativeHost;
            // Uses the second command-line entry, and only when there are at least two entries.
            if (mainForm != null && e.CommandLine.Count > 1) {
                mainForm.OpenFile(e.CommandLine[1]);
            }
        }

        protected override void OnCreateMainForm() {
            MainForm = new NativeHost(_startupParam);
        }

        protected override bool OnStartup(StartupEventArgs eventArgs) {
            // Registered before logging setup and base startup so that assemblies they need can
            // come from resources. A request for Foo, Version=... looks up
            // Infragistics.Prototypes.Shell.Win.Assemblies.Foo.dll, and the handler returns null
            // when no such resource exists.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => {
                var assemblyResourceName = AssembliesRootNamespace + "." + new AssemblyName(args.Name).Name + ".dll";
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyResourceName)) {
                    if (stream == null) {
                        return null;
                    }
                    var assemblyData = new Byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    return Assembly.Load(assemblyData);
                }
            };
            try {
                RegisterLogging();
            } catch (Exception e) {
                Console.Error.WriteLine("Unable to register logging: {0}", e);
            }

            return base.OnStartup(eventArgs);
        }

        private static void RegisterLogging() {
            // Does nothing when no log folder is configured. Otherwise the file writer is created
            // with 10485760, which is 10 × 1024 × 1024.
            if (AppConfig.LogFolder != null) {
            if (!Directory.Exists(AppConfig.LogFolder))
                Directory.CreateDirectory(AppConfig.LogFolder);
          
            var fileWriter = new FileWriter(new FileInfo(AppConfig.LogFile), 10485760);
            LogFactory.DefaultConfiguration.Update(AppConfig.LogLevel, fileWriter);
        }
        }

        private const string AssembliesRootNamespace = "Infragistics.Prototypes.Shell.Win.Assemblies";
        private readonly string _startupParam;
    }
}
