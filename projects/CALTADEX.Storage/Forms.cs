/*
 * Opens edit forms and chooser lists for data references. Every OpenForm overload ends in the
 * four-argument version. If the reference has no Data yet, that version waits for StorageCache to
 * load it and then calls CreateData. OpenRefForm then picks a page: FolderForm for folder
 * references, otherwise a type found through FormAttribute, otherwise a type found by naming
 * convention. It sets the page's title and DataContext and shows it through Desktop. Choose and
 * ChooseFolder find a list page by naming convention, pass it the reference through DataList
 * properties, and copy the chosen reference back when the page calls its callback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Reflection;
using CALTADEX.Data;
using Wintellect.Sterling.Database;
using System.Runtime.CompilerServices;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public static class Forms
    {
        /// <summary>
        /// Maps a data reference type, taken from FormAttribute.TargetType, to the page type that
        /// edits it. It stays null until the first lookup.
        /// </summary>
        static Dictionary<Type, Type> TypesToForms;
        static void InitForms()
        {
            // The map is built once, and every later call returns here.
            if (TypesToForms != null) return;
            TypesToForms = new Dictionary<Type, Type>();
            // Only the assembly that declares FormAttribute is scanned for forms.
            foreach (var form in typeof(FormAttribute).Assembly.GetTypes())
            {
                // Dictionary.Add throws ArgumentException if two form types name the same
                // TargetType.
                foreach (var attr in form.GetCustomAttributes(typeof(FormAttribute), false))
                    TypesToForms.Add(((FormAttribute)attr).TargetType, form);
            }
        }
        private static void OpenRefForm(DataRef Ref, FrameworkElement ParentElement, Action<Page> BeforeOpen, Action OnComplete)
        {
            Page Form = null;
            // A folder always gets FolderForm. A hierarchical reference that is not a folder falls
            // through to the normal lookup.
            if (Ref is HierarchicalEntityRef)
            {
                if (((HierarchicalEntityRef)Ref).IsFolder)
                {
                   Form = new FolderForm();
                }
            }
            if (Form == null)
            {
                InitForms();
                Type FormType = null;
                // The lookup uses the reference's runtime type, so a derived reference type needs
                // its own attribute entry.
                if (!TypesToForms.TryGetValue(Ref.GetType(), out FormType))
                {
                    // Naming convention fallback: "CALTADEX.Data.Invoice" becomes
                    // "CALTADEX.Storage.InvoiceForm". If no such type is found, CreateInstance
                    // receives null and throws.
                    FormType = Type.GetType(Ref.GetObjTypeName().Replace("CALTADEX.Data.", "CALTADEX.Storage.") + "Form");
                }
                Form = (Page)Activator.CreateInstance(FormType);
            }
            // BeforeOpen runs before the title, DataContext and validation are set, so the caller
            // can still configure the new page.
            if (BeforeOpen != null)
            {
                BeforeOpen(Form);
            }
            // New DeliveryOrderExRef objects get the localized "NewDeliveryOrder" title, and every
            // other case uses PublicName.
            if (Ref.Object.IsNew && Ref is DeliveryOrderExRef)
            {
                PageDescription.Set(Form, Localization.Localize("NewDeliveryOrder"));
            }
            else
            {
                PageDescription.Set(Form, Ref.PublicName);
            }
            Form.DataContext = Ref;
            // Runs after DataContext is assigned, so the form opens bound to a reference that is
            // already prepared for validation.
            Ref.PrepareValidation();
            // The cache is filled for the page each time it raises Loaded.
            Form.Loaded += (Sender, Args) => { StorageCache.Current.PreCache(Form); };
            Desktop.Show(ParentElement, Form, OnComplete);
        }
        public static void OpenForm(this DataRef Ref, FrameworkElement ParentElement, Action<Page> BeforeOpen, Action OnComplete)
        {
            // When Data is present the form opens at once. Otherwise the form opens only after
            // StorageCache finishes loading the reference, inside its callback.
            if (Ref.Data != null)
            {
                OpenRefForm(Ref, ParentElement, BeforeOpen, OnComplete);
            }
            else StorageCache.Current.PreCache(ParentElement, Ref, () =>
            {
                Ref.CreateData();
                OpenRefForm(Ref, ParentElement, BeforeOpen, OnComplete);
            });
        }
        public static void OpenForm(this DataRef Ref, FrameworkElement ParentElement, Action OnComplete)
        {
            OpenForm(Ref, ParentElement, null, OnComplete);
        }
        public static void OpenForm(this DataRef Ref, FrameworkElement ParentElement)
        {
            OpenForm(Ref, ParentElement, null, null);
        }
        public static void OpenForm(this DataObj Obj, FrameworkElement ParentElement, Action OnComplete)
        {
            // Attaching the object as Data makes the four-argument OpenForm skip the cache loading
            // step.
            DataRef Ref = Obj.GetRef();
            Ref.Data = Obj;
            OpenForm(Ref, ParentElement, null, OnComplete);
        }
        public static void OpenForm(this DataObj Obj, FrameworkElement ParentElement)
        {
            DataRef Ref = Obj.GetRef();
            Ref.Data = Obj;
            OpenForm(Ref, ParentElement, null, null);
        }
        public static void Choose(this DataRef Ref, FrameworkElement ParentElement, Action OnComplete)
        {
            // The list page is found by convention, the type name plus "s":
            // "CALTADEX.Data.Invoice" becomes "CALTADEX.Storage.Invoices". When nothing was
            // chosen, Ref is unchanged and OnComplete is not called.
            Page Form = (Page)Activator.CreateInstance(Type.GetType(Ref.GetObjTypeName().Replace("CALTADEX.Data.", "CALTADEX.Storage.") + "s"));
            DataList.SetRefToFind(Form, Ref);
            // The list page calls this callback through DataList.DoChoose once it has set
            // ChoosedRef.
            DataList.SetOnChoose(Form, () =>
            {
                var ChoosedRef = DataList.GetChoosedRef(Form);
                if (ChoosedRef == null) return;
                Ref.CopyFrom(ChoosedRef);
                if (OnComplete != null)
                {
                    OnComplete();
                }
            });
            // No completion action is passed to ShowModal, so OnComplete runs only from the choose
            // callback above.
            Desktop.ShowModal(ParentElement, Form, null);
        }
        public static void ChooseFolder(this DataRef Ref, FrameworkElement ParentElement, Action OnComplete)
        {
            // Works like Choose, except that FoldersOnly is set to true so the list page can limit
            // itself to folders.
            Page Form = (Page)Activator.CreateInstance(Type.GetType(Ref.GetObjTypeName().Replace("CALTADEX.Data.", "CALTADEX.Storage.") + "s"));
            DataList.SetRefToFind(Form, Ref);
            DataList.SetFoldersOnly(Form, true);
            DataList.SetOnChoose(Form, () =>
            {
                var ChoosedRef = DataList.GetChoosedRef(Form);
                if (ChoosedRef == null) return;
                Ref.CopyFrom(ChoosedRef);
                if (OnComplete != null)
                {
                    OnComplete();
                }
            });
            Desktop.ShowModal(ParentElement, Form, null);
        }
    }
}
