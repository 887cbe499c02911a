/*
 * License tiers, Free then Premium; PayloadBuilder reports non-Premium as free.
 */
using System;

namespace QuareFen.BrivoVia.Data
{
    [Serializable]
    public enum License
    {
        Free,
        Premium
    }
}
