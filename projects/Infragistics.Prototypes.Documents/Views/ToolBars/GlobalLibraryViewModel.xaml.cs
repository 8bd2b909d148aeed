/*
 * Wraps one library file found in the global folder for display in a list, exposing its name
 * without extension and an Import command. Running Import records an analytics event and then
 * passes this item's File to the import callback supplied by the creator.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.ScreenpartLibraries;

namespace Infragistics.Prototypes.Documents.Views.ToolBars {
    public class GlobalLibraryViewModel {
        public GlobalLibraryViewModel(File file, Action<File> import) {
            File = file;
            Import = new RelayCommand(() => {
                AnalyticsTracker.Track(AnalyticsTracker.CScreenpartsToolbox, AnalyticsTracker.AScreenpartLibraryImportFromGlobalFolder);
                import(File);
            });
            Name = file.NameWithoutExtension;
        }

        public ICommand Import { get; private set; }
        public string Name { get; private set; }
        public File File { get; private set; }
    }
}
