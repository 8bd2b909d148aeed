using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Methods;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using Clone;

    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SceneCondition : CommandCondition
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "SceneCondition", DataTypeKind.Class, typeof(SceneCondition), typeof(CommandCondition), null, t => new SceneCondition(), LoadTypeMembers, null);
        public static readonly DataProperty SceneProperty = DataProperty.Create(DataTypeInstance, "Scene", typeof(string), string.Empty, DataPropertyFlags.None);

        private string _scene;

        public SceneCondition()
        {
            Initialize();
        }

        public SceneCondition(string scene)
        {
            Scene = scene;
        }

        public string Scene
        {
            get { return _scene; }
            set
            {
                if (_scene != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Scene");
                    DataObjectImpl.SetValue<string>(this, SceneProperty, value, null, ref _scene);
                }
            }
        }

        public override bool Matches(CommandCondition condition)
        {
            SceneCondition typedCondition = condition as SceneCondition;
            return ((typedCondition != null) && (typedCondition.Scene == Scene));
        }

        public override bool Matches(CommandExecuteContext context)
        {
            SceneAppliedEventArgs args = context.Arguments as SceneAppliedEventArgs;
            return ((args != null) && (args.Scene == Scene));
        }

        private void Initialize()
        {
            Scene = string.Empty;
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(SceneProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(SceneProperty, _scene);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop.Name.Length == 5 && (object)prop == SceneProperty)
                return Scene;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop.Name.Length == 5 && (object)prop == SceneProperty)
            {
                Scene = (string)value;
                return;
            }
            base.SetValue(prop, value);
        }
    }
}
