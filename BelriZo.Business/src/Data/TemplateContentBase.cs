using System;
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
#region Class TemplateContentBase // API
public partial class TemplateContentBase
:
	ITemplateContent
{
	#region ITemplateContent Members

	/// <summary>
	/// Returns a <see cref="Pleasant.Templating.ITemplatePart"/>. An <see cref="Pleasant.Templating.ITemplatePart"/> 
	/// is similar to this <see cref="BelriZo.Business.Data.ITemplateContent"/>, however, it does not contain any 
	/// variable information such as <see cref="Pleasant.Templating.ITemplateContent.Content"/>. 
	/// This <see cref="BelriZo.Business.Data.ITemplateContent.TemplatePart"/> is accessed when processing, and provides logic
	/// that can be used to alter the content.
	/// </summary>
	public virtual global::Pleasant.Templating.ITemplatePart TemplatePart
	{
		// A new part instance is created on each access. ContentType must resolve to a type with a
		// public parameterless constructor.
		get { return (global::Pleasant.Templating.ITemplatePart)Activator.CreateInstance(ContentType); }
	}

	/// <summary>
	/// Sets the default <see cref="Pleasant.Templating.ITemplateContent.Content"/> 
	/// for the <see cref="Pleasant.Templating.ITemplateContent"/> based on the 
	/// specified <see cref="Pleasant.Templating.ITemplateData"/>.
	/// </summary>
	public virtual void SetDefaultContent()
	{
		//try to get the default content from the template
		//data if there is one... if not, use the part
		if(Template.DataType == null) { Content = TemplatePart.DefaultContent; }
		else { Content = Template.TemplateData.DefaultContent(TemplatePart) ?? TemplatePart.DefaultContent; }
	}

	/// <summary>
	/// The type of a <see cref="Pleasant.Templating.ITemplatePart"/> 
	/// associated with this <see cref="BelriZo.Business.Data.ITemplateContent"/>.
	/// </summary>
	public virtual Type ContentType
	{
		// This is null when the stored name no longer resolves to a loaded type.
		get { return Type.GetType(ContentTypeString); }
		set { ContentTypeString = value.SimpleAssemblyQualifiedName(); }
	}

	#endregion
}
#endregion
}
