/*
 * Adds to BelriZoModelWriter only the CredentialHosts LINQ property, which calls
 * Linq<ICredentialHost>() on every read and returns a deferred IQueryable.
 */
using Castle.Components.DictionaryAdapter;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Licensing;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Envers.Query;

namespace BelriZo.Business.Data
{
    internal partial class BelriZoModelWriter : IBelriZoModelWriter
    {
        System.Linq.IQueryable<ICredentialHost> IBelriZoModelReaderBase.CredentialHosts
        {
            get { return Linq<ICredentialHost>(); }
        }
    }
}
