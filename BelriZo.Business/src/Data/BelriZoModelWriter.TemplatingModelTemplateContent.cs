/*
 * Implements the template-content part of the BelriZo writer: delete, create, save, update, merge
 * and table-lock operations for ITemplateContent. Every member forwards to the matching generic
 * TypedWriter method, so the plain and flushed variants behave as the base defines them.
 */
using MelveTec.Typed;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
    internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
    {
        /// <summary>
        /// Delete and DeleteTemplateContentById belong to ITemplatingModelWriterBase, and the
        /// remaining members belong to ITemplatingModelWriter.
        /// </summary>
        void ITemplatingModelWriterBase.Delete(
            global::Pleasant.Templating.ITemplateContent entity)
        {
            base.Delete(entity);
        }

        void ITemplatingModelWriterBase.DeleteTemplateContentById(
            System.Guid id)
        {
            // Deleting by id needs the entity type named as a type argument, because only the Guid
            // is passed.
            base.DeleteById<ITemplateContent>(id);
        }

        void ITemplatingModelWriter.Create(
            global::Pleasant.Templating.ITemplateContent entity,
            System.Guid id)
        {
            base.Create(entity, id);
        }

        void ITemplatingModelWriter.CreateAndFlush(
            global::Pleasant.Templating.ITemplateContent entity)
        {
            base.CreateAndFlush(entity);
        }

        void ITemplatingModelWriter.CreateAndFlush(
            global::Pleasant.Templating.ITemplateContent entity,
            System.Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void ITemplatingModelWriter.UpdateAndFlush(
            global::Pleasant.Templating.ITemplateContent entity)
        {
            base.UpdateAndFlush(entity);
        }

        void ITemplatingModelWriter.Save(
            global::Pleasant.Templating.ITemplateContent entity)
        {
            base.Save(entity);
        }

        void ITemplatingModelWriter.SaveAndFlush(
            global::Pleasant.Templating.ITemplateContent entity)
        {
            base.SaveAndFlush(entity);
        }

        global::Pleasant.Templating.ITemplateContent ITemplatingModelWriter.Merge(
            global::Pleasant.Templating.ITemplateContent entity)
        {
            // The returned entity is whatever base.Merge gives back, which is not necessarily the
            // argument.
            return base.Merge(entity);
        }

        global::Pleasant.Templating.ITemplateContent ITemplatingModelWriter.MergeAndFlush(
            global::Pleasant.Templating.ITemplateContent entity)
        {
            return base.MergeAndFlush(entity);
        }

        void ITemplatingModelWriter.DeleteAndFlush(
            global::Pleasant.Templating.ITemplateContent entity)
        {
            base.DeleteAndFlush(entity);
        }

        void ITemplatingModelWriter.DeleteTemplateContentByIdAndFlush(
            System.Guid id)
        {
            base.DeleteByIdAndFlush<ITemplateContent>(id);
        }

        /// <summary>
        /// When no argument is given, the lock level is default(MelveTec.TableLockLevel), the
        /// enum's zero value.
        /// </summary>
        void ITemplatingModelWriter.LockTemplateContentTable()
        {
            base.Lock<ITemplateContent>(default(MelveTec.TableLockLevel));
        }

        void ITemplatingModelWriter.LockTemplateContentTable(
            MelveTec.TableLockLevel lockLevel)
        {
            base.Lock<ITemplateContent>(lockLevel);
        }
    }
}
