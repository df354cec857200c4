namespace SelviTia.Support
{
    // Model generator enums. Generated files name the first three in using aliases only.

    public enum ForeignKeyMutabilityOptions
    {
    }

    public enum EntityAction
    {
    }

    public enum MethodChaining
    {
    }

    /// <summary>
    /// When a mutator method raises PropertyChanged.
    /// </summary>
    public enum NotifyPropertyChangedValue
    {
        Always
    }

    /// <summary>
    /// How a computed property's dependencies are loaded.
    /// </summary>
    public enum DependentPropertyLoadType
    {
        Redundant
    }
}
