/*
 * Declares audit outcome codes and the id-and-name pair that audit events copy from audited
 * objects.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
	public enum AuditStatusEnum
	{ 
		Success = 0,
		Denied = 1,
		Error = 2
	}

    public interface IAuditNamed
    {
        Guid AuditId { get; }
        string AuditName { get; }
    }
}
