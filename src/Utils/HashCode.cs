/*
 * Forwards to System.HashCode to combine two hash values.
 */
namespace QuareFen.BrivoVia.Utils;

public static class HashCode
{
    public static int Combine(int first, int second) => System.HashCode.Combine(first, second);
}
