using MelveTec;

namespace BelriZo.Business.Data
{
    public static class EnhancedCommandExtensions
    {
        /// <summary>
        /// Accepts a null parameter, and converts it to a database null. An extension method on the EnhancedCommand.
        /// </summary>
        /// <param name="cmd">EnhancedCommand command.</param>
        /// <returns>Parameter Id.</returns>
        public static string NullParameter(this EnhancedCommand cmd)
        {
            return cmd.Parameter(System.DBNull.Value);
        }
    }
}
