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
    /// Each read returns a fresh IQueryable over the shared repository, and no query runs until it
    /// is enumerated. Filters added by the caller become part of that query. Every accessor in this
    /// adapter goes through the same _repo, so all entity types share its state.
    /// </summary>
    IQueryable<IVirtualFileData> IVirtualFileSystemModelReaderBase.VirtualFileDatves {
      get {
        return _repo.Linq<IVirtualFileData>();
      }
    }

    ICriteria IVirtualFileSystemModelReaderBase.VirtualFileDataCriteriaQuery() {
      return _repo.Criteria<IVirtualFileData>();
    }

    IReadOnlyList<IVirtualFileData> IVirtualFileSystemModelReaderBase.ListVirtualFileDatves() {
      // ReadOnlyCollection wraps the returned list without copying it. The caller cannot add or
      // remove items through it, but the entities inside are still the live, mutable instances.
      return new ReadOnlyCollection<IVirtualFileData>(_repo.List<IVirtualFileData>());
    }

    bool IVirtualFileSystemModelReaderBase.AnyVirtualFileDatves() {
      return _repo.Any<IVirtualFileData>();
    }

    /// <summary>
    /// The count comes back as a long, so very large tables do not overflow an int.
    /// </summary>
    long IVirtualFileSystemModelReaderBase.CountVirtualFileDatves() {
      return _repo.Count<IVirtualFileData>();
    }

    /// <summary>
    /// This overload takes no id and expects the table to yield exactly one row.
    /// </summary>
    IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData() {
      return _repo.Single<IVirtualFileData>();
    }

    IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData(Guid id) {
      // If no row matches the id, this returns a new unsaved instance instead of null. Callers
      // cannot use null to detect a missing row here. Use SingleOrDefaultVirtualFileData when
      // absence must be told apart.
      return _repo.SingleOrDefault<IVirtualFileData>(id) ?? _repo.New<IVirtualFileData>();
    }

    IVirtualFileData IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileData(Guid id) {
      return _repo.SingleOrDefault<IVirtualFileData>(id);
    }

    IVirtualFileData IVirtualFileSystemModelReaderBase.NewVirtualFileData() {
      return _repo.New<IVirtualFileData>();
    }

    #endregion

    #region IVirtualFileSystemModelReader Members

    IVirtualFileData IVirtualFileSystemModelReader.VirtualFileDataProxy(Guid id) {
      return _repo.GetProxy<IVirtualFileData>(id);
    }

    #endregion

    #region IVirtualFileSystemModelWriterBase Members

    void IVirtualFileSystemModelWriterBase.Create(IVirtualFileData entity) {
      _repo.Create(entity);
    }

    void IVirtualFileSystemModelWriterBase.Update(IVirtualFileData entity) {
      _repo.Update(entity);
    }

    void IVirtualFileSystemModelWriterBase.Delete(IVirtualFileData entity) {
      _repo.Delete(entity);
    }

    void IVirtualFileSystemModelWriterBase.DeleteVirtualFileDataById(Guid id) {
      // The lookup uses Single rather than SingleOrDefault. A missing id therefore takes Single's
      // behaviour instead of passing null on to Delete.
      var entity = _repo.Single<IVirtualFileData>(id);
      _repo.Delete(entity);
    }

    #endregion

    #region IVirtualFileSystemModelWriter Members

    void IVirtualFileSystemModelWriter.Create(IVirtualFileData entity, Guid id) {
      // The caller supplies the identifier instead of letting the repository assign one.
      _repo.Create(entity, id);
    }

    void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileData entity) {
      _repo.CreateAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileData entity, Guid id) {
      _repo.CreateAndFlush(entity, id);
    }

    void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualFileData entity) {
      _repo.UpdateAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.Save(IVirtualFileData entity) {
      _repo.Save(entity);
    }

    void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualFileData entity) {
      _repo.SaveAndFlush(entity);
    }

    /// <summary>
    /// Callers should keep using the returned instance. In NHibernate merge semantics the argument
    /// is copied onto a managed instance and does not itself become attached.
    /// </summary>
    IVirtualFileData IVirtualFileSystemModelWriter.Merge(IVirtualFileData entity) {
      return _repo.Merge(entity);
    }

    IVirtualFileData IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualFileData entity) {
      return _repo.MergeAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualFileData entity) {
      _repo.DeleteAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.DeleteVirtualFileDataByIdAndFlush(Guid id) {
      // The entity must be loaded before it can be handed to Delete.
      var entity = _repo.Single<IVirtualFileData>(id);
      _repo.Delete(entity);
      // Flush runs after Delete so the removal is part of the pending work written out. The flush
      // is on the whole repository, not on this entity alone.
      _repo.Flush();
    }

    void IVirtualFileSystemModelWriter.LockVirtualFileDataTable() {
      // With no level given, the repository decides what kind of lock to take.
      _repo.Lock<IVirtualFileData>();
    }

    /// <summary>
    /// The caller's lockLevel is passed through unchanged. Which levels are valid depends on the
    /// repository.
    /// </summary>
    void IVirtualFileSystemModelWriter.LockVirtualFileDataTable(TableLockLevel lockLevel) {
      _repo.Lock<IVirtualFileData>(lockLevel);
    }

    #endregion

    #region IVirtualFileSystemModelReaderBase Members

    IQueryable<IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.VirtualFileMetadatves {
      get {
        return _repo.Linq<IVirtualFileMetadata>();
      }
    }

    ICriteria IVirtualFileSystemModelReaderBase.VirtualFileMetadataCriteriaQuery() {
      return _repo.Criteria<IVirtualFileMetadata>();
    }

    IReadOnlyList<IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.ListVirtualFileMetadatves() {
      // The list is wrapped, not copied, so the entities in it stay live.
      return new ReadOnlyCollection<IVirtualFileMetadata>(_repo.List<IVirtualFileMetadata>());
    }

    bool IVirtualFileSystemModelReaderBase.AnyVirtualFileMetadatves() {
      return _repo.Any<IVirtualFileMetadata>();
    }

    long IVirtualFileSystemModelReaderBase.CountVirtualFileMetadatves() {
      return _repo.Count<IVirtualFileMetadata>();
    }

    IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata() {
      return _repo.Single<IVirtualFileMetadata>();
    }

    IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata(Guid id) {
      // On a miss this returns a new unsaved metadata instance, not null. Use
      // SingleOrDefaultVirtualFileMetadata when absence matters.
      return _repo.SingleOrDefault<IVirtualFileMetadata>(id) ?? _repo.New<IVirtualFileMetadata>();
    }

    IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id) {
      return _repo.SingleOrDefault<IVirtualFileMetadata>(id);
    }

    IVirtualFileMetadata IVirtualFileSystemModelReaderBase.NewVirtualFileMetadata() {
      return _repo.New<IVirtualFileMetadata>();
    }

    #endregion

    #region IVirtualFileSystemModelReader Members

    IVirtualFileMetadata IVirtualFileSystemModelReader.VirtualFileMetadataProxy(Guid id) {
      return _repo.GetProxy<IVirtualFileMetadata>(id);
    }

    #endregion

    #region IVirtualFileSystemModelWriterBase Members

    void IVirtualFileSystemModelWriterBase.Create(IVirtualFileMetadata entity) {
      _repo.Create(entity);
    }

    void IVirtualFileSystemModelWriterBase.Update(IVirtualFileMetadata entity) {
      _repo.Update(entity);
    }

    void IVirtualFileSystemModelWriterBase.Delete(IVirtualFileMetadata entity) {
      _repo.Delete(entity);
    }

    void IVirtualFileSystemModelWriterBase.DeleteVirtualFileMetadataById(Guid id) {
      // The lookup uses Single rather than SingleOrDefault, so a missing id is not passed on to
      // Delete as null.
      var entity = _repo.Single<IVirtualFileMetadata>(id);
      _repo.Delete(entity);
    }

    #endregion

    #region IVirtualFileSystemModelWriter Members

    void IVirtualFileSystemModelWriter.Create(IVirtualFileMetadata entity, Guid id) {
      _repo.Create(entity, id);
    }

    void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileMetadata entity) {
      _repo.CreateAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileMetadata entity, Guid id) {
      _repo.CreateAndFlush(entity, id);
    }

    void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualFileMetadata entity) {
      _repo.UpdateAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.Save(IVirtualFileMetadata entity) {
      _repo.Save(entity);
    }

    void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualFileMetadata entity) {
      _repo.SaveAndFlush(entity);
    }

    /// <summary>
    /// Use the returned instance; the argument itself is not the attached one.
    /// </summary>
    IVirtualFileMetadata IVirtualFileSystemModelWriter.Merge(IVirtualFileMetadata entity) {
      return _repo.Merge(entity);
    }

    IVirtualFileMetadata IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualFileMetadata entity) {
      return _repo.MergeAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualFileMetadata entity) {
      _repo.DeleteAndFlush(entity);
    }

    void IVirtualFileSystemModelWriter.DeleteVirtualFileMetadataByIdAndFlush(Guid id) {
      // The entity is loaded first because Delete takes an entity, not an id.
      var entity = _repo.Single<IVirtualFileMetadata>(id);
      _repo.Delete(entity);
      // This flush is repository-wide, so other pending changes in the same repository are written
      // along with this delete.
      _repo.Flush();
    }

    void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable() {
      // With no level given, the repository's default lock is taken.
      _repo.Lock<IVirtualFileMetadata>();
    }

    void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable(TableLockLevel lockLevel) {
      _repo.Lock<IVirtualFileMetadata>(lockLevel);
    }

    #endregion

    #region IProcessingModelReaderBase Members

    IQueryable<ITaskActionConfiguration> IProcessingModelReaderBase.TaskActionConfigurations {
      get {
        return _repo.Linq<ITaskActionConfiguration>();
      }
    }

    ICriteria IProcessingModelReaderBase.TaskActionConfigurationCriteriaQuery() {
      return _repo.Criteria<ITaskActionConfiguration>();
    }

    IReadOnlyList<ITaskActionConfiguration> IProcessingModelReaderBase.ListTaskActionConfigurations() {
      // The read-only wrapper blocks changes to the list itself, not to the entities it holds.
      return new ReadOnlyCollection<ITaskActionConfiguration>(_repo.List<ITaskActionConfiguration>());
    }

    bool IProcessingModelReaderBase.AnyTaskActionConfigurations() {
      return _repo.Any<ITaskActionConfiguration>();
    }

    long IProcessingModelReaderBase.CountTaskActionConfigurations() {
      return _repo.Count<ITaskActionConfiguration>();
    }

    ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration() {
      return _repo.Single<ITaskActionConfiguration>();
    }

    ITaskActionConfiguration IProcessingModelReaderBase.SingleTaskActionConfiguration(Guid id) {
      // If the id is not found, a new unsaved task action configuration is returned, never null.
      // Saving it later does not restore the requested id.
      return _repo.SingleOrDefault<ITaskActionConfiguration>(id) ?? _repo.New<ITaskActionConfiguration>();
    }

    ITaskActionConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id) {
      return _repo.SingleOrDefault<ITaskActionConfiguration>(id);
    }

    ITaskActionConfiguration IProcessingModelReaderBase.NewTaskActionConfiguration() {
      return _repo.New<ITaskActionConfiguration>();
    }

    #endregion

    #region IProcessingModelReader Members

    ITaskActionConfiguration IProcessingModelReader.TaskActionConfigurationProxy(Guid id) {
      return _repo.GetProxy<ITaskActionConfiguration>(id);
    }

    #endregion

    #region IProcessingModelWriterBase Members

    void IProcessingModelWriterBase.Create(ITaskActionConfiguration entity) {
      _repo.Create(entity);
    }

    void IProcessingModelWriterBase.Update(ITaskActionConfiguration entity) {
      _repo.Update(entity);
    }

    void IProcessingModelWriterBase.Delete(ITaskActionConfiguration entity) {
      _repo.Delete(entity);
    }

    void IProcessingModelWriterBase.DeleteTaskActionConfigurationById(Guid id) {
      // A missing id takes Single's behaviour instead of reaching Delete as null.
      var entity = _repo.Single<ITaskActionConfiguration>(id);
      _repo.Delete(entity);
    }

    #endregion

    #region IProcessingModelWriter Members

    void IProcessingModelWriter.Create(ITaskActionConfiguration entity, Guid id) {
      _repo.Create(entity, id);
    }

    void IProcessingModelWriter.CreateAndFlush(ITaskActionConfiguration entity) {
      _repo.CreateAndFlush(entity);
    }

    void IProcessingModelWriter.CreateAndFlush(ITaskActionConfiguration entity, Guid id) {
      _repo.CreateAndFlush(entity, id);
    }

    void IProcessingModelWriter.UpdateAndFlush(ITaskActionConfiguration entity) {
      _repo.UpdateAndFlush(entity);
    }

    void IProcessingModelWriter.Save(ITaskActionConfiguration entity) {
      _repo.Save(entity);
    }

    void IProcessingModelWriter.SaveAndFlush(ITaskActionConfiguration entity) {
      _repo.SaveAndFlush(entity);
    }

    /// <summary>
    /// Keep the returned instance; the argument is not the managed copy.
    /// </summary>
    ITaskActionConfiguration IProcessingModelWriter.Merge(ITaskActionConfiguration entity) {
      return _repo.Merge(entity);
    }

    ITaskActionConfiguration IProcessingModelWriter.MergeAndFlush(ITaskActionConfiguration entity) {
      return _repo.MergeAndFlush(entity);
    }

    void IProcessingModelWriter.DeleteAndFlush(ITaskActionConfiguration entity) {
      _repo.DeleteAndFlush(entity);
    }

    void IProcessingModelWriter.DeleteTaskActionConfigurationByIdAndFlush(Guid id) {
      var entity = _repo.Single<ITaskActionConfiguration>(id);
      _repo.Delete(entity);
      // Flush follows Delete so the removal is written now. Other pending repository changes go
      // with it.
      _repo.Flush();
    }

    void IProcessingModelWriter.LockTaskActionConfigurationTable() {
      // The lock is taken on the task action configuration table through the shared repository.
      _repo.Lock<ITaskActionConfiguration>();
    }

    void IProcessingModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel) {
      _repo.Lock<ITaskActionConfiguration>(lockLevel);
    }

    #endregion

    #region IProcessingModelReaderBase Members

    /// <summary>
    /// The query is deferred and each get builds a new one over the shared repository.
    /// </summary>
    IQueryable<ITaskConfiguration> IProcessingModelReaderBase.TaskConfigurations {
      get {
        return _repo.Linq<ITaskConfiguration>();
      }
    }

    ICriteria IProcessingModelReaderBase.TaskConfigurationCriteriaQuery() {
      return _repo.Criteria<ITaskConfiguration>();
    }

    IReadOnlyList<ITaskConfiguration> IProcessingModelReaderBase.ListTaskConfigurations() {
      // The wrapper does not copy the list; the task configurations it holds stay live.
      return new ReadOnlyCollection<ITaskConfiguration>(_repo.List<ITaskConfiguration>());
    }

    bool IProcessingModelReaderBase.AnyTaskConfigurations() {
      return _repo.Any<ITaskConfiguration>();
    }

    long IProcessingModelReaderBase.CountTaskConfigurations() {
      return _repo.Count<ITaskConfiguration>();
    }

    /// <summary>
    /// This overload expects exactly one task configuration row.
    /// </summary>
    ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration() {
      return _repo.Single<ITaskConfiguration>();
    }

    ITaskConfiguration IProcessingModelReaderBase.SingleTaskConfiguration(Guid id) {
      // If no row matches, a new unsaved task configuration is returned in place of null. Call
      // SingleOrDefaultTaskConfiguration to detect absence.
      return _repo.SingleOrDefault<ITaskConfiguration>(id) ?? _repo.New<ITaskConfiguration>();
    }

    ITaskConfiguration IProcessingModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id) {
      return _repo.SingleOrDefault<ITaskConfiguration>(id);
    }

    ITaskConfiguration IProcessingModelReaderBase.NewTaskConfiguration() {
      return _repo.New<ITaskConfiguration>();
    }

    #endregion

    #region IProcessingModelReader Members

    ITaskConfiguration IProcessingModelReader.TaskConfigurationProxy(Guid id) {
      return _repo.GetProxy<ITaskConfiguration>(id);
    }

    #endregion

    #region IProcessingModelWriterBase Members

    void IProcessingModelWriterBase.Create(ITaskConfiguration entity) {
      _repo.Create(entity);
    }

    void IProcessingModelWriterBase.Update(ITaskConfiguration entity) {
      _repo.Update(entity);
    }

    void IProcessingModelWriterBase.Delete(ITaskConfiguration entity) {
      _repo.Delete(entity);
    }

    #endregion

  }

}
