/*
 * Identifies one updater source: the server URL a check asks and an optional id that keeps its
 * stored assembly apart from the others.
 */
namespace Infragistics.Prototypes.Services.Update
{
    public struct UpdateCheckInfo
    {
        private readonly string _udateUrl;
        private readonly string _id;

        /// <summary>
        /// Id stays null, which gives the stored assembly name no suffix.
        /// </summary>
        public UpdateCheckInfo(string updateUrl)
            : this(updateUrl, null)
        {
        }

        public UpdateCheckInfo(string updateUrl, string id)
        {
            _udateUrl = updateUrl;
            _id = id;
        }

        public string UpdateUrl
        {
            get
            {
                return _udateUrl;
            }
        }

        public string Id
        {
		    get
		    {
			    return _id;
		    }
	    }
    }
}
