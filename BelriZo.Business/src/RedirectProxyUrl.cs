/*
 * Wraps one stored redirect URL. FromDataModel copies the id and URL from an IProxyRedirectUrl and
 * turns null into null, and CopyToDataModel writes back only a URL that is not null.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class RedirectProxyUrl
    {
        public Guid Id { get; set; }
        public string Url { get; set; }
        public static RedirectProxyUrl FromDataModel(IProxyRedirectUrl model)
        {
            if(model == null) {
                return null;
            }
            return new RedirectProxyUrl
            {
                Id = model.Id,
                Url = model.Url,
            };
        }

        /// <summary>
        /// Same rule as PostProxyUrl: Id is never copied, and null keeps the existing URL.
        /// </summary>
        internal void CopyToDataModel(IProxyRedirectUrl model)
        {
            model.Url = this.Url?? model.Url;
        }
    }
}
