// Stands in for the Silverlight Analytics Framework's behaviors assembly: the tree names only TrackAction's type, whose
// assembly the analytics service composes beside the framework's (no page here uses the behavior).
namespace Microsoft.WebAnalytics.Behaviors
{
    public class TrackAction
    {
    }
}
