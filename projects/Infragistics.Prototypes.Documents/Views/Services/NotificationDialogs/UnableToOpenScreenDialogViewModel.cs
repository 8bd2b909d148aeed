/*
 * View model for the dialog shown when a screen file fails to open. File name, path, document type
 * and exception are change-notifying properties stored through the base SetValue. Report builds a
 * bug-report email from environment info and the exception, opens it through the mail URL helper,
 * and then closes the dialog. OpenFileLocation passes the combined file path to the native folder
 * opener. FilePath and FileName must be set before that command runs.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions;
using System;
using System.Text;

namespace Infragistics.Prototypes.Documents.Views.Services.NotificationDialogs
{
    public class UnableToOpenScreenDialogViewModel : NotificationDialogViewModel
    {
        /// <summary>
        /// May be null. In that case Report skips the email and only closes the dialog.
        /// </summary>
        private readonly IEnvironmentInfoServices _infoServices;

        private string _fileName;
        private string _filePath;
        private DocumentType _documentType;
        private Exception _exception;

        public UnableToOpenScreenDialogViewModel(IEnvironmentInfoServices infoServices)
        {
            _infoServices = infoServices;

        }

        public DelegateCommand Report
        {
            // Each read creates a new command instance wrapping OnReport.
            get { return new DelegateCommand(OnReport); }
        }

        public DelegateCommand OpenFileLocation
        {
            get { return new DelegateCommand(OnOpenFileLocation); }
        }

        public string FileName
        {
            get { return _fileName; }
            set { SetValue(ref _fileName, value); }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { SetValue(ref _filePath, value); }
        }

        public DocumentType DocumentType
        {
            get { return _documentType; }
            set { SetValue(ref _documentType, value); }
        }

        public Exception Exception
        {
            get { return _exception; }
            set { SetValue(ref _exception, value); }
        }

        private void OnReport()
        {
            if (_infoServices != null)
            {
                var subject = "[URGENT] Unable to open Indigo Studio Screen.";
                var sb = new StringBuilder();

                // The body is built in this order: a request to attach the file, a blank line, the
                // environment bug-report info, another blank line, and then the exception message
                // and stack trace when an exception was set.
                sb.AppendLine("-- Please, if possible, attach the screen file that can't be opened.");
                sb.AppendLine();
                sb.AppendLine(_infoServices.BugReportInfo);
                sb.AppendLine();

                if (Exception != null)
                {
                    sb.AppendLine(Exception.Message);
                    sb.AppendLine(Exception.StackTrace);
                }

                HyperlinkLoader.OpenMailUrl(_infoServices.BugReportEmail, subject, sb.ToString());
            }

            // Close comes from the base view model. It runs whether or not an email was composed.
            if (Close != null)
            {
                Close.Execute();
            }
        }
        private void OnOpenFileLocation()
        {
            // Path.Combine joins the folder and the name, so "Screens" and "Home.screen" give
            // "Screens\Home.screen". It throws if either part is null.
            NativeExtensions.OpenFolder(System.IO.Path.Combine(FilePath, FileName));
        }
    }
}
