/*
 * Copies Channel and RateProductUrl from a ChannelProductActivation into a new ChannelProductData,
 * the type BrivoViaCachedData2 stores as ChannelProduct.
 */
using OfficeSuite.MSConnect.Data;

namespace QuareFen.BrivoVia.Data.Extensions
{
    public static class ChannelProductActivationExtensions
    {
        public static ChannelProductData ToChannelProductData(this ChannelProductActivation channelProduct)
        {
            return new ChannelProductData
            {
                Channel = channelProduct.Channel,
                RateProductUrl = channelProduct.RateProductUrl
            };
        }
    }
}
