/*
 * Opens the command's Url through the view host that contains the source element, and matches
 * other open-URL commands by URL text.
 */
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using System;
    using Infragistics.Models.Data;

    public partial class CommandOpenUrl : Command
    {
        public CommandOpenUrl(string url)
        {
            this.Url = url;
        }

        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        public override bool Execute(CommandExecuteContext context)
        {
            ViewHost viewHost = null;
            // The safe cast means a source that is not a ViewElement ends in the ArgumentException
            // below.
            var element = context.Source as ViewElement;

            if (element != null)
                viewHost = ViewHost.GetViewHost(element);

            if (viewHost == null)
                throw new ArgumentException(EX.ViewMustBeContainedInAViewHostToSupportNavigation);

            // Url must be absolute; the default empty string or a relative path makes the Uri
            // constructor throw.
            var uri = new Uri(this.Url, UriKind.Absolute);
            viewHost.OpenUrl(uri);

            return true;
        }

        public override bool Matches(Command command)
        {
            var other = command as CommandOpenUrl;

            // Uses plain string equality, so URLs that differ only in case do not match.
            return other != null && other.Url == this.Url;
        }
    }
}
