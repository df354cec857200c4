/*
 * Defines persisted templates and their content parts. A template stores its layout type and
 * optional data type as assembly-qualified strings, and it owns a collection of parts. Changing
 * LayoutType calls UpdateParts, which brings the parts in line with the part types that the layout
 * lists. Each side of the template–part link keeps the other in sync: Parts events set a part's
 * Template, and setting Template adds the part to, or removes it from, Parts. Layout, data and
 * part objects are created fresh through Activator on each property read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Castle.ActiveRecord;

using Pleasant.Extensions;
using Pleasant.DependencyInjection;
using MelveTec;

using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.Watchers;

namespace Pleasant.Templating
{
	public class TemplatingException : Exception
	{
		public TemplatingException(string message) : base(message)
		{
		}

		public TemplatingException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public abstract class TemplateBase : ModellerRecordBase, ITemplate
	{
		private bool _active;
		private string _dataTypeString;
		private string _layoutTypeString;
		private string _name;

		public TemplateBase()
		{
			// These handlers set or clear each part's Template back-reference when the part enters
			// or leaves the collection.
			_parts.ItemAdded += PartsItemAdded;
			_parts.ItemRemoved += PartsItemRemoved;
			
			PartialClassInitializer<TemplateBase>.Initialize(this);
		}

		[Property(NotNull = true, Default = "false", ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual bool Active
		{
			get { return _active; }
			set 
			{ 
				if (_active != value)
				{
					_active = value;
					NotifyPropertyChanged("Active");
				}
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string DataTypeString
		{
			get { return _dataTypeString; }
			set 
			{ 
				if (_dataTypeString != value)
				{
					_dataTypeString = value;
					NotifyPropertyChanged("DataTypeString");
				}
			}
		}

		[Property(NotNull = true, ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string LayoutTypeString
		{
			get { return _layoutTypeString; }
			set 
			{
				if (_layoutTypeString != value)
				{
					_layoutTypeString = value;
					NotifyPropertyChanged("LayoutTypeString");
				}
			}
		}

		[Property(NotNull = true, ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Name
		{
			get { return _name; }
			set 
			{
				if (_name != value)
				{
					_name = value;
					NotifyPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// The wrapper raises the item events handled above. PartsInternal swaps only the inner
		/// list, so the wrapper and its handlers stay the same object.
		/// </summary>
		private AutomaticObservableCollection<ITemplateContent> _parts = new AutomaticObservableCollection<ITemplateContent>(new ObservableList<ITemplateContent>());

		private IObservableList<ITemplateContent> PartsInternal
		{
			get { return _parts.List; }
			set { _parts.List = value; }
		}

		[HasMany(typeof(TemplateContent), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "TemplateId", CustomAccess = "Pleasant.Templating.TemplatingModelInternalPropertyAccessor, Pleasant.Templating", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.Bag, Index = "Position", CollectionType = typeof(ObservableBagType<ITemplateContent>))]
		public virtual IObservableList<ITemplateContent> Parts
		{
			get { return _parts; }
		}

		private void PartsItemAdded(ITemplateContent item)
		{
			// The cast requires the runtime object to be the concrete Template subclass; any other
			// subclass throws InvalidCastException here.
			item.Template = (Template)this;
		}

		private void PartsItemRemoved(ITemplateContent item)
		{
			item.Template = null;
		}

		public override bool Equals(object obj)
		{
			return this.EntityReferenceEquals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(TemplateBase a, TemplateBase b)
		{
			return a.EntityReferenceEquals(b);
		}

		public static bool operator !=(TemplateBase a, TemplateBase b)
		{
			return !(a == b);
		}

		public virtual ITemplateData TemplateData
		{
			get
			{
				if (DataType == null)
				{
					return null;
				}
				else
				{
					return (ITemplateData)Activator.CreateInstance(DataType); 
				}
			}
		}

		public virtual ITemplateLayout TemplateLayout
		{
			get
			{
				if (LayoutType == null)
				{
					return null;
				}
				else
				{
					return (ITemplateLayout)Activator.CreateInstance(LayoutType);
				}
			}
		}

		public virtual IEnumerable<ITemplateContent> OrderedParts
		{
			get
			{
				// The result follows the layout's order, not the stored order. If the layout lists
				// Header then Body, the Header part comes first. Single throws if a layout part
				// type has no matching part, or has more than one.
				return TemplateLayout.Parts.Select(l => Parts.Single(p => p.ContentType == l.GetType()));
			}
		}
		
		public virtual string this[Type index]
		{
			// Single throws if the template has no part, or more than one part, of the given
			// content type.
			get { return Parts.Single(p => p.ContentType == index).Content; }
			set { Parts.Single(p => p.ContentType == index).Content = value; }
		}

		public virtual Type LayoutType 
		{
			get
			{
				if(LayoutTypeString == null)
					return null;
				// Type.GetType returns null when the stored name cannot be resolved, so callers
				// can still get null after a name is set.
				return Type.GetType(LayoutTypeString);
			}
			set
			{
				if (value == null)
				{
					throw new Exception("LayoutType: '" + value + "' is not a valid type.");
				}
				else if(!typeof(ITemplateLayout).IsAssignableFrom(value))
				{
					throw new Exception("LayoutType must implement Pleasant.Templating.ITemplateLayout.");
				}
				else if(value.IsInterface || value.IsAbstract)
				{
					throw new Exception("LayoutType must be instantiable (ie. cannot be an interface or abstract)");
				}
				// The stored strings are compared before and after, so assigning the same type
				// again does not rebuild the parts. The first assignment, made while the string is
				// still null, always does.
				var current = LayoutTypeString;
				LayoutTypeString = value.SimpleAssemblyQualifiedName();
				if(current != LayoutTypeString)
					UpdateParts();
			}
		}

		public virtual Type DataType
		{
			get
			{
				if(DataTypeString == null)
					return null;
				return Type.GetType(DataTypeString);
			}
			set
			{
				// Unlike LayoutType, null is accepted here and clears the data type.
				if(value == null)
					DataTypeString = null;
				else if(!typeof(ITemplateData).IsAssignableFrom(value))
				{
					throw new Exception("DataType must implement Pleasant.Templating.ITemplateDataFactory.");
				}
				else if (value.IsInterface || value.IsAbstract)
				{
					throw new Exception("DataType must be instantiable (ie. cannot be an interface or abstract)");
				}
				else
				{
					DataTypeString = value.SimpleAssemblyQualifiedName(); 
				}
			}
		}

		public virtual void UpdateParts()
		{
			// The query is deferred. It runs over the layout's part list on each Contains call
			// below and again in the second loop.
			var activePartTypes = TemplateLayout.Parts.Select(p => p.GetType());

			// ToList takes a snapshot because removing from Parts while enumerating it would break
			// the enumeration.
			foreach (var part in Parts.Where(p => !activePartTypes.Contains(p.ContentType)).ToList())
			{
				Parts.Remove(part);
			}

			var registry = Service.Get<IDatabaseEngineRegistry>();
			// The All check reads Parts live. If the layout lists the same type twice, the first
			// pass adds a part and the second pass finds it, so only one part is created.
			foreach (var type in activePartTypes.Where(t => Parts.All(p => p.ContentType != t)))
			{
				// When the registry has an engine for ITemplateContent, EntityFactory creates the
				// part; otherwise a plain TemplateContent is used.
				var part = registry.HasEngineFor<ITemplateContent>() ? EntityFactory.Create<ITemplateContent>() : new TemplateContent();
				part.ContentType = type;
				// Add must come before SetDefaultContent. Adding fires PartsItemAdded, which sets
				// part.Template, and SetDefaultContent reads Template.
				Parts.Add(part);
				part.SetDefaultContent();
			}
		}
	}
	
	public abstract class TemplateContentBase : ModellerRecordBase, ITemplateContent
	{
		private string _content;
		private string _contentTypeString;
		private ITemplate _template;
		
		public TemplateContentBase()
		{
			PartialClassInitializer<TemplateContentBase>.Initialize(this);
		}

		[Property(Access = PropertyAccess.FieldCamelcaseUnderscore, ColumnType = "StringClob")]
		public virtual string Content
		{
			get { return _content; }
			set 
			{ 
				if (_content != value)
				{
					_content = value;
					NotifyPropertyChanged("Content");
				}
			}
		}

		/// <summary>
		/// Together with TemplateId, this unique key lets the database hold at most one part per
		/// content type for each template.
		/// </summary>
		[Property(NotNull = true, ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, UniqueKey="TemplateIdentifier")]
		public virtual string ContentTypeString
		{
			get { return _contentTypeString; }
			set
			{
				if (_contentTypeString != value)
				{
					_contentTypeString = value;
					NotifyPropertyChanged("ContentTypeString");
				}
			}
		}

		/// <summary>
		/// Update = false means the column is written on insert but not included in later updates.
		/// </summary>
		[BelongsTo("TemplateId", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Update = false, Type = typeof(Template), UniqueKey = "TemplateIdentifier")]
		public virtual ITemplate Template
		{
			get { return _template; }
			set
			{
				SetTemplate(value, SetOptions.Default);
			}
		}

		public virtual void SetTemplate(ITemplate value, SetOptions options)
		{
			// ReferenceEquals avoids the overloaded ==. It also ends the loop that
			// Parts.Add/Remove would otherwise start: their handlers call back into Template with
			// the same value, and this check returns at once.
			if (!ReferenceEquals(_template, value))
			{
				var oldTemplate = _template;
				_template = value;

				// Any Bidirectional value other than False also updates the Parts collections of
				// the old and new templates.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					if (oldTemplate != null && oldTemplate.Parts.Contains((TemplateContent)this))
					{
						oldTemplate.Parts.Remove((TemplateContent)this);
					}
					if (value != null && !value.Parts.Contains((TemplateContent)this))
					{
						value.Parts.Add((TemplateContent)this);
					}
				}

				NotifyPropertyChanged("Template");
			}
		}

		public override bool Equals(object obj)
		{
			return this.EntityReferenceEquals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(TemplateContentBase a, TemplateContentBase b)
		{
			return a.EntityReferenceEquals(b);
		}

		public static bool operator !=(TemplateContentBase a, TemplateContentBase b)
		{
			return !(a == b);
		}

		public virtual ITemplatePart TemplatePart
		{
			get { return (ITemplatePart)Activator.CreateInstance(ContentType); }
		}

		public virtual void SetDefaultContent()
		{
			// Template must be set beforehand; UpdateParts ensures this by adding the part before
			// calling this method.
			if (Template.DataType == null)
			{
				Content = TemplatePart.DefaultContent;
			}
			else
			{
				// The data type's default for this part wins; when it returns null, the part's own
				// default is used instead.
				Content = Template.TemplateData.DefaultContent(TemplatePart) ?? TemplatePart.DefaultContent;
			}
		}

		public virtual Type ContentType
		{
			get
			{
				return Type.GetType(ContentTypeString);
			}
			set
			{
				ContentTypeString = value.SimpleAssemblyQualifiedName();
			}
		}
	}
}
