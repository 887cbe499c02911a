/*
 * Immutable settings: the constructor turns a minute count into a TimeSpan and requires a non-null
 * feature list, and both are then exposed as read-only properties.
 */
using System;
using System.Collections.Generic;

namespace QuareFen.BrivoVia.Configuration
{
    public class MSConnectServiceConfig
    {
        public TimeSpan RefreshTokenTimeSpan { get; }

        public IEnumerable<string> ProductFeatures { get; }

        public MSConnectServiceConfig(int refreshTokenTimeSpanInMinutes, IEnumerable<string> productFeatures)
        {
            // The int is not range-checked; for example, 90 becomes a span of 1 hour 30 minutes.
            RefreshTokenTimeSpan = TimeSpan.FromMinutes(refreshTokenTimeSpanInMinutes);
            ProductFeatures = productFeatures ?? throw new ArgumentNullException("productFeatures");
        }
    }
}
