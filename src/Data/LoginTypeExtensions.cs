/*
 * Turns a LoginType into a fixed label for analytics and reports through the return value whether
 * the type was one of the six it knows.
 */
namespace QuareFen.BrivoVia.Data
{
    internal static class LoginTypeExtensions
    {
        /// <summary>
        /// An unmatched value still sets result to "UnknownLoginType" and returns false, so callers
        /// get a label either way; LoginType.google yields "Google" and true.
        /// </summary>
        internal static bool TryGetAnalyticsString(this LoginType loginType, out string result)
        {
            bool toReturn = true;

            switch (loginType)
            {
                case LoginType.email:
                    result = "Email";
                    break;
                case LoginType.phoneNumber:
                    result = "PhoneNumber";
                    break;
                case LoginType.google:
                    result = "Google";
                    break;
                case LoginType.facebook:
                    result = "Facebook";
                    break;
                case LoginType.apple:
                    result = "Apple";
                    break;
                case LoginType.exchangeCode:
                    result = "ExchangeCode";
                    break;
                default:
                    toReturn = false;
                    result = "UnknownLoginType";
                    break;
            }
            return toReturn;
        }

    }
}
