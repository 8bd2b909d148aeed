namespace Infragistics.Models.Data {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    internal class SR {
        
        private static System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static System.Globalization.CultureInfo _resourceCulture;

        internal SR() {
        }

        internal static object InternalSyncObject {
            get {
                if ((object.ReferenceEquals(_internalSyncObject, null))) {
                    object o = new object();
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, o, null);
                }
                return _internalSyncObject;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(_resourceManager, null))) {
                    lock (InternalSyncObject) {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Infragistics.Models.Data.SR", typeof(SR).Assembly);
                            System.Threading.Interlocked.Exchange(ref _resourceManager, temp);
                        }
                    }
                }
                return _resourceManager;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }

        internal static string ActionBindingCannotBeUsedWithActionsWithoutAssociatedEvent(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ActionBindingCannotBeUsedWithActionsWithoutAssociatedEvent", _resourceCulture), arg0);
        }
        
        internal static string ActionNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ActionNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string ActiveTransactionCommitedYouShouldDisposeItBeforeBeginNewOne {
            get {
                return ResourceManager.GetString("ActiveTransactionCommitedYouShouldDisposeItBeforeBeginNewOne", _resourceCulture);
            }
        }
        
        internal static string AdaptSourceTypeMissingMethod(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("AdaptSourceTypeMissingMethod", _resourceCulture), arg0, arg1);
        }
        
        internal static string AdaptTypeMustBeAnInterface(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("AdaptTypeMustBeAnInterface", _resourceCulture), arg0);
        }
        
        internal static string AlreadyHasChangeCountTracker {
            get {
                return ResourceManager.GetString("AlreadyHasChangeCountTracker", _resourceCulture);
            }
        }
        
        internal static string AssemblyCanNotBeLoadedErrorAccessingDeploymentCurrent(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("AssemblyCanNotBeLoadedErrorAccessingDeploymentCurrent", _resourceCulture), arg0);
        }
        
        internal static string AssemblyNotFound(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("AssemblyNotFound", _resourceCulture), arg0);
        }
        
        internal static string BindingBetweenCollectionAndValue(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("BindingBetweenCollectionAndValue", _resourceCulture), arg0, arg1);
        }
        
        internal static string BindingBetweenTwoDependencyObjects {
            get {
                return ResourceManager.GetString("BindingBetweenTwoDependencyObjects", _resourceCulture);
            }
        }
        
        internal static string BindingCanOnlyAttachTheSameNotifyEventsInstanceSeveralTimes {
            get {
                return ResourceManager.GetString("BindingCanOnlyAttachTheSameNotifyEventsInstanceSeveralTimes", _resourceCulture);
            }
        }
        
        internal static string BindingCollectionsNotFound {
            get {
                return ResourceManager.GetString("BindingCollectionsNotFound", _resourceCulture);
            }
        }
        
        internal static string BindingDefinitionUsedWithDifferentObjectTypes(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("BindingDefinitionUsedWithDifferentObjectTypes", _resourceCulture), arg0);
        }
        
        internal static string BindingDependencyPropertyFieldNorPropertyFound(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("BindingDependencyPropertyFieldNorPropertyFound", _resourceCulture), arg0, arg1);
        }
        
        internal static string BindingExpressionAlreadyHasAParent(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("BindingExpressionAlreadyHasAParent", _resourceCulture), arg0);
        }
        
        internal static string BindingNotCompiledForSpecifiedTypes {
            get {
                return ResourceManager.GetString("BindingNotCompiledForSpecifiedTypes", _resourceCulture);
            }
        }
        
        internal static string BindingNotCreatedWithAllowNotifyEvents {
            get {
                return ResourceManager.GetString("BindingNotCreatedWithAllowNotifyEvents", _resourceCulture);
            }
        }
        
        internal static string BindingPropertyNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("BindingPropertyNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string BindingPropertyNotFound(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("BindingPropertyNotFound", _resourceCulture), arg0, arg1);
        }
        
        internal static string BindingUnbalancedDetachNotifyEvent {
            get {
                return ResourceManager.GetString("BindingUnbalancedDetachNotifyEvent", _resourceCulture);
            }
        }
        
        internal static string BindingWithoutADependencyObject {
            get {
                return ResourceManager.GetString("BindingWithoutADependencyObject", _resourceCulture);
            }
        }
        
        internal static string BindNotSupportedInEvaluation {
            get {
                return ResourceManager.GetString("BindNotSupportedInEvaluation", _resourceCulture);
            }
        }
        
        internal static string CannotChangeTheGuidOfADataObjectTrackedByADataDocument {
            get {
                return ResourceManager.GetString("CannotChangeTheGuidOfADataObjectTrackedByADataDocument", _resourceCulture);
            }
        }
        
        internal static string CannotConfigureObjectToTrackChangesUnexpectedBindingFound {
            get {
                return ResourceManager.GetString("CannotConfigureObjectToTrackChangesUnexpectedBindingFound", _resourceCulture);
            }
        }
        
        internal static string CannotGetItemType {
            get {
                return ResourceManager.GetString("CannotGetItemType", _resourceCulture);
            }
        }
        
        internal static string CannotSetAValueOnAReadOnlyProperty(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CannotSetAValueOnAReadOnlyProperty", _resourceCulture), arg0);
        }
        
        internal static string CannotSetCalculatedProperty(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CannotSetCalculatedProperty", _resourceCulture), arg0);
        }
        
        internal static string CannotSetCollectionProperty(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CannotSetCollectionProperty", _resourceCulture), arg0);
        }
        
        internal static string CannotSetParentProperty(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CannotSetParentProperty", _resourceCulture), arg0);
        }
        
        internal static string CannotSetParentPropertyProperty {
            get {
                return ResourceManager.GetString("CannotSetParentPropertyProperty", _resourceCulture);
            }
        }
        
        internal static string CantDetachFromAnUnregisteredParent(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CantDetachFromAnUnregisteredParent", _resourceCulture), arg0);
        }
        
        internal static string CantRegisterAssemblyUnderNameTheAssemblyIsAlreadyRegisteredUnderThatName(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CantRegisterAssemblyUnderNameTheAssemblyIsAlreadyRegisteredUnderThatName", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string CollectionIsReadOnly {
            get {
                return ResourceManager.GetString("CollectionIsReadOnly", _resourceCulture);
            }
        }
        
        internal static string CollectionWithNullValuesNotSupported {
            get {
                return ResourceManager.GetString("CollectionWithNullValuesNotSupported", _resourceCulture);
            }
        }
        
        internal static string CollectionWithNullValuesNotSupportedInProperty(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CollectionWithNullValuesNotSupportedInProperty", _resourceCulture), arg0);
        }
        
        internal static string CommandNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CommandNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string ConverterMustBeAnInstanceOfDataConverter(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ConverterMustBeAnInstanceOfDataConverter", _resourceCulture), arg0, arg1);
        }
        
        internal static string ConvertFromNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ConvertFromNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string ConvertToNotDefined(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ConvertToNotDefined", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string CouldNotFindTokenAt(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CouldNotFindTokenAt", _resourceCulture), arg0);
        }
        
        internal static string CouldntFindDataTypeForType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CouldntFindDataTypeForType", _resourceCulture), arg0);
        }
        
        internal static string CreateInstanceNotSupported(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("CreateInstanceNotSupported", _resourceCulture), arg0);
        }
        
        internal static string DataCollectionMustExposeAOwnerConstructor {
            get {
                return ResourceManager.GetString("DataCollectionMustExposeAOwnerConstructor", _resourceCulture);
            }
        }
        
        internal static string DataContextShouldTrackChangesToSave {
            get {
                return ResourceManager.GetString("DataContextShouldTrackChangesToSave", _resourceCulture);
            }
        }
        
        internal static string DataEventCommandSerializerNotDefined {
            get {
                return ResourceManager.GetString("DataEventCommandSerializerNotDefined", _resourceCulture);
            }
        }
        
        internal static string DataObjectDoesNotSupportTransactions {
            get {
                return ResourceManager.GetString("DataObjectDoesNotSupportTransactions", _resourceCulture);
            }
        }
        
        internal static string DataReferenceNotResolvedAndLoaderNotDefined(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DataReferenceNotResolvedAndLoaderNotDefined", _resourceCulture), arg0);
        }
        
        internal static string DataTypeDoesntHaveAContentProperty(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DataTypeDoesntHaveAContentProperty", _resourceCulture), arg0);
        }
        
        internal static string DataTypeDoesntHaveDataTypeInstanceField(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DataTypeDoesntHaveDataTypeInstanceField", _resourceCulture), arg0, arg1);
        }
        
        internal static string DataTypeIsNotAPrimitiveType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DataTypeIsNotAPrimitiveType", _resourceCulture), arg0);
        }
        
        internal static string DataTypeIsNotComparable(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DataTypeIsNotComparable", _resourceCulture), arg0);
        }
        
        internal static string DataTypeLoaderAlreadyRegistered(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DataTypeLoaderAlreadyRegistered", _resourceCulture), arg0);
        }
        
        internal static string DataTypeNotFound(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DataTypeNotFound", _resourceCulture), arg0, arg1);
        }
        
        internal static string DataTypeNotFoundInXmlNamespace(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DataTypeNotFoundInXmlNamespace", _resourceCulture), arg0, arg1);
        }
        
        internal static string DefaultStoreMustBeSpecifiedWithTrackChanges {
            get {
                return ResourceManager.GetString("DefaultStoreMustBeSpecifiedWithTrackChanges", _resourceCulture);
            }
        }
        
        internal static string DependencyListNotMarkedToUpdate {
            get {
                return ResourceManager.GetString("DependencyListNotMarkedToUpdate", _resourceCulture);
            }
        }
        
        internal static string DependencyPropertyNorGetValueMethodFound(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DependencyPropertyNorGetValueMethodFound", _resourceCulture), arg0, arg1);
        }
        
        internal static string DynamicObjectMustBeUsedWithDynamicTypes {
            get {
                return ResourceManager.GetString("DynamicObjectMustBeUsedWithDynamicTypes", _resourceCulture);
            }
        }
        
        internal static string EmptyTypeNamespaceUriPrefix(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("EmptyTypeNamespaceUriPrefix", _resourceCulture), arg0);
        }
        
        internal static string EnumNameNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("EnumNameNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string EnumTooBigToBinarySerialization(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("EnumTooBigToBinarySerialization", _resourceCulture), arg0);
        }
        
        internal static string EnumValueNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("EnumValueNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string ErrorAccessingDeploymentCurrent {
            get {
                return ResourceManager.GetString("ErrorAccessingDeploymentCurrent", _resourceCulture);
            }
        }
        
        internal static string EventHandlersNotMarkedToRaiseEvent {
            get {
                return ResourceManager.GetString("EventHandlersNotMarkedToRaiseEvent", _resourceCulture);
            }
        }
        
        internal static string EventNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("EventNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string ExpectedColonAtIndex(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ExpectedColonAtIndex", _resourceCulture), arg0);
        }
        
        internal static string ExpectedMethodGetInstanceInWrapperType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ExpectedMethodGetInstanceInWrapperType", _resourceCulture), arg0);
        }
        
        internal static string ExtensionPropertiesMustBeReadWithReadExtensionPropertiesMethod(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ExtensionPropertiesMustBeReadWithReadExtensionPropertiesMethod", _resourceCulture), arg0);
        }
        
        internal static string ExtensionPropertyNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ExtensionPropertyNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string GetDataTypeWasNotCorrectlyOverwritten {
            get {
                return ResourceManager.GetString("GetDataTypeWasNotCorrectlyOverwritten", _resourceCulture);
            }
        }
        
        internal static string IdAlreadyAssigned(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("IdAlreadyAssigned", _resourceCulture), arg0);
        }
        
        internal static string InternalErrorDependencyPropertyTypeNotLoaded {
            get {
                return ResourceManager.GetString("InternalErrorDependencyPropertyTypeNotLoaded", _resourceCulture);
            }
        }
        
        internal static string InvalidArgumentCount {
            get {
                return ResourceManager.GetString("InvalidArgumentCount", _resourceCulture);
            }
        }
        
        internal static string InvalidBinaryDataFormat {
            get {
                return ResourceManager.GetString("InvalidBinaryDataFormat", _resourceCulture);
            }
        }
        
        internal static string InvalidElementExtension(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidElementExtension", _resourceCulture), arg0);
        }
        
        internal static string InvalidMarkupExtension(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidMarkupExtension", _resourceCulture), arg0);
        }
        
        internal static string InvalidPropertyFormat {
            get {
                return ResourceManager.GetString("InvalidPropertyFormat", _resourceCulture);
            }
        }
        
        internal static string InvalidReadObjectType(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidReadObjectType", _resourceCulture), arg0, arg1);
        }
        
        internal static string InvalidTypeNameFormat(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidTypeNameFormat", _resourceCulture), arg0);
        }
        
        internal static string InvalidTypeNamespaceUriMissingAssembly(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidTypeNamespaceUriMissingAssembly", _resourceCulture), arg0);
        }
        
        internal static string InvalidValueForDataType(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("InvalidValueForDataType", _resourceCulture), arg0, arg1);
        }
        
        internal static string LockAlreadyInProcessDeadlock {
            get {
                return ResourceManager.GetString("LockAlreadyInProcessDeadlock", _resourceCulture);
            }
        }
        
        internal static string LockTimeout {
            get {
                return ResourceManager.GetString("LockTimeout", _resourceCulture);
            }
        }
        
        internal static string MappingAlreadyRegisteredForTypes(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("MappingAlreadyRegisteredForTypes", _resourceCulture), arg0, arg1);
        }
        
        internal static string MappingBetweenSameTypesInContext {
            get {
                return ResourceManager.GetString("MappingBetweenSameTypesInContext", _resourceCulture);
            }
        }
        
        internal static string MappingNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("MappingNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string MappingNotDefinedFromTypeToTypeOrBaseTypes(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("MappingNotDefinedFromTypeToTypeOrBaseTypes", _resourceCulture), arg0, arg1);
        }
        
        internal static string MissingAssemblyNameInAssemblyQualifiedName(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("MissingAssemblyNameInAssemblyQualifiedName", _resourceCulture), arg0);
        }
        
        internal static string MissingReferenceRefAttribute {
            get {
                return ResourceManager.GetString("MissingReferenceRefAttribute", _resourceCulture);
            }
        }
        
        internal static string NamespaceNotDefinedForPrefix(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NamespaceNotDefinedForPrefix", _resourceCulture), arg0);
        }
        
        internal static string NoAvailableMigrationPathFromTo(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NoAvailableMigrationPathFromTo", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string NoFactoryDefinedForType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NoFactoryDefinedForType", _resourceCulture), arg0);
        }
        
        internal static string NonDataObjectsCannotBeDefinedInXmlElement(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NonDataObjectsCannotBeDefinedInXmlElement", _resourceCulture), arg0, arg1);
        }
        
        internal static string NonDataObjectsMustProvideASerializer(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NonDataObjectsMustProvideASerializer", _resourceCulture), arg0, arg1);
        }
        
        internal static string NoObjectToRead {
            get {
                return ResourceManager.GetString("NoObjectToRead", _resourceCulture);
            }
        }
        
        internal static string NoOpenTaskForOperation {
            get {
                return ResourceManager.GetString("NoOpenTaskForOperation", _resourceCulture);
            }
        }
        
        internal static string NoTaskToRedo {
            get {
                return ResourceManager.GetString("NoTaskToRedo", _resourceCulture);
            }
        }
        
        internal static string NoTaskToUndo {
            get {
                return ResourceManager.GetString("NoTaskToUndo", _resourceCulture);
            }
        }
        
        internal static string NotEnoughSpaceToStorePropertyInBinaryForm(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NotEnoughSpaceToStorePropertyInBinaryForm", _resourceCulture), arg0);
        }
        
        internal static string NotOwnedByThisTransactionManager {
            get {
                return ResourceManager.GetString("NotOwnedByThisTransactionManager", _resourceCulture);
            }
        }
        
        internal static string NullValueFoundStringPropertiesCannotBeNull(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("NullValueFoundStringPropertiesCannotBeNull", _resourceCulture), arg0, arg1);
        }
        
        internal static string ObjectAlreadyAssociatedWithAContext(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ObjectAlreadyAssociatedWithAContext", _resourceCulture), arg0, arg1);
        }
        
        internal static string ObjectAlreadyAssociatedWithATransactionCannotDefineALoadData {
            get {
                return ResourceManager.GetString("ObjectAlreadyAssociatedWithATransactionCannotDefineALoadData", _resourceCulture);
            }
        }
        
        internal static string ObjectAlreadyHasAParent(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ObjectAlreadyHasAParent", _resourceCulture), arg0);
        }
        
        internal static string ObjectBindingPropertyIsACollectionUseBindCollection(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ObjectBindingPropertyIsACollectionUseBindCollection", _resourceCulture), arg0);
        }
        
        internal static string ObjectBindingPropertyIsNotACollection(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ObjectBindingPropertyIsNotACollection", _resourceCulture), arg0);
        }
        
        internal static string ObjectDataTypeIsNotSerializable {
            get {
                return ResourceManager.GetString("ObjectDataTypeIsNotSerializable", _resourceCulture);
            }
        }
        
        internal static string ObjectDoesNotHaveParentOfExpectedType {
            get {
                return ResourceManager.GetString("ObjectDoesNotHaveParentOfExpectedType", _resourceCulture);
            }
        }
        
        internal static string ObjectMustHaveTypeOrInheritsFromIt(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ObjectMustHaveTypeOrInheritsFromIt", _resourceCulture), arg0);
        }
        
        internal static string PrimitiveTypeDoesntHaveADefaultConstructorMustProvideADefaultValue(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PrimitiveTypeDoesntHaveADefaultConstructorMustProvideADefaultValue", _resourceCulture), arg0);
        }
        
        internal static string PrimitiveTypeMustHaveASerialierToReadFromBinary(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PrimitiveTypeMustHaveASerialierToReadFromBinary", _resourceCulture), arg0);
        }
        
        internal static string PrimitiveTypeMustHaveASerialierToWriteInBinary(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PrimitiveTypeMustHaveASerialierToWriteInBinary", _resourceCulture), arg0);
        }
        
        internal static string PropertyCannotBeMapped(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyCannotBeMapped", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string PropertyCannotBeNull(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyCannotBeNull", _resourceCulture), arg0);
        }
        
        internal static string PropertyCollectionItemsNotSerializableValueCannotBeConverted(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyCollectionItemsNotSerializableValueCannotBeConverted", _resourceCulture), arg0, arg1);
        }
        
        internal static string PropertyDoesNotExist(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyDoesNotExist", _resourceCulture), arg0);
        }
        
        internal static string PropertyNorExtensionPropertyDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNorExtensionPropertyDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string PropertyNotDefined(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNotDefined", _resourceCulture), arg0, arg1);
        }
        
        internal static string PropertyNotDefinedInLayout(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNotDefinedInLayout", _resourceCulture), arg0);
        }
        
        internal static string PropertyNotDefinedInType(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNotDefinedInType", _resourceCulture), arg0, arg1);
        }
        
        internal static string PropertyNotFoundForBinding(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNotFoundForBinding", _resourceCulture), arg0, arg1);
        }
        
        internal static string PropertyNotSerializableCannotBeDefinedInContent(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNotSerializableCannotBeDefinedInContent", _resourceCulture), arg0);
        }
        
        internal static string PropertyNotSerializableCannotBeSetFromString(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNotSerializableCannotBeSetFromString", _resourceCulture), arg0, arg1);
        }
        
        internal static string PropertyNotSerializableCannotGetItAsString(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNotSerializableCannotGetItAsString", _resourceCulture), arg0, arg1);
        }
        
        internal static string PropertyNotSerializableValueCannotBeConverted(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("PropertyNotSerializableValueCannotBeConverted", _resourceCulture), arg0, arg1);
        }
        
        internal static string StringMustHaveLength1 {
            get {
                return ResourceManager.GetString("StringMustHaveLength1", _resourceCulture);
            }
        }
        
        internal static string TaskManagerAssociatiedWithDifferentContextOfTransaction(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("TaskManagerAssociatiedWithDifferentContextOfTransaction", _resourceCulture), arg0);
        }
        
        internal static string ThereAreMoreThanOneParentOfTypeT(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ThereAreMoreThanOneParentOfTypeT", _resourceCulture), arg0);
        }
        
        internal static string ThereIsADataSetWithDifferentTypeAndSameNameInContext(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ThereIsADataSetWithDifferentTypeAndSameNameInContext", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string ThereIsNoContainerType {
            get {
                return ResourceManager.GetString("ThereIsNoContainerType", _resourceCulture);
            }
        }
        
        internal static string ThereIsNoConverterForTypes(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ThereIsNoConverterForTypes", _resourceCulture), arg0, arg1);
        }
        
        internal static string TooManyLayouts(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("TooManyLayouts", _resourceCulture), arg0);
        }
        
        internal static string TransactionAlreadyCommited {
            get {
                return ResourceManager.GetString("TransactionAlreadyCommited", _resourceCulture);
            }
        }
        
        internal static string TransactionAlreadyInProgress {
            get {
                return ResourceManager.GetString("TransactionAlreadyInProgress", _resourceCulture);
            }
        }
        
        internal static string TransactionAlreadyRejected {
            get {
                return ResourceManager.GetString("TransactionAlreadyRejected", _resourceCulture);
            }
        }
        
        internal static string TransactionNoActiveCannotCommitOrRejectChanges {
            get {
                return ResourceManager.GetString("TransactionNoActiveCannotCommitOrRejectChanges", _resourceCulture);
            }
        }
        
        internal static string TransactionWasCommitCannotRejectChanges {
            get {
                return ResourceManager.GetString("TransactionWasCommitCannotRejectChanges", _resourceCulture);
            }
        }
        
        internal static string TransactionWasRejectedCannotCommitChanges {
            get {
                return ResourceManager.GetString("TransactionWasRejectedCannotCommitChanges", _resourceCulture);
            }
        }
        
        internal static string TypeDoesntCreateDataObjectInstancesItCannotBeRead(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("TypeDoesntCreateDataObjectInstancesItCannotBeRead", _resourceCulture), arg0);
        }
        
        internal static string TypeDoesntHaveADefaultConstructorCannotCreateInstances(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("TypeDoesntHaveADefaultConstructorCannotCreateInstances", _resourceCulture), arg0);
        }
        
        internal static string TypeIsNotAnEntity(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("TypeIsNotAnEntity", _resourceCulture), arg0);
        }
        
        internal static string TypeIsNotAValidEventDelegate(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("TypeIsNotAValidEventDelegate", _resourceCulture), arg0);
        }
        
        internal static string TypeNotFoundInXmlNamespace(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("TypeNotFoundInXmlNamespace", _resourceCulture), arg0, arg1);
        }
        
        internal static string UnbalancedTaskOperations(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("UnbalancedTaskOperations", _resourceCulture), arg0);
        }
        
        internal static string UndoOnOpenTask {
            get {
                return ResourceManager.GetString("UndoOnOpenTask", _resourceCulture);
            }
        }
        
        internal static string UnexpectedlyReachedEndOfString {
            get {
                return ResourceManager.GetString("UnexpectedlyReachedEndOfString", _resourceCulture);
            }
        }
        
        internal static string UnknownTypeCode {
            get {
                return ResourceManager.GetString("UnknownTypeCode", _resourceCulture);
            }
        }
        
        internal static string UnrecognizedAction {
            get {
                return ResourceManager.GetString("UnrecognizedAction", _resourceCulture);
            }
        }
        
        internal static string UnrecognizedTokenAtIndex(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("UnrecognizedTokenAtIndex", _resourceCulture), arg0);
        }
        
        internal static string ValidateMethodIsOnlyUsedForExtensionProperties {
            get {
                return ResourceManager.GetString("ValidateMethodIsOnlyUsedForExtensionProperties", _resourceCulture);
            }
        }
        
        internal static string ValueDoesntNeedProxy(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ValueDoesntNeedProxy", _resourceCulture), arg0);
        }
        
        internal static string ValueMustBeAnICommandToBeBoundToAnEvent(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ValueMustBeAnICommandToBeBoundToAnEvent", _resourceCulture), arg0, arg1);
        }
        
        internal static string ValueNotAvailable {
            get {
                return ResourceManager.GetString("ValueNotAvailable", _resourceCulture);
            }
        }
        
        internal static string ValueTypeNotCorrespondToNullableType {
            get {
                return ResourceManager.GetString("ValueTypeNotCorrespondToNullableType", _resourceCulture);
            }
        }
        
        internal static string WeakHashTableCountConstraintViolatedExpectedCountGotCount(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("WeakHashTableCountConstraintViolatedExpectedCountGotCount", _resourceCulture), arg0, arg1);
        }
        
        internal static string WeakHashTableCountConstraintViolatedExpectedValueEqualValue {
            get {
                return ResourceManager.GetString("WeakHashTableCountConstraintViolatedExpectedValueEqualValue", _resourceCulture);
            }
        }
        
        internal static string WeakHashTableCountConstraintViolatedKeyDoesNotExist {
            get {
                return ResourceManager.GetString("WeakHashTableCountConstraintViolatedKeyDoesNotExist", _resourceCulture);
            }
        }
        
        internal static string XmlNamespaceNotAvailable(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("XmlNamespaceNotAvailable", _resourceCulture), arg0);
        }
        
        internal static string XmlNamespaceNotDefined(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("XmlNamespaceNotDefined", _resourceCulture), arg0);
        }
        
        internal static string XmlNamespaceNotDefinedInCurrentXmlDocument(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("XmlNamespaceNotDefinedInCurrentXmlDocument", _resourceCulture), arg0);
        }
        
        internal static string XmlReaderMustBeOverAnElement {
            get {
                return ResourceManager.GetString("XmlReaderMustBeOverAnElement", _resourceCulture);
            }
        }
        
        internal static string YouMustModifyObjectsInsideATransaction {
            get {
                return ResourceManager.GetString("YouMustModifyObjectsInsideATransaction", _resourceCulture);
            }
        }
        
        internal class ResourceNames {
            
            internal const string ActionBindingCannotBeUsedWithActionsWithoutAssociatedEvent = "ActionBindingCannotBeUsedWithActionsWithoutAssociatedEvent";
            
            internal const string ActionNotDefined = "ActionNotDefined";
            
            internal const string ActiveTransactionCommitedYouShouldDisposeItBeforeBeginNewOne = "ActiveTransactionCommitedYouShouldDisposeItBeforeBeginNewOne";
            
            internal const string AdaptSourceTypeMissingMethod = "AdaptSourceTypeMissingMethod";
            
            internal const string AdaptTypeMustBeAnInterface = "AdaptTypeMustBeAnInterface";
            
            internal const string AlreadyHasChangeCountTracker = "AlreadyHasChangeCountTracker";
            
            internal const string AssemblyCanNotBeLoadedErrorAccessingDeploymentCurrent = "AssemblyCanNotBeLoadedErrorAccessingDeploymentCurrent";
            
            internal const string AssemblyNotFound = "AssemblyNotFound";
            
            internal const string BindingBetweenCollectionAndValue = "BindingBetweenCollectionAndValue";
            
            internal const string BindingBetweenTwoDependencyObjects = "BindingBetweenTwoDependencyObjects";
            
            internal const string BindingCanOnlyAttachTheSameNotifyEventsInstanceSeveralTimes = "BindingCanOnlyAttachTheSameNotifyEventsInstanceSeveralTimes";
            
            internal const string BindingCollectionsNotFound = "BindingCollectionsNotFound";
            
            internal const string BindingDefinitionUsedWithDifferentObjectTypes = "BindingDefinitionUsedWithDifferentObjectTypes";
            
            internal const string BindingDependencyPropertyFieldNorPropertyFound = "BindingDependencyPropertyFieldNorPropertyFound";
            
            internal const string BindingExpressionAlreadyHasAParent = "BindingExpressionAlreadyHasAParent";
            
            internal const string BindingNotCompiledForSpecifiedTypes = "BindingNotCompiledForSpecifiedTypes";
            
            internal const string BindingNotCreatedWithAllowNotifyEvents = "BindingNotCreatedWithAllowNotifyEvents";
            
            internal const string BindingPropertyNotDefined = "BindingPropertyNotDefined";
            
            internal const string BindingPropertyNotFound = "BindingPropertyNotFound";
            
            internal const string BindingUnbalancedDetachNotifyEvent = "BindingUnbalancedDetachNotifyEvent";
            
            internal const string BindingWithoutADependencyObject = "BindingWithoutADependencyObject";
            
            internal const string BindNotSupportedInEvaluation = "BindNotSupportedInEvaluation";
            
            internal const string CannotChangeTheGuidOfADataObjectTrackedByADataDocument = "CannotChangeTheGuidOfADataObjectTrackedByADataDocument";
            
            internal const string CannotConfigureObjectToTrackChangesUnexpectedBindingFound = "CannotConfigureObjectToTrackChangesUnexpectedBindingFound";
            
            internal const string CannotGetItemType = "CannotGetItemType";
            
            internal const string CannotSetAValueOnAReadOnlyProperty = "CannotSetAValueOnAReadOnlyProperty";
            
            internal const string CannotSetCalculatedProperty = "CannotSetCalculatedProperty";
            
            internal const string CannotSetCollectionProperty = "CannotSetCollectionProperty";
            
            internal const string CannotSetParentProperty = "CannotSetParentProperty";
            
            internal const string CannotSetParentPropertyProperty = "CannotSetParentPropertyProperty";
            
            internal const string CantDetachFromAnUnregisteredParent = "CantDetachFromAnUnregisteredParent";
            
            internal const string CantRegisterAssemblyUnderNameTheAssemblyIsAlreadyRegisteredUnderThatName = "CantRegisterAssemblyUnderNameTheAssemblyIsAlreadyRegisteredUnderThatName";
            
            internal const string CollectionIsReadOnly = "CollectionIsReadOnly";
            
            internal const string CollectionWithNullValuesNotSupported = "CollectionWithNullValuesNotSupported";
            
            internal const string CollectionWithNullValuesNotSupportedInProperty = "CollectionWithNullValuesNotSupportedInProperty";
            
            internal const string CommandNotDefined = "CommandNotDefined";
            
            internal const string ConverterMustBeAnInstanceOfDataConverter = "ConverterMustBeAnInstanceOfDataConverter";
            
            internal const string ConvertFromNotDefined = "ConvertFromNotDefined";
            
            internal const string ConvertToNotDefined = "ConvertToNotDefined";
            
            internal const string CouldNotFindTokenAt = "CouldNotFindTokenAt";
            
            internal const string CouldntFindDataTypeForType = "CouldntFindDataTypeForType";
            
            internal const string CreateInstanceNotSupported = "CreateInstanceNotSupported";
            
            internal const string DataCollectionMustExposeAOwnerConstructor = "DataCollectionMustExposeAOwnerConstructor";
            
            internal const string DataContextShouldTrackChangesToSave = "DataContextShouldTrackChangesToSave";
            
            internal const string DataEventCommandSerializerNotDefined = "DataEventCommandSerializerNotDefined";
            
            internal const string DataObjectDoesNotSupportTransactions = "DataObjectDoesNotSupportTransactions";
            
            internal const string DataReferenceNotResolvedAndLoaderNotDefined = "DataReferenceNotResolvedAndLoaderNotDefined";
            
            internal const string DataTypeDoesntHaveAContentProperty = "DataTypeDoesntHaveAContentProperty";
            
            internal const string DataTypeDoesntHaveDataTypeInstanceField = "DataTypeDoesntHaveDataTypeInstanceField";
            
            internal const string DataTypeIsNotAPrimitiveType = "DataTypeIsNotAPrimitiveType";
            
            internal const string DataTypeIsNotComparable = "DataTypeIsNotComparable";
            
            internal const string DataTypeLoaderAlreadyRegistered = "DataTypeLoaderAlreadyRegistered";
            
            internal const string DataTypeNotFound = "DataTypeNotFound";
            
            internal const string DataTypeNotFoundInXmlNamespace = "DataTypeNotFoundInXmlNamespace";
            
            internal const string DefaultStoreMustBeSpecifiedWithTrackChanges = "DefaultStoreMustBeSpecifiedWithTrackChanges";
            
            internal const string DependencyListNotMarkedToUpdate = "DependencyListNotMarkedToUpdate";
            
            internal const string DependencyPropertyNorGetValueMethodFound = "DependencyPropertyNorGetValueMethodFound";
            
            internal const string DynamicObjectMustBeUsedWithDynamicTypes = "DynamicObjectMustBeUsedWithDynamicTypes";
            
            internal const string EmptyTypeNamespaceUriPrefix = "EmptyTypeNamespaceUriPrefix";
            
            internal const string EnumNameNotDefined = "EnumNameNotDefined";
            
            internal const string EnumTooBigToBinarySerialization = "EnumTooBigToBinarySerialization";
            
            internal const string EnumValueNotDefined = "EnumValueNotDefined";
            
            internal const string ErrorAccessingDeploymentCurrent = "ErrorAccessingDeploymentCurrent";
            
            internal const string EventHandlersNotMarkedToRaiseEvent = "EventHandlersNotMarkedToRaiseEvent";
            
            internal const string EventNotDefined = "EventNotDefined";
            
            internal const string ExpectedColonAtIndex = "ExpectedColonAtIndex";
            
            internal const string ExpectedMethodGetInstanceInWrapperType = "ExpectedMethodGetInstanceInWrapperType";
            
            internal const string ExtensionPropertiesMustBeReadWithReadExtensionPropertiesMethod = "ExtensionPropertiesMustBeReadWithReadExtensionPropertiesMethod";
            
            internal const string ExtensionPropertyNotDefined = "ExtensionPropertyNotDefined";
            
            internal const string GetDataTypeWasNotCorrectlyOverwritten = "GetDataTypeWasNotCorrectlyOverwritten";
            
            internal const string IdAlreadyAssigned = "IdAlreadyAssigned";
            
            internal const string InternalErrorDependencyPropertyTypeNotLoaded = "InternalErrorDependencyPropertyTypeNotLoaded";
            
            internal const string InvalidArgumentCount = "InvalidArgumentCount";
            
            internal const string InvalidBinaryDataFormat = "InvalidBinaryDataFormat";
            
            internal const string InvalidElementExtension = "InvalidElementExtension";
            
            internal const string InvalidMarkupExtension = "InvalidMarkupExtension";
            
            internal const string InvalidPropertyFormat = "InvalidPropertyFormat";
            
            internal const string InvalidReadObjectType = "InvalidReadObjectType";
            
            internal const string InvalidTypeNameFormat = "InvalidTypeNameFormat";
            
            internal const string InvalidTypeNamespaceUriMissingAssembly = "InvalidTypeNamespaceUriMissingAssembly";
            
            internal const string InvalidValueForDataType = "InvalidValueForDataType";
            
            internal const string LockAlreadyInProcessDeadlock = "LockAlreadyInProcessDeadlock";
            
            internal const string LockTimeout = "LockTimeout";
            
            internal const string MappingAlreadyRegisteredForTypes = "MappingAlreadyRegisteredForTypes";
            
            internal const string MappingBetweenSameTypesInContext = "MappingBetweenSameTypesInContext";
            
            internal const string MappingNotDefined = "MappingNotDefined";
            
            internal const string MappingNotDefinedFromTypeToTypeOrBaseTypes = "MappingNotDefinedFromTypeToTypeOrBaseTypes";
            
            internal const string MissingAssemblyNameInAssemblyQualifiedName = "MissingAssemblyNameInAssemblyQualifiedName";
            
            internal const string MissingReferenceRefAttribute = "MissingReferenceRefAttribute";
            
            internal const string NamespaceNotDefinedForPrefix = "NamespaceNotDefinedForPrefix";
            
            internal const string NoAvailableMigrationPathFromTo = "NoAvailableMigrationPathFromTo";
            
            internal const string NoFactoryDefinedForType = "NoFactoryDefinedForType";
            
            internal const string NonDataObjectsCannotBeDefinedInXmlElement = "NonDataObjectsCannotBeDefinedInXmlElement";
            
            internal const string NonDataObjectsMustProvideASerializer = "NonDataObjectsMustProvideASerializer";
            
            internal const string NoObjectToRead = "NoObjectToRead";
            
            internal const string NoOpenTaskForOperation = "NoOpenTaskForOperation";
            
            internal const string NoTaskToRedo = "NoTaskToRedo";
            
            internal const string NoTaskToUndo = "NoTaskToUndo";
            
            internal const string NotEnoughSpaceToStorePropertyInBinaryForm = "NotEnoughSpaceToStorePropertyInBinaryForm";
            
            internal const string NotOwnedByThisTransactionManager = "NotOwnedByThisTransactionManager";
            
            internal const string NullValueFoundStringPropertiesCannotBeNull = "NullValueFoundStringPropertiesCannotBeNull";
            
            internal const string ObjectAlreadyAssociatedWithAContext = "ObjectAlreadyAssociatedWithAContext";
            
            internal const string ObjectAlreadyAssociatedWithATransactionCannotDefineALoadData = "ObjectAlreadyAssociatedWithATransactionCannotDefineALoadData";
            
            internal const string ObjectAlreadyHasAParent = "ObjectAlreadyHasAParent";
            
            internal const string ObjectBindingPropertyIsACollectionUseBindCollection = "ObjectBindingPropertyIsACollectionUseBindCollection";
            
            internal const string ObjectBindingPropertyIsNotACollection = "ObjectBindingPropertyIsNotACollection";
            
            internal const string ObjectDataTypeIsNotSerializable = "ObjectDataTypeIsNotSerializable";
            
            internal const string ObjectDoesNotHaveParentOfExpectedType = "ObjectDoesNotHaveParentOfExpectedType";
            
            internal const string ObjectMustHaveTypeOrInheritsFromIt = "ObjectMustHaveTypeOrInheritsFromIt";
            
            internal const string PrimitiveTypeDoesntHaveADefaultConstructorMustProvideADefaultValue = "PrimitiveTypeDoesntHaveADefaultConstructorMustProvideADefaultValue";
            
            internal const string PrimitiveTypeMustHaveASerialierToReadFromBinary = "PrimitiveTypeMustHaveASerialierToReadFromBinary";
            
            internal const string PrimitiveTypeMustHaveASerialierToWriteInBinary = "PrimitiveTypeMustHaveASerialierToWriteInBinary";
            
            internal const string PropertyCannotBeMapped = "PropertyCannotBeMapped";
            
            internal const string PropertyCannotBeNull = "PropertyCannotBeNull";
            
            internal const string PropertyCollectionItemsNotSerializableValueCannotBeConverted = "PropertyCollectionItemsNotSerializableValueCannotBeConverted";
            
            internal const string PropertyDoesNotExist = "PropertyDoesNotExist";
            
            internal const string PropertyNorExtensionPropertyDefined = "PropertyNorExtensionPropertyDefined";
            
            internal const string PropertyNotDefined = "PropertyNotDefined";
            
            internal const string PropertyNotDefinedInLayout = "PropertyNotDefinedInLayout";
            
            internal const string PropertyNotDefinedInType = "PropertyNotDefinedInType";
            
            internal const string PropertyNotFoundForBinding = "PropertyNotFoundForBinding";
            
            internal const string PropertyNotSerializableCannotBeDefinedInContent = "PropertyNotSerializableCannotBeDefinedInContent";
            
            internal const string PropertyNotSerializableCannotBeSetFromString = "PropertyNotSerializableCannotBeSetFromString";
            
            internal const string PropertyNotSerializableCannotGetItAsString = "PropertyNotSerializableCannotGetItAsString";
            
            internal const string PropertyNotSerializableValueCannotBeConverted = "PropertyNotSerializableValueCannotBeConverted";
            
            internal const string StringMustHaveLength1 = "StringMustHaveLength1";
            
            internal const string TaskManagerAssociatiedWithDifferentContextOfTransaction = "TaskManagerAssociatiedWithDifferentContextOfTransaction";
            
            internal const string ThereAreMoreThanOneParentOfTypeT = "ThereAreMoreThanOneParentOfTypeT";
            
            internal const string ThereIsADataSetWithDifferentTypeAndSameNameInContext = "ThereIsADataSetWithDifferentTypeAndSameNameInContext";
            
            internal const string ThereIsNoContainerType = "ThereIsNoContainerType";
            
            internal const string ThereIsNoConverterForTypes = "ThereIsNoConverterForTypes";
            
            internal const string TooManyLayouts = "TooManyLayouts";
            
            internal const string TransactionAlreadyCommited = "TransactionAlreadyCommited";
            
            internal const string TransactionAlreadyInProgress = "TransactionAlreadyInProgress";
            
            internal const string TransactionAlreadyRejected = "TransactionAlreadyRejected";
            
            internal const string TransactionNoActiveCannotCommitOrRejectChanges = "TransactionNoActiveCannotCommitOrRejectChanges";
            
            internal const string TransactionWasCommitCannotRejectChanges = "TransactionWasCommitCannotRejectChanges";
            
            internal const string TransactionWasRejectedCannotCommitChanges = "TransactionWasRejectedCannotCommitChanges";
            
            internal const string TypeDoesntCreateDataObjectInstancesItCannotBeRead = "TypeDoesntCreateDataObjectInstancesItCannotBeRead";
            
            internal const string TypeDoesntHaveADefaultConstructorCannotCreateInstances = "TypeDoesntHaveADefaultConstructorCannotCreateInstances";
            
            internal const string TypeIsNotAnEntity = "TypeIsNotAnEntity";
            
            internal const string TypeIsNotAValidEventDelegate = "TypeIsNotAValidEventDelegate";
            
            internal const string TypeNotFoundInXmlNamespace = "TypeNotFoundInXmlNamespace";
            
            internal const string UnbalancedTaskOperations = "UnbalancedTaskOperations";
            
            internal const string UndoOnOpenTask = "UndoOnOpenTask";
            
            internal const string UnexpectedlyReachedEndOfString = "UnexpectedlyReachedEndOfString";
            
            internal const string UnknownTypeCode = "UnknownTypeCode";
            
            internal const string UnrecognizedAction = "UnrecognizedAction";
            
            internal const string UnrecognizedTokenAtIndex = "UnrecognizedTokenAtIndex";
            
            internal const string ValidateMethodIsOnlyUsedForExtensionProperties = "ValidateMethodIsOnlyUsedForExtensionProperties";
            
            internal const string ValueDoesntNeedProxy = "ValueDoesntNeedProxy";
            
            internal const string ValueMustBeAnICommandToBeBoundToAnEvent = "ValueMustBeAnICommandToBeBoundToAnEvent";
            
            internal const string ValueNotAvailable = "ValueNotAvailable";
            
            internal const string ValueTypeNotCorrespondToNullableType = "ValueTypeNotCorrespondToNullableType";
            
            internal const string WeakHashTableCountConstraintViolatedExpectedCountGotCount = "WeakHashTableCountConstraintViolatedExpectedCountGotCount";
            
            internal const string WeakHashTableCountConstraintViolatedExpectedValueEqualValue = "WeakHashTableCountConstraintViolatedExpectedValueEqualValue";
            
            internal const string WeakHashTableCountConstraintViolatedKeyDoesNotExist = "WeakHashTableCountConstraintViolatedKeyDoesNotExist";
            
            internal const string XmlNamespaceNotAvailable = "XmlNamespaceNotAvailable";
            
            internal const string XmlNamespaceNotDefined = "XmlNamespaceNotDefined";
            
            internal const string XmlNamespaceNotDefinedInCurrentXmlDocument = "XmlNamespaceNotDefinedInCurrentXmlDocument";
            
            internal const string XmlReaderMustBeOverAnElement = "XmlReaderMustBeOverAnElement";
            
            internal const string YouMustModifyObjectsInsideATransaction = "YouMustModifyObjectsInsideATransaction";
        }
    }
}
