using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Infragistics.Olap
{
    /// <summary>
    /// Builds one runtime type in a run-only dynamic assembly. The assembly, module and type
    /// builders are created again once a type has been generated, so each GenerateType call
    /// gets a TypeBuilder that is not yet sealed.
    /// </summary>
    public class DynamicTypeBuilder 
    {
        private TypeAttributes _attributes = TypeAttributes.Public;
        private bool _initialized = false;

        public string DynamicAssemblyName
        {
            get;
            set;
        }
        
        public string DynamicTypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Must be set before GenerateType is called, because Initialize reads it when it creates the type.
        /// </summary>
        public TypeAttributes Attributes
        {
            set
            {
                _attributes = value;
            }

            get
            {
                return _attributes;
            }
        }

        public AssemblyName AssemblyName
        {
            get;
            private set;
        }

        public AssemblyBuilder AssemblyBuilder
        {
            get;
            private set;
        }

        public ModuleBuilder ModuleBuilder
        {
            get;
            private set;
        }

        public TypeBuilder TypeBuilder
        {
            get;
            private set;
        }

        /// <summary>
        /// DynamicAssemblyName and DynamicTypeName must be set before this runs. The assembly,
        /// module and type are created on the first call and again after the type has been created.
        /// </summary>
        private void Initialize()
        {
            if (!_initialized || this.TypeBuilder.IsCreated())
            {
                this.AssemblyName = new AssemblyName(this.DynamicAssemblyName);
                this.AssemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(this.AssemblyName, AssemblyBuilderAccess.Run);
                this.ModuleBuilder = this.AssemblyBuilder.DefineDynamicModule(this.AssemblyName.Name);
                this.TypeBuilder = this.ModuleBuilder.DefineType(this.DynamicTypeName, this.Attributes);
                _initialized = true;
            }
        }

        /// <summary>
        /// Each property gets a private backing field, a getter and an optional setter. A property
        /// named "Price" produces the methods get_Price and set_Price.
        /// </summary>
        public System.Type GenerateType(IList<DynamicTypePropertyInfo> properties)
        {
            Initialize();

            MethodAttributes getSetAttr = MethodAttributes.Public |
                                          MethodAttributes.SpecialName |
                                          MethodAttributes.HideBySig;

            foreach (DynamicTypePropertyInfo p in properties)
            {
                // A duplicate field or property name in the list is not checked here.
                FieldBuilder field = this.TypeBuilder.DefineField(p.FieldName, p.PropertyType, FieldAttributes.Private);
                PropertyBuilder property = this.TypeBuilder.DefineProperty(p.PropertyName, PropertyAttributes.HasDefault, p.PropertyType, null);
                
                // The property set and property get methods require a special set of attributes.
                MethodBuilder currGetPropMthdBldr = this.TypeBuilder.DefineMethod("get_" + p.PropertyName, getSetAttr, p.PropertyType, Type.EmptyTypes);
                ILGenerator getIL = currGetPropMthdBldr.GetILGenerator();

                // Pushes this, loads the backing field and returns it.
                getIL.Emit(OpCodes.Ldarg_0);
                getIL.Emit(OpCodes.Ldfld, field);
                getIL.Emit(OpCodes.Ret);

                property.SetGetMethod(currGetPropMthdBldr);

                // Without a setter the property stays read-only, and its field can only be written
                // through reflection.
                if (p.HasSetter)
                {
                    MethodBuilder currSetPropMthdBldr = this.TypeBuilder.DefineMethod("set_" + p.PropertyName, getSetAttr, null, new Type[] { p.PropertyType });
                    ILGenerator setIL = currSetPropMthdBldr.GetILGenerator();

                    // Pushes this and the value argument, then stores the value into the backing
                    // field.
                    setIL.Emit(OpCodes.Ldarg_0);
                    setIL.Emit(OpCodes.Ldarg_1);
                    setIL.Emit(OpCodes.Stfld, field);
                    setIL.Emit(OpCodes.Ret);

                    property.SetSetMethod(currSetPropMthdBldr);
                }

                foreach (var a in p.DynamicCustomAttributeBuilders)
                {
                    var attrBuilder = a.Build();

                    property.SetCustomAttribute(attrBuilder);
                }
            }

            //Generate our type
            Type generetedType = this.TypeBuilder.CreateType();

            return generetedType;
        }
    }
}
