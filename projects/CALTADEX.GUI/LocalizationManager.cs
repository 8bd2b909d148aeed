/*
 * Keeps weak references to objects that need culture-change notice. ChangeCulture adjusts the
 * culture's short date pattern and installs it as the current thread's culture and UI culture. It
 * then calls CultureChanged on each registered object that is still alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace CALTADEX.GUI
{
    public static class LocalizationManager
    {
        public interface ILocalizator
        {
            void CultureChanged();
        }

        /// <summary>
        /// Weak references let registered objects be garbage-collected. Dead entries are pruned
        /// whenever a new object registers.
        /// </summary>
        private static List<WeakReference> Localizators = new List<WeakReference>();

        public static void RegisterLocalizator(ILocalizator Localizator)
        {
            //Удаляем невалидные элементы:
            for (int i = Localizators.Count - 1; i >= 0; i--)
                if (!Localizators[i].IsAlive)
                {
                    // The loop walks backwards, so each RemoveAt leaves the indices still to be
                    // visited valid.
                    Localizators.RemoveAt(i);
                    if (i == Localizators.Count)
                        break;
                }
            //Регистрируем синхронизатор:
            Localizators.Add(new WeakReference(Localizator));
        }

        public static void ChangeCulture(CultureInfo NewCulture)
        {
            // Only Russian and English get a fixed short date pattern; other cultures keep theirs.
            // The CultureInfo passed in is modified in place.
            switch (NewCulture.TwoLetterISOLanguageName)
            {
                case "ru":
                    NewCulture.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
                    break;
                case "en":
                    NewCulture.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
                    break;
            }

            // The cultures are set before notifying, so lookups made inside CultureChanged already
            // see the new culture. Only the calling thread is changed.
            System.Threading.Thread.CurrentThread.CurrentCulture = NewCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = NewCulture;

            // A target collected since registration yields null and is skipped.
            foreach (WeakReference Localizator in Localizators)
            {
                ILocalizator Loc = Localizator.Target as ILocalizator;
                if (Loc != null)
                    Loc.CultureChanged();
            }
        }
    }
}
