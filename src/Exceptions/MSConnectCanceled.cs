/*
 * Adds no members to MSConnectException and differs from it only by its type.
 */
using OfficeSuite.MSConnect.Exceptions;

namespace QuareFen.BrivoVia.Exceptions;

public class MSConnectCanceled : MSConnectException
{
}
