/*
 * Message data exposing the recipient's e-mail address as a read-only property.
 */
namespace BelriZo.Business.Templates
{
    public interface ISecureMessageData
    {
        string RecipientEmail { get; }
    }
}
