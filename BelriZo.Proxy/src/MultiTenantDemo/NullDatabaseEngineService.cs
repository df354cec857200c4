/*
 * Start ignores its host argument. Nothing assigns DatabaseEngine, so it keeps its type's default
 * value.
 */
using MelveTec;

namespace BelriZo.Proxy.MultiTenantDemo
{
    public class NullDatabaseEngineService : IDatabaseEngineService
    {
        public DatabaseEngine DatabaseEngine { get; private set; }

        public void Start(string host)
        { }
    }
}
