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
        /// Explicit implementations route the templating writer contract to the shared typed
        /// writer, so template content uses the same session and transaction as every other model
        /// written through this class.
        /// </summary>
        void ITemplatingModelWriterBase.Delete(
            ITemplateContent entity)
        {
            base.Delete(entity);
        }

        void ITemplatingModelWriterBase.DeleteTemplateContentById(
            System.Guid id)
        {
            base.DeleteById<ITemplateContent>(id);
        }

        void ITemplatingModelWriter.Create(
            ITemplateContent entity,
            System.Guid id)
        {
            base.Create(entity, id);
        }

        void ITemplatingModelWriter.CreateAndFlush(
            ITemplateContent entity)
        {
            base.CreateAndFlush(entity);
        }

        void ITemplatingModelWriter.CreateAndFlush(
            ITemplateContent entity,
            System.Guid id)
        {
            base.CreateAndFlush(entity, id);
        }

        void ITemplatingModelWriter.UpdateAndFlush(
            ITemplateContent entity)
        {
            base.UpdateAndFlush(entity);
        }

        void ITemplatingModelWriter.Save(
            ITemplateContent entity)
        {
            base.Save(entity);
        }

        void ITemplatingModelWriter.SaveAndFlush(
            ITemplateContent entity)
        {
            base.SaveAndFlush(entity);
        }

        ITemplateContent ITemplatingModelWriter.Merge(
            ITemplateContent entity)
        {
            return base.Merge(entity);
        }

        ITemplateContent ITemplatingModelWriter.MergeAndFlush(
            ITemplateContent entity)
        {
            return base.MergeAndFlush(entity);
        }

        void ITemplatingModelWriter.DeleteAndFlush(
            ITemplateContent entity)
        {
            base.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Unlike the non-flushing delete by id, this flushes at once, so a failure surfaces here
        /// rather than at a later flush.
        /// </summary>
        void ITemplatingModelWriter.DeleteTemplateContentByIdAndFlush(
            System.Guid id)
        {
            base.DeleteByIdAndFlush<ITemplateContent>(id);
        }

        void ITemplatingModelWriter.LockTemplateContentTable()
        {
            // The parameterless lock passes the enum's default value, so changing which member
            // sits at zero in the lock level enum changes what this overload requests.
            base.Lock<ITemplateContent>(default(MelveTec.TableLockLevel));
        }

        void ITemplatingModelWriter.LockTemplateContentTable(
            MelveTec.TableLockLevel lockLevel)
        {
            base.Lock<ITemplateContent>(lockLevel);
        }
    }
}
