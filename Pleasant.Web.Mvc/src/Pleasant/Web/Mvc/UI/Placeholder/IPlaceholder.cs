namespace Pleasant.Web.Mvc.UI.Placeholder
{
    /// <summary>
    /// Marks what collects, in the course of a request, the markup that the page writes in one
    /// place (the head, the script setup).
    /// </summary>
    public interface IPlaceholder
    {
    }
}
