/*
 * Attaches a key and value pair to a field or property; several may sit on one member, and derived
 * classes inherit them.
 */
using System;

namespace Pleasant.Web.Mvc.ViewModel.Attribute
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class DijitParamAttribute : System.Attribute
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public DijitParamAttribute(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
