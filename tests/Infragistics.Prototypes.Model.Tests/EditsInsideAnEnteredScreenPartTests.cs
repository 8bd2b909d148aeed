using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Metadata;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DeleteCutAndDuplicateInsideAPlacedScreenPartChangeNothing()
		{
			// A part "Cart" (a label and a button) placed twice on a screen, as in EditTheLabelInsideOnePlacedScreenPartInstance.
			var editor = EditorWithAPart("Cart", new DataObject[] { new Label { Text = "3 items" }, new Button { Text = "Checkout" } }, out var partRef, out var page, out _);
			Action<Action> inTransaction = InTransaction(editor);
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
			});

			// The view designer's services, each resolved from its container as ViewDesignerDependencies binds it; what needs
			// WPF or the surface is answered: the metadata peers by the general ViewElementMetadata, the undo services as inside
			// the gesture's transaction, and the scene editor services by their copy-paste editor.
			var exported = new Dictionary<Type, object>();
			Func<IMethodCallMessage, object> answer = null;
			Func<Type, object> proxy = type => ((RealProxy)Activator.CreateInstance(typeof(ServiceCalls<>).MakeGenericType(type), answer)).GetTransparentProxy();
			answer = call =>
			{
				var type = ((MethodInfo)call.MethodBase).ReturnType;
				object value;
				if (call.MethodName == "GetExportedValue")
					return exported.TryGetValue(type, out value) ? value : exported[type] = proxy(type);
				if (call.MethodName == "GetPeer")
					return new ViewElementMetadata((ViewElement)call.Args[0], null);
				return type == typeof(bool) ? (object)(call.MethodName == "get_IsTransactionInProgress") : null;
			};
			var services = new ViewDesignerServices((IContainerServices)proxy(typeof(IContainerServices)));
			var treeHelper = new TreeHelper(services);
			exported[typeof(TreeHelper)] = treeHelper;
			exported[typeof(TreeServices)] = new TreeServices(services, treeHelper);
			exported[typeof(ControlDesignServices)] = new ControlDesignServices(services, (IControlDesignPeerFactory)proxy(typeof(IControlDesignPeerFactory)), null, null, null);
			exported[typeof(ExtendedSelectionServices)] = new ExtendedSelectionServices(services, (ISelectionServices)Activator.CreateInstance(typeof(ISelectionServices).Assembly
				.GetType("Infragistics.Designers.Services.SelectionServices"), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { services.ModelServices, services.UndoRedoServices }, null));
			var sceneEditorServices = FormatterServices.GetUninitializedObject(typeof(SceneEditorServices));
			typeof(SceneEditorServices).GetField("_copyPasteEditor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sceneEditorServices, new CopyPasteEditor(editor));
			exported[typeof(SceneEditorServices)] = sceneEditorServices;
			var clipboard = new ViewClipboardServices(services, null, (INativeClipboardServices)proxy(typeof(INativeClipboardServices)));

			// The right part's button selected, as after entering the part and clicking it (ContainerEditTask); then Delete as
			// KeyboardInputTask runs it, Cut and Duplicate, each in its gesture's transaction: each is refused. (Paste and the
			// toolbox drop read the design surface, which doesn't load under Mono.)
			var button = editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Last().Instance.GetObjects().OfType<Button>().Single();
			services.SelectionServices.SelectOnly(button);
			inTransaction(services.DeleteSelectedElements);
			inTransaction(clipboard.Cut);
			inTransaction(() => Assert.Empty(clipboard.Duplicate()));
			Assert.Equal(new DataObject[] { button }, services.SelectionServices.Selection);
			Assert.All(editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>(), instance => Assert.Single(instance.Instance.GetObjects().OfType<Button>()));
			Assert.All(page.GetObjects().OfType<ScreenPartInstance>(), instance => Assert.Empty(instance.Customizations));
		}
	}
}
