using Pleasant;

namespace MelveTec {
    
    
    /// <summary>
    /// Base class for modeller entities.
    /// </summary>
    public class ModellerRecordBase : ModellerRecordBaseBase {
        /// <summary>
        /// Concrete, non-abstract entry point for entities; adds nothing to ModellerRecordBaseBase.
        /// </summary>
        public ModellerRecordBase() {
        }
    }
}
