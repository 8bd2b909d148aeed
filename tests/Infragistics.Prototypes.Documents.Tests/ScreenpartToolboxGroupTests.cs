/*
 * Checks that writing back a group's unchanged edit text leaves its name as it was and reports no
 * rename to its toolbox. A stub toolbox records every GroupRenamed call as "old -> new", so the
 * test can assert that none happened.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Xunit;

namespace Infragistics.Prototypes.Documents.Tests
{
    // A screen part group (ScreenpartToolboxGroupViewModel, Views/ToolBars) renamed in place.
    public class ScreenpartToolboxGroupTests
    {
        /// <summary>
        /// Minimal toolbox: it has no selection and ignores opened items. Only its rename log
        /// matters to the test.
        /// </summary>
        private sealed class Toolbox : ScreenpartToolboxViewModel
        {
            public readonly List<string> Renamed = new List<string>();
            public override ScreenpartToolboxItemViewModel SingleSelection { get { return null; } }
            public override void GroupRenamed(string oldName, string newName) { Renamed.Add(oldName + " -> " + newName); }
            public override void AddCurrentlyOpenedItem(ScreenpartToolboxItemViewModel screenpartToolboxItemViewModel) { }
        }

        [Fact]
        public void GroupEditedWithoutChangeKeepsItsName()
        {
            var toolbox = new Toolbox();
            var group = new ScreenpartToolboxGroupViewModel("My Group", toolbox, new ProjectFilesContentMonitor());

            // EditableTextBlock fills its box from EditableText, validates the text and writes it back.
            string text = group.EditableText;
            // An empty string from ValidateEditableText means the text passed validation. Only
            // then is it written back, which is the round trip under test.
            Assert.Equal(string.Empty, group.ValidateEditableText(text));
            group.EditableText = text;

            Assert.Equal("My Group", group.Name);
            // The log is empty only if GroupRenamed was never called, including a call with equal
            // old and new names.
            Assert.Empty(toolbox.Renamed);
        }
    }
}
