/*
 * Concrete record base adding nothing; every mapped member lives in ModellerRecordBaseBase.
 */
namespace Pleasant.Users
{
    public class ModellerRecordBase : ModellerRecordBaseBase
    {
        public ModellerRecordBase()
        {
        }
    }
}
