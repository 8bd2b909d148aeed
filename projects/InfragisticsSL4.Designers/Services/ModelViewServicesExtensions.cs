using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// The typed form of <see cref="IModelViewServices.GetModelsAt"/> the designers call.
    /// </summary>
    public static class ModelViewServicesExtensions
    {
        /// <summary>
        /// The models of type T under the host position that pass the condition, topmost first.
        /// </summary>
        public static IEnumerable<T> GetModelsAt<T>(this IModelViewServices services, Point hostPosition, Func<DataObject, bool> acceptCondition = null)
        {
            return services.GetModelsAt(hostPosition, acceptCondition).OfType<T>();
        }
    }
}
