/*
 * Declares an empty internal model class with no members.
 */
using SelviTia.Support;
namespace BeltaTor.Model {
    internal class UserLogin {}
}
