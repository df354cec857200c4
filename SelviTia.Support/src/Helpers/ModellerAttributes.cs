using System;

namespace SelviTia.Support.Helpers
{
    // Model generator markers on a model's interfaces; the generated classes carry the code.

    [AttributeUsage(AttributeTargets.Interface)]
    public class ModellerDataStructureAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MutatorMethodAttribute : Attribute
    {
        public NotifyPropertyChangedValue NotifyPropertyChangedValue { get; set; }
    }

    /// <summary>
    /// A computed property: the callback computes it, and it changes with the listed paths.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ModellerModifierPropertyCallbackAttribute : Attribute
    {
        public string Callback { get; private set; }
        public DependentPropertyLoadType? LoadType { get; private set; }
        public string Property { get; private set; }
        public string[] DependsOn { get; private set; }

        public ModellerModifierPropertyCallbackAttribute(string callback, string property, params string[] dependsOn)
        {
            Callback = callback;
            Property = property;
            DependsOn = dependsOn;
        }

        public ModellerModifierPropertyCallbackAttribute(string callback, DependentPropertyLoadType loadType, string property, params string[] dependsOn)
            : this(callback, property, dependsOn)
        {
            LoadType = loadType;
        }
    }
}
