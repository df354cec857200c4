/*
 * Callback that judges a username and password, returns success, and may write errorMessage by
 * reference.
 */
namespace Pleasant.Wpf.Components
{
    public delegate bool LoginHandler(string username, string password, ref string errorMessage);
}
