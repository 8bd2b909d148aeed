/*
 * Builds a run-only dynamic assembly holding a public type named DynamicRecord derived from
 * DynamicClassBase, and adds fields to it with get and set accessors written in IL. Properties
 * have to be added through GenerateDynamicProperty before the caller creates the type from the
 * builder.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Provides helper methods for creation of dynamic data types.
    /// </summary>
    internal static class DynamicDataTypeHelper
    {
        /// <summary>
        /// Generates dynamic data type builder.
        /// </summary>
        /// <returns>Type builder.</returns>
        public static TypeBuilder GenerateDynamicDataTypeBuilder()
        {
            AssemblyName aName = new AssemblyName { Name = "dataAssembly" };
            // Each call defines a new assembly in the current application domain, so each returns
            // a distinct DynamicRecord type builder.
            AssemblyBuilder ab = Thread.GetDomain().DefineDynamicAssembly(aName, AssemblyBuilderAccess.Run);
            ModuleBuilder mb = ab.DefineDynamicModule("dataModule");

            return mb.DefineType("DynamicRecord", TypeAttributes.Public, typeof(DynamicClassBase));
        }

        /// <summary>
        /// Generates dynamic property within specified type builder.
        /// </summary>
        /// <param name="typeBuilder">Data type builder.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="fieldType">Type of the field.</param>
        public static void GenerateDynamicProperty(TypeBuilder typeBuilder, string fieldName, System.Type fieldType)
        {
            DataContract.NotNull(typeBuilder, "typeBuilder");
            DataContract.NotNull(fieldName, "fieldName");
            DataContract.NotNull(fieldType, "fieldType");

            // The backing field is private and named with an underscore before the field name.
            FieldBuilder fieldBuilder = typeBuilder.DefineField("_" + fieldName, fieldType, FieldAttributes.Private);
            PropertyBuilder propertyBuilder =
                typeBuilder.DefineProperty(fieldName, PropertyAttributes.None, fieldType, new Type[] { fieldType });

            MethodBuilder valueGetMethodDef = typeBuilder.DefineMethod("get_value",
                 MethodAttributes.Public | MethodAttributes.HideBySig,
                 fieldType,
                 Type.EmptyTypes);

            ILGenerator valueGetIL = valueGetMethodDef.GetILGenerator();
            // The getter loads `this`, reads the backing field and returns its value.
            valueGetIL.Emit(OpCodes.Ldarg_0);
            valueGetIL.Emit(OpCodes.Ldfld, fieldBuilder);
            valueGetIL.Emit(OpCodes.Ret);

            MethodBuilder valueSetMethodDef = typeBuilder.DefineMethod("set_value",
                MethodAttributes.Public | MethodAttributes.HideBySig,
               null,
               new Type[] { fieldType });

            ILGenerator valueSetIL = valueSetMethodDef.GetILGenerator();
            // The setter loads `this` and the value argument, then stores the value into the
            // backing field.
            valueSetIL.Emit(OpCodes.Ldarg_0);
            valueSetIL.Emit(OpCodes.Ldarg_1);
            valueSetIL.Emit(OpCodes.Stfld, fieldBuilder);
            valueSetIL.Emit(OpCodes.Ret);

            // The accessors are linked to the property here, which lets reflection reach them
            // through the property.
            propertyBuilder.SetGetMethod(valueGetMethodDef);
            propertyBuilder.SetSetMethod(valueSetMethodDef);
        }
    }
}
