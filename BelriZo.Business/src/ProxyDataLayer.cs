using System;
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class ProxyDataLayer : IProxyDataLayer
    {
        private BusinessWrapper _businessWrapper;

        public ProxyDataLayer()
        {
            _businessWrapper = new BusinessWrapper();
        }

        /// <summary>
        /// Creates proxy data.
        /// </summary>
        /// <param name="postData">Actual post data</param>
        /// <param name="invalid">Whether the data is invalid.  Indicates which page they were actually on.</param>
        public Guid CreateProxyData(string postData, bool invalid)
        {
            // The work runs through the business wrapper. The second argument is true for every
            // call in this class.
            return _businessWrapper.DoBusinessWork(() => DoCreateProxyData(postData, invalid), true);
        }

        private Guid DoCreateProxyData(string postData, bool invalid)
        {
            // The ID is created here and handed to CreateAndFlush, so the caller gets it back
            // without reading the saved row.
            Guid id = Guid.NewGuid();

            using (var dc = new DataScope())
            {
                var data = dc.Repository.New<IProxyData>();
                data.PostData = postData;
                data.PostDataInvalid = invalid;
                dc.Repository.CreateAndFlush(data, id);
            }

            return id;
        }

        /// <summary>
        /// Read the proxy data, updating it if necessary.  If the proxy data is invalidated, set the post data to the newly
        /// passed value.  This means you can keep track of which page they were last on (even on an invalidated object) but
        /// keep the post data separate.
        /// </summary>
        /// <param name="proxyDataId">ID of proxy data</param>
        /// <param name="postData">Last page they were on - the placeholder page for example.</param>
        /// <returns>null if no proxy data with specified ID, else the proxy data</returns>
        public IProxyData ReadProxyDataUpdateIfInvalid(Guid proxyDataId, string postData)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadProxyDataUpdateIfInvalid(proxyDataId, postData), true);
        }

        private IProxyData DoReadProxyDataUpdateIfInvalid(Guid proxyDataId, string postData)
        {
            using (var dc = new DataScope())
            {
                var data = dc.Repository.SingleOrDefault<IProxyData>(proxyDataId);
                if (data == null)
                {
                    return null;
                }

                // Post data marked invalid is replaced once with the new value, and the flag is
                // cleared. Later reads return that value unchanged until the data is invalidated
                // again.
                if (data.PostDataInvalid)
                {
                    // we update the post data with the newly passed value.
                    // this means you can keep track of which page they were last on, but without
                    // sending any post data.
                    data.PostData = postData;
                    data.PostDataInvalid = false;
                    dc.Repository.SaveAndFlush(data);
                }

                // need to reference variable to force it to load from the database on this thread.
                // else we get a "cannot access a disposed"
                var un = data.User.UserName;

                return data;
            }
        }

        /// <summary>
        /// Updates the current user of the proxy data.
        /// </summary>
        /// <remarks>
        /// Warning - there is no validation happening here.  
        /// </remarks>
        /// <param name="proxyDataId">ID of proxy data to change</param>
        /// <param name="currentUserId">ID of new current user</param>
        public void UpdateCurrentUser(Guid proxyDataId, Guid currentUserId)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateCurrentUser(proxyDataId, currentUserId), true);
        }

        /// <summary>
        /// Invalidates proxy data.
        /// </summary>
        /// <param name="proxyDataId">ID of proxy data to invalidate</param>
        public void InvalidateProxyData(Guid proxyDataId)
        {
            _businessWrapper.DoBusinessWork(() => DoInvalidateProxyData(proxyDataId), true);
        }

        private static void DoUpdateCurrentUser(Guid proxyDataId, Guid currentUserId)
        {
            using (var dc = new DataScope())
            {
                // Single throws if either ID does not exist, so nothing is saved unless both
                // records are found.
                var data = dc.Repository.Single<IProxyData>(proxyDataId);
                var user = dc.Repository.Single<IUser>(currentUserId);
                data.User = user;

                dc.Repository.SaveAndFlush(data);
            }
        }

        private void DoInvalidateProxyData(Guid proxyDataId)
        {
            using (var dc = new DataScope())
            {
                var data = dc.Repository.Single<IProxyData>(proxyDataId);
                // Only the flag is set here. The old post data stays stored until the next
                // ReadProxyDataUpdateIfInvalid replaces it.
                data.PostDataInvalid = true;

                dc.Repository.SaveAndFlush(data);
            }
        }
    }
}
