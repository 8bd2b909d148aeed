/*
 * Tests the bound view model of an animation group over a key frame. After Bind, setting Duration
 * must raise Duration and then End, and must write the value through to the key frame. A group
 * that has been unbound and had its key frame cleared must still accept being deselected.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Documents.Tests
{
    // A segment of the interactions drawer (022 ToolBars/AnimationGroupBoundViewModel) over its key frame.
    public class AnimationGroupTests
    {
        [Fact]
        public void ResizedSegmentNotifiesItsEndAndWritesItsDuration()
        {
            var keyFrame = new KeyFrame();
            var group = new AnimationGroupBoundViewModel(keyFrame);
            group.Bind();
            var raised = new List<string>();
            // The handler is attached after Bind, so any notifications that binding itself raises
            // are not recorded.
            group.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            group.Duration = 300;

            // The order matters: Duration is raised before End.
            Assert.Equal(new[] { "Duration", "End" }, raised);
            Assert.Equal(300, keyFrame.Duration);
        }

        [Fact]
        public void SegmentClearedFromTheEditorIsUnselectedWithoutThrowing()
        {
            var group = new AnimationGroupBoundViewModel(new KeyFrame());
            group.Bind();
            group.IsSelected = true;

            // StatePhaseEditorBoundViewModel.ClearAnimationGroups, then the selection moving off it.
            group.Unbind();
            // The key frame is cleared only after Unbind. Deselecting afterwards must work with no
            // key frame behind the group.
            group.KeyFrame = null;
            group.IsSelected = false;

            Assert.False(group.IsSelected);
        }
    }
}
