using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Pleasant.Configuration
{
	/// <summary>
	/// Settings file storage, simple storage system for easily storing
	/// settings in the file system.
	/// </summary>
	public class FileSettingStorage : SettingStorageBase
	{
		/// <summary>
		/// Constructor that loads the file and reads the settings.
		/// </summary>
		/// <param name="filename">File name to load & save to. If the file doesn't exist
		/// an empty settings document is started.</param>
		public FileSettingStorage(string filename)
		{
			Filename = filename;

			// A missing file is not created here; it is first written on the next Set.
			if (File.Exists(filename))
			{
				Document = XDocument.Load(filename);
			} else
			{
				Document = new XDocument(
					new XElement("settings")
				);
			}
		}

		/// <summary>
		/// An override for setting a setting.
		/// </summary>
		/// <param name="key">Key to store setting under.</param>
		/// <param name="value">Value to store. MUST be a string.</param>
		public override void Set(string key, object value)
		{
			// Only strings are stored, since they become element text; a null value throws
			// NullReferenceException from GetType.
			if (!(value is String)) {
				throw new NotImplementedException("FileSettingStorage doesn't support values of type: " + value.GetType().FullName);
			}

			// Every child of the root must carry a "key" attribute, or the lookup throws;
			// SingleOrDefault also throws if a key appears twice.
			var element = Document.Root.Elements().SingleOrDefault(e => e.Attribute("key").Value == key);
			if (element == null) {
				element = new XElement("setting");
				element.Add(new XAttribute("key", key));
				Document.Root.Add(element);
			} else {
				// Keeps the element and its key attribute, replacing only the stored text.
				element.RemoveNodes();
			}
			element.Add(value);
			// Each Set rewrites the whole file immediately.
			Document.Save(Filename);
		}

		/// <summary>
		/// Override to see if a setting exists.
		/// </summary>
		/// <param name="key">Key to search for.</param>
		/// <returns>True or false based on if the key exists in the storage yet.</returns>
		public override bool Contains(string key)
		{
			return Document.Root.Elements().Any(e => e.Attribute("key").Value == key);
		}

		/// <summary>
		/// Return a setting given a particular key.
		/// </summary>
		/// <param name="key">Key to search for.</param>
		/// <returns>The string value that was stored.</returns>
		/// <exception cref="KeyNotFoundException">If the key doesn't exist in the storage.</exception>
		public override object Get(string key)
		{
			var element = Document.Root.Elements().SingleOrDefault(e => e.Attribute("key").Value == key);
			if (element == null) {
				throw new KeyNotFoundException("Could not find setting with key: " + key);
			}

			// Returns the element's concatenated text, so the stored value always comes back as a
			// string.
			return element.Value;
		}

		public override string GetString(string key)
		{
			return (string)Get(key);
		}
		
		/// <summary>
		/// The XDocument that stores the configuration.
		/// </summary>
		private XDocument Document { get; set; }

		/// <summary>
		/// And the file where the configuration is stored.
		/// </summary>
		private string Filename { get; set; }
	}
}
