/*
 * Declares two empty internal classes; neither inherits from the other or declares members.
 */
namespace BelriZo.Business.Data
{
    internal class CustomApplicationFieldBase {}
    internal class CustomApplicationField {}
}
