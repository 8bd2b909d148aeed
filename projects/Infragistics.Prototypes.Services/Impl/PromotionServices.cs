/*
 * Fetches promotion text from a server and rates a promotion's status from its expiry date and the
 * postpone date kept by the environment services. All times come from ITimeService.
 * PostponePromotion stores a date that IsInPostponedPeriod later compares against.
 */
namespace Infragistics.Prototypes.Services.Impl
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading.Tasks;

    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model;

    /// <summary>
    /// Implements <see cref="IPromotionServices"/>.
    /// </summary>
    public class PromotionServices : IPromotionServices
    {
        /// <summary>
        /// Used when the days string does not parse or is zero or negative.
        /// </summary>
        private const int DafaultPostponeDays = 7;
        private readonly IEnvironmentServices _environmentServices;
        private readonly ITimeService _timeService;

        /// <summary>
        /// Initializes a new PromotionServices.
        /// </summary>
        /// <param name="environmentServices">The IEnvironmentServices instance.</param>
        public PromotionServices(IEnvironmentServices environmentServices, ITimeService timeService)
        {
            _environmentServices = environmentServices;
            _timeService = timeService;
        }

        /// <see cref="IPromotionServices.ServerUrl"/>
        public string ServerUrl { get; set; }

        /// <see cref="IPromotionServices.LoadPromotiontAsync"/>
        public async Task<string> LoadPromotiontAsync(string promoId)
        {
            var webClient = new TimedWebClient();

            // ServerUrl is joined by plain concatenation, so it must end with a separator. The
            // tick count makes each request URL differ.
            var uri = new Uri(
                this.ServerUrl + "promotions/" + promoId + ".xml?cachebuster="
                + _timeService.CurrentTime.Ticks.ToString(CultureInfo.InvariantCulture));
            Stream readPromotionStream = await webClient.ReadAsync(uri, 5000);
            // A null stream, or any error while reading it, yields null.
            if (readPromotionStream != null)
            {
                try
                {
                    using (StreamReader streamReader = new StreamReader(readPromotionStream))
                    {
                        return streamReader.ReadToEnd();
                    }
                }
                catch
                {
                }
            }

            return null;
        }

        /// <see cref="IPromotionServices.PostponePromotion"/>
        public void PostponePromotion(string promotionId, string daysString)
        {
            int days;
           
            // Example: "abc", "0" and "-3" all give 7 days; "14" gives 14.
            if (!int.TryParse(daysString, out days))
                days = DafaultPostponeDays;
            else if (days <= 0)
                days = DafaultPostponeDays;

            // Counts from today's midnight, so the promotion is hidden until the start of that
            // day.
            _environmentServices.UpdatePromotion(promotionId, _timeService.CurrentTime.Date.AddDays(days));
        }

        /// <see cref="IPromotionServices.RegisterPromotion"/>
        public PromotionStatus RegisterPromotion(string promotionId, string expiresOnDateString)
        {
            // A null or empty date string means Invalid.
            if (string.IsNullOrEmpty(expiresOnDateString))
                return PromotionStatus.Invalid;

            DateTimeOffset expiresOnLocal;
            // AssumeUniversal reads a string without an offset as UTC; the null provider means the
            // current culture.
            if (DateTimeOffset.TryParse(expiresOnDateString, null, DateTimeStyles.AssumeUniversal, out expiresOnLocal))
            {
                // DateTime drops the offset, so the clock value is compared with CurrentTime as it
                // stands.
                DateTime expiresOn = expiresOnLocal.DateTime;
                Promotion existingPromotion = _environmentServices.GetPromotion(promotionId);
                // Order matters: expiry first, then near-expiry, which wins over a postpone.
                if (this.HasExpired(expiresOn))
                {
                    return PromotionStatus.Invalid;
                }

                if (this.IsNearExpiration(expiresOnLocal.DateTime))
                {
                    return PromotionStatus.ValidButNearExpiration;
                }

                // With no stored promotion there is no postpone period.
                if (existingPromotion != null && this.IsInPostponedPeriod(existingPromotion.DontShowBefore))
                {
                    return PromotionStatus.ValidButPostponed;
                }

                return PromotionStatus.Valid;
            }

            // A string that does not parse is Invalid.
            return PromotionStatus.Invalid;
        }

        private bool IsNearExpiration(DateTime expiresOn)
        {
            // Threshold is midnight two days after today: on the 10th, an expiry at the 12th 00:00
            // is near, one at the 12th 08:00 is not.
            return expiresOn <= _timeService.CurrentTime.Date.AddDays(2d);
        }

        private bool HasExpired(DateTime expiresOn)
        {
            // Compares with the full current time, not just the date.
            return expiresOn < _timeService.CurrentTime;
        }

        private bool IsInPostponedPeriod(DateTime dontShowBefore)
        {
            // On the day PostponePromotion set, DontShowBefore equals today's date, so the
            // postpone has ended.
            return dontShowBefore > _timeService.CurrentTime.Date;
        }
    }
}
