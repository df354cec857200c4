/*
 * Exposes the profile to auditing through its Id and Name, and turns its current settings into a
 * generated password.
 */
using System;

namespace BelriZo.Business.Data
{
  public partial class PasswordProfileBase : IAuditNamed
  {

    public virtual Guid AuditId
    {
      get
      {
        return Id;
      }
    }

    public virtual string AuditName
    {
      get
      {
        return Name;
      }
    }

    /// <summary>
    /// Builds a new generator from a freshly built options object on every call, so edits to Length
    /// or the flags apply to the next password.
    /// </summary>
    public virtual string GeneratePassword()
    {
      PasswordGenerator pg = new PasswordGenerator(GeneratorOptions);
      return pg.Generate();
    }

    public virtual PasswordGeneratorOptions GeneratorOptions
    {
      get
      {
        return new PasswordGeneratorOptions(Length,
            false, true, Lowercase, Uppercase, Digits, Symbols, null);
      }
    }

  }
}
