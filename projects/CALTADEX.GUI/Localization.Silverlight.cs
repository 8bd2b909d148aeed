/*
 * Looks up UI strings in the assembly's StringLibrary resources and exposes them to XAML through
 * an indexer. Each instance registers with LocalizationManager. When the culture changes,
 * CultureChanged raises a change for the indexer, so bindings of the form [Key] fetch their
 * strings again. A separate static method switches the XamGrid's resources between Russian and the
 * defaults.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Resources;


using System.Reflection;

using Infragistics.Controls.Grids;

namespace CALTADEX.GUI
{
    public class Localization : INotifyPropertyChanged, LocalizationManager.ILocalizator
    {
        static ResourceManager _ResManager = null;
        /// <summary>
        /// Created on first use, then shared by all callers.
        /// </summary>
        static ResourceManager ResManager
        {
            get
            {
                if (_ResManager == null)
                {
                    _ResManager = new ResourceManager("CALTADEX.GUI.Localization.StringLibrary", typeof(Localization).Assembly); 
                }
                return _ResManager;
            }
        }

        /// <summary>
        /// A blank key gives an empty string. A key with no resource returns the key with a
        /// "&lt;Not Localized!&gt;" marker, so gaps show on screen. GetString looks the key up for
        /// the current UI culture.
        /// </summary>
        public static string Localize(string Key)
        {
            if (string.IsNullOrWhiteSpace(Key))
                return "";
            string Result = ResManager.GetString(Key);
            if (Result == null)
            {
                Result = Key + "<Not Localized!>";
            }
            return Result;
        }

        /// <summary>
        /// Like Localize, but a missing key comes back unchanged. This suits text that may or may
        /// not be a resource key.
        /// </summary>
        public static string TryLocalize(string Key)
        {
            if (string.IsNullOrWhiteSpace(Key))
                return "";
            string Result = ResManager.GetString(Key);
            if (Result == null)
            {
                Result = Key;
            }
            return Result;
        }

        public Localization()
        {
            // Registered through a weak reference, so registration alone does not keep this
            // instance alive.
            LocalizationManager.RegisterLocalizator(this);
        }

        public string this[string Index]
        {
            get { return Localize(Index); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void CultureChanged()
        {
            if (PropertyChanged == null)
                return;
            // "Item[]" names the indexer, so every indexed binding on this object refreshes.
            PropertyChanged(this, new PropertyChangedEventArgs("Item[]"));
        }

        public static void LocalizeXamGrid()
        {
            // Russian resources are registered only for a Russian UI culture. Any other language
            // unregisters them, which leaves the grid's defaults.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ru")
            {
                XamGrid.RegisterResources("CALTADEX.GUI.Localization.xamGrid_ru", typeof(Localization).Assembly);
            }
            else
            {
                XamGrid.UnregisterResources("CALTADEX.GUI.Localization.xamGrid_ru");
            }
        }
    }
}
