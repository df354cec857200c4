/*
 * Describes a database function by its name, return type, SQL body, language and arguments. It
 * creates, replaces and drops the function through the Database's CreateFunction and DropFunction
 * calls. UpdateRequired returns true in every case, so a sync replaces every existing function:
 * the old one is deleted and this one created. Each argument renders its own text with the
 * database's column quoting and type names, and GetArgList joins those pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant;

namespace MelveTec
{
	public class MetaFunction : MetaObject
	{
		public MetaTableName Name { get; set; }
		public MetaDbType ReturnType { get; set; }
		public string SqlBody { get; set; }
		public IList<MetaFunctionArg> Arguments { get; set; }

		public MetaFunction()
		{
			this.Arguments = new List<MetaFunctionArg>();
		}

		/// <summary>
		/// The given list is kept by reference, not copied; a null list makes InitArguments and
		/// GetArgList throw.
		/// </summary>
		public MetaFunction(MetaTableName name, string src, IList<MetaFunctionArg> arguments)
		{
			this.Name = name;
			this.SqlBody = src;
			this.Arguments = arguments;
		}

		public override string Identifier
		{
			get
			{
				// The collection uses this identifier to match this function with the one read
				// from the database.
				return Name.Identifier;
			}
		}

        public string Language{get;set;}

		public override void Create(Database database)
		{
			database.CreateFunction(this);
		}

		public override bool UpdateRequired(Database database, MetaObject oldObject)
		{
			// A function is always treated as changed, so it is never compared with the database
			// copy.
			return true;
		}

		public override void Update(Database database, MetaObject oldObject)
		{
			// Replaces rather than alters: the database's object is dropped through its own
			// Delete, then this definition is created.
			oldObject.Delete(database);
			database.CreateFunction(this);
		}

		public override void Delete(Database database)
		{
			database.DropFunction(this);
		}

		/// <summary>
		/// The three arrays are read in parallel by index, so the mode and name arrays must be at
		/// least as long as the type array or indexing throws. Existing arguments are cleared
		/// first, so a second call replaces the list instead of appending.
		/// </summary>
		public void InitArguments(MetaDbType[] argTypeArray, MetaFunctionArgMode[] argModeArray, string[] argNameArray)
		{
            this.Arguments.Clear();
            for (int i=0; i < argTypeArray.Count(); i++)
            {
                var arg = new MetaFunctionArg();
                arg.ArgType = argTypeArray[i];
                arg.Mode = argModeArray[i];
                arg.Name = argNameArray[i];
                this.Arguments.Add(arg);
            }
		}

        public string GetArgList(Database database)
        {
            // With two arguments the result is their two ArgString texts separated by ", "; with
            // no arguments it is an empty string.
            var r = string.Join(", ", this.Arguments.Select(a => a.ArgString(database)));
            return r;
        }
	}

    public class MetaFunctionArg
    {
        public MetaDbType ArgType { get; set; }
        public MetaFunctionArgMode Mode { get; set; }
        public string Name { get; set; }

        public string ArgString(Database database)
        {
            // An unnamed argument gives an empty name, which leaves two spaces between the mode
            // and the type name. The mode is written as its enum name.
            var name = string.IsNullOrEmpty(Name)
                    ? string.Empty
                    : database.QuoteColumn(Name);
            return Mode + " " + name + " " + database.GetTypeName(ArgType);        
        }

    }
}
