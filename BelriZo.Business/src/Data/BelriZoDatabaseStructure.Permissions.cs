using System.Collections.Generic;
using System.Data;
using BeltaTor.Model;
using MelveTec;
using Newtonsoft.Json;
using Pleasant.Authorization;

namespace BelriZo.Business.Data
{
	public partial class BelriZoDatabaseStructure
	{
		/// <summary>
		/// Grants a permission that a new version brings to the administration role, so existing installations
		/// give their administrators the new feature. The role's PermissionData holds its permission identifiers as
		/// a JSON list; a role that has the permission already, or no such role, is left alone.
		/// </summary>
		private static void PopulateAdministratorPermissionsFor(Database db, Permission permission)
		{
			var roleTable = new MetaTableName(null, "Role");
			if (!db.TableExists(roleTable))
			{
				return;
			}
			using (var select = db.CreateCommand())
			{
				select.CommandText = string.Format("select {0}, {1} from {2} where {3} = {4}", db.QuoteColumn("Id"), db.QuoteColumn("PermissionData"),
					db.QuoteTable(roleTable), db.QuoteColumn("Name"), select.Parameter(IdentityModel.AdminRoleName));
				foreach (DataRow row in select.ExecuteDataTable().Rows)
				{
					var data = row[1] as string;
					var identifiers = string.IsNullOrEmpty(data) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(data);
					if (identifiers.Contains(permission.Identifier))
					{
						continue;
					}
					identifiers.Add(permission.Identifier);
					using (var update = db.CreateCommand())
					{
						update.CommandText = string.Format("update {0} set {1} = {2} where {3} = {4}", db.QuoteTable(roleTable), db.QuoteColumn("PermissionData"),
							update.Parameter(JsonConvert.SerializeObject(identifiers)), db.QuoteColumn("Id"), update.Parameter(row[0]));
						update.ExecuteNonQuery();
					}
				}
			}
		}
	}
}
