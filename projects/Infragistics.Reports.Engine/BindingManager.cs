/*
 * Applies each binding of a bindable item by parsing its Source expression, evaluating it, and
 * writing the result into the member path named by its Target. ParseSourceExpression stores the
 * parsed form on the binding, so later calls reuse it. The path is walked segment by segment with
 * reflection: earlier segments read a field or property to reach the next target, and the last
 * segment converts the value to the member's type and sets it, or writes a default when the value
 * is null. While the bindings run, the item is given to the culture resolver as its current item,
 * and it is set back to null at the end. Member lookups are cached per type in the instance.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Infragistics.Models.Data;
using Infragistics.Reports.Expressions;

namespace Infragistics.Reports.Engine
{
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IBindingManager))]
    internal sealed class BindingManager : ServiceModelFacade<IBindingManager>, IBindingManager
    {
        #region  Fields

        /// <summary>
        /// Maps a type to its member names and the first MemberInfo found for each name; null
        /// entries are stored too, so a missing member is not searched for again.
        /// </summary>
        readonly Dictionary<Type, Dictionary<string, MemberInfo>> _memberInfoCache;

        #endregion  //Fields

        #region Constructors

        /// <summary>
        /// Composition constructor: the service model comes from the import.
        /// </summary>
        [ImportingConstructor]
        public BindingManager( IServiceModelManager serviceModel )
            : base( serviceModel )
        {
            _memberInfoCache = new Dictionary<Type, Dictionary<string, MemberInfo>>();
        }

        /// <summary>
        /// Builds its own service model from the evaluation context through Create.
        /// </summary>
        public BindingManager( IEvaluationContext evaluationContext )
            : base( Create( evaluationContext ) )
        {
            _memberInfoCache = new Dictionary<Type, Dictionary<string, MemberInfo>>();
        }

        #endregion  //Constructors

        #region  Methods

        public bool ResolveBindings( IBindable item )
        {
            return ResolveBindings( item, false );
        }

        /// <summary>
        /// With onlyPostProcessingBindings true, only bindings whose parsed expression requires
        /// post-processing are applied and the rest are skipped. The return value is true when any
        /// applied binding's expression requires post-processing.
        /// </summary>
        public bool ResolveBindings( IBindable item, bool onlyPostProcessingBindings )
        {
            DataContract.NotNull( item, "item" );

            var bindings = item.Bindings;
            var requiresPostProcessing = false;
            // An item that is not an ILocalizableItem sets the current item to null.
            SetLocalizableItem( item as ILocalizableItem );

            foreach ( var binding in bindings )
            {
                var result = ParseSourceExpression( binding );

                if ( !onlyPostProcessingBindings || ( result.Expression != null && result.Expression.RequiresPostProcessing ) )
                {
                    requiresPostProcessing |= result.Expression != null && result.Expression.RequiresPostProcessing;
                    // Null when the source has parse errors; it then leads to the default value
                    // being written at the last segment.
                    var processedValue = EvaluateExpression( result );
                    var members = ParseMembers( binding );

                    // currentType and target move forward one segment at a time; each segment is
                    // looked up on the declared type produced by the previous one.
                    var currentType = item.GetType();
                    MemberInfo memberInfo = null;
                    object target = item;

                    for ( int i = 0; i < members.Length; i++ )
                    {
                        var member = members[ i ];
                        // Segment "Values[3]" splits into ["Values", "3"], so "Values" is looked up
                        // and "3" becomes the index argument.
                        var arrayElements = member.Split( new[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries );
                        var isIndexedProperty = arrayElements.Length > 1;
                        member = isIndexedProperty ? arrayElements[ 0 ] : member;

                        memberInfo = GetMemberInfo( currentType, member );

                        // An unknown member ends the walk for this binding without writing
                        // anything, and the loop goes on with the next binding.
                        if ( memberInfo == null )
                            break;

                        // A member that is neither a field nor a property leaves target and
                        // currentType unchanged for the next segment.
                        switch ( memberInfo.MemberType )
                        {
                            case MemberTypes.Field:
                                {
                                    var fieldInfo = (FieldInfo)memberInfo;

                                    ProcessField( fieldInfo, i, members.Length, item, binding, ref processedValue, ref target, out currentType );
                                }
                                break;

                            case MemberTypes.Property:
                                {
                                    var propertyInfo = (PropertyInfo)memberInfo;

                                    ProcessProperty( propertyInfo, i, members.Length, item, binding, ref processedValue, ref target, out currentType );
                                }
                                break;
                        }
                    }
                }
            }
            SetLocalizableItem( null );

            return requiresPostProcessing;
        }

        #endregion  //Methods

        #region  Private Methods

        #region Static

        /// <summary>
        /// Preconfigures the evaluation context into a new configuration and builds a service model
        /// from it.
        /// </summary>
        static IServiceModelManager Create( IEvaluationContext evaluationContext )
        {
            var model = new ServiceModelConfiguration();
            model.PreconfigureService( evaluationContext, false );

            return ServiceModelBuilder.Setup( model );
        }

        /// <summary>
        /// Returns a format string only when the item is an Instance.ReportItem whose
        /// RelatedReportItem has a property of the same name marked with FormatPropertyAttribute;
        /// in that case it reads the property named by the attribute. In every other case it
        /// returns an empty string. As a side effect, it records a binding value under the
        /// binding's target name. The recorded type name and raw value are kept only when the
        /// value's type is one of the built-in data types; otherwise both are empty or null.
        /// </summary>
        static string GetFormat( IBindable item, Binding binding, string property, object processedValue )
        {
            string format = string.Empty;
            var ri = item as Infragistics.Reports.Instance.ReportItem;
            if ( ri != null )
            {
                var rrIem = ri.RelatedReportItem;
                var pi = rrIem.GetType().GetProperty( property );
                var fAttr = pi == null ? null : pi.GetCustomAttributes( true ).FirstOrDefault( a => a is FormatPropertyAttribute ) as FormatPropertyAttribute;

                if ( fAttr != null )
                {
                    var fpi = rrIem.GetType().GetProperty( fAttr.FormatPropertyName );

                    // Null when the format property does not hold a string, and Convert handles
                    // null like an empty format.
                    format = fpi.GetValue( rrIem, null ) as string;
                    var pType = processedValue != null ? processedValue.GetType() : null;
                    var typeName = pType != null && IsDragonSerializable( pType ) ? pType.FullName : string.Empty;
                    var locValue = String.IsNullOrEmpty( typeName ) ? (object)null : (object)processedValue;


                    ri.GetBindingValues( true ).RemoveWhere( bindingValue => bindingValue.Name == binding.Target );
                    ri.GetBindingValues( true ).Add( new Infragistics.Reports.Instance.BindingValue { Name = binding.Target, Type = typeName, Value = locValue } );
                }
            }

            return format;
        }

        /// <summary>
        /// True when a public static property of DataBuiltInTypes, inherited ones included, has a
        /// generic type whose first type argument is exactly this type. Non-generic properties
        /// never match, and a null type gives false.
        /// </summary>
        static bool IsDragonSerializable( Type type )
        {
            if ( type == null )
                return false;

            return typeof( Infragistics.Models.Data.DataBuiltInTypes ).GetProperties( System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy ).
                         Any( ppt => ppt.PropertyType.IsGenericType ? ppt.PropertyType.GetGenericArguments()[ 0 ] == type : false );
        }

        /// <summary>
        /// First tries the data object's own default for the member. Otherwise a value-type field
        /// gets its zero-initialized value (0 for int, false for bool) and a reference-type field
        /// gets null.
        /// </summary>
        static void SetDefaultValue( object target, FieldInfo fieldInfo )
        {
            if ( TrySetDragonDefaultValue( target, fieldInfo.Name ) )
                return;

            object defaultFieldValue = null;

            if ( fieldInfo.FieldType.IsValueType )
                defaultFieldValue = Activator.CreateInstance( fieldInfo.FieldType );

            fieldInfo.SetValue( target, defaultFieldValue );
        }

        /// <summary>
        /// Succeeds only for a DataObject target whose data type has a property with this member
        /// name, and returns true after that property sets the default.
        /// </summary>
        static bool TrySetDragonDefaultValue( object target, string memberName )
        {
            var dataObject = target as DataObject;

            if ( dataObject != null )
            {
                var ppt = dataObject.GetDataType().GetProperty( memberName, true, false );

                if ( ppt != null )
                {
                    ppt.SetDefaultValue( dataObject );

                    return true;
                }
            }

            return false;
        }

        static void SetDefaultValue( object target, PropertyInfo propertyInfo )
        {
            if ( TrySetDragonDefaultValue( target, propertyInfo.Name ) )
                return;

            object defaultPropertyValue = null;

            if ( propertyInfo.PropertyType.IsValueType )
                defaultPropertyValue = Activator.CreateInstance( propertyInfo.PropertyType );

            propertyInfo.SetValue( target, defaultPropertyValue, null );
        }

        /// <summary>
        /// A target of "Style.Margin.Left" gives ["Style", "Margin", "Left"], and "Values[3].Name"
        /// gives ["Values[3]", "Name"]. Empty segments are dropped.
        /// </summary>
        static string[] ParseMembers( Binding binding )
        {
            return binding.Target.Split( new[] { '.' }, StringSplitOptions.RemoveEmptyEntries );
        }

        #endregion  //Static

        #region Instance

        /// <summary>
        /// Segment i of count: every segment before the last reads the field to get the next
        /// target, and the last one writes. With count 3, segments 0 and 1 read and segment 2
        /// writes. type is set to the declared field type and is used for the next lookup.
        /// </summary>
        void ProcessField( FieldInfo fieldInfo, int i, int count, IBindable item, Binding binding, ref object processedValue, ref object target, out Type type )
        {
            type = fieldInfo.FieldType;

            if ( i < count - 1 )
                target = fieldInfo.GetValue( target );
            else
            {
                // Conversion runs only when the runtime type differs exactly; Convert returns a
                // value of a derived type unchanged.
                if ( processedValue != null && processedValue.GetType() != type )
                    processedValue = Convert( type, processedValue, GetFormat( item, binding, fieldInfo.Name, processedValue ) );

                // Null here means either that evaluation gave no value or that Convert failed.
                if ( processedValue == null )
                    SetDefaultValue( target, fieldInfo );
                else
                    fieldInfo.SetValue( target, ( "String".Equals( type.Name ) ) ? processedValue.ToString() : processedValue );
            }
        }

        /// <summary>
        /// Works like ProcessField but also supports indexers. It splits the target again to get
        /// the bracket arguments of segment i, so "Values[3]" passes the index list ["3"] and
        /// "Cells[1][2]" passes ["1", "2"]. The arguments are passed as strings.
        /// </summary>
        void ProcessProperty( PropertyInfo propertyInfo, int i, int count, IBindable item, Binding binding, ref object processedValue, ref object target, out Type type )
        {
            type = propertyInfo.PropertyType;

            var arrayElements = ParseMembers( binding )[ i ].Split( new[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries );
            var isIndexedProperty = arrayElements.Length > 1;

            if ( i < count - 1 )
                target = propertyInfo.GetValue( target, isIndexedProperty ? arrayElements.Skip( 1 ).Cast<object>().ToArray() : null );
            else
            {
                if ( processedValue != null && processedValue.GetType() != type )
                    processedValue = Convert( type, processedValue, GetFormat( item, binding, propertyInfo.Name, processedValue ) );

                if ( processedValue == null )
                    SetDefaultValue( target, propertyInfo );
                else
                    propertyInfo.SetValue( target, processedValue, isIndexedProperty ? arrayElements.Skip( 1 ).Cast<object>().ToArray() : null );
            }
        }

        void SetLocalizableItem( ILocalizableItem item )
        {
            // Nothing is set when no culture resolver is configured.
            if ( this.EvaluationContext.Globals.CultureResolver != null )
                this.EvaluationContext.Globals.CultureResolver.CurrentItem = item;
        }

        /// <summary>
        /// Converts a value to the target member type. Enums parse case-insensitively. Strings are
        /// formatted with the report culture. Boolean, Color, Measure and Thickness are parsed from
        /// the value's string form. Any other type is returned unchanged when the value is already
        /// of it, and otherwise changed to it, so a double bound to an integer member becomes an
        /// integer. Parse and change failures return null, and the caller then writes the default
        /// value.
        /// </summary>
        object Convert( Type type, object value, string formatString )
        {
            try
            {
                var culture = EvaluationContext.Globals.Culture;

                // Enums are checked before the name switch, so an enum whose simple name matches a
                // case there is still parsed as an enum.
                if ( type.IsEnum )
                    return Enum.Parse( type, value.ToString(), true );

                // Matching uses the simple type name only, not the namespace.
                switch ( type.Name )
                {
                    case "String":
                        {
                            if ( string.IsNullOrEmpty( formatString ) )
                            {
                                if ( value is DateTime )
                                {
                                    var date = (DateTime)value;

                                    // With no format, a DateTime is formatted through the
                                    // culture's DateTimeFormat, which gives that culture's general
                                    // date and time pattern.
                                    return date.ToString( culture.DateTimeFormat );
                                }
                                else
                                    return System.Convert.ToString( value, culture );
                            }
                            else
                            {
                                try
                                {
                                    // With format "N2", the value 1234.5 and the en-US culture,
                                    // the result is "1,234.50". A bad format gives an empty
                                    // string, not null, so the member receives "" and not its
                                    // default.
                                    return string.Format( culture, "{0:" + formatString + "}", value );
                                }
                                catch ( FormatException )
                                {
                                    return string.Empty;
                                }
                            }
                        }

                    case "Boolean":
                        return bool.Parse( value.ToString() );

                    case "Color":
                        return new Color( value.ToString() );

                    case "Measure":
                        return new Measure( value.ToString() );

                    case "Thickness":
                        return new Thickness( value.ToString() );
                }

                if ( !type.IsInstanceOfType( value ) )
                    return System.Convert.ChangeType( value, Nullable.GetUnderlyingType( type ) ?? type, culture );
            }
            catch ( ArgumentException )
            {
                return null;
            }
            catch ( FormatException )
            {
                return null;
            }
            catch ( InvalidCastException )
            {
                return null;
            }
            catch ( OverflowException )
            {
                return null;
            }

            // Reached when the value already fits the target type.
            return value;
        }

        /// <summary>
        /// The parse result is stored on the binding the first time, and later calls return it
        /// without parsing again. A result that has errors is stored as well.
        /// </summary>
        ParseResult ParseSourceExpression( Binding binding )
        {
            var result = Infragistics.Reports.Binding.GetExpression( binding ) as ParseResult;

            if ( result == null )
            {
                var parser = new ExpressionParser( EvaluationContext );
                result = parser.ParseExpression( binding.Source, false );
                Infragistics.Reports.Binding.SetExpression( binding, result );
            }

            return result;
        }

        /// <summary>
        /// Returns null when there are parse errors or no expression, without evaluating anything.
        /// </summary>
        object EvaluateExpression( ParseResult parseResult )
        {
            if ( !parseResult.Errors.Any() && parseResult.Expression != null )
            {
                var evaluationResult = ExpressionEvaluator.Evaluate( parseResult.Expression );
                return evaluationResult.Value;
            }

            return null;
        }

        /// <summary>
        /// GetMember with no flags searches public instance and static members by their exact,
        /// case-sensitive name, and the first match is taken. An unknown name caches and returns
        /// null.
        /// </summary>
        MemberInfo GetMemberInfo( Type type, string member )
        {
            Dictionary<string, MemberInfo> memberInfoDictionary;

            if ( _memberInfoCache.TryGetValue( type, out memberInfoDictionary ) )
            {
                MemberInfo memberInfo;

                if ( memberInfoDictionary.TryGetValue( member, out memberInfo ) )
                    return memberInfo;
                else
                {
                    memberInfo = type.GetMember( member ).FirstOrDefault();
                    memberInfoDictionary.Add( member, memberInfo );

                }
            }
            else
            {
                var memberInfo = type.GetMember( member ).FirstOrDefault();
                memberInfoDictionary = new Dictionary<string, MemberInfo> { { member, memberInfo } };
                _memberInfoCache.Add( type, memberInfoDictionary );
            }

            return memberInfoDictionary[ member ];
        }

        #endregion  //Instance

        #endregion  //Private Methods
    }
}
