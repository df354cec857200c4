/*
 * Declares two NHibernate enum types that map enum values to text columns. One is for the
 * automated task trigger mode and one is for the starting folder options. Mapping attributes
 * elsewhere name these types in their ColumnType to store those enums by name.
 */
using System;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;
using Castle.ActiveRecord;
using BeltaTor;
#region BelriZo.Model.Aspects
#endregion
namespace BelriZo.Business.Data
{
	public class BelriZoModelEnumStringUserTypePleasant_Processing_Model_AutomatedTaskTriggerMode : global::NHibernate.Type.EnumStringType<global::Pleasant.Processing.Model.AutomatedTaskTriggerMode>
	{
		public BelriZoModelEnumStringUserTypePleasant_Processing_Model_AutomatedTaskTriggerMode()
	: base() {}
	}
	
	public class BelriZoModelEnumStringUserTypeStartingFolderOptions : global::NHibernate.Type.EnumStringType<StartingFolderOptions>
	{
		public BelriZoModelEnumStringUserTypeStartingFolderOptions()
	: base() {}
	}
	
}
