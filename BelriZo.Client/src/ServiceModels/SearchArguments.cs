/*
 * JSON body for Search, carrying the query text the server matches against.
 */
namespace BelriZo.Client.ServiceModels
{
    public class SearchArguments
    {
        public string Search { get; set; }
    }
}
