/*
 * Adds an extension method that wraps a DataRepository in the processing-model writer, rejecting a
 * null repository before the wrapper is built.
 */
using System;
using MelveTec;
using Pleasant.Processing.Database;
using Pleasant.Processing.Model;

namespace Pleasant.Processing.Database {
    public static class DataRepostoryExtensions {
        [Obsolete("Inject the typed repository factory directly.")]
        public static IProcessingModelWriter CreateProcessingModelWriter(this DataRepository repo) {
            if (null == repo) {
                throw new ArgumentNullException("repo");
            }
            return new DataRepositoryProcessingModelWriter(repo);
        }
    }
}
