/*
 * Context passed to converters. It exposes the source, target, settings and a validity flag, binds
 * objects with binding definitions, and registers property dependencies, with or without an owner
 * type. Validate takes a validity flag, an object and a calculation delegate, and MarkInvalid is
 * also offered.
 */
using System;
using Infragistics.Models.Data.Bindings.Evaluation;


namespace Infragistics.Models.Data.Bindings
{
    public interface IConvertContext
    {
        object Source { get; }
        object Target { get; }
		
        DataObject Settings { get; }
        bool IsValid { get; }
        void Bind(object source, object target, DataBindingDefinition[] bindingDefinitions);
        T RegisterDependency<T>(T obj, string propertyName);
        T RegisterDependency<T>(T obj, Type propertyOwner, string propertyName);
        TResult Validate<TObj, TResult>(bool isValid, TObj obj, Func<TObj, IConvertContext, TResult> calculateValue);
        void MarkInvalid();
	}
}
