/*
 * Event argument types, one carrying an API error code and one carrying a new and a previous User.
 */
using QuareFen.BrivoVia.Login;
using OfficeSuite.MSConnect.Data;
using System;

namespace QuareFen.BrivoVia.EventArguments;

public class ServerErrorEventArgs : EventArgs
{
    public ServerErrorEventArgs(ApiErrorCode errorCode)
    {
        ErrorCode = errorCode;
    }

    public ApiErrorCode ErrorCode { get; }
}

public class UserInfoArgs : EventArgs
{
    public UserInfoArgs(User newUser, User oldUser)
    {
        // Both users are required, and a null for either throws ArgumentNullException at
        // construction.
        NewUser = newUser ?? throw new ArgumentNullException(nameof(newUser));
        OldUser = oldUser ?? throw new ArgumentNullException(nameof(oldUser));
    }

    public User NewUser { get; }

    public User OldUser { get; }
}
