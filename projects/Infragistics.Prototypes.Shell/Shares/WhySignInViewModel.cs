/*
 * Backs the panel that explains why to sign in before sharing. Create is the only way to build the
 * view model: it wires the open-link and toggle commands and opens the detail once if the user
 * profile asks for it, then switches that profile flag off. The feature list is a static table,
 * shared by every instance, comparing what anonymous and signed-in users get.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Infragistics.Prototypes.Shell.Shares
{
    public class WhySignInViewModel : ViewModelBase
    {
        private bool _isDetailOpen;

        public static WhySignInViewModel Create(IEnvironmentServices services)
        {
            var viewModel = new WhySignInViewModel();
            // The profile flag decides whether the detail is open on first display.
            viewModel.StartsOpen = services.Profile.ShowWhySignInInfo;

            viewModel.OpenIndigoDesigned = new DelegateCommand(
                () => HyperlinkLoader.Open(AppConfig.ShareServerConfig.ShareServerUrl));

            viewModel.ToggleDetail = new DelegateCommand(() => viewModel.IsDetailOpen = !viewModel.IsDetailOpen);
            
            if (viewModel.StartsOpen)
            {  // latch this off after opening...
                viewModel.IsDetailOpen = true;
                // The profile is updated so the next panel created starts closed; the update
                // lambda clears the flag and returns true.
                services.UpdateProfile(p => {p.ShowWhySignInInfo = false; return true;});
            }
            
            return viewModel;
        }

        public bool IsDetailOpen
        {
            get { return _isDetailOpen; }
            set { SetValue(ref _isDetailOpen, value, "IsDetailOpen"); }
        }

        public bool StartsOpen { get; private set; }
        public ICommand OpenIndigoDesigned { get; private set; }
        public ICommand ToggleDetail { get; private set; }

        public IEnumerable<Feature> Features { get { return __Features; } }


        /// <summary>
        /// Each row marks whether the feature is available anonymously and when signed in; only the
        /// first row is available to both.
        /// </summary>
        private static Feature[] __Features = {
       

            new Feature() 
            { 
                Description = "Private  URL to share and access the prototype",
                Anonymous = true,
                SignedIn = true
            },

            new Feature() 
            { 
                Description = "View and manage prototypes you've shared, from any device",
                Anonymous = false, 
                SignedIn = true
            },
            
           new Feature() 
            { 
                Description = "Organize you prototypes into collections (i.e., playlist) ",
                Anonymous = false,
                SignedIn = true
            },
 
            new Feature() 
            { 
                Description = "Change the prototype details via the web (e.g., password)",
                Anonymous = false,
                SignedIn = true
            },

            new Feature() 
            { 
                Description = "Showcase your work in the designcommunity.example community and get kudos, of course",
                Anonymous = false,
                SignedIn = true
            }
        };


        /// <summary>
        /// One row of the comparison table, bound by the view.
        /// </summary>
        public class Feature
        {
            public string Description { get; set; }
            public bool SignedIn { get; set; }
            public bool Anonymous { get; set; }
        }
    }
}
