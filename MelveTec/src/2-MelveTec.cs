/*
 * Puts a generic abstract layer over the non-generic record base, with one concrete subclass that
 * can be instantiated.
 */
namespace MelveTec
{
	public abstract class ModellerRecordBase<T> : ModellerRecordBase
	{
		protected ModellerRecordBase() : base()
		{
		}
	}

	public class ModellerRecordTemplate<T> : ModellerRecordBase<T>
	{
		public ModellerRecordTemplate() : base()
		{
		}
	}
}
