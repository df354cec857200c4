/*
 * Stores a directory schema as JSON in IUserDirectory.Schema and reads it back as TSchema using
 * Newtonsoft.Json. Blank or whitespace-only stored text yields a fresh TSchema, a null schema
 * clears the stored text, and a schema of another type is rejected before anything is written.
 */
using Pleasant.Extensions;
using Newtonsoft.Json;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
	public class JsonDirectorySchemaSerializer<TSchema> : IDirectorySchemaSerializer
		where TSchema : DirectorySchema, new()
	{
		private readonly string identifier;

		public JsonDirectorySchemaSerializer(string identifier)
		{
			this.identifier = identifier;
		}

		public string Identifier { get { return this.identifier; } }

		public DirectorySchema DeserializeFrom(IUserDirectory userDirectory)
		{
			if (userDirectory == null) throw new System.ArgumentNullException(nameof(userDirectory));

			return string.IsNullOrWhiteSpace(userDirectory.Schema)
				? new TSchema()
				: JsonConvert.DeserializeObject<TSchema>(userDirectory.Schema);
		}

		public void SerializeTo(IUserDirectory userDirectory, DirectorySchema directorySchema)
		{
			if (userDirectory == null) throw new System.ArgumentNullException(nameof(userDirectory));

			if (directorySchema == null)
			{
				userDirectory.Schema = null;
				return;
			}

			// Subclasses of TSchema pass this check.
			if (!(directorySchema is TSchema)) throw new System.ArgumentException(
				string.Format("Expected schema type is '{0}' provided was '{1}'",
				directorySchema.GetType().SimpleAssemblyQualifiedName(),
				typeof(TSchema).SimpleAssemblyQualifiedName()),
				nameof(directorySchema));

			// Serializes the runtime type's properties, but DeserializeFrom always reads the text
			// back as TSchema.
			userDirectory.Schema = JsonConvert.SerializeObject(directorySchema);
		}
	}
}
