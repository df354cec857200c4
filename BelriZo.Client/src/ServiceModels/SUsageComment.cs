/*
 * JSON body carrying the optional usage comment for password reads, sync and deletes.
 */
namespace BelriZo.Client.ServiceModels
{
    public class SUsageComment
    {
        public string Comment { get; set; }
    }
}
