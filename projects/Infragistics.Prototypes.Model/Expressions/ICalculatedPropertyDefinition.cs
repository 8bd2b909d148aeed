/*
 * TModel is contravariant, so a definition written for a base model type also serves derived
 * models.
 */
using System.ComponentModel;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Expressions
{
    public interface ICalculatedPropertyDefinition<in TModel> where TModel : DataObject
    {
        object Get(TModel model);

        ICalculatedProperty Bind(TModel model);
    }
}
