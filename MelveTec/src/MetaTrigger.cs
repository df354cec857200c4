/*
 * Describes a trigger on one table for one timing and event, and drives its lifecycle through
 * Database.CreateTrigger and DeleteTrigger. Creating and updating both delete the trigger first,
 * so an existing definition is replaced rather than altered.
 */
namespace MelveTec
{
  using System;

  using Pleasant.Logging;

  public class MetaTrigger : MetaObject
  {
    public MetaTableName Table { get; set; }
    public string Body { get; set; }
    public DatabaseTriggerTiming Timing { get; set; }
    public DatabaseTriggerEvent Event { get; set; }

    public string TableName(Database database)
    {
      // A table with a schema uses its Identifier as given; one without a schema is quoted by the
      // database.
      if (this.Table.Schema != null)
        return this.Table.Identifier;
      else
        return database.QuoteTable(this.Table);
    }

    public override string Identifier
    {
      get { return "Trigger." + this.Table.Identifier + ".On." + this.Timing + "." + this.Event; }
    }

    public override void Create(Database database)
    {
      this.Delete(database);
      database.CreateTrigger(this);
    }

    public override bool UpdateRequired(Database database, MetaObject oldObject)
    {
      // Every comparison reports a change, so each schema update drops and recreates the trigger.
      return true;
    }

    public override void Update(Database database, MetaObject oldObject)
    {
      this.Delete(database);
      this.Create(database);
    }

    public override void Delete(Database database)
    {
      database.DeleteTrigger(this);
    }

    public string TriggerFunctionName()
    {
      // The result is uppercased, so a table named Orders gives a function name starting
      // ON_TABLE_ORDERS_, followed by the timing and event names.
      var retval = "ON_TABLE_" + this.Table.Name + "_" + this.Timing + "_" + this.Event;

      retval = retval.ToUpper();

      return retval;
    }

    public string TriggerName()
    {
      return this.TriggerFunctionName() + "_TRIGGER";
    }
  }
}
