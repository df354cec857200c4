/*
 * Generic base that adds a RecordSource reference, mapped many-to-one through the RecordSourceId
 * column; its setter raises a change notification through the base class's NotifyPropertyChanged.
 */
using Castle.ActiveRecord;

namespace MelveTec
{
    public abstract class CommonRecordBase<T> : CommonRecordBase
    {
        public const string RecordSourceProperty = "RecordSource";
        private T _RecordSource;

        [BelongsTo(Column = "RecordSourceId")]
        public virtual T RecordSource
        {
            get { return _RecordSource; }
            set
            {
                _RecordSource = value;
                NotifyPropertyChanged(RecordSourceProperty);
            }
        }
    }
}
