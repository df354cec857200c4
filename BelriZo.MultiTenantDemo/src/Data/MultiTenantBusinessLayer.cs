using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;

namespace BelriZo.MultiTenantDemo.Data
{
    /// <summary>
    /// The tenants' records, in the demo's own database. A tenant's demo lasts one month from its creation.
    /// </summary>
    public class MultiTenantBusinessLayer : IMultiTenantBusinessLayer
    {
        /// <summary>
        /// Hosts whose demo never expires.
        /// </summary>
        public static readonly IList<string> TestDomains = new[] { "localhost" };

        private readonly IMultiTenantDatabase _multiTenantDatabase;

        public MultiTenantBusinessLayer(IMultiTenantDatabase multiTenantDatabase)
        {
            _multiTenantDatabase = multiTenantDatabase;
        }

        /// <summary>
        /// Tenants created before this time have expired.
        /// </summary>
        public static DateTimeOffset ExpiryCutoff()
        {
            // Local time, one calendar month back; AddMonths clamps the day, so from the 31st of a
            // month after a 30-day month the cutoff is the 30th.
            return DateTimeOffset.Now.AddMonths(-1);
        }

        /// <summary>
        /// The source's Id and record times are never copied; the returned Id is read from the new
        /// record after the flush.
        /// </summary>
        public Guid CreateMultiTenantInfo(MultiTenantInfo sourceMultiTenantInfo)
        {
            using (var dc = NewScope())
            {
                var dest = new MultiTenantInfo();
                CopyTo(sourceMultiTenantInfo, dest);
                dc.Repository.CreateAndFlush(dest);
                return dest.Id;
            }
        }

        public void UpdateMultiTenantInfo(MultiTenantInfo sourceMultiTenantInfo)
        {
            using (var dc = NewScope())
            {
                // Single throws when no record, or more than one, has the source's Id.
                var dest = dc.Repository.Linq<MultiTenantInfo>().Single(i => i.Id == sourceMultiTenantInfo.Id);
                // Only the five data fields are copied; dest keeps its own Id and record times.
                CopyTo(sourceMultiTenantInfo, dest);
                dc.Repository.UpdateAndFlush(dest);
            }
        }

        public MultiTenantInfo ReadMultiTenantInfo(string host)
        {
            using (var dc = NewScope())
            {
                // First match only, null when the host has no record.
                return dc.Repository.Linq<MultiTenantInfo>().FirstOrDefault(i => i.Host == host);
            }
        }

        public IList<MultiTenantInfo> ReadNonExpiredMultiTenantInfo()
        {
            // A record created exactly at the cutoff still counts; one with a null Created never
            // does.
            var cutoff = ExpiryCutoff();
            using (var dc = NewScope())
            {
                // ToList runs the query while the scope is open; returning the query would run it
                // after disposal.
                return dc.Repository.Linq<MultiTenantInfo>().Where(i => i.Created >= cutoff).ToList();
            }
        }

        public MultiTenantInfo ReadMultiTenantInfo(int port)
        {
            using (var dc = NewScope())
            {
                return dc.Repository.Linq<MultiTenantInfo>().FirstOrDefault(i => i.Port == port);
            }
        }

        private DataScope NewScope()
        {
            // A new scope on the tenants' engine per call; it is disposed when the caller's using
            // block ends.
            return new DataScope(RepoSource.New(_multiTenantDatabase.MultiTenantEngine));
        }

        private static void CopyTo(MultiTenantInfo source, MultiTenantInfo dest)
        {
            dest.Created = source.Created;
            dest.DatabaseName = source.DatabaseName;
            dest.Host = source.Host;
            dest.Port = source.Port;
            dest.SshPort = source.SshPort;
        }
    }
}
