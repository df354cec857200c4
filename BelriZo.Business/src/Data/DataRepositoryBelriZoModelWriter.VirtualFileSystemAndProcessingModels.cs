/*
 * Exposes four persistent entity types (virtual file data, virtual file metadata, task action
 * configurations and task configurations) through explicitly implemented reader and writer
 * interface members. Every member forwards straight to the class's shared _repo field, with the
 * entity interface as the generic argument. Because the implementations are explicit, callers
 * reach them only through interfaces such as IVirtualFileSystemModelReaderBase or
 * IProcessingModelWriter, not through a DataRepositoryBelriZoModelWriter reference. No state is
 * kept here beyond what _repo holds, so flushing and locking act on that shared repository rather
 * than on a single entity.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NHibernate;
using MelveTec;
using MelveTec.Typed;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{

  sealed partial class DataRepositoryBelriZoModelWriter :
    IBelriZoModelWriter
  {

    #region IVirtualFileSystemModelReaderBase Members

    /// <summary>
    /// The result is an IQueryable, so Where, OrderBy or Select applied by the caller compose onto
    /// the query instead of filtering an already loaded list.
    /// </summary>
    IQueryable<global::Pleasant.VirtualFileSystem.IVirtualFileData> IVirtualFileSystemModelReaderBase.VirtualFileDatves {
      get {
        return _repo.Linq<IVirtualFileData>();
      }
    }

    /// <summary>
    /// Hands back an NHibernate ICriteria rooted at IVirtualFileData, for callers that build
    /// criteria queries instead of LINQ ones.
    /// </summary>
    ICriteria IVirtualFileSystemModelReaderBase.VirtualFileDataCriteriaQuery() {
      return _repo.Criteria<IVirtualFileData>();
    }

    /// <summary>
    /// ReadOnlyCollection blocks Add, Remove and indexer writes through the returned list, but it
    /// wraps the list from _repo as a view, not a copy.
    /// </summary>
    IReadOnlyList<global::Pleasant.VirtualFileSystem.IVirtualFileData> IVirtualFileSystemModelReaderBase.ListVirtualFileDatves() {
      return new ReadOnlyCollection<IVirtualFileData>(_repo.List<IVirtualFileData>());
    }

    bool IVirtualFileSystemModelReaderBase.AnyVirtualFileDatves() {
      return _repo.Any<IVirtualFileData>();
    }

    /// <summary>
    /// The count comes back as long, matching _repo.Count, so callers should not narrow it to int
    /// without a check.
    /// </summary>
    long IVirtualFileSystemModelReaderBase.CountVirtualFileDatves() {
      return _repo.Count<IVirtualFileData>();
    }

    /// <summary>
    /// This overload takes no id, so it expects the whole IVirtualFileData set to hold one entity;
    /// zero or several rows are handled by _repo.Single, not here.
    /// </summary>
    global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData() {
      return _repo.Single<IVirtualFileData>();
    }

    /// <summary>
    /// Unlike SingleOrDefaultVirtualFileData, a null lookup result is not passed on: the ??
    /// replaces it with a fresh object from New. A caller asking for an unknown id therefore gets
    /// an entity back and cannot detect the miss with a null check.
    /// </summary>
    global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData(Guid id) {
      return _repo.SingleOrDefault<IVirtualFileData>(id) ?? _repo.New<IVirtualFileData>();
    }

    /// <summary>
    /// Passes the lookup result through unchanged, null included, which is the case the Single
    /// overload above replaces with a new object.
    /// </summary>
    global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileData(Guid id) {
      return _repo.SingleOrDefault<IVirtualFileData>(id);
    }

    global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReaderBase.NewVirtualFileData() {
      return _repo.New<IVirtualFileData>();
    }

    #endregion

    #region IVirtualFileSystemModelReader Members

    /// <summary>
    /// Returns whatever _repo.GetProxy yields for the id, with neither the SingleOrDefault lookup
    /// nor the New fallback used by the Single overload.
    /// </summary>
    global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelReader.VirtualFileDataProxy(Guid id) {
      return _repo.GetProxy<IVirtualFileData>(id);
    }

    #endregion

    #region IVirtualFileSystemModelWriterBase Members

    /// <summary>
    /// No id is passed, so choosing the identifier is left to _repo; the
    /// IVirtualFileSystemModelWriter overload further down supplies one explicitly.
    /// </summary>
    void IVirtualFileSystemModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      _repo.Create(entity);
    }

    void IVirtualFileSystemModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      _repo.Update(entity);
    }

    void IVirtualFileSystemModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      _repo.Delete(entity);
    }

    /// <summary>
    /// The entity is fetched with Single, not SingleOrDefault, so an unknown id is dealt with by
    /// Single before Delete runs. No flush follows, unlike DeleteVirtualFileDataByIdAndFlush.
    /// </summary>
    void IVirtualFileSystemModelWriterBase.DeleteVirtualFileDataById(Guid id) {
      var entity = _repo.Single<IVirtualFileData>(id);
      _repo.Delete(entity);
    }

    #endregion

    #region IVirtualFileSystemModelWriter Members

    /// <summary>
    /// The caller supplies the id, in place of the identifier _repo would otherwise choose in the
    /// one-argument Create.
    /// </summary>
    void IVirtualFileSystemModelWriter.Create(global::Pleasant.VirtualFileSystem.IVirtualFileData entity, Guid id) {
      _repo.Create(entity, id);
    }

    /// <summary>
    /// Goes through _repo.CreateAndFlush as one call instead of Create followed by a separate
    /// Flush.
    /// </summary>
    void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      _repo.CreateAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity, Guid id) {
      _repo.CreateAndFlush(entity, id);
    }

    void IVirtualFileSystemModelWriter.UpdateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      _repo.UpdateAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.Save(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      _repo.Save(entity);
    }

    void IVirtualFileSystemModelWriter.SaveAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      _repo.SaveAndFlush(entity);
    }

    /// <summary>
    /// The result comes from _repo.Merge and is not necessarily the same instance as the argument,
    /// so callers should keep the returned object.
    /// </summary>
    global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelWriter.Merge(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      return _repo.Merge(entity);
    }

    global::Pleasant.VirtualFileSystem.IVirtualFileData IVirtualFileSystemModelWriter.MergeAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      return _repo.MergeAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.DeleteAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileData entity) {
      _repo.DeleteAndFlush(entity);
    }

    /// <summary>
    /// Flush runs after Delete so the deletion is among the changes flushed; swapping the two would
    /// leave it pending. Flush takes no argument, so anything else pending in _repo is flushed with
    /// it.
    /// </summary>
    void IVirtualFileSystemModelWriter.DeleteVirtualFileDataByIdAndFlush(Guid id) {
      var entity = _repo.Single<IVirtualFileData>(id);
      _repo.Delete(entity);
      _repo.Flush();
    }

    /// <summary>
    /// Locks at whatever level _repo.Lock uses by default; the overload below lets the caller pick
    /// a TableLockLevel.
    /// </summary>
    void IVirtualFileSystemModelWriter.LockVirtualFileDataTable() {
      _repo.Lock<IVirtualFileData>();
    }

    void IVirtualFileSystemModelWriter.LockVirtualFileDataTable(TableLockLevel lockLevel) {
      _repo.Lock<IVirtualFileData>(lockLevel);
    }

    #endregion

    #region IVirtualFileSystemModelReaderBase Members

    /// <summary>
    /// Same queryable shape as VirtualFileDatves, rooted at IVirtualFileMetadata, so filters added
    /// by the caller extend this query.
    /// </summary>
    IQueryable<global::Pleasant.VirtualFileSystem.IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.VirtualFileMetadatves {
      get {
        return _repo.Linq<IVirtualFileMetadata>();
      }
    }

    ICriteria IVirtualFileSystemModelReaderBase.VirtualFileMetadataCriteriaQuery() {
      return _repo.Criteria<IVirtualFileMetadata>();
    }

    /// <summary>
    /// A read-only view over _repo's list of metadata entities; writes to that list would still
    /// show through it.
    /// </summary>
    IReadOnlyList<global::Pleasant.VirtualFileSystem.IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.ListVirtualFileMetadatves() {
      return new ReadOnlyCollection<IVirtualFileMetadata>(_repo.List<IVirtualFileMetadata>());
    }

    bool IVirtualFileSystemModelReaderBase.AnyVirtualFileMetadatves() {
      return _repo.Any<IVirtualFileMetadata>();
    }

    long IVirtualFileSystemModelReaderBase.CountVirtualFileMetadatves() {
      return _repo.Count<IVirtualFileMetadata>();
    }

    global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata() {
      return _repo.Single<IVirtualFileMetadata>();
    }

    /// <summary>
    /// An unknown id yields a new IVirtualFileMetadata from New, not null; use
    /// SingleOrDefaultVirtualFileMetadata to see the miss.
    /// </summary>
    global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata(Guid id) {
      return _repo.SingleOrDefault<IVirtualFileMetadata>(id) ?? _repo.New<IVirtualFileMetadata>();
    }

    global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id) {
      return _repo.SingleOrDefault<IVirtualFileMetadata>(id);
    }

    global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReaderBase.NewVirtualFileMetadata() {
      return _repo.New<IVirtualFileMetadata>();
    }

    #endregion

    #region IVirtualFileSystemModelReader Members

    /// <summary>
    /// No fallback here: the proxy call's result is returned as is.
    /// </summary>
    global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelReader.VirtualFileMetadataProxy(Guid id) {
      return _repo.GetProxy<IVirtualFileMetadata>(id);
    }

    #endregion

    #region IVirtualFileSystemModelWriterBase Members

    void IVirtualFileSystemModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      _repo.Create(entity);
    }

    void IVirtualFileSystemModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      _repo.Update(entity);
    }

    void IVirtualFileSystemModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      _repo.Delete(entity);
    }

    /// <summary>
    /// Single is used for the lookup, so a missing id is handled there, and no flush follows the
    /// Delete.
    /// </summary>
    void IVirtualFileSystemModelWriterBase.DeleteVirtualFileMetadataById(Guid id) {
      var entity = _repo.Single<IVirtualFileMetadata>(id);
      _repo.Delete(entity);
    }

    #endregion

    #region IVirtualFileSystemModelWriter Members

    /// <summary>
    /// Passes the caller's id through instead of letting _repo choose one.
    /// </summary>
    void IVirtualFileSystemModelWriter.Create(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity, Guid id) {
      _repo.Create(entity, id);
    }

    void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      _repo.CreateAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.CreateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity, Guid id) {
      _repo.CreateAndFlush(entity, id);
    }

    void IVirtualFileSystemModelWriter.UpdateAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      _repo.UpdateAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.Save(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      _repo.Save(entity);
    }

    void IVirtualFileSystemModelWriter.SaveAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      _repo.SaveAndFlush(entity);
    }

    /// <summary>
    /// Keep the returned object, since it comes from _repo.Merge and may differ from the argument.
    /// </summary>
    global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelWriter.Merge(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      return _repo.Merge(entity);
    }

    global::Pleasant.VirtualFileSystem.IVirtualFileMetadata IVirtualFileSystemModelWriter.MergeAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      return _repo.MergeAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.DeleteAndFlush(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity) {
      _repo.DeleteAndFlush(entity);
    }

    /// <summary>
    /// Delete comes first so the following Flush sends it; that Flush applies to the whole of
    /// _repo, not just this entity.
    /// </summary>
    void IVirtualFileSystemModelWriter.DeleteVirtualFileMetadataByIdAndFlush(Guid id) {
      var entity = _repo.Single<IVirtualFileMetadata>(id);
      _repo.Delete(entity);
      _repo.Flush();
    }

    void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable() {
      _repo.Lock<IVirtualFileMetadata>();
    }

    /// <summary>
    /// Takes an explicit TableLockLevel, where the parameterless overload above leaves the level to
    /// _repo.
    /// </summary>
    void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable(TableLockLevel lockLevel) {
      _repo.Lock<IVirtualFileMetadata>(lockLevel);
    }

    #endregion

    #region IProcessingModelReaderBase Members

    /// <summary>
    /// A composable IQueryable over ITaskActionConfiguration, in the same shape as the file and
    /// metadata queries above.
    /// </summary>
    IQueryable<global::Pleasant.Processing.Database.ITaskActionConfiguration> IProcessingModelReaderBase.TaskActionConfigurations {
      get {
        return _repo.Linq<ITaskActionConfiguration>();
      }
    }

    ICriteria IProcessingModelReaderBase.TaskActionConfigurationCriteriaQuery() {
      return _repo.Criteria<ITaskActionConfiguration>();
    }

    /// <summary>
    /// Wraps _repo's list without copying; the ReadOnlyCollection only blocks writes made through
    /// it.
    /// </summary>
    IReadOnlyList<global::Pleasant.Processing.Database.ITaskActionConfiguration> IProcessingModelReaderBase.ListTaskActionConfigurations() {
      return new ReadOnlyCollection<ITaskActionConfiguration>(_repo.List<ITaskActionConfiguration>());
    }

    bool IProcessingModelReaderBase.AnyTaskActionConfigurations() {
      return _repo.Any<ITaskActionConfiguration>();
    }

    long IProcessingModelReaderBase.CountTaskActionConfigurations() {
      return _repo.Count<ITaskActionConfiguration>();
    }

    global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration() {
      return _repo.Single<ITaskActionConfiguration>();
    }

    /// <summary>
    /// Substitutes a new ITaskActionConfiguration from New when the lookup returns null, so callers
    /// never receive that null; SingleOrDefaultTaskActionConfiguration keeps it.
    /// </summary>
    global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration(Guid id) {
      return _repo.SingleOrDefault<ITaskActionConfiguration>(id) ?? _repo.New<ITaskActionConfiguration>();
    }

    global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id) {
      return _repo.SingleOrDefault<ITaskActionConfiguration>(id);
    }

    global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration() {
      return _repo.New<ITaskActionConfiguration>();
    }

    #endregion

    #region IProcessingModelReader Members

    /// <summary>
    /// Returns _repo.GetProxy's result directly, without the New fallback of the Single overload.
    /// </summary>
    global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelReader.TaskActionConfigurationProxy(Guid id) {
      return _repo.GetProxy<ITaskActionConfiguration>(id);
    }

    #endregion

    #region IProcessingModelWriterBase Members

    void IProcessingModelWriterBase.Create(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      _repo.Create(entity);
    }

    void IProcessingModelWriterBase.Update(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      _repo.Update(entity);
    }

    void IProcessingModelWriterBase.Delete(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      _repo.Delete(entity);
    }

    /// <summary>
    /// The entity is loaded with Single before Delete, so an unknown id is dealt with there;
    /// nothing is flushed.
    /// </summary>
    void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(Guid id) {
      var entity = _repo.Single<ITaskActionConfiguration>(id);
      _repo.Delete(entity);
    }

    #endregion

    #region IProcessingModelWriter Members

    void IProcessingModelWriter.Create(global::Pleasant.Processing.Database.ITaskActionConfiguration entity, Guid id) {
      _repo.Create(entity, id);
    }

    void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      _repo.CreateAndFlush(entity);
    }

    /// <summary>
    /// Combines an explicit id with a flush inside the single _repo.CreateAndFlush call.
    /// </summary>
    void IProcessingModelWriter.CreateAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity, Guid id) {
      _repo.CreateAndFlush(entity, id);
    }

    void IProcessingModelWriter.UpdateAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      _repo.UpdateAndFlush(entity);
    }

    void IProcessingModelWriter.Save(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      _repo.Save(entity);
    }

    void IProcessingModelWriter.SaveAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      _repo.SaveAndFlush(entity);
    }

    global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelWriter.Merge(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      return _repo.Merge(entity);
    }

    /// <summary>
    /// The returned configuration is what _repo.MergeAndFlush produced and is not necessarily the
    /// instance passed in.
    /// </summary>
    global::Pleasant.Processing.Database.ITaskActionConfiguration IProcessingModelWriter.MergeAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      return _repo.MergeAndFlush(entity);
    }

    void IProcessingModelWriter.DeleteAndFlush(global::Pleasant.Processing.Database.ITaskActionConfiguration entity) {
      _repo.DeleteAndFlush(entity);
    }

    /// <summary>
    /// Flush must come after Delete so the removal is part of what gets flushed, together with any
    /// other pending changes in _repo.
    /// </summary>
    void IProcessingModelWriter.DeleteTaskActionConfigurationByIdAndFlush(Guid id) {
      var entity = _repo.Single<ITaskActionConfiguration>(id);
      _repo.Delete(entity);
      _repo.Flush();
    }

    void IProcessingModelWriter.LockTaskActionConfigurationTable() {
      _repo.Lock<ITaskActionConfiguration>();
    }

    /// <summary>
    /// Locks the ITaskActionConfiguration table at the level the caller chooses, not _repo's
    /// default.
    /// </summary>
    void IProcessingModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel) {
      _repo.Lock<ITaskActionConfiguration>(lockLevel);
    }

    #endregion

    #region IProcessingModelReaderBase Members

    /// <summary>
    /// Another composable IQueryable, this one over ITaskConfiguration, so caller filters extend
    /// the query.
    /// </summary>
    IQueryable<global::Pleasant.Processing.Database.ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations {
      get {
        return _repo.Linq<ITaskConfiguration>();
      }
    }

    ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery() {
      return _repo.Criteria<ITaskConfiguration>();
    }

    /// <summary>
    /// Read-only view over _repo's list of task configurations, not a copy.
    /// </summary>
    IReadOnlyList<global::Pleasant.Processing.Database.ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations() {
      return new ReadOnlyCollection<ITaskConfiguration>(_repo.List<ITaskConfiguration>());
    }

    bool IProcessingModelReaderBase.AnyTaskConfigurations() {
      return _repo.Any<ITaskConfiguration>();
    }

    long IProcessingModelReaderBase.CountTaskConfigurations() {
      return _repo.Count<ITaskConfiguration>();
    }

    global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration() {
      return _repo.Single<ITaskConfiguration>();
    }

    /// <summary>
    /// A null lookup becomes a new ITaskConfiguration from New, so a missing id cannot be told
    /// apart by a null check; use SingleOrDefaultTaskConfiguration for that.
    /// </summary>
    global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(Guid id) {
      return _repo.SingleOrDefault<ITaskConfiguration>(id) ?? _repo.New<ITaskConfiguration>();
    }

    global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id) {
      return _repo.SingleOrDefault<ITaskConfiguration>(id);
    }

    global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration() {
      return _repo.New<ITaskConfiguration>();
    }

    #endregion

    #region IProcessingModelReader Members

    /// <summary>
    /// Returns the proxy from _repo without any null fallback.
    /// </summary>
    global::Pleasant.Processing.Database.ITaskConfiguration IProcessingModelReader.TaskConfigurationProxy(Guid id) {
      return _repo.GetProxy<ITaskConfiguration>(id);
    }

    #endregion

    #region IProcessingModelWriterBase Members

    /// <summary>
    /// No id is given, so _repo decides the identifier, and no flush is performed.
    /// </summary>
    void IProcessingModelWriterBase.Create(global::Pleasant.Processing.Database.ITaskConfiguration entity) {
      _repo.Create(entity);
    }

    void IProcessingModelWriterBase.Update(global::Pleasant.Processing.Database.ITaskConfiguration entity) {
      _repo.Update(entity);
    }

    /// <summary>
    /// Removes the given instance through _repo.Delete without looking it up first and without
    /// flushing.
    /// </summary>
    void IProcessingModelWriterBase.Delete(global::Pleasant.Processing.Database.ITaskConfiguration entity) {
      _repo.Delete(entity);
    }

    #endregion

  }

}
