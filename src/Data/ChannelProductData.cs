/*
 * A serializable pair of channel and rate product URL, whose equality and hash code both depend on
 * the two strings.
 */
using Utils = QuareFen.BrivoVia.Utils;
using System;

namespace QuareFen.BrivoVia.Data;

[Serializable]
public class ChannelProductData
{
    public string RateProductUrl { get; set; }
    public string Channel { get; set; }

    public override bool Equals(object obj) => Equals(obj as ChannelProductData);
    public bool Equals(ChannelProductData other) => other != null &&
               Channel == other.Channel &&
               RateProductUrl == other.RateProductUrl;

    public override int GetHashCode()
    {
        // A null string contributes 0 before combining, so objects with null fields still hash
        // alike.
        return Utils.HashCode.Combine(RateProductUrl?.GetHashCode() ?? 0, Channel?.GetHashCode() ?? 0);
    }
}
