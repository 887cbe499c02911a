// Stand-in for the suite's small helper libraries (QuareFen.Serialization, QuareFen.Extensions,
// QuareFen.FaultHandling, MSAppNS.SingleSign). Each hands the work on to the framework or to
// Polly.Contrib.WaitAndRetry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading;

namespace QuareFen.Serialization
{
    public static class JsonSerializationExtensions
    {
        public static string SerializeToJson<T>(this T value, JsonTypeInfo<T> jsonTypeInfo) => JsonSerializer.Serialize(value, jsonTypeInfo);

        public static T DeserializeFromJson<T>(this string json, JsonTypeInfo<T> jsonTypeInfo) => JsonSerializer.Deserialize(json, jsonTypeInfo);
    }
}

namespace QuareFen.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Order-sensitive comparison; two nulls are equal, a null and a sequence are not.
        /// </summary>
        public static bool SequenceCompare<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }
    }
}

namespace QuareFen.FaultHandling
{
    public static class Backoff
    {
        public static IEnumerable<TimeSpan> AwsDecorrelatedJitterBackoff(TimeSpan minDelay, TimeSpan maxDelay, int retryCount, int? seed = null, bool fastFirst = false)
            => Polly.Contrib.WaitAndRetry.Backoff.AwsDecorrelatedJitterBackoff(minDelay, maxDelay, retryCount, seed, fastFirst);
    }
}

namespace MSAppNS.SingleSign
{
    /// <summary>
    /// A named mutex that exists while any holder keeps it open; CreatedNew is false while another
    /// holder, in this or another process, has it.
    /// </summary>
    public sealed class CrossProcessSynchronizationMutex : IDisposable
    {
        private readonly Mutex mutex;

        public CrossProcessSynchronizationMutex(string name)
        {
            mutex = new Mutex(false, name, out bool createdNew);
            CreatedNew = createdNew;
        }

        public bool CreatedNew { get; }

        public void Dispose() => mutex.Dispose();
    }
}
