/*
 * Static catalog of audit event types, filled once by the static constructor through reflection
 * over the assembly that contains AuditEvent. It keeps two dictionaries keyed by event identifier:
 * one for types users may switch on in notifications and one for types that are always on.
 * Registration keeps the first entry seen for an identifier, so the order of steps in the static
 * constructor decides which instance is kept. GenerateDocumentationJSON reads both dictionaries
 * and builds a JSON-like text grouped by each event's first category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BelriZo.Business.Data
{
    public static class AuditEventTypeCatalog
    {
        private static Dictionary<Guid, IAuditEventType> _auditEventTypeDictionary;
        
        /// <summary>
        /// List of all the events available to the user to be set in notifications
        /// As opposed to Immutable events that are on by default and can not be disabled.
        /// </summary>
        public static Dictionary<Guid, IAuditEventType> AvailableEventTypeDictionary
        {
            // Created lazily on first access; the static constructor's first use of this property
            // is what creates it.
            get { return _auditEventTypeDictionary ?? (_auditEventTypeDictionary = new Dictionary<Guid, IAuditEventType>()); }
        }

        public static IEnumerable<IAuditEventType> AvailableEventTypes
        {
            // ToList returns a snapshot, so later registrations do not appear in a sequence that
            // was already returned.
            get { return AvailableEventTypeDictionary.Values.ToList(); }
        }

        private static Dictionary<Guid, IAuditEventType> _immutableEventTypeDictionary;

        /// <summary>
        /// List of all the events available that are hardcoded in the backend and turned on by default
        /// </summary>
        public static Dictionary<Guid, IAuditEventType> ImmutableEventTypeDictionary
        {
            get { return _immutableEventTypeDictionary ?? (_immutableEventTypeDictionary = new Dictionary<Guid, IAuditEventType>()); }
        }

        public static IEnumerable<IAuditEventType> ImmutableEventTypes
        {
            get { return ImmutableEventTypeDictionary.Values.ToList(); }
        }

        public static bool LoggingEnabled
        {
            get { return PasswordServerActivation.HasFeature(PasswordServerActivation.AuditLogging); }
        }

        static AuditEventTypeCatalog()
        {
            // Collects AuditEvent and every subclass declared in the same assembly as AuditEvent;
            // types in other assemblies are not scanned here.
            var eventTypes = Assembly.GetAssembly(typeof(AuditEvent)).GetTypes().Where(t => t.IsSubclassOf(typeof(AuditEvent)) || t == typeof(AuditEvent)).ToList();

            // Register available event types
            foreach (var availableEventTypes in eventTypes.Select(eventType => eventType.GetProperty("AvailableEventTypes")).Where(availableEventTypes => availableEventTypes != null))
            {
                // The property is read with a null target, so it must be static and must return
                // something castable to IEnumerable<IAuditEventType>.
                RegisterEventTypes((IEnumerable<IAuditEventType>)availableEventTypes.GetValue(null, null), AvailableEventTypeDictionary);
            }

            // Register immutable event types
            foreach (var immutableEventTypes in eventTypes.Select(eventType => eventType.GetProperty("ImmutableEventTypes")).Where(immutableEventTypes => immutableEventTypes != null))
            {
                RegisterEventTypes((IEnumerable<IAuditEventType>)immutableEventTypes.GetValue(null, null), ImmutableEventTypeDictionary);
            }

            // Register default available event types
            var availableEventTypesProperty = typeof(AuditEventBase).GetProperty("AvailableEventTypes");
            var availableEventTypesEnumerable = availableEventTypesProperty.GetValue(null, null) as IEnumerable<IAuditEventType>;
            // AuditEventBase's own list is registered after the scanned types, so an identifier
            // that is already registered keeps its earlier instance.
            RegisterEventTypes(availableEventTypesEnumerable, AvailableEventTypeDictionary);

            // Register default immutable event types
            var immutableEventTypesProperty = typeof(AuditEventBase).GetProperty("ImmutableEventTypes");
            var immutableEventTypesEnumerable = immutableEventTypesProperty.GetValue(null, null) as IEnumerable<IAuditEventType>;
            // Uses the same first-wins rule for the immutable list.
            RegisterEventTypes(immutableEventTypesEnumerable, ImmutableEventTypeDictionary);
        }
			
		/// <summary>
		/// Adds each event type under its Identifier unless that key is already present, so
		/// duplicates are skipped instead of throwing as Dictionary.Add would. A null sequence
		/// throws when enumerated.
		/// </summary>
		public static void RegisterEventTypes(IEnumerable<IAuditEventType> eventTypes, Dictionary<Guid, IAuditEventType> dictionary)
		{
		    foreach (var eventType in eventTypes)
			{
				if (!dictionary.ContainsKey(eventType.Identifier))
				{
					dictionary.Add(eventType.Identifier, eventType);
				}
			}
		}
        
        public static string GenerateDocumentationJSON()
        {
            // The two catalogs are concatenated without deduplication, so an identifier present in
            // both appears twice in the output.
            var availableEventTypes = from e in AvailableEventTypeDictionary.Values.Concat(ImmutableEventTypeDictionary.Values)
                                      select e;

            // Events flagged Unused are dropped, and grouping uses only the first category; an
            // event with no categories is grouped under the default value of the category element
            // type.
            var availableEventTypeGroups = from e in availableEventTypes
                                           where !e.Unused
                                           group e by e.Category.FirstOrDefault() into g
                                           select g;

            // Turns each newline into an escaped \n followed by a closing quote, a plus and an
            // opening quote on a new line; for example, a, newline, b becomes a\n" + then "b on
            // the next line, so multi-line documentation reads as concatenated string literals.
            Func<string, string> Serialize = s => s.Replace("\n", "\\n\" + \n\"");

            // Each entry is a four-element array: the part of e.ToString() from the first '['
            // onward with brackets and the BelriZo.Business.Data. prefix removed, then Name,
            // Description and the serialized Documentation. The first three become null when
            // empty, but Documentation stays as a quoted string. ToString must contain '[',
            // because IndexOf returning -1 makes Substring throw. Groups are written as [key,
            // [entries]] and separated by blank lines.
            return ("[" + string.Join(", \n\n", from g in availableEventTypeGroups
                                                let entries = from e in g
                                                              select @"["
                                                              + string.Join(@", ", 
                                                                        (from s in (new [] { e.ToString().Substring(e.ToString().IndexOf('[')).Replace("[", "").Replace("]", "").Replace("BelriZo.Business.Data.", ""), e.Name, e.Description }) select "\"" + s + "\"")
                                                                        .Select(s => s == "\"\"" ? "null" : s)
                                                                        )
                                                                + @",
""" + Serialize(e.Documentation ?? "") + @"""]"

                                                select
                                                string.Format(@"[""{0}"", [
{1}]]", g.Key, string.Join(@",

", entries)))) + "]";
        }
    }
}
