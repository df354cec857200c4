/*
 * Maps a password profile record: a name, a length and four flags choosing lowercase letters,
 * uppercase letters, digits and symbols, each in a column mapped NotNull. Every setter compares
 * the new value with the stored one. Only on a real change does it store the value and call
 * NotifyPropertyChanged with the matching name constant. Equality defers to
 * EntityHelper.EntityReferenceEquals and hashing to the base class, and GeneratorOptions reads
 * these properties to build password options.
 */
using System;

namespace BelriZo.Business.Data
{
public abstract partial class PasswordProfileBase : ModellerRecordBase, BelriZo.Business.Data.IPasswordProfile
{
    /// <summary>
    /// Passed to NotifyPropertyChanged by the setters; each equals the name of the property it
    /// reports.
    /// </summary>
    public const string DigitsProperty = "Digits";
    public const string LengthProperty = "Length";
    public const string LowercaseProperty = "Lowercase";
    public const string NameProperty = "Name";
    public const string SymbolsProperty = "Symbols";
    public const string UppercaseProperty = "Uppercase";
    
    /// <summary>
    /// Fields start at the type defaults: every flag false, Length 0 and Name null, so a fresh
    /// profile has a null Name although its column is mapped NotNull.
    /// </summary>
    private System.Boolean _digits = default(System.Boolean);
    private Int32 _length = default(Int32);
    private System.Boolean _lowercase = default(System.Boolean);
    private System.String _name = default(System.String);
    private System.Boolean _symbols = default(System.Boolean);
    private System.Boolean _uppercase = default(System.Boolean);
    /// <summary>
    /// Runs PartialClassInitializer for this type on every construction, after the field defaults
    /// above are in place.
    /// </summary>
    public PasswordProfileBase()
    {
        SelviTia.Support.PartialClassInitializer<PasswordProfileBase>.Initialize(this);
    }
    [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Boolean", Access = Castle.ActiveRecord.PropertyAccess.StrictCamelCaseField, NotNull = true)]
    public virtual System.Boolean Digits
    {
        get {
            return _digits;
        }
        set {
            // Skipping equal values means assigning true to a Digits that is already true makes no
            // NotifyPropertyChanged call.
            if(_digits != value)
            {
                _digits = value;
                NotifyPropertyChanged(DigitsProperty);
            }
        }
    }
    [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Int32", Access = Castle.ActiveRecord.PropertyAccess.StrictCamelCaseField, NotNull = true)]
    public virtual Int32 Length
    {
        get {
            return _length;
        }
        // Example: changing Length from 12 to 16 stores 16 and calls
        // NotifyPropertyChanged("Length"), while assigning 16 again does nothing. No range check
        // is made here, so zero or negative lengths are stored as given.
        set {
            if(_length != value)
            {
                _length = value;
                NotifyPropertyChanged(LengthProperty);
            }
        }
    }
    [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Boolean", Access = Castle.ActiveRecord.PropertyAccess.StrictCamelCaseField, NotNull = true)]
    public virtual System.Boolean Lowercase
    {
        get {
            return _lowercase;
        }
        set {
            if(_lowercase != value)
            {
                _lowercase = value;
                NotifyPropertyChanged(LowercaseProperty);
            }
        }
    }
    [Castle.ActiveRecord.PropertyAttribute(ColumnType = "String", Access = Castle.ActiveRecord.PropertyAccess.StrictCamelCaseField, NotNull = true)]
    public virtual System.String Name
    {
        get {
            return _name;
        }
        set {
            // String != compares contents, so assigning an equal string held in a different
            // instance makes no change call, and null to null also counts as equal.
            if(_name != value)
            {
                _name = value;
                NotifyPropertyChanged(NameProperty);
            }
        }
    }
    [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Boolean", Access = Castle.ActiveRecord.PropertyAccess.StrictCamelCaseField, NotNull = true)]
    public virtual System.Boolean Symbols
    {
        get {
            return _symbols;
        }
        set {
            if(_symbols != value)
            {
                _symbols = value;
                NotifyPropertyChanged(SymbolsProperty);
            }
        }
    }
    [Castle.ActiveRecord.PropertyAttribute(ColumnType = "Boolean", Access = Castle.ActiveRecord.PropertyAccess.StrictCamelCaseField, NotNull = true)]
    public virtual System.Boolean Uppercase
    {
        get {
            return _uppercase;
        }
        set {
            if(_uppercase != value)
            {
                _uppercase = value;
                NotifyPropertyChanged(UppercaseProperty);
            }
        }
    }
    /// <summary>
    /// Equals and both operators go through EntityReferenceEquals, while GetHashCode is left to the
    /// base class.
    /// </summary>
    public override System.Boolean Equals(Object obj)
    {
        return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
    }
    public override Int32 GetHashCode()
    {
        return base.GetHashCode();
    }
    public static Boolean operator ==(PasswordProfileBase a, PasswordProfileBase b)
    {
        return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
    }
    public static Boolean operator !=(PasswordProfileBase a, PasswordProfileBase b)
    {
        return !(a == b);
    }
}
}
