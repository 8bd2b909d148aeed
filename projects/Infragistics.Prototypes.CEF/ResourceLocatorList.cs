/*
 * Tries its locators in the order given to the constructor and returns the first non-null stream.
 * It returns null when every locator returns null, or when the list is empty.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.CEF {
    /// <summary>
    /// IResourceLocator that combines several locators.
    /// </summary>
    public class ResourceLocatorList : IResourceLocator {

        #region Fields

        private readonly List<IResourceLocator> _locators;

        #endregion // Fields

        #region Constructor

        public ResourceLocatorList(params IResourceLocator[] locators) {
            // ToList copies the arguments, so later changes to the caller's array do not affect
            // the lookup order.
            _locators = locators.ToList();
        }

        #endregion // Constructor
        
        public Stream OpenStream(Uri url) {
            foreach (var resourceLocator in _locators) {
                var stream = resourceLocator.OpenStream(url);
                if (stream != null)
                    return stream;
            }

            return null;
        }
    }
}
