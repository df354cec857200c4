using Autofac;
using NHibernate.Envers;
using BelriZo.Business.Data;
using BelriZo.Web;
using Pleasant.Autofac;
using Pleasant.Autofac.Mvc;
using MelveTec;
using MelveTec.Typed;
using Pleasant.DependencyInjection;
using System.Web;

namespace BelriZo.Website
{
    public class BelriZoTypedRepositoryRegistrator : IBelriZoTypedRepositoryRegistrator
    {
        /// <summary>
        /// Replaces the model registration in the root container, so resolutions made after this
        /// call use the given connection and record revisions through BelriZoRevisionListener.
        /// </summary>
        public void Register(ConnectionInfo connectionInfo)
        {
            AutofacMvcStart.RootContainer.Update(mappings =>
            {
                mappings.RegisterBelriZoModel(cfg => cfg
                    .ConnectTo(connectionInfo)
                    .WithRevisionListener(new BelriZoRevisionListener())
                );
            });
        }
    }
}
