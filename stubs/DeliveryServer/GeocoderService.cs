// Stands in for the delivery client's geocoder (no address data can be had): a FindAddressRequest is answered with the lines of addresses.txt in the data folder (one "address;lat;lon" a line) that hold every word of the text asked for.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CALTADEX.Communication;
using CALTADEX.Data;
using CALTADEX.Geocoder;

namespace DeliveryServer
{
    public class GeocoderService : IDeliveryService
    {
        private static readonly char[] WordSeparators = { ' ', ',', '.', ';', '\t' };
        private readonly string _addresses;

        /// <param name="data">The data folder, which holds addresses.txt.</param>
        public GeocoderService(string data)
        {
            _addresses = Path.Combine(data, "addresses.txt");
        }

        public CommunicationResponse Answer(CommunicationRequest request)
        {
            var find = request as FindAddressRequest;
            if (find == null) return null;

            // The pages send the raw text; a request with only its parts filled is matched on them.
            var wanted = find.AddressToFind;
            var text = string.IsNullOrWhiteSpace(wanted.Raw) ? string.Join(" ", wanted.City, wanted.Street, wanted.FullHouseNumber) : wanted.Raw;
            var words = text.Split(WordSeparators, StringSplitOptions.RemoveEmptyEntries);
            var response = new FindAddressResponse();
            if (words.Length == 0 || !File.Exists(_addresses)) return response;

            foreach (var line in File.ReadAllLines(_addresses))
            {
                var fields = line.Split(';');
                if (fields.Length != 3 || !words.All(word => fields[0].IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)) continue;
                response.Result.Add(new AddressInfo
                {
                    Raw = fields[0].Trim(),
                    OriginalRaw = text,
                    Location = new GeoPoint(double.Parse(fields[1], CultureInfo.InvariantCulture), double.Parse(fields[2], CultureInfo.InvariantCulture))
                });
            }
            return response;
        }
    }
}
