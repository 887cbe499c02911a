/*
 * Single-sign store that can also be read back and raises Changed.
 */
using System;
using QuareFen.BrivoVia.SingleSign;

namespace QuareFen.Windows.SingleSign
{
    public interface IObservableSingleSignStore : ISingleSignStore
    {
        event EventHandler Changed;

        SingleSignInfo Read();
    }
}
