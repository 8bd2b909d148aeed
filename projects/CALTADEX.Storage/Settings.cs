/*
 * Keeps three unit-name constants, the current login and the import templates in static state, and
 * exposes them to bindings through instance properties. Load clears pending edits and pre-caches
 * the constant refs and both delivery task type refs. It then creates data for the constants and
 * fetches import templates sorted by name; an error at either step ends the chain at OnComplete.
 * Setters record changed constants in Modified, and Save sends only those. Since all state is
 * static, every Settings instance reads and writes the same values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public class Settings : ValidableObject
    {
        /// <summary>
        /// A static set of changed constants shared by all Settings instances; Save writes only
        /// these and removes them once the save succeeds.
        /// </summary>
        static private Dictionary<ConstantRef, Boolean> Modified = new Dictionary<ConstantRef, Boolean>();

        /// <summary>
        /// A duplicate is ignored, so several edits to one constant are saved once.
        /// </summary>
        static private void Modify(ConstantRef Ref)
        {
            if (!Modified.ContainsKey(Ref))
            { Modified.Add(Ref, true); }
        }

        /// <summary>
        /// Fixed ids pick out these constants; the refs are shared by all instances.
        /// </summary>
        static ConstantRef WeightUnitNameRef = new ConstantRef() { Id = Guid.Parse("013CE21E-02EC-46CF-82DB-6C23B1E30AC2") };

        static ConstantRef Volume1UnitNameRef = new ConstantRef() { Id = Guid.Parse("ABC225C5-907A-4E85-9B57-EA6C649F04C4") };

        static ConstantRef Volume2UnitNameRef = new ConstantRef() { Id = Guid.Parse("E4FDA796-3E6D-4A1B-8EF0-664CD2691E0F") };

        /// <summary>
        /// Read by IsAdmin; while it is null, IsAdmin gives Collapsed.
        /// </summary>
        static public string CurrentLogin;

        static public void Load(Action<Exception> OnComplete)
        {
            // A reload forgets any unsaved edits.
            Modified.Clear();
            List<DataRef> Refs = new List<DataRef>();
            Refs.Add(WeightUnitNameRef);
            Refs.Add(Volume1UnitNameRef);
            Refs.Add(Volume2UnitNameRef);
            Refs.Add(DeliveryTaskType.GetLoadingTaskType().GetRef());
            Refs.Add(DeliveryTaskType.GetUnloadingTaskType().GetRef());
            StorageCache.Current.PreCache(Refs, Application.Current.RootVisual, (Ex) =>
            {
                // CreateData runs before the error is checked, so it runs even when PreCache
                // failed.
                WeightUnitNameRef.CreateData();
                Volume1UnitNameRef.CreateData();
                Volume2UnitNameRef.CreateData();
                if (Ex != null)
                { OnComplete(Ex); }
                else
                { LoadImportTemplates(OnComplete); }
            });            
        }

        /// <summary>
        /// Set only after a successful fetch; a later Load never resets it to false.
        /// </summary>
        static public Boolean ImportTemplatesLoaded = false;

        static public List<GetEntitiesResponse.EntityData> ImportTemplates = new List<GetEntitiesResponse.EntityData>();

        private static void LoadImportTemplates(Action<Exception> OnComplete)
        {
            GetEntitiesRequest Req = new GetEntitiesRequest()
            {
                APIKey = StorageCache.Current.APIKey,
                Kind = new ImportTemplateRef()
            };
            Req.Sorting.Fields.Add(new SortingField() { FieldName = "Name", Direction = SortingField.SortingDirection.Ascending }); 
            Req.Send((Response, Exception) =>
                {
                    if (Exception != null)
                    { OnComplete(Exception); }
                    else
                    {
                        // The list is replaced, not merged.
                        ImportTemplates = Response.Records;
                        ImportTemplatesLoaded = true;
                        // Exception is null here, so OnComplete sees success.
                        OnComplete(Exception);
                    }
                });
        }

        static public void Save(Action<Exception> OnComplete, UIElement ExPanel)
        {
            List<DataObj> Objects = new List<DataObj>();
            foreach (ConstantRef Ref in Modified.Keys)
            { Objects.Add(Ref.Object); }
            // Edits are forgotten only after a successful save; after a failure they are sent again.
            List<ConstantRef> Saved = new List<ConstantRef>(Modified.Keys);
            StorageCache.Current.Save(Objects, (Ex) =>
            {
                if (Ex == null)
                {
                    foreach (ConstantRef Ref in Saved)
                    { Modified.Remove(Ref); }
                }
                OnComplete(Ex);
            }, ExPanel);
        }


        /// <summary>
        /// The caption is the localized name of the constant.
        /// </summary>
        public String WeightUnitNameCaption { get { return Localization.Localize(WeightUnitNameRef.Name); } }

        public String WeightUnitName { 
            get 
            { 
                return WeightUnitNameRef.StringValue; 
            } 
            set 
            {
                WeightUnitNameRef.StringValue = value;
                Modify(WeightUnitNameRef);
            }
        }

        /// <summary>
        /// A null, empty or whitespace name such as " " hides the weight field.
        /// </summary>
        public Visibility WeightVisibility { get { return String.IsNullOrWhiteSpace(WeightUnitName) ? Visibility.Collapsed : Visibility.Visible; } }

        public String Volume1UnitNameCaption { get { return Localization.Localize(Volume1UnitNameRef.Name); } }

        public String Volume1UnitName
        {
            get
            {
                return Volume1UnitNameRef.StringValue;
            }
            set
            {
                Volume1UnitNameRef.StringValue = value;
                Modify(Volume1UnitNameRef);
            }
        }

        /// <summary>
        /// Hidden on the same rule as weight.
        /// </summary>
        public Visibility Volume1Visibility { get { return String.IsNullOrWhiteSpace(Volume1UnitName) ? Visibility.Collapsed : Visibility.Visible; } }


        public String Volume2UnitNameCaption { get { return Localization.Localize(Volume2UnitNameRef.Name); } }
        
        public String Volume2UnitName
        {
            get
            {
                return Volume2UnitNameRef.StringValue;
            }
            set
            {
                Volume2UnitNameRef.StringValue = value;
                Modify(Volume2UnitNameRef);
            }
        }

        /// <summary>
        /// Hidden on the same rule as weight.
        /// </summary>
        public Visibility Volume2Visibility { get { return String.IsNullOrWhiteSpace(Volume2UnitName) ? Visibility.Collapsed : Visibility.Visible; } }

        /// <summary>
        /// Returns Visibility, not bool, and needs an exact, case-sensitive match with "admin".
        /// </summary>
        public Visibility IsAdmin { get { return (CurrentLogin == "admin") ? Visibility.Visible : Visibility.Collapsed; } }
    }
}
