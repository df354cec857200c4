/*
 * Builds schema-specific view models for a directory's import settings and for its schema editor.
 * Each factory keys registered producer functions by the ForType of the instance each one returns.
 * Create starts from a type, walks up its base classes to the nearest registered key, and falls
 * back to the default producer. During model binding the starting type comes from a posted
 * "SchemaType" value. FromModel deserializes the directory's schema, creates the matching view
 * model, fills it and stamps SchemaType with the schema type's name, so a later post binds to the
 * same view-model class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;
using BeltaTor.DirectoryServices;
using BeltaTor.Mvc.Models.Directory;
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc
{
  public class DirectoryImportViewModelFactory : IViewModelFactory
  {
    private readonly IDictionary<Type, Func<VMDirectory_Import>> viewModelFactories;
    private readonly Func<VMDirectory_ImportDefault> defaultViewModelFactory;
    private readonly IDirectoryConnectionFactory directoryConnectionFactory;

    public DirectoryImportViewModelFactory(IEnumerable<Func<VMDirectory_Import>> viewModelFactories, Func<VMDirectory_ImportDefault> defaultViewModelFactory, IDirectoryConnectionFactory directoryConnectionFactory)
    {
      if (viewModelFactories == null)
        throw new ArgumentNullException("viewModelFactories");
      if (defaultViewModelFactory == null)
        throw new ArgumentNullException("defaultViewModelFactory");
      if (directoryConnectionFactory == null)
        throw new ArgumentNullException("directoryConnectionFactory");
      
      // Each producer is invoked once here just to read ForType; two producers with the same
      // ForType make ToDictionary throw an ArgumentException.
      this.viewModelFactories = viewModelFactories.ToDictionary(
        func => func.Invoke().ForType,
        func => func);

      this.defaultViewModelFactory = defaultViewModelFactory;
      this.directoryConnectionFactory = directoryConnectionFactory;
    }

    public bool CanCreate(Type viewModelType) 
    {
      // Accepts VMDirectory_Import itself and any subclass.
      return typeof(VMDirectory_Import).IsAssignableFrom(viewModelType);
    }

    public object Create(System.Web.Mvc.ModelBindingContext bindingContext, Type viewModelType) 
    {
      //custom behavior for complex sub-objects
      var schemaType = bindingContext != null ? bindingContext.ValueProvider.GetValue(new[] { bindingContext.ModelName, "SchemaType", }.WhereNotNullOrEmpty().Join(".")) : null;
      // During binding viewModelType is ignored; if no SchemaType was posted or Type.GetType
      // cannot resolve it, type is null, the loop is skipped and the default view model is
      // returned.
      var type = bindingContext == null ? viewModelType : schemaType != null ? Type.GetType(schemaType.AttemptedValue) : null;
      // For a schema class with no entry of its own whose parent is registered, the first pass
      // misses and the second pass hits the parent's producer; the walk ends after object.
      while(type != null) 
      {
        if (viewModelFactories.ContainsKey(type)) return viewModelFactories[type].Invoke();
        type = type.BaseType;
      }
      return defaultViewModelFactory.Invoke();
    }

    public VMDirectory_Import Create<T>()
    {
      // With no binding context, T itself is the starting type for the lookup.
      return (VMDirectory_Import) Create(null, typeof(T));
    }

    public VMDirectory_Import FromModel(IUserDirectory userDirectory, Func<VMDirectory_Import, Action<DirectorySchema>> applySchemaFunctionSelector) 
    {
      // A null directory yields null rather than an exception.
      if (userDirectory == null)
        return null;
      var schema = directoryConnectionFactory.GetSchemaSerializer(userDirectory).DeserializeFrom(userDirectory);
      // The schema's runtime type, not a declared type, picks the view model.
      var viewModel = (VMDirectory_Import)Create(null, schema.GetType());
      viewModel.LoadFromModel(userDirectory, readOnlyFields: false);

      // The caller's selector picks which of the view model's actions receives the schema, e.g.
      // ForUsersQuery or ForGroupsQuery from the reconnect select pages.
      applySchemaFunctionSelector(viewModel).Invoke(schema);

      // SchemaType is posted back with the form, so Create can resolve the same view-model class
      // from it when the form is bound.
      viewModel.SchemaType = schema.GetType().SimpleAssemblyQualifiedName();
      return viewModel;
    }
  }

  /// <summary>
  /// Same lookup rules as DirectoryImportViewModelFactory, producing schema-editor view models.
  /// </summary>
  public class DirectoryEditSchemaViewModelFactory : IViewModelFactory
  {
    private readonly IDictionary<Type, Func<Models.Directory.VMDirectory_Edit_Schema>> viewModelFactories;
    private readonly Func<Models.Directory.VMDirectory_Edit_SchemaDefault> defaultViewModelFactory;
    private readonly IDirectoryConnectionFactory directoryConnectionFactory;

    public DirectoryEditSchemaViewModelFactory(IEnumerable<Func<Models.Directory.VMDirectory_Edit_Schema>> viewModelFactories, Func<Models.Directory.VMDirectory_Edit_SchemaDefault> defaultViewModelFactory, IDirectoryConnectionFactory directoryConnectionFactory)
    {
      if (viewModelFactories == null)
        throw new ArgumentNullException("viewModelFactories");
      if (defaultViewModelFactory == null)
        throw new ArgumentNullException("defaultViewModelFactory");
      if (directoryConnectionFactory == null)
        throw new ArgumentNullException("directoryConnectionFactory");

      this.viewModelFactories = viewModelFactories.ToDictionary(
        func => func.Invoke().ForType,
        func => func);

      this.defaultViewModelFactory = defaultViewModelFactory;
      this.directoryConnectionFactory = directoryConnectionFactory;
    }

    public bool CanCreate(Type viewModelType)
    {
      return typeof(Models.Directory.VMDirectory_Edit_Schema).IsAssignableFrom(viewModelType);
    }

    public object Create(System.Web.Mvc.ModelBindingContext bindingContext, Type viewModelType)
    {
      //custom behavior for complex sub-objects
      var schemaType = bindingContext != null ? bindingContext.ValueProvider.GetValue(new[] { bindingContext.ModelName, "SchemaType", }.WhereNotNullOrEmpty().Join(".")) : null;
      // Binding resolves the type from the posted SchemaType exactly as the import factory does,
      // with the same fallback to the default.
      var type = bindingContext == null ? viewModelType : schemaType != null ? Type.GetType(schemaType.AttemptedValue) : null;
      while (type != null)
      {
        if (viewModelFactories.ContainsKey(type)) return viewModelFactories[type].Invoke();
        type = type.BaseType;
      }
      return defaultViewModelFactory.Invoke();
    }

    public Models.Directory.VMDirectory_Edit_Schema Create<T>()
    {
      return (Models.Directory.VMDirectory_Edit_Schema)Create(null, typeof(T));
    }

    public Models.Directory.VMDirectory_Edit_Schema FromModel(IUserDirectory userDirectory)
    {
      if (userDirectory == null)
        return null;
      var schema = directoryConnectionFactory.GetSchemaSerializer(userDirectory).DeserializeFrom(userDirectory);
      var viewModel = (Models.Directory.VMDirectory_Edit_Schema)Create(null, schema.GetType());
      // Unlike the import factory, SchemaType is set before the fields are copied in, and
      // FromObject takes its values from the schema instead of the directory.
      viewModel.SchemaType = schema.GetType().SimpleAssemblyQualifiedName();
      viewModel.FromObject(schema);
      return viewModel;
    }
  }
}
