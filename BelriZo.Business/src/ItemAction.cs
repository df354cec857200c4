/*
 * Two item actions: showing an item or showing its credential history.
 */
namespace BelriZo.Business
{
    public enum ItemAction
    {
        ItemShow,
        CredentialHistory
    }
}
