/*
 * Typed form of the definition: its Get and Bind hide the inherited untyped ones, so implementers
 * must supply both.
 */
using System.ComponentModel;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Expressions
{
    public interface ICalculatedProperty<in TModel, TValue> : ICalculatedPropertyDefinition<TModel> where TModel : DataObject
    {
        DataProperty DataProperty { get; }

        TValue Get(TModel model);

        ICalculatedProperty<TValue> Bind(TModel model);
    }
}
