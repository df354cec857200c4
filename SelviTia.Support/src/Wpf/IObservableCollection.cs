namespace SelviTia.Support.Wpf
{
    /// <summary>
    /// A relation collection whose inner list can be swapped, as AutomaticObservableCollection does.
    /// </summary>
    public interface IObservableCollection<T>
    {
        IObservableList<T> List { get; set; }
    }
}
