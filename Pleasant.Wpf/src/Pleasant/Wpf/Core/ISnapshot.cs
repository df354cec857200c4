/*
 * Generic contract with a settable RecordSource and a GetSnapshot method returning T.
 */
namespace Pleasant.Wpf.Core
{
    public interface ISnapshot<T>
    {
        T GetSnapshot();
        T RecordSource { get; set; }
    }
}
