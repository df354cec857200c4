/*
 * Maps the AutomatedTaskTriggerMode enum to a string column for NHibernate, so each mode is stored
 * by its name.
 */
using Pleasant.Processing.Model;

namespace Pleasant.Processing.Database
{
    public class ProcessingModelEnumStringUserTypePrisavo_Processing_Model_AutomatedTaskTriggerMode
        : NHibernate.Type.EnumStringType<AutomatedTaskTriggerMode> { }
}
