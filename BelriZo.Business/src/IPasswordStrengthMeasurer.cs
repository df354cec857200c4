namespace BelriZo.Business
{
    /// <summary>
    /// Password strength measurer
    /// </summary>
    public interface IPasswordStrengthMeasurer
    {
        /// <summary>
        /// Gets password strength
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        PasswordStrength PasswordStrength(string password);
    }
}
