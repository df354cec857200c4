/*
 * Declares operations on tenant records: create one and get its new Guid, update one, read one by
 * host or by port, and read all non-expired records.
 */
using System;
using System.Collections.Generic;
using MelveTec;
using Pleasant.Processing;

namespace BelriZo.MultiTenantDemo.Data
{
    public interface IMultiTenantBusinessLayer
    {
        Guid CreateMultiTenantInfo(MultiTenantInfo sourceMultiTenantInfo);
        void UpdateMultiTenantInfo(MultiTenantInfo sourceMultiTenantInfo);
        MultiTenantInfo ReadMultiTenantInfo(string host);
        IList<MultiTenantInfo> ReadNonExpiredMultiTenantInfo();
        MultiTenantInfo ReadMultiTenantInfo(int port);
    }
}
