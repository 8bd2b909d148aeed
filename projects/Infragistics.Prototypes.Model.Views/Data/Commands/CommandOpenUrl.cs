using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	/// <summary>
	/// Requests to open a URL.  
	/// </summary>
	public partial class CommandOpenUrl : Command
	{
		/// <summary>
		/// Request to open a URL
		/// </summary>
		/// <param name="url"></param>
		public CommandOpenUrl(string url)
		{
			this.Url = url;
		}

		/// <summary>
		/// Called to have the visitor visit this type
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="visitor"></param>
		/// <param name="arg"></param>
		public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
		{
			visitor.Visit(this, arg);
		}

		/// <summary>
		/// Invoked the command in the current context
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool Execute(CommandExecuteContext context)
		{
			ViewHost viewHost = null;

			// determine if the source is a view element
			ViewElement ve = context.Source as ViewElement;

			// see if we can get the view host
			if (ve != null)
			{
				viewHost = ViewHost.GetViewHost(ve);
			}

			// if the view host is not found, then throw an error because this command requires the view host to do it's job.
			if (viewHost == null)
			{
				throw new ArgumentException(EX.ViewMustBeContainedInAViewHostToSupportNavigation);
			}

			// otherwise, we are safe, so create the uri and call the navigation method.
			Uri uri = new Uri(this.Url, UriKind.Absolute);

			viewHost.OpenUri(uri);

			// we have handled this command
			return true;
		}

		/// <summary>
		/// Called to see if this command matches another command
		/// </summary>
		/// <param name="command"></param>
		/// <returns></returns>
		public override bool Matches(Command command)
		{
			CommandOpenUrl cmd = command as CommandOpenUrl;

			// Matching is by exact, case-sensitive URL string.
			return cmd != null && cmd.Url == this.Url;
		}
	}
}
