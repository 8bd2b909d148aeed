/*
 * Holds one request's status and flow name for display. Each setter returns early when the new
 * value equals the current one, and the constants hold the property names as strings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightApplication1.Model
{
    public class Request
    {
        public GPS.Status RequestStatus
        {
            get { return _RequestStatus; }
            set
            {
                if (_RequestStatus == value)
                    return;
                GPS.Status oldValue = _RequestStatus;
                _RequestStatus = value;
            }
        }

        public const string __RequestStatus = "RequestStatus";
        /// <summary>
        /// New requests start as Opened with an empty flow.
        /// </summary>
        private GPS.Status _RequestStatus = GPS.Status.Opened;

        public string Flow
        {
            get { return _Flow; }
            set
            {
                if (_Flow == value)
                    return;
                string oldValue = _Flow;
                _Flow = value;
            }
        }

        public const string __Flow = "Flow";
        private string _Flow = string.Empty;
    }
}
