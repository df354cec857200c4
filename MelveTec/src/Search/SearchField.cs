/*
 * Describes one search criterion over TResult entities, given as property paths from a TResult to
 * a TParam. IsDatabaseParameter sorts the paths into two groups. Paths in which every step is an
 * ActiveRecord-mapped property feed the HQL where clause that subclasses build through
 * GetHqlString and HqlParameters. The rest are checked in memory by Filter. ApplyHqlWhere and
 * ApplyFilter report whether each route has work, and Save and Load round-trip IsEnabled as XML,
 * with subclasses appending their own values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Castle.ActiveRecord;
using SelviTia.Support;

namespace MelveTec.Search
{
	public abstract class SearchField<TParam, TResult> : ISearchField<TParam, TResult>, INotifyPropertyChanged
	{
		public const string IsEnabledProperty = "IsEnabled";

		protected SearchField(string name, string toolTip, params Expression<Func<TResult, TParam>>[] parameters)
		{
			Name = name;
			ToolTip = toolTip;
			Parameters = parameters;

			IsEnabled = false;
		}

		public string Name { get; protected set; }
		public string ToolTip { get; protected set; }

		private bool _IsEnabled;
		public bool IsEnabled
		{
			get
			{
				return _IsEnabled;
			}
			set
			{
				// Only a real change raises PropertyChanged, so assigning the current value again
				// notifies nobody.
				if (value != IsEnabled)
				{
					_IsEnabled = value;

					OnPropertyChanged(IsEnabledProperty);
				}
			}
		}

		public virtual bool ApplyHqlWhere
		{
			get
			{
				return DatabaseParameters.Any();
			}
		}

		public abstract string GetHqlString(string alias);
		public abstract IEnumerable<object> HqlParameters { get; }


		public virtual XElement Save()
		{
			var st = new XElement("SearchField",
				new XElement(IsEnabledProperty, IsEnabled));
			// Records the concrete subclass's assembly-qualified name, not this abstract type's.
			st.SetAttributeValue("Type", GetType().AssemblyQualifiedName);
			return st;
		}


		public virtual void Load(XElement element)
		{
			// Throws if the IsEnabled element is missing, since Element then returns null;
			// bool.Parse accepts only true or false text, ignoring case.
			IsEnabled = bool.Parse(element.Element(IsEnabledProperty).Value);
		}

		public IEnumerable<Expression<Func<TResult, TParam>>> Parameters { get; protected set; }

		public IEnumerable<Expression<Func<TResult, TParam>>> DatabaseParameters
		{
			get
			{
				return Parameters.Where(IsDatabaseParameter);
			}
		}


		public IEnumerable<Expression<Func<TResult, TParam>>> InMemoryParameters
		{
			get
			{
				return Parameters.Where(p => !IsDatabaseParameter(p));
			}
		}


		public Func<TResult, bool> Filter { get; set; }


		public bool ApplyFilter
		{
			get
			{
				// A filter with no unmapped path to check is skipped, since every path then goes
				// to HQL.
				return Filter != null && InMemoryParameters.Any();
			}
		}

		/// <summary>
		/// Turns a member chain into a dotted path relative to the lambda parameter: for x =&gt;
		/// x.Customer.Name it returns Customer.Name.
		/// </summary>
		public static string GetParameterString(Expression parameter)
		{
			// Convert nodes, such as a boxing or nullable conversion wrapped around the member,
			// are stripped first.
			if (parameter is UnaryExpression && parameter.NodeType == ExpressionType.Convert)
			{
				return GetParameterString(((UnaryExpression)parameter).Operand);
			}

			if (!(parameter is MemberExpression))
				throw new ArgumentException("Argument must be a MemberExpression", "parameter");

			if (!(((MemberExpression)parameter).Expression is ParameterExpression))
				return GetParameterString(((MemberExpression)parameter).Expression) + "." + ((MemberExpression)parameter).Member.Name;
			else
				return ((MemberExpression)parameter).Member.Name;
		}

		public static bool IsDatabaseParameter(Expression<Func<TResult, TParam>> parameter)
		{
			if (parameter.Body is UnaryExpression && parameter.Body.NodeType == ExpressionType.Convert)
			{
				return IsDatabaseParameter(((UnaryExpression)parameter.Body).Operand);
			}

			return IsDatabaseParameter(parameter.Body);
		}


		private static bool IsDatabaseParameter(Expression parameter)
		{
			if (parameter is ParameterExpression)
				return true;

			if (!(parameter is MemberExpression))
				return false;

			// The property is looked up on the inner expression's type, so for x.Customer.Name it
			// is looked up on Customer's type; an interface is first swapped for its registered
			// entity type, and an unregistered interface counts as unmapped.
			Type t = ((MemberExpression)parameter).Expression.Type;

			// if we get an interface here, we can probably find the underlying type.
			if (t.IsInterface)
			{
				if (!EntityFactory.IsTypeRegistered(t))
					return false; // not part of the db. We can't assume it is part of another db!

				t = EntityFactory.GetRegisteredType(((MemberExpression)parameter).Expression.Type);
			}

			PropertyInfo p = t.GetProperty(((MemberExpression)parameter).Member.Name);

			// Both the inner chain and this member must be mapped: for x => x.Customer.Name,
			// Customer needs an attribute such as BelongsTo on the root type, and Name an
			// attribute such as Property on Customer's type.
			return IsDatabaseParameter(((MemberExpression)parameter).Expression) &&
					(p.GetCustomAttributes(typeof(BelongsToAttribute), true).Any() ||
					p.GetCustomAttributes(typeof(PropertyAttribute), true).Any() ||
					p.GetCustomAttributes(typeof(PrimaryKeyAttribute), true).Any() ||
					p.GetCustomAttributes(typeof(JoinedKeyAttribute), true).Any() ||
					p.GetCustomAttributes(typeof(NestedAttribute), true).Any() ||
					p.GetCustomAttributes(typeof(OneToOneAttribute), true).Any() ||
					p.GetCustomAttributes(typeof(CompositeUserTypeAttribute), true).Any());
		}




		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
