using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Pleasant.DependencyInjection;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
#region Class TemplateBase // API
public partial class TemplateBase
:
	ITemplate
{
	#region ITemplate Members

	/// <summary>The logic used to create the <see cref="BelriZo.Business.Data.ITemplateBase.TemplateData"/> for this <see cref="BelriZo.Business.Data.ITemplateBase"/> <see cref="Template"/>.</summary>
	public virtual global::Pleasant.Templating.ITemplateData TemplateData
	{
		// A new instance is created on every read. It is null when no DataType is set or the
		// stored name no longer resolves.
		get { return DataType != null ? (global::Pleasant.Templating.ITemplateData)Activator.CreateInstance(DataType) : null; }
	}

	/// <summary>The logic used to create the <see cref="BelriZo.Business.Data.ITemplate.TemplateLayout"/> for this <see cref="BelriZo.Business.Data.ITemplate"/> <see cref="Template"/>.</summary>
	public virtual global::Pleasant.Templating.ITemplateLayout TemplateLayout
	{
		// A new layout instance is created on every read. It is null when no LayoutTypeString
		// is set or the stored name no longer resolves.
		get { return LayoutType != null ? (global::Pleasant.Templating.ITemplateLayout)Activator.CreateInstance(LayoutType) : null; }
	}

	/// <summary>
	/// The <see cref="BelriZo.Business.Data.ITemplateContent">ITemplateContents</see> included in the <see cref="BelriZo.Business.Data.ITemplateBase.Parts"/>,
	/// ordered in the way they appear in the corresponding <see cref="BelriZo.Business.Data.ITemplateLayout">ITemplateLayouts</see> <see cref="BelriZo.Business.Data.ITemplateLayout.Parts"/>.
	/// </summary>
	public virtual IEnumerable<global::Pleasant.Templating.ITemplateContent> OrderedParts
	{
		// The result follows layout order. Single throws when a layout part has zero or several
		// matching contents, so Parts must match the layout, as UpdateParts ensures.
		get { return TemplateLayout.Parts.Select(l => Parts.Single(p => p.ContentType == l.GetType())).Cast<global::Pleasant.Templating.ITemplateContent>(); }
	}

	/// <summary>Provides access to the content stored in a <see cref="BelriZo.Business.Data.ITemplateBase"/> <see cref="Template"/> for a specified <see cref="BelriZo.Business.Data.ITemplateContent.ContentType"/>.</summary>
	public virtual string this[Type index]
	{
		// This throws InvalidOperationException when the template has no part of the given type.
		get { return Parts.Single(p => p.ContentType == index).Content; }
		set { Parts.Single(p => p.ContentType == index).Content = value; }
	}

	/// <summary>
	/// The type of a <see cref="Pleasant.Templating.ITemplateLayout">ITemplateLayouts</see> to use with this <see cref="BelriZo.Business.Data.ITemplateBase"/> <see cref="Template"/>.
	/// <see cref="Pleasant.Templating.ITemplateLayout"/>s are simply a list of a subset of the parts in the associated <see cref="BelriZo.Business.Data.ITemplateBase"/>, in a specific order.
	/// </summary>
	public virtual Type LayoutType
	{
		get { return LayoutTypeString == null ? null : Type.GetType(LayoutTypeString); }
		set
		{
			//first, be sure that the value is a type that we use as a template layout
			//if not, we'll throw an exception that is fairly informative
			if(value == null) { throw new Exception("LayoutType: '" + value + "' is not a valid type."); }
			if(!typeof(Pleasant.Templating.ITemplateLayout).IsAssignableFrom(value))
			{
				throw new Exception("LayoutType must implement Pleasant.Templating.ITemplateLayout.");
			}
			if(value.IsInterface || value.IsAbstract)
			{
				throw new Exception("LayoutType must be instantiable (ie. cannot be an interface or abstract)");
			}
			
			//make a note of the old type
			string oldType = LayoutTypeString;
			
			//set the type
			LayoutTypeString = value.SimpleAssemblyQualifiedName();
			
			//if the type changed, we need to update the content parts
			if(oldType != LayoutTypeString) { UpdateParts(); }
		}
	}


	/// <summary>
	/// The type that implements the <see cref="Pleasant.Templating.ITemplateData" /> 
	/// interface and may optionally provide additional information or properties for use with 
	/// the <see cref="BelriZo.Business.Data.ITemplate.LayoutType"/>.
	/// </summary>
	public virtual global::System.Type DataType
	{
		get { return DataTypeString == null ? null : Type.GetType(DataTypeString); }
		set
		{
			if(value == null)
			{
				DataTypeString = null;
				return;
			}
			
			if(!typeof(Pleasant.Templating.ITemplateData).IsAssignableFrom(value))
			{
				throw new Exception("DataType must implement Pleasant.Templating.ITemplateDataFactory.");
			}
			if(value.IsInterface || value.IsAbstract)
			{
				throw new Exception("DataType must be instantiable (ie. cannot be an interface or abstract)");
			}
			DataTypeString = value.SimpleAssemblyQualifiedName();
		}
	}

	/// <summary>
	/// Called whenever the <see cref="BelriZo.Business.Data.ITemplate.LayoutType">LayoutType</see> changes, to ensure that 
	/// the <see cref="BelriZo.Business.Data.ITemplateBase.Parts">Parts</see> collection contains all and only the <see cref="Pleasant.Templating.ITemplatePart">ITemplateParts</see> 
	/// of the layout.
	/// </summary>
	public virtual void UpdateParts()
	{
		//get the required parts for the current layout
		//we'll use this to ensure that our parts 
		//include all and only these types.
		var activePartTypes = TemplateLayout.Parts.Select(p => p.GetType());
		
		//first, remove any parts that shouldn't be included
		foreach(var item in Parts.Where(p => !activePartTypes.Contains(p.ContentType)).ToList())
		{
			Parts.Remove(item);
		}
		
		//then, add any parts that are missing.
		var databaseEngineRegistry = Service.Get<MelveTec.IDatabaseEngineRegistry>();
		// Parts is re-checked after every Add, so a type listed twice in the layout gets a single
		// content. For example, layout [A, B, A] with no parts adds A, then B, then skips the
		// second A.
		foreach(var partType in activePartTypes.Where(t => Parts.All(p => p.ContentType != t)))
		{
			// Without a registered database engine, a plain TemplateContent is created instead.
			var templateContent = databaseEngineRegistry.HasEngineFor<ITemplateContent>() ? EntityFactory.Create<ITemplateContent>() : new TemplateContent();
			templateContent.ContentType = partType;
			// Add must come first: the ItemAdded handler sets Template, which SetDefaultContent
			// reads.
			Parts.Add(templateContent);
			templateContent.SetDefaultContent();
		}
	}

	#endregion
}
#endregion
}
