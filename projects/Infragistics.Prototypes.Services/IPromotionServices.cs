/*
 * Loads a promotion by id asynchronously; postponing and registering take days and expiry values
 * as strings.
 */
using System;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services
{
    public interface IPromotionServices
    {
        Task<String> LoadPromotiontAsync(String promoId);
        void PostponePromotion(String promotionId, String daysString);
        PromotionStatus RegisterPromotion(String promotionId, String expiresOnDateString);
    }
}
