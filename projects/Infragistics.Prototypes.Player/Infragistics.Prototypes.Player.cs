namespace Infragistics.Prototypes.Player {
    
    
    /// <summary>
    /// SecurePanel
    /// </summary>
    public class SecurePanel : System.Windows.Controls.UserControl {
        
        private System.EventHandler _run;
        
        internal System.Windows.Media.Animation.Storyboard HideError;
        
        internal System.Windows.Media.Animation.Storyboard ShowError;
        
        internal System.Windows.Media.Animation.Storyboard ShowLoading;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.PasswordBox Password;
        
        internal System.Windows.Controls.TextBlock Watermark;
        
        internal System.Windows.Controls.Button OkButton;
        
        internal System.Windows.Controls.TextBlock Loading;
        
        internal PlayerMessagePanel Error;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public SecurePanel() {
            this.InitializeComponent();
            this.OkButton.Click += new System.Windows.RoutedEventHandler(this.OkButtonClick);
            this.Password.PasswordChanged += new System.Windows.RoutedEventHandler(this.PasswordPasswordChanged);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(this.SecurePanelKeyDown);
            this.Opacity = 0;
        }
        
        /// <summary>
        /// Displays an error on the password panel.
        /// </summary>
        public void DisplayError() {
            this.ShowLoading.Stop();
            this.Loading.Opacity = 0;
            this.ShowError.Begin();
            this.Password.Focus();
            this.Password.SelectAll();
        }
        
        /// <summary>
        /// Hides any existing error and asks for a password.
        /// </summary>
        public void AskForPassword() {
            this.ShowLoading.Stop();
            this.Loading.Opacity = 0;
            this.Opacity = 1;
        }
        
        private void SecurePanelKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if ((e.Key == System.Windows.Input.Key.Enter)) {
                this.RunPrototype();
            }
        }
        
        private void PasswordPasswordChanged(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.Error.Opacity == 1)) {
                this.HideError.Begin();
            }
            if (string.IsNullOrEmpty(this.Password.Password)) {
                this.Watermark.Visibility = System.Windows.Visibility.Visible;
            }
            else {
                this.Watermark.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        
        private void OkButtonClick(object sender, System.Windows.RoutedEventArgs e) {
            this.RunPrototype();
        }
        
        private void RunPrototype() {
            this.ShowLoading.Begin();
            if ((this._run != null)) {
                this._run(this, System.EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// This event is called when it is time to try to run the locked prototype.
        /// </summary>
        public event System.EventHandler Run {
            add {
                System.EventHandler handler;
                System.EventHandler handler2 = this._run;
                do {
                    handler = handler2;
                    System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Combine(handler, value)));
                    handler2 = System.Threading.Interlocked.CompareExchange(ref this._run, handler3, handler);
                } 
                while ((handler2 != handler));
            }
            remove {
                System.EventHandler handler;
                System.EventHandler handler2 = this._run;
                do {
                    handler = handler2;
                    System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Remove(handler, value)));
                    handler2 = System.Threading.Interlocked.CompareExchange(ref this._run, handler3, handler);
                } 
                while ((handler2 != handler));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Infragistics.Prototypes.Player;component/SecurePanel.xaml", System.UriKind.Relative));
            this.HideError = ((System.Windows.Media.Animation.Storyboard)(this.FindName("HideError")));
            this.ShowError = ((System.Windows.Media.Animation.Storyboard)(this.FindName("ShowError")));
            this.ShowLoading = ((System.Windows.Media.Animation.Storyboard)(this.FindName("ShowLoading")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.Password = ((System.Windows.Controls.PasswordBox)(this.FindName("Password")));
            this.Watermark = ((System.Windows.Controls.TextBlock)(this.FindName("Watermark")));
            this.OkButton = ((System.Windows.Controls.Button)(this.FindName("OkButton")));
            this.Loading = ((System.Windows.Controls.TextBlock)(this.FindName("Loading")));
            this.Error = ((PlayerMessagePanel)(this.FindName("Error")));
        }
    }
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    internal class SR {
        
        private static System.Resources.ResourceManager resourceMan;

        private static object _internalSyncObject;

        private static System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Constructs a new instance of the <see cref="SR"/> class.
        /// </summary>
        internal SR() {
        }

        internal static object InternalSyncObject {
            get {
                if (object.ReferenceEquals(_internalSyncObject, null)) {
                    object obj = new object();
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, obj, null);
                }
                return _internalSyncObject;
            }
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    lock(InternalSyncObject) {
                        if (object.ReferenceEquals(resourceMan, null)) {
                            global::System.Resources.ResourceManager newResourceManager =
 			    new global::System.Resources.ResourceManager("Infragistics.Prototypes.Player.SR", typeof(SR).Assembly);
                            System.Threading.Interlocked.Exchange(ref resourceMan, newResourceManager);
                        }
                    }
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CantLoadPrototype {
            get {
                return ResourceManager.GetString("CantLoadPrototype", resourceCulture);
            }
        }
        
        internal static string LoadingPrototype {
            get {
                return ResourceManager.GetString("LoadingPrototype", resourceCulture);
            }
        }
        
        internal static string MissingScreenMessage {
            get {
                return ResourceManager.GetString("MissingScreenMessage", resourceCulture);
            }
        }
        
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string PasswordWatermark {
            get {
                return ResourceManager.GetString("PasswordWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns a representation of the {0} value.
        /// </summary>
        internal static string PlayerErrorTextWrap(object arg0) {
            return string.Format(resourceCulture, ResourceManager.GetString("PlayerErrorTextWrap", resourceCulture), arg0);
        }
        
        /// <summary>
        /// Returns a representation of the {0} and {1} values.
        /// </summary>
        internal static string PreviewImageLoading(object arg0, object arg1) {
            return string.Format(resourceCulture, ResourceManager.GetString("PreviewImageLoading", resourceCulture), arg0, arg1);
        }
        
        internal static string PrototypeNotFound {
            get {
                return ResourceManager.GetString("PrototypeNotFound", resourceCulture);
            }
        }
        
        internal static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        internal static string SecurePrototypeMessage {
            get {
                return ResourceManager.GetString("SecurePrototypeMessage", resourceCulture);
            }
        }
        
        internal static string SecurePrototypeTitle {
            get {
                return ResourceManager.GetString("SecurePrototypeTitle", resourceCulture);
            }
        }
        
        internal static string WrongPassword {
            get {
                return ResourceManager.GetString("WrongPassword", resourceCulture);
            }
        }
        
        /// <summary>
        /// Provides compile-time inlining for names referred to as constant values by Visual Basic.
        /// </summary>
        internal class ResourceNames {
            
            internal const string CantLoadPrototype = "CantLoadPrototype";
            
            internal const string LoadingPrototype = "LoadingPrototype";
            
            internal const string MissingScreenMessage = "MissingScreenMessage";
            
            internal const string Ok = "Ok";
            
            internal const string PasswordWatermark = "PasswordWatermark";
            
            internal const string PlayerErrorTextWrap = "PlayerErrorTextWrap";
            
            internal const string PreviewImageLoading = "PreviewImageLoading";
            
            internal const string PrototypeNotFound = "PrototypeNotFound";
            
            internal const string Run = "Run";
            
            internal const string SecurePrototypeMessage = "SecurePrototypeMessage";
            
            internal const string SecurePrototypeTitle = "SecurePrototypeTitle";
            
            internal const string WrongPassword = "WrongPassword";
            
            /// <summary>
            /// Constructs a new instance of the <see cref="ResourceNames"/> class.
            /// </summary>
            public ResourceNames() {
            }
        }
    }
}
