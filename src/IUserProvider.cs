/*
 * Read-only access to a User; IMSConnectService inherits it.
 */
using QuareFen.BrivoVia.Login;

namespace QuareFen.BrivoVia
{
    public interface IUserProvider
    {
        User User { get; }
    }
}
