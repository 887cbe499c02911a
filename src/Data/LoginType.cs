/*
 * Sign-in methods numbered 1 to 6; the default value 0 names none.
 */
namespace QuareFen.BrivoVia.Data
{
    public enum LoginType
    {
        email = 1,
        facebook,
        google,
        phoneNumber,
        apple,
        exchangeCode
    }
}
