/*
 * Client-side ITrialExtender that asks a remote ITrialExtenderServiceClient to extend a trial,
 * receives the result as XML text, and turns it into a TrialExtenderResult with
 * DataContractSerializer. The callback overload runs the task-based call and reports any fault as
 * result code 5 instead of throwing.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class TrialExtenderClient : ITrialExtender
    {
        private const int ResultServiceError = 5;

        private readonly ITrialExtenderServiceClient _trialExtenderClient;

        public TrialExtenderClient(ITrialExtenderServiceClient service)
        {
            _trialExtenderClient = service;
        }

        public void ExtendTrial(string extensionKey, Action<TrialExtenderResult> callback)
        {
            // The callback runs in a task continuation, not necessarily on the thread that called
            // ExtendTrial.
            ExtendTrial(extensionKey).ContinueWith(task =>
                {
                    // task.Exception covers both a failed service call and XML that cannot be
                    // deserialized; either one becomes ResultServiceError with every other field
                    // left at its default.
                    if (task.Exception == null)
                    {
                        callback(task.Result);
                    }
                    else
                    {
                        callback(new TrialExtenderResult
                            {
                                ResultCode = ResultServiceError
                            });
                    }
                }
                );
        }

        public async Task<TrialExtenderResult> ExtendTrial(string extensionKey)
        {
            string result = await _trialExtenderClient.ExtendTrialAsync(extensionKey);

            var stringReader = new StringReader(result);
            var serializer = new DataContractSerializer(typeof(TrialExtenderResult));
            // Expects the XML that DataContractSerializer writes for the same type, as
            // TrialExtenderServiceFacade produces.
            return (TrialExtenderResult)serializer.ReadObject(XmlReader.Create(stringReader));
        }
    }
}
