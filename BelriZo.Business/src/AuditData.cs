/*
 * Records what changed in an audited event as string keys and values, and turns them into readable
 * phrases. Callers fill it by comparing old and new values with AddIfNeeded, AddIfNeededBool and
 * AddSet. The Get*Updates and Get*Changes methods then build message fragments from the fixed key
 * names, with absent keys giving empty text. Static helpers store the data as JSON and read it
 * back, always yielding a non-null instance, and format audit events as CSV or JSON lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using BelriZo.Business.Data;
using Castle.Core.Internal;

namespace BelriZo.Business
{
    public class AuditData : Dictionary<string, string>
    {
        public string Get(string key)
        {
            // TryGetValue leaves result null for a missing key, which the null-coalescing below
            // turns into "".
            string result;
            TryGetValue(key, out result);
            // Returning "" rather than null lets callers call ToLower and compare without null
            // checks.
            return result ?? "";
        }

        // returns string for booleans
        public string GetBool(String key)
        {
            // The comparison ignores case, so "True" counts as true. An absent key gives "", and
            // any other value, such as "false" or "yes", gives "disabled".
            string val = Get(key).ToLower();
            if (val == "") return "";
            if (val != "true") return "disabled";
            return "enabled";
        }

        public string GetBoolVerb(String key, String suffix)
        {
            // Works like GetBool but returns a fragment with a leading space to append to a
            // sentence. For example, "True" with suffix "lockout" gives " enabling lockout".
            string val = Get(key).ToLower();
            if (val == "") return "";
            if (val != "true") return " disabling " + suffix;
            return " enabling " + suffix;
        }

        public String GetHistorical(String key)
        {
            // Unlike GetBool, an absent key gives "the", not "".
            String val = Get(key).ToLower();
            if (val != "true") return "the";
            return "a historical";
        }

        public String GetDuplicate(String key) // used for credential restore, used because when we restore a credential, we have to create a new credential out of it. if not marked as a duplicate turned out confusing in the audit
        {
            String val = Get(key).ToLower();
            // Anything other than a case-insensitive "true", including an absent key, adds
            // nothing.
            if (val != "true") return "";
            return " as a duplicate";
        }

        public String GetAuthentication(String key)
        {
            // Unlike Get, an absent or null value falls back to "ApplicationBasicOAuth", while a
            // stored empty string is returned as "".
            string result;
            TryGetValue(key, out result);
            return result ?? "ApplicationBasicOAuth";

        }

        // returns either role or user as a string - need specials bool as this would be different for access grants (how we show everyone right now)
        public static String GetUserOrRole(String user, String role, Boolean specialEmpty)
        {
            // A role takes precedence over a user. With specialEmpty false and no user, the result
            // is "user <>".
            if (!role.IsNullOrEmpty()) return "role <" + role + ">";
            if (specialEmpty && user.IsNullOrEmpty()) return "all users";
            return "user <" + user + ">";
        }

        public static String FixCredObject(String value)
        {
            // A null value is treated as "", which gives "entry <>".
            value = value ?? "";
            int end = value.Length;
            // A trailing slash marks a folder. For example, "Finance/" gives "folder <Finance/>"
            // and "Finance/Bank" gives "entry <Finance/Bank>".
            if (end >= 1 && value[end-1] == '/') return "folder <" + value + ">";
            return "entry <" + value + ">";
        }

        public void AddIfNeeded(Object oldValue, Object newValue, string oldName, string newName)
        {
            // Values count as changed when exactly one is null or when Equals says they differ, so
            // two nulls record nothing.
            if ((oldValue == null && newValue != null) || (oldValue != null && !oldValue.Equals(newValue)) )
            {
                // A null name skips that side, and a null value is stored as "". For example, old
                // 5 and new 7 under "oldPort"/"newPort" store "5" and "7", which Change turns into
                // " changing the port from <5> to <7>".
                if (oldName != null) this[oldName] = (oldValue == null ? "" : oldValue.ToString());
                if (newName != null) this[newName] = (newValue == null ? "" : newValue.ToString());
            }
        }

        public void AddIfNeededBool(String oldValue, String newValue, String name)
        {
            // Stores only a "true" flag and no values. Readers such as GetUserUpdates test keys
            // like "newPassword" for "true".
            if (oldValue != newValue) this[name] = "true";
        } 

        public void AddSet(bool oldValue, bool newValue, String name)
        {
            // Stores the new value as lower-case "true" or "false", the form that GetBool and
            // GetBoolVerb read, and only when the value changed.
            if (oldValue != newValue) this[name] = newValue.ToString().ToLower();
        }

        private String Change(String name, String oldField, String newField)
        {
            // Only the new key has to be present. A missing old key shows as "<>" because Get
            // returns "".
            if (ContainsKey(newField))
            {
                return $" changing the {name} from <{Get(oldField)}> to <{Get(newField)}>";
            }
            return ""; 
        }

        private String ChangeNew(String name, String newField)
        {
            if (ContainsKey(newField))
            {
                // Used where only the new value is recorded, such as a title.
                return $" changing the {name} to <{Get(newField)}>";
            }
            return ""; 
        }

        private String ChangeBool(String name, String field)
        {
            // Unlike GetBool, this test is exact and case-sensitive.
            if (Get(field) == "true") return " changing the " + name;
            return "";
        }

        private String DeleteFileAttachment(String attachmentDeleted, String deletedFileName)
        {
            if (Get(attachmentDeleted) != "true") return "";
            return $" deleting attachment <{Get(deletedFileName)}>";
        }

        private String CreateFileAttachment(String attachmentCreated, String createdFileName)
        {
            if (Get(attachmentCreated) != "true") return "";
            return $" uploading attachment <{Get(createdFileName)}>";
        }

        private String ChangeCustomFieldValue(String oldCustomValue, String newCustomValue, String customFieldName)
        {
            // A non-empty field name gives the named phrasing. Otherwise the text falls back to
            // the generic phrase built from the "oldCustomValue"/"newCustomValue" keys, which is
            // empty when "newCustomValue" is absent.
            if (Get(customFieldName) != "") 
            {
                return $" changing custom field <{Get(customFieldName)}> value from <{Get(oldCustomValue)}> to <{Get(newCustomValue)}>";
            }
            return Change("field value", "oldCustomValue", "newCustomValue");
        }

        private String DeleteCustomField(String customFieldsDeleted, String deletedFieldName, string deletedFieldValue)
        {
            if (Get(customFieldsDeleted) != "true") return "";
            return $" deleting custom field <{Get(deletedFieldName)}> with value <{Get(deletedFieldValue)}>";
        }

        private String CreateCustomField(String customFieldCreated, String fieldName, string fieldValue)
        {
            if (Get(customFieldCreated) != "true") return "";
            return $" creating custom field <{Get(fieldName)}> with value <{Get(fieldValue)}>";
        }

        private String ChangeUrls(String action, String urlType, String field)
        {
            // The key's presence alone adds the phrase, and its value is inserted as stored.
            if (!ContainsKey(field)) return "";
            return $" {action} <{Get(field)}> as {urlType} urls";
        }

        public String GetUserUpdates()
        {
            // Each fragment starts with a space or is empty, so the concatenation reads as one
            // clause list in a fixed order. For example, email a→b with newEnabled "false" gives "
            // changing the email from <a> to <b> disabling them".
            var sb = new StringBuilder("");
            sb.Append(Change("full name", "oldFullName", "newFullName"));
            sb.Append(Change("email", "oldEmail", "newEmail"));
            sb.Append(Change("phone", "oldPhone", "newPhone"));
            sb.Append((Get("newPassword") == "true") ? " changing the password" : "");
            sb.Append(GetBoolVerb("newEnabled", "them"));
            sb.Append(GetBoolVerb("newLockoutEnabled", "lockout"));
            sb.Append(GetBoolVerb("newForceChangeEnabled", "force password change"));
            return sb.ToString();
        }

        public String GetFolderUpdates()
        {
            // Folder changes use the same key naming as credentials for name, placeholders, unique
            // id and notes.
            var sb = new StringBuilder("");
            sb.Append(Change("name", "oldName", "newName"));
            sb.Append(Change("placeholder username", "oldProxyUsername", "newProxyUsername"));
            sb.Append(Change("placeholder password", "oldProxyPassword", "newProxyPassword"));
            sb.Append(Change("uniqueid", "oldUniqueId", "newUniqueId"));
            sb.Append(ChangeBool("notes", "newNotes"));
            return sb.ToString();
        }

        public String GetCredentialUpdates()
        {
            // The fragment order here sets the order of phrases in the credential audit message,
            // and keys absent from the data add nothing.
            var sb = new StringBuilder("");
            sb.Append(Change("name", "oldName", "newName"));
            sb.Append(Change("username", "oldUsername", "newUsername"));
            sb.Append((Get("newPassword") == "true") ? " changing the password" : "");
            sb.Append(Change("url", "oldUrl", "newUrl"));
            sb.Append((Get("newNotes") == "true") ? " changing the notes" : "");
            sb.Append(Change("expiry date", "oldExpiryDate", "newExpiryDate"));
            sb.Append(Change("placeholder username", "oldProxyUsername", "newProxyUsername"));
            sb.Append(Change("placeholder password", "oldProxyPassword", "newProxyPassword"));
            sb.Append(Change("uniqueid", "oldUniqueId", "newUniqueId"));
            sb.Append(ChangeUrls("adding", "post", "addedPostUrls"));
            sb.Append(ChangeUrls("removing", "post", "removedPostUrls"));
            sb.Append(ChangeUrls("adding", "redirect", "addedRedirectUrls"));
            sb.Append(ChangeUrls("removing", "redirect", "removedRedirectUrls"));
            sb.Append(Change("field name", "oldCustomName", "newCustomName"));
            sb.Append(ChangeCustomFieldValue("oldCustomValue", "newCustomValue", "customFieldName"));
            sb.Append(CreateCustomField("customFieldCreated", "createdFieldName", "createdFieldValue"));
            sb.Append(DeleteCustomField("customFieldDeleted", "deletedFieldName", "deletedFieldValue"));
            sb.Append(CreateFileAttachment("attachmentCreated", "createdFileName"));
            sb.Append(DeleteFileAttachment("attachmentDeleted", "deletedFileName"));
            sb.Append(ChangeBool("tags", "tagsChanged"));
            return sb.ToString();
        }

        public String GetSysLogConfigChanges()
        {
            // Reports host, port and facility changes for the syslog configuration.
            var sb = new StringBuilder(String.Empty);
            sb.Append(Change("host", "oldHost", "newHost"));
            sb.Append(Change("port", "oldPort", "newPort"));
            sb.Append(Change("facility", "oldFacility", "newFacility"));
            return sb.ToString();
        }

        public String GetQuestionChanges()
        {
            // The title reports only its new value, while the type reports old and new.
            var sb = new StringBuilder("");
            sb.Append(ChangeNew("title","newTitle"));
            sb.Append(Change("type", "oldType", "newType"));            
            sb.Append(ChangeBool("data","newData"));
            return sb.ToString();
        }

        public String GetChallengePolicyChanges()
        {
            var sb = new StringBuilder("");
            sb.Append(ChangeNew("title", "newTitle"));
            sb.Append(Change("min to reset", "oldMinReset", "newMinReset"));
            sb.Append(Change("min to enroll", "oldMinEnroll", "newMinEnroll"));
            sb.Append(Change("max attempts", "oldMaxAttempts", "newMaxAttempts"));
            sb.Append(Change("email requirement", "oldEmailRequired", "newEmailRequired"));
            sb.Append(Change("two-factor requirement", "oldTwoFactorRequired", "newTwoFactorRequired"));
            sb.Append(Change("disabled flag", "oldDisabled", "newDisabled"));
            // Only the presence of "changedQuestions" matters; its value is not read.
            if (ContainsKey("changedQuestions")) sb.Append("with question changes");
            return sb.ToString();
        }

        public String GetPermissionSetUpdates()
        {
            var sb = new StringBuilder("");
            // Every key is treated as a flag name, in the dictionary's enumeration order. For
            // example, {"canEdit":"true","canDelete":"false"} gives "Can Edit enabled, Can Delete
            // disabled".
            foreach (KeyValuePair<string, string> entry in this)
            {
                sb.Append(MakeReadable(entry.Key));
                sb.Append(entry.Value == "true" ? " enabled, " : " disabled, ");
            }
            // With no entries the builder is empty and the result is "".
            if (sb.Length >= 2) sb.Remove(sb.Length - 2, 2); // rm last ', '
            return sb.ToString();
        }

        public String GetNotificationTriggerUpdates()
        {
            var sb = new StringBuilder("");
            // Uses the same enabled/disabled rendering as permission sets, with each key as a
            // trigger name.
            foreach (KeyValuePair<string, string> entry in this)
            {
                sb.Append(MakeReadable(entry.Key));
                sb.Append(entry.Value == "true" ? " enabled, " : " disabled, ");
            }
            if (sb.Length >= 2) sb.Remove(sb.Length - 2, 2); // rm last ', '
            return sb.ToString();
        }

        public String GetSmtpUpdates()
        {
            var sb = new StringBuilder("");
            // Each entry is shown with its stored value. For example, {"port":"25"} gives "updated
            // <Port> to <25>".
            foreach (KeyValuePair<string, string> entry in this)
            {
                sb.Append("updated <" + MakeReadable(entry.Key) + ">");
                sb.Append(" to <" + entry.Value + ">, ");
            }
            if (sb.Length >= 2) sb.Remove(sb.Length - 2, 2); // rm last ', '
            return sb.ToString();
        }

        public String GetBackupConfigUpdates()
        {
            var sb = new StringBuilder("");
            // The automaticBackups value is shown raw, such as "automatic backups true".
            sb.Append(!ContainsKey("automaticBackups") ? "" : "automatic backups " + Get("automaticBackups"));
            sb.Append(Change("schedule", "oldSched", "newSched"));
            sb.Append(Change("number of backups", "oldNum", "newNum"));
            sb.Append((Get("newEncryption") == "true") ? "changing encryption key" : "");
            sb.Append(Change("folder name", "oldFolder", "newFolder"));
            sb.Append(Change("file prefix", "oldPrefix", "newPrefix"));
            return sb.ToString();
        }

        public static String MakeReadable(String str) // lastModified -> Last Modified
        {
            // Whitespace is trimmed first, so the length test and casing work on the visible name.
            str = str.Trim();
            // Names under two characters are fully upper-cased, such as "x" → "X".
            if (str.Length < 2) return str.ToUpper();
            // A name that already starts with a capital, such as "SMTPHost", is returned
            // unchanged.
            if (Char.IsUpper(str[0])) return str; // assume caps if first one is upper
            // A space goes before every later capital, so "smtpHostName" becomes "Smtp Host Name".
            return Char.ToUpper(str[0]) + Regex.Replace(str.Substring(1), "([A-Z])", " $1"); // camelCase -> Camel Case
        }

        public static String SerializeJson(AuditData data)
        {
            // Both null and empty data serialize to null, and DeserializeJson maps null back to an
            // empty instance.
            if (data == null) return null;
            if (data.Count == 0) return null;
            var json = new JavaScriptSerializer();
            return json.Serialize(data);
        }

        public static AuditData DeserializeJson(String jsonString)
        {
            // The literal text "null" is handled like an empty string.
            if (String.IsNullOrEmpty(jsonString) || jsonString == "null") return new AuditData();
            try
            {
                var json = new JavaScriptSerializer();
                AuditData data = json.Deserialize<AuditData>(jsonString);
                if (data == null) return new AuditData();
                return data;
            }
            catch (Exception)
            {
                return new AuditData();
            }
        }

        public static String ToCsvLine(IAuditEvent evt)
        {
            // Builds four quoted fields (time, event type name, display message, usage comment),
            // doubling embedded quotes as CSV requires.
            var sb = new StringBuilder("");
            sb.Append("\"");
            // A missing creation time formats its default value as "0001-01-01 00:00:00".
            sb.Append(evt.RecordCreatedAt.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss").Replace("\"", "\"\""));
            sb.Append("\",\"");
            sb.Append(evt.EventType.Name.Replace("\"", "\"\""));
            sb.Append("\",\"");
            sb.Append((evt.GetDisplayMessage() ?? "").Replace("\"", "\"\""));
            sb.Append("\",\"");
            sb.Append((evt.UsageComment ?? "").Replace("\"", "\"\""));
            sb.Append("\"");
            return sb.ToString();
        }

        public static String ToJsonLine(IAuditEvent evt)
        {
            // Builds one JSON object by concatenation, where every pair ends with a comma. ip,
            // when, status and what are inserted without escaping, while who and the item data are
            // escaped through MakeJsonPair.
            var sb = new StringBuilder("{");
            sb.Append(MakeRawJsonPair("ip", evt.Session.IpAddress));
            sb.Append(MakeRawJsonPair("when", evt.RecordCreatedAt.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss")));
            sb.Append(MakeJsonPair("who", evt.Session.Username));
            sb.Append(MakeRawJsonPair("status", evt.EventStatus.ToString().ToLowerInvariant()));
            sb.Append(MakeRawJsonPair("what", evt.EventType.Name));
            Dictionary<string,string> extra = evt.GetItemData();
            foreach (KeyValuePair<string,string> entry in extra)
            {
                sb.Append(MakeJsonPair(entry.Key, entry.Value));
            }
            // JsonString contains a bunch of key/value pairs as detailed information about event, we place them after our own required keys as the last
            int jsonLen = evt.JsonString == null ? 0 : evt.JsonString.Length;
            if (jsonLen > 2 && evt.JsonString != "null") // skip the opening { of JsonString, its closing } ends the line
            {
                // Appends JsonString from index 1 to the end, which is everything but its opening
                // brace.
                sb.Append(evt.JsonString, 1, jsonLen - 1);
            }
            else // if jsonString empty (should only be with older such events), we need to strip extra comma:
            {
                // At least the five fixed pairs were written, so the builder always ends with a
                // comma here.
                sb.Remove(sb.Length - 1, 1); // remove last comma:
                sb.Append("}");
            }
            return sb.ToString();
        }

        public static String MakeJsonPair(String key, String value)
        {
            // Null or empty values become an empty JSON string.
            if (String.IsNullOrEmpty(value)) return "\"" + key + "\":\"\",";
            // Backslashes are escaped before quotes so the backslashes added for quotes are not
            // doubled. For example, a"b\c becomes a\"b\\c.
            return MakeRawJsonPair(key, value.Replace("\\", "\\\\").Replace("\"", "\\\""));
        }

        public static String MakeRawJsonPair(String key, String value)
        {
            // Key and value are inserted verbatim, so only text that needs no JSON escaping gives
            // valid output here.
            return "\"" + key + "\":\"" + value + "\",";
        }
    }
}
