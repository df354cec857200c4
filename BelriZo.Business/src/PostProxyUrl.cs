/*
 * Wraps one stored post URL. FromDataModel copies the id and URL from an IProxyPostUrl and turns
 * null into null, and CopyToDataModel writes the URL back only when it is not null.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class PostProxyUrl
    {
        public Guid Id { get; set; }
        public string Url { get; set; }
        public static PostProxyUrl FromDataModel(IProxyPostUrl model)
        {
            if(model == null) {
                return null;
            }
            return new PostProxyUrl
            {
                Id = model.Id,
                Url = model.Url,
            };
        }

        /// <summary>
        /// Id is never written back, and a null Url leaves the stored URL as it was.
        /// </summary>
        internal void CopyToDataModel(IProxyPostUrl model)
        {
            model.Url = this.Url?? model.Url;
        }
    }
}
