/*
 * Persistent entity for one IP filtering rule: an action, an IP range held as plain text and an
 * owning user policy. The action is required and stored through the enum-name string type. The
 * scalar setters notify only on a real change. Setting UserPolicy keeps the policy's
 * IpFilteringPolicies collection in step in the same way as the other reference setters.
 */
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true)]
	public class IpFilteringPolicy
		: IpFilteringPolicyBase
	{
	}

	public abstract class IpFilteringPolicyBase
		: ModellerRecordBase, IIpFilteringPolicy
	{
		
		private IpFilteringAction _action;
		private String _ipRange;
		private IUserPolicy _userPolicy;
		
		public IpFilteringPolicyBase() 
		: base()
		{
			PartialClassInitializer<IpFilteringPolicyBase>.Initialize(this);
		}		
		
		public const String ActionProperty = "Action";
		/// <summary>
		/// The column type is named by an assembly-qualified string, so renaming that class, its
		/// namespace or its assembly breaks the mapping only at runtime.
		/// </summary>
		[Property(ColumnType="BelriZo.Business.Data.BelriZoModelEnumStringUserTypeIpFilteringAction, BelriZo.Business", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
		public virtual IpFilteringAction Action
		{ 
			get {
				return _action;
			}
			set {
				if (_action != value)
				{
					_action = value;
					NotifyPropertyChanged(ActionProperty);
				}
			}
		 }
		
		public const String IpRangeProperty = "IpRange";
		/// <summary>
		/// Not marked NotNull, so null is stored as-is. Nothing here parses or validates the range
		/// text.
		/// </summary>
		[Property(ColumnType="String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual String IpRange
		{ 
			get {
				return _ipRange;
			}
			// String != compares contents, so assigning an equal string held in a different
			// instance raises no notification.
			set {
				if (_ipRange != value)
				{
					_ipRange = value;
					NotifyPropertyChanged(IpRangeProperty);
				}
			}
		 }
		
		public const String UserPolicyProperty = "UserPolicy";
		[BelongsTo("UserPolicyId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(UserPolicy))]
		public virtual IUserPolicy UserPolicy
		{ 
			get {
				return _userPolicy;
			}
			set {
				SetUserPolicy(value, SetOptions.Default);
			}
		}
		/// <summary>
		/// Unless Bidirectional is explicitly False, removes this from the old policy's
		/// IpFilteringPolicies and adds it to the new one's, skipping adds already present.
		/// </summary>
		public virtual void SetUserPolicy(IUserPolicy value, SetOptions options)
		{
			if (_userPolicy != value)
			{
				var oldValue = _userPolicy;
				_userPolicy = value;
				if (!(options.Bidirectional == BooleanOrDefault.False))
				{
					if (oldValue != null && oldValue.IpFilteringPolicies.Contains((IpFilteringPolicy)this))
					{
						oldValue.IpFilteringPolicies.Remove((IpFilteringPolicy)this);
					}
					if (value != null && !value.IpFilteringPolicies.Contains((IpFilteringPolicy)this))
					{
						value.IpFilteringPolicies.Add((IpFilteringPolicy)this);
					}
				}
				NotifyPropertyChanged(UserPolicyProperty);
			}
		}
		
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Shares Equals' helper so == and Equals agree. Interface-typed comparisons bypass these
		/// operators.
		/// </summary>
		public static bool operator ==(IpFilteringPolicyBase a, IpFilteringPolicyBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(IpFilteringPolicyBase a, IpFilteringPolicyBase b)
		{
			return !(a == b);
		}
	}
}
