/*
 * Lets a developer fire simulated share-operation failures on demand. Once the panel has loaded,
 * choosing an operation refills the error-code list with the error enum that matches that
 * operation. Each button then runs RaiseError through the injected Channel, optionally with a
 * support callback. RaiseError turns the current selections into the matching exception type, and
 * the Channel handles that exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services.Share;


namespace Infragistics.Prototypes.DevTools
{
    public partial class DevToolsErrorPanel
    {
        public DevToolsErrorPanel()
        {
            InitializeComponent();
            Loaded += DevToolsErrorPanelLoaded;
        }

        public IShareOperationChannel Channel { get; set; }

        /// <summary>
        /// The operation list is filled and watched only after Loaded, so OperationChanged cannot
        /// run before OperationType has items.
        /// </summary>
        void DevToolsErrorPanelLoaded(object sender, RoutedEventArgs e)
        {
            OperationType.ItemsSource = Enum.GetValues(typeof(ShareOperation));
            OperationType.SelectionChanged += OperationChanged;
        }

        void OperationChanged(object sender, SelectionChangedEventArgs e)
        {
            // General errors are the fallback list, and they stay in place when nothing is added
            // to the selection or no matching enum type is found.
            var generalErrors = Enum.GetValues(typeof(ShareGeneralError));
            ErrorCode.ItemsSource = generalErrors;


            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var assemblyName = typeof (ShareGeneralError).Assembly.FullName;
                var type = e.AddedItems[0].ToString();

                if (type == ShareOperation.Local.ToString())
                {
                    ErrorCode.ItemsSource = Enum.GetValues(typeof (LocalShareError));
                }
                else if (type == ShareOperation.Search.ToString())
                {
                    ErrorCode.ItemsSource = new[] { ShareGeneralError.Undefined };
                }
                else
                {
                    // Resolves an enum by naming convention in the assembly that holds
                    // ShareGeneralError. For a selection whose text is Claim, it looks for
                    // Infragistics.Prototypes.Services.Share.ClaimError.
                    var operationErrors = Type.GetType("Infragistics.Prototypes.Services.Share." + type + "Error, " + assemblyName);
                    if (operationErrors != null)
                    {
                        var errors = Enum.GetValues(operationErrors);
                        // The operation-specific codes come first and the general codes are
                        // appended after them, so index 0 picks an operation-specific error.
                        var enumSource = new object[generalErrors.Length + errors.Length];
                        Array.Copy(errors, enumSource, errors.Length);
                        Array.Copy(generalErrors, 0, enumSource, errors.Length, generalErrors.Length);
                        ErrorCode.ItemsSource = enumSource;
                    }
                    
                }
            }
            // Preselects the first code so that RaiseError always has a selected item to cast.
            ErrorCode.SelectedIndex = 0;
        }

        /// <summary>
        /// Raises a typed share error through the Channel, which must be assigned before either
        /// button is clicked. An unset IsChecked counts as unchecked, so no support callback is
        /// passed.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            if (CanContactSupport.IsChecked ?? false)
            {
                Channel.Execute(() => RaiseError(false), null, OnSupport);
            }
            else
            {
                Channel.Execute(() => RaiseError(false), null, null);
            }
        }

        /// <summary>
        /// Same as Button_Click, but RaiseError throws a plain Exception instead of a typed one.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

            if (CanContactSupport.IsChecked ?? false)
            {
                Channel.Execute(() => RaiseError(true), null, OnSupport);
            }
            else
            {
                Channel.Execute(() => RaiseError(true), null, null);
            }
        }

        /// <summary>
        /// Never completes normally: every path throws. The operation is cast before the unhandled
        /// check, so OperationType needs a selection even for the plain exception. The typed
        /// exception is chosen by the runtime enum type of the selected code.
        /// </summary>
        System.Threading.Tasks.Task RaiseError(bool unhandled)
        {
            var operation = (ShareOperation) OperationType.SelectedItem;

            if (unhandled)
                throw new Exception("whatever");

            var selected = ErrorCode.SelectedItem;
            var type = selected.GetType();

            if (type == typeof(ShareGeneralError))
                throw new ShareOperationException<ShareGeneralError>("dummy error message", operation, (ShareGeneralError)selected, GetRequestId());

            if (type == typeof(ClaimError))
                throw new ShareOperationException<ClaimError>("dummy error message", operation, (ClaimError)selected, GetRequestId());

            if (type == typeof(ShareError))
            {
                var serverError = (ShareError) selected;

                // AssetErrors is the one code that produces a ShareAssetException carrying the
                // Param1 text instead of a ShareOperationException.
                if (serverError == ShareError.AssetErrors)
                    throw new ShareAssetException(Param1.Text);

                throw new ShareOperationException<ShareError>("dummy error message", operation,(ShareError)selected, GetRequestId());
            }

            if (type == typeof (LocalShareError))
                throw new ShareOperationException<LocalShareError>("dummy error message", operation, (LocalShareError)selected, GetRequestId());

            // Reached only when the selected code belongs to none of the four enums checked above.
            throw new Exception();
        }

        private string GetRequestId()
        {
            // An empty box yields null, so the exception carries no request id rather than an
            // empty one.
            return RequestId.Text == "" ? null : RequestId.Text;
        }

        private void OnSupport(string supportInfo)
        {
            // Opens a mail draft whose body ends with a separator line followed by the support
            // info passed in by the Channel.
            HyperlinkLoader.OpenMailUrl("support@mail.example", string.Format("Having trouble doing something"),string.Format("dummy email body with info\n\n----\n{0}",supportInfo));
        }
    }
}
