/*
 * Extension that wraps a non-null DataRepository in a DataRepositoryBaseModelWriter and throws
 * ArgumentNullException for null.
 */
using System;

namespace MelveTec
{
    public static class DataRepostoryExtensions
    {
        [Obsolete("Inject the typed repository factory directly.")]
        public static IBaseModelWriter CreateBaseModelWriter(this DataRepository repo)
        {
            if (repo == null) throw new ArgumentNullException("repo");
            return new DataRepositoryBaseModelWriter(repo);
        }
    }
}
