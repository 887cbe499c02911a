/*
 * Collects string key/value pairs for an event payload. Each Append call sets or overwrites a
 * single key. Build returns a separate copy, so later appends leave earlier results unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.BrivoVia.Data.Events
{
    public class PayloadBuilder
    {
        private Dictionary<string, string> payload;

        public PayloadBuilder()
        {
            payload = new Dictionary<string, string>();
        }

        public void AppendAccountId(string accountId)
        {
            payload["account_id"] = accountId;
        }

        /// <summary>
        /// Any license other than Premium, including Free, is written as free.
        /// </summary>
        public void AppendLicenseLevel(License license)
        {
            if (license == License.Premium)
            {
                payload["license_level"] = "premium";
            }
            else
            {
                payload["license_level"] = "free";
            }
        }

        public Dictionary<string, string> Build()
        {
            return payload.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }
    }
}
