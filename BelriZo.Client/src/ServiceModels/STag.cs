/*
 * A tag on an entry or group, identified only by its name.
 */
namespace BelriZo.Client.ServiceModels
{
    public class STag
    {
        public string Name { get; set; }
    }
}
