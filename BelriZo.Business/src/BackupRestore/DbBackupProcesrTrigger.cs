/*
 * Defines a trigger with only a fixed name and description; the manual backup trigger is
 * registered with this type and fired by it.
 */
using Pleasant.Processing.Triggers;

namespace BelriZo.Business.BackupRestore
{
    public class DbBackupProcesrTrigger : Trigger
    {
        public override string Description { get { return "Trigger used to cause a data backup to occur"; } }

        public override string Name { get { return "Database Backup Processing Trigger"; } }
    }
}
