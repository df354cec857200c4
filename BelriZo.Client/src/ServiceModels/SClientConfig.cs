/*
 * Named client configuration whose settings arrive as one XML string.
 */
namespace BelriZo.Client.ServiceModels
{
    public class SClientConfig
    {
        public string Name;
        public string ConfigXml;
    }
}
