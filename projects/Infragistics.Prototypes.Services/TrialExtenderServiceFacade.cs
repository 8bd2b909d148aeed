/*
 * Adapts an ITrialExtender to the string-based service interface. It awaits the extender's result
 * and serializes it to XML text with DataContractSerializer, the form that TrialExtenderClient
 * deserializes back.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class TrialExtenderServiceFacade : ITrialExtenderServiceClient
    {
        private readonly ITrialExtender _trialExtender;

        public TrialExtenderServiceFacade(ITrialExtender trialExtender)
        {
            _trialExtender = trialExtender;
        }

        public async Task<string> ExtendTrialAsync(string extensionKey)
        {
            TrialExtenderResult dataContract = await _trialExtender.ExtendTrialAsyncTask(extensionKey);

            var serializer = new DataContractSerializer(typeof(TrialExtenderResult));
            using (var stringWriter = new StringWriter())
            using (var xmlWriter = XmlWriter.Create(stringWriter))
            {
                serializer.WriteObject(xmlWriter, dataContract);
                // The XmlWriter buffers output, so without Flush the returned string could lack
                // the end of the XML.
                xmlWriter.Flush();
                return stringWriter.GetStringBuilder().ToString();
            }
        }
    }
}
