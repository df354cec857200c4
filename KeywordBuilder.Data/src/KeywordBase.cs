/*
 * KeywordBase holds a persisted keyword string and its owning group, and raises change
 * notifications only when a value really changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Core;

namespace KeywordBuilder.Data
{
	public abstract class KeywordBase : ModellerRecordBase, IKeyword
	{
		public const string ValueProperty = "Value";
		public const string GroupProperty = "Group";

		public KeywordBase()
		{
			PartialClassInitializer.Initialize(typeof(KeywordBase), this);
		}

		string _value;
		[Property(ColumnType = "String", Access = PropertyAccess.FieldLowercaseUnderscore)]
		public virtual string Value
		{
			get { return this._value; }
			set
			{
				if (_value != value)
				{
					_value = value;
					NotifyPropertyChanged("Value");
				}
			}
		}
		
		IGroup _group;
		[BelongsTo("GroupId", Access = PropertyAccess.FieldLowercaseUnderscore, Type = typeof(Group))]
		public virtual IGroup Group
		{
			get { return this._group; }
			set
			{
				// Setting k.Group = g stores g, then adds k to g.Keywords. The group's add handler
				// sets Group back to g, which equals the field, so the chain stops there. Moving k
				// to another group first removes it from the old group's list.
				if (_group != value)
				{
					IGroup oldValue = _group;
					_group = value;

					// Break any old cyclic link
					if (oldValue != null && oldValue.Keywords.Contains((IKeyword)this))
					{
						oldValue.Keywords.Remove((IKeyword)this);
					}

					// Notify link
					if (value != null && !value.Keywords.Contains((IKeyword)this))
					{
						value.Keywords.Add((IKeyword)this);
					}
				
					NotifyPropertyChanged("Group");
				}
			}
		}
	}
}
