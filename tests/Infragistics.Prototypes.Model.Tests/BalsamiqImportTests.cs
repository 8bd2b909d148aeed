/*
 * Imports a mockup file end to end through the registered format services, then edits, saves and
 * plays the result. The mockup written to a temp file holds three groups of controls: twelve
 * configured controls, one bare control for each kind left at its default text, and an arrow. The
 * imported objects go into a new page's scene in one committed transaction. The page is then saved
 * and reloaded as XML, given a second state on the button's Click in which the label's text
 * changes, and saved again. Finally it is reopened to check that its operations are valid, and
 * played through SceneManager to check each converted control in both states.
 */
using System;
using System.IO;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		/// <summary>
		/// Text values are percent-encoded, with %0A between lines. The assertions below show what
		/// each kind makes of them. The combo box lists "French" and "German" but not "English".
		/// The tree nests "Report" under its first item. The option group drops the "(o) " and "( )
		/// " markers. Each grid takes its first line as headers and the lines after it as rows. The
		/// selected state checks the check box.
		/// </summary>
		private const string LoginMockup =
			"<mockup version=\"1.0\" skin=\"sketch\" measuredW=\"460\" measuredH=\"520\" mockupW=\"440\" mockupH=\"500\"><controls>" +
			"<control controlID=\"0\" controlTypeID=\"com.balsamiq.mockups::Label\" x=\"20\" y=\"20\" w=\"-1\" h=\"-1\" measuredW=\"70\" measuredH=\"21\" zOrder=\"0\"><controlProperties><text>User%20name</text></controlProperties></control>" +
			"<control controlID=\"1\" controlTypeID=\"com.balsamiq.mockups::TextInput\" x=\"20\" y=\"45\" w=\"200\" h=\"27\" measuredW=\"79\" measuredH=\"27\" zOrder=\"1\"><controlProperties><text>jdoe</text></controlProperties></control>" +
			"<control controlID=\"2\" controlTypeID=\"com.balsamiq.mockups::CheckBox\" x=\"20\" y=\"80\" w=\"-1\" h=\"-1\" measuredW=\"110\" measuredH=\"21\" zOrder=\"2\"><controlProperties><state>selected</state><text>Remember%20me</text></controlProperties></control>" +
			"<control controlID=\"3\" controlTypeID=\"com.balsamiq.mockups::ComboBox\" x=\"20\" y=\"110\" w=\"150\" h=\"27\" measuredW=\"85\" measuredH=\"27\" zOrder=\"3\"><controlProperties><text>English%0AFrench%0AGerman</text></controlProperties></control>" +
			"<control controlID=\"4\" controlTypeID=\"com.balsamiq.mockups::List\" x=\"20\" y=\"145\" w=\"150\" h=\"80\" measuredW=\"150\" measuredH=\"80\" zOrder=\"4\"><controlProperties><text>Recent%0AFavorites%0AArchive</text></controlProperties></control>" +
			"<control controlID=\"5\" controlTypeID=\"com.balsamiq.mockups::Image\" x=\"240\" y=\"20\" w=\"100\" h=\"100\" measuredW=\"77\" measuredH=\"79\" zOrder=\"5\"><controlProperties><src>logo.png</src></controlProperties></control>" +
			"<control controlID=\"6\" controlTypeID=\"com.balsamiq.mockups::Link\" x=\"20\" y=\"235\" w=\"-1\" h=\"-1\" measuredW=\"115\" measuredH=\"21\" zOrder=\"6\"><controlProperties><text>Forgot%20password%3F</text></controlProperties></control>" +
			"<control controlID=\"7\" controlTypeID=\"com.balsamiq.mockups::Button\" x=\"20\" y=\"265\" w=\"80\" h=\"27\" measuredW=\"80\" measuredH=\"27\" zOrder=\"7\"><controlProperties><text>Sign%20in</text></controlProperties></control>" +
			"<control controlID=\"8\" controlTypeID=\"com.balsamiq.mockups::Tree\" x=\"240\" y=\"145\" w=\"150\" h=\"100\" measuredW=\"150\" measuredH=\"100\" zOrder=\"8\"><controlProperties><text>f%20Documents%0A%20%20-%20Report%0AF%20Pictures</text></controlProperties></control>" +
			"<control controlID=\"9\" controlTypeID=\"com.balsamiq.mockups::RadioButtonGroup\" x=\"240\" y=\"265\" w=\"-1\" h=\"-1\" measuredW=\"80\" measuredH=\"42\" zOrder=\"9\"><controlProperties><text>%28o%29%20Email%0A%28%20%29%20Phone</text></controlProperties></control>" +
			"<control controlID=\"10\" controlTypeID=\"com.balsamiq.mockups::DataGrid\" x=\"20\" y=\"320\" w=\"200\" h=\"80\" measuredW=\"200\" measuredH=\"80\" zOrder=\"10\"><controlProperties><text>Name%20v%2CRev%0AAnn%2C1</text></controlProperties></control>" +
			"<control controlID=\"11\" controlTypeID=\"com.balsamiq.mockups::DataGrid\" x=\"240\" y=\"320\" w=\"200\" h=\"80\" measuredW=\"200\" measuredH=\"80\" zOrder=\"11\"><controlProperties><text>City%2CCode%0AZurich%2C8000%0A%7BC%2C%20R%7D</text></controlProperties></control>" +
			"</controls></mockup>";

		// Kinds left at their default text, for which the mockup writes no <text>.
		private static readonly string[] DefaultTextKinds = { "Button", "Label", "Title", "SubTitle", "TextInput", "CheckBox", "Link", "List", "ComboBox", "Tree", "DataGrid", "RadioButton", "RadioButtonGroup",
			"CheckBoxGroup", "MultilineButton", "ButtonBar", "TabBar", "VerticalTabBar", "LinkBar", "BreadCrumbs", "MenuBar", "Accordion", "Alert", "TitleWindow", "FieldSet", "Tooltip", "HCurly", "VCurly" };

		// A 150 x 100 arrow, direction top: 026 ArrowConverter runs it from 0,0 to its tip at 150,100.
		private const string ArrowControl = "<control controlID=\"40\" controlTypeID=\"com.balsamiq.mockups::Arrow\" x=\"240\" y=\"420\" w=\"150\" h=\"100\" measuredW=\"150\" measuredH=\"100\" zOrder=\"40\"><controlProperties><direction>top</direction></controlProperties></control>";

		[Fact]
		public void ImportABalsamiqMockupIntoANewScreenThenAddAStateOnItsButtonReopenAndPlayIt()
		{
			// As 034's AppInitializer: the format services bound, then the mockup reader registered by its module.
			var factory = new DependenciesFactory();
			// Image and environment services are bound to null, so this import runs without them.
			// The Image control is checked only by its type.
			factory.Bind<IFormatServices>().To<FormatServices>().AsSingleton();
			factory.Bind<IImageServices>().To(null);
			factory.Bind<IEnvironmentServices>().To(null);
			Formats.Balsamiq.Module.RegisterModule(factory);
			// A fresh GUID in the file name keeps concurrent runs from writing to the same temp
			// file.
			var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmml");
			// The extra controls are inserted before the closing tag. Their ids and zOrders start
			// at 12, so they follow the configured ids 0 to 11. Each is 150 x 100 at 20,320 and
			// has no controlProperties, so it keeps its kind's default text. The arrow comes last.
			File.WriteAllText(fileName, LoginMockup.Replace("</controls>", string.Concat(DefaultTextKinds.Select((kind, i) => "<control controlID=\"" + (12 + i) +
				"\" controlTypeID=\"com.balsamiq.mockups::" + kind + "\" x=\"20\" y=\"320\" w=\"150\" h=\"100\" measuredW=\"150\" measuredH=\"100\" zOrder=\"" + (12 + i) + "\" />")) + ArrowControl + "</controls>"));

			// As ShellServices.LoadImportedFile (WPF, so not called here): a new screen as ViewDocumentServices.CreateEmptyPage
			// makes it, its scene editor, the matching format's LoadFromFile, and the controls added to the editor's scene
			// view in one committed transaction of its TransactionManager: the start state's Add operations.
			var page = NewPage();
			var sceneEditor = SceneEditor.Create(page);
			// Formats are matched against the file's text, and the first match is used. That must
			// be the reader registered above.
			var format = factory.Get<IFormatServices>().GetMatching(File.ReadAllText(fileName)).First();
			var importedObjects = format.LoadFromFile(fileName, new Dimensions(sceneEditor.View.Content.Width, sceneEditor.View.Content.Height));
			using (var transaction = sceneEditor.TransactionManager.BeginTransaction())
			{
				foreach (var importedObject in importedObjects)
				{
					// The loader returns its objects as a wider type. Each one must be a Control,
					// or this cast throws InvalidCastException.
					sceneEditor.SceneView.Content.Layers[0].Add((Control)importedObject);
				}
				transaction.CommitChanges();
			}
			// These are the expected types of controls 0 to 11, in mockup order. TextInput becomes
			// TextBox, List becomes ListBox, RadioButtonGroup becomes OptionGroup, and both data
			// grids become Grid.
			var kinds = new[] { typeof(Label), typeof(TextBox), typeof(CheckBox), typeof(ComboBox), typeof(ListBox), typeof(Image), typeof(Link), typeof(Button), typeof(Tree), typeof(OptionGroup), typeof(Grid), typeof(Grid) };
			Assert.Equal(kinds, sceneEditor.SceneView.Content.Layers[0].Children.Take(kinds.Length).Select(c => c.GetType()));
			// The expected count is 12 + 28 + 1 = 41. Every control, including each default-text
			// kind and the arrow, must yield exactly one child.
			Assert.Equal(kinds.Length + DefaultTextKinds.Length + 1, sceneEditor.SceneView.Content.Layers[0].Children.Count);
			// The arrow's head (base, barb, tip, barb, base) 20 back from the tip along the line, 10 to each side; closed at its start.
			Func<Arrow, string> points = a => string.Join(" ", new[] { a.StartPoint }.Concat(a.Segments.Select(s => s.EndPoint)).Select(q => Math.Round(q.X, 2) + "," + Math.Round(q.Y, 2)));
			// Worked example: the line from 0,0 to 150,100 is 180.28 long, with unit direction
			// (0.832, 0.555). Going 20 back from the tip gives 150−16.64, 100−11.09 =
			// 133.36,88.91. Moving 10 along the perpendicular (−0.555, 0.832) each way gives
			// 127.81,97.23 and 138.91,80.59.
			const string arrow = "0,0 133.36,88.91 127.81,97.23 150,100 138.91,80.59 133.36,88.91 0,0";
			Assert.Equal(arrow, points(sceneEditor.SceneView.Content.Layers[0].Children.OfType<Arrow>().Single()));

			// Saved and reopened as the designer opens a screen; a state on the imported button's Click and the imported
			// label's text set in it (as AddAStateOnAButtonsClickSetALabelsTextInItAndLoadThePageBack), saved and reopened again.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var editor = SceneEditor.WithUndoSupport(new DataDocument(copy), DataTransactions.CreateUndoManager(), null);
			Func<View, Label> labelIn = view => view.Content.Layers[0].Children.OfType<Label>().First();
			var button = editor.SceneView.Content.Layers[0].Children.OfType<Button>().First();
			// AddStateOn adds a second state reached by the button's Click. As the reopened checks
			// show, the label text set next belongs to that state and not to the start state.
			AddStateOn(editor, button);
			InTransaction(editor)(() => labelIn(editor.SceneView).Text = "Signed in");
			editor.Dispose();
			var xml = DataXmlWriter.SaveToString(copy, new DataXmlWriterSettings());
			var reopened = SceneEditor.WithUndoSupport(new DataDocument(DataXmlReader.LoadFromString<Page>(xml)), DataTransactions.CreateUndoManager(), null);
			// An empty list means every operation in the saved states still finds its target after
			// the reload.
			Assert.Empty(reopened.ScenesGraph.GetInvalidOperations());
			// The state added above hangs its command on the button's Click. After the reload it
			// must still be found there.
			Assert.NotNull(Commands.GetCommand(reopened.SceneView.Content.Layers[0].Children.OfType<Button>().First(), Control.ClickEvent, null, false));
			reopened.EditScene(reopened.View.Scenes[1]);
			Assert.Equal("Signed in", labelIn(reopened.SceneView).Text);

			// Played as the preview plays a screen: from its first state, where the button's Click has its handler, then the button's state.
			var preview = DataXmlReader.LoadFromString<Page>(xml);
			// The preview is a third, separate load. It is attached to an in-memory repository
			// context before its scenes are applied.
			ViewHost.Attach(preview, new RepositoryViewContext(new MemoryRepositoryServices(null)));
			SceneManager.GoTo(preview.DefaultScene.Id, preview, true, true);
			var played = preview.Content.Layers[0].Children;
			Assert.Equal(kinds, played.Take(kinds.Length).Select(c => c.GetType()));
			// The configured label keeps its decoded text. The default-text Label, Title and
			// SubTitle controls become labels that show their kind's name, and the bare Button
			// likewise shows "Button".
			Assert.Equal(new[] { "User name", "Label", "Title", "SubTitle" }, played.OfType<Label>().Select(l => l.Text));
			Assert.Equal(new[] { "Sign in", "Button" }, played.OfType<Button>().Select(b => b.Text));
			Assert.True(Control.ClickEvent.HasHandler(played.OfType<Button>().First()));
			Assert.True(played.OfType<CheckBox>().First().IsChecked);
			Assert.Equal(arrow, points(played.OfType<Arrow>().Single()));
			// "English" is not among the items, though the mockup text lists it first.
			Assert.Equal(new[] { "French", "German" }, played.OfType<ComboBox>().First().Items.Select(i => i.Text));
			Assert.Equal(new[] { "Recent", "Favorites", "Archive" }, played.OfType<ListBox>().First().Items.Select(i => i.Text));
			Assert.Equal("Report", played.OfType<Tree>().First().Items[0].Children.Single().Text);
			Assert.Equal(new[] { "Email", "Phone" }, played.OfType<OptionGroup>().First().Items.Select(i => i.Text));
			// The header "Name v" yields "Name". The "{C, R}" line of the second grid adds no row
			// values, so only "Zurich" and "8000" follow "Ann" and "1".
			Assert.Equal(new[] { "Name", "Rev", "City", "Code" }, played.OfType<Grid>().Take(2).SelectMany(g => g.Columns).Select(c => c.Header));
			Assert.Equal(new[] { "Ann", "1", "Zurich", "8000" }, played.OfType<Grid>().Take(2).SelectMany(g => g.Rows).SelectMany(r => r.Data).Select(d => d.Value));
			// Moving to the second scene applies the label text set in that state.
			SceneManager.GoTo(preview.Scenes[1].Id, preview, true, true);
			Assert.Equal("Signed in", labelIn(preview).Text);
		}
	}
}
