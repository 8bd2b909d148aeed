/*
 * Task-returning wrappers over the callback-based IEnvironmentServices operations that open,
 * create, save, close, rename and delete projects and items. All but DeleteAsync build an Action
 * whose single parameter is the completion callback. That Action forwards the wrapper's own
 * arguments, plus the callback, to the matching service method. The wrapper then calls Adapt on
 * the Action and returns its Task. DeleteAsync instead completes a TaskCompletionSource itself
 * from a non-generic AsyncCallback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Impl.Repositories;

namespace Infragistics.Prototypes.Services
{
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Extensions.Activation;
	using Infragistics.Prototypes.Model.Ide;
	using Infragistics.Prototypes.Services.Events;
	using Infragistics.Prototypes.Services.Impl.Interactions;
	using Infragistics.Prototypes.Services.Ide;
	using Infragistics.Prototypes.Services.Impl.Document;

    public static class EnvironmentServicesExtensions
    {
        public static Task<DataObject> OpenAsync(this IEnvironmentServices environmentServices,
											     File file,
										         RepositoryOptions options)
        {
            // The lambda parameter m is the completion callback; Open receives file and options
            // unchanged ahead of it.
            return new Action<AsyncCallback<DataObject>>(m =>
            {
                environmentServices.Open(file, options, m);
            }).Adapt().Task;
        }

        public static Task<Project> OpenProjectAsync(this IEnvironmentServices environmentServices, File file, Boolean isLoose = false)
        {
            return new Action<AsyncCallback<Project>>(m =>
            {
                // isLoose goes after the callback, following OpenProject's parameter order; it
                // defaults to false when the caller omits it.
                environmentServices.OpenProject(file, m, isLoose);
            }).Adapt().Task;
        }

        public static Task<Project> CreateNewProjectAsync(this IEnvironmentServices environmentServices, Folder folder, String projectName)
        {
            return new Action<AsyncCallback<Project>>(m =>
            {
                environmentServices.CreateNewProject(folder, projectName, m);
            }).Adapt().Task;
        }

        /// <summary>
        /// This overload also hands SaveProject an updated project file; the overload below passes
        /// only the project.
        /// </summary>
        public static Task<SaveResult> SaveProjectAsync(this IEnvironmentServices environmentServices, Project project, File updatedProjectFile)
        {
            return new Action<AsyncCallback<SaveResult>>(m =>
            {
                environmentServices.SaveProject(project, updatedProjectFile, m);
            }).Adapt().Task;
        }

        public static Task<SaveResult> SaveProjectAsync(this IEnvironmentServices environmentServices, Project project)
        {
            return new Action<AsyncCallback<SaveResult>>(m =>
            {
                environmentServices.SaveProject(project, m);
            }).Adapt().Task;
        }

        public static Task<SaveResult> SaveAsync(this IEnvironmentServices environmentServices, OpenItem openItem)
        {
            return new Action<AsyncCallback<SaveResult>>(m =>
            {
                environmentServices.Save(openItem, m);
            }).Adapt().Task;
        }
       
        public static Task<DataObject> OpenAndActivateAsync(this IEnvironmentServices environmentServices, File file)
        {
            return new Action<AsyncCallback<DataObject>>(m =>
            {
                // The trailing arguments null, true and false are fixed here, so a caller that
                // needs other values must call OpenAndActivate directly.
                environmentServices.OpenAndActivate(file, m, null, true, false);
            }).Adapt().Task;
        }

        public static Task<SaveResult> CloseAsync(this IEnvironmentServices environmentServices, OpenItem item)
        {
            return new Action<AsyncCallback<SaveResult>>(m =>
            {
                environmentServices.Close(item, m);
            }).Adapt().Task;
        }
        
        public static Task<SaveResult> SaveCurrentAsync(this IEnvironmentServices environmentServices)
        {
            // SaveCurrent takes nothing but the callback, so its method group converts straight to
            // the Action without a lambda.
            return new Action<AsyncCallback<SaveResult>>(environmentServices.SaveCurrent).Adapt().Task;
        }

        public static Task<SaveResult> CloseProjectAsync(this IEnvironmentServices environmentServices, Project project)
        {
            return new Action<AsyncCallback<SaveResult>>(m =>
            {
                environmentServices.CloseProject(project, m);
            }).Adapt().Task;
        }

        public static Task<SaveResult> CloseItemsAsync(this IEnvironmentServices environmentServices,
                                       Project project, IEnumerable<OpenItem> items)
        {
            return new Action<AsyncCallback<SaveResult>>(m =>
            {
                // items is forwarded without being enumerated here, so a lazy sequence is
                // evaluated only inside CloseItems.
                environmentServices.CloseItems(project, items, m);
            }).Adapt().Task;
        }

        public static Task<SaveResult> SaveAsAsync(this IEnvironmentServices environmentServices, OpenItem item)
        {
            return new Action<AsyncCallback<SaveResult>>(m =>
            {
                environmentServices.SaveAs(item, m);
            }).Adapt().Task;
        }

        public static Task<RenameResult> RenameAsync(this IEnvironmentServices environmentServices, OpenItem item, String updatedName)
        {
            return new Action<AsyncCallback<RenameResult>>(m =>
            {
                // The final true is fixed here; a caller that needs another value has to call
                // Rename directly.
                environmentServices.Rename(item, updatedName, m, true);
            }).Adapt().Task;
        }

        public static Task DeleteAsync(this IEnvironmentServices environmentServices, File file)
        {
            var completion = new TaskCompletionSource<object>();

            // The task completes with a placeholder object whatever the AsyncResult holds. The
            // callback has to run exactly once: a second SetResult throws, and no call at all
            // leaves the task pending.
            environmentServices.Delete(file, new AsyncCallback(x =>
            {
                completion.SetResult(new object());
            }));

            return completion.Task;
        }

    }
}
