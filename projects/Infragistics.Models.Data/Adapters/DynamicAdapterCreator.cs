using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Infragistics.Models.Data.Adapters
{
  /// <summary>
  /// Creates dynamic adapter instances at runtime given a source type and a target interface type
  /// </summary>
  public static class DynamicAdapterCreator
  {
    #region Private Members

    private static ModuleBuilder _Builder;

    #endregion //Private Members

    #region Methods

    /// <summary>
    /// Creates a dynamic adapter class at runtime for the specified interface type and source type
    /// </summary>
    /// <typeparam name="T">The interface to which the adapter should adapt the instance</typeparam>
    /// <param name="source">The instance that gets adapted</param>
    /// <param name="newTypeName">The name for the dynamic adapter type</param>
    /// <param name="typeAttributes">The typeAttributes to apply to the dynamic adapater type</param>
    /// <returns>An instance that provides the target interface to the source instance</returns>
    /// <remarks>
    /// <para>If source implements T, then the source will be returned without alteration.</para>
    /// <para>Source should not be the type of a dynamic adapter as it will not be bale to get the correct target type.</para>
    /// </remarks>
    public static T Adapt<T>(object source, string newTypeName = null, Type[] typeAttributes = null) where T : class
    {
      if ( !typeof(T).IsInterface )
        throw new ArgumentException(SR.AdaptTypeMustBeAnInterface("T"));

      // When the source already implements T it is returned as is, and no type is generated.
      T adapter = source as T;

      // Check  to see if source implements interface T directly and return source if it does
      if (adapter != null)
      {
        return adapter;
      }

      Type adaptedType = source.GetType();

      var builder = GetModuleBuilder();

      string newType = newTypeName ?? adaptedType.Name + "AdapterTo" + typeof(T).Name;

      // Generated types are cached by name in the shared module, so a second call with the same
      // name reuses the first type even if the source type differs.
      Type dynamicType = builder.Assembly.GetType(newType, false);

      // Type hasn't been created yet
      if (dynamicType == null)
      {
        // The emitted type derives from DynamicAdapter so every generated method can reach the
        // wrapped object through the Adapted property.
        TypeBuilder typeBuilder = builder.DefineType(newType, TypeAttributes.Public, typeof(DynamicAdapter), new Type[] { typeof(T) });

        typeBuilder.AddInterfaceImplementation(typeof(T));

        // Apply the specified attributes
        if (typeAttributes != null)
        {
          for (int i = 0; i < typeAttributes.Length; i++)
          {
            // Each attribute type needs a public parameterless constructor, and no property or
            // field values are set on it.
            typeBuilder.SetCustomAttribute(new CustomAttributeBuilder(typeAttributes[i].GetConstructor(Type.EmptyTypes), new object[0]));
          }
        }

        // Implement the methods of the interface
        foreach (var method in typeof(T).GetMethods())
        {
          var parameters = method.GetParameters();

          Type[] parameterTypes = new Type[parameters.Length];
          for (int ii = 0; ii < parameters.Length; ii++)
          {
            parameterTypes[ii] = parameters[ii].ParameterType;
          }

          var methodBuilder = typeBuilder.DefineMethod(method.Name,
                                                       MethodAttributes.Public | MethodAttributes.Virtual,
                                                       method.ReturnType,
                                                       parameterTypes);

          var generator = methodBuilder.GetILGenerator();

          generator.Emit(OpCodes.Ldarg_0);                                                                      // Push this on the stack
          generator.Emit(OpCodes.Callvirt, typeof(DynamicAdapter).GetProperty("Adapted").GetGetMethod());       // Get the Adapted object from the baseclass property
          // The cast fixes the generated type to the runtime type of the first source; a later
          // source of another type under the same name fails this cast when a method is called.
          generator.Emit(OpCodes.Castclass, adaptedType);                                                       // Cast the temporary adapted object result to the adapted type

          // Create the method and send along the correct arguments
          for (int iii = 1; iii < parameters.Length + 1; iii++)
          {
            // Argument 0 is the adapter itself, so the interface arguments are 1 through
            // parameters.Length, pushed after the cast source instance.
            generator.Emit(OpCodes.Ldarg, (short)iii);
          }

          // The source must expose a public method with the same name and exact parameter types;
          // otherwise a MissingMethodException is thrown, and nothing of the type is created.
          MethodInfo methodOnAdapted = adaptedType.GetMethod(method.Name, parameterTypes);

          if (methodOnAdapted == null)
            throw new MissingMethodException(SR.AdaptSourceTypeMissingMethod(adaptedType.FullName, adaptedType.Name));

          if (method.IsVirtual)
          {
            generator.Emit(OpCodes.Callvirt, methodOnAdapted);
          }
          else
          {
            generator.Emit(OpCodes.Call, methodOnAdapted);
          }

          generator.Emit(OpCodes.Ret);
        }

        dynamicType = typeBuilder.CreateType();
      }

      // Now return the type of the interface, with the properties hooked up to wrap the source
      DynamicAdapter dynamicAdapter = (DynamicAdapter)Activator.CreateInstance(dynamicType);
      dynamicAdapter.Adapted = source;
      return dynamicAdapter as T;
    }

    /// <summary>
    /// Gets (or creates) the module builder used to create the dynamic types.
    /// </summary>
    /// <returns>The module builder for the dynamic adapter types.</returns>
    private static ModuleBuilder GetModuleBuilder()
    {
      // The module is created once per AppDomain and reused; the null check is not guarded against
      // two threads at once.
      if (_Builder == null)
      {
        // Setup the assebly explictly
        string name = typeof(DynamicAdapterCreator).Namespace + ".DynamicAdapters";

        AssemblyName assemblyName = new AssemblyName(name);

        AssemblyBuilder assemblyBuilder = System.AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);

        _Builder = assemblyBuilder.DefineDynamicModule(typeof(DynamicAdapterCreator).Namespace + ".DynamicAdapters.dll");
      }

      return _Builder;
    }

    #endregion //Methods
  }
}
