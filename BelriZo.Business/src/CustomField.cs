using System;
using System.Linq;
using SelviTia.Support.Wpf;
using BelriZo.Business.Data;


namespace BelriZo.Business
{
    /// <summary>
    /// Represents a custom field associated with a credential object.
    /// </summary>
    public class CustomField
    {
		/// <summary>
		/// Primary key.
		/// </summary>
		public Guid Id { get; set; }
		/// <summary>
		/// The name of this custom field
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// The value of this custom field
		/// </summary>
		public string Value { get; set; }
		/// <summary>
		/// The type of this custom field
		/// </summary>
		public CustomFieldType FieldType { get; set; }

		/// <summary>
		/// Factory constructor used to convert from server models to client models.
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static CustomField FromDataModel(ICustomField model)
		{
			// The model must not be null; a null field throws when its Id is read.
			var ret = new CustomField()
			{
				Id = model.Id,
				Name = model.Name,
				Value = model.Value,
				FieldType = model.FieldType,
			};
			return ret;
		}

		/// <summary>
		/// Converts the properties of this class to the properties of a data model object.
		/// </summary>
		/// <param name="model"></param>
		internal void CopyToDataModel(ICustomField model)
		{
			// Id is not copied, so the model keeps its own identity.
			model.Name = this.Name;
			model.Value = this.Value;
			model.FieldType = this.FieldType;
		}

		/// <summary>
		/// Returns whether this business layer class is equal to the given data model class with respect to the data model's Id, Name, and Value properties.
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public bool EqualToModel(ICustomField model)
		{
			// FieldType is ignored, so two fields differing only in type compare equal; string
			// comparison is ordinal and case sensitive.
			return Id == model.Id && Name == model.Name && Value == model.Value;
		}
    }
}
