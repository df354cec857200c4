/*
 * Typed view-model base that copies values between a view model and a TModel entity, using
 * ModelMap<TModel> automatic mapping plus overridable DoSpecial hooks. It loads and saves that
 * entity through a DataRepository. ModelExists, supplied by subclasses, decides whether saving and
 * refreshing start from a fresh entity or fetch the stored one by Id. The static FromModel
 * factories set a thread-static flag just before constructing a view model, so the constructor
 * skips loading defaults that the model load would overwrite anyway.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MelveTec;
using SelviTia.Support;

namespace Pleasant.Web.Mvc.ViewModel
{
	public abstract class VMBaseDynamic<TViewModel, TModel> : VMBaseDynamic
		where TViewModel : VMBaseDynamic<TViewModel, TModel>, new()
		where TModel : class
	{
		protected abstract bool ModelExists();

		protected VMBaseDynamic(bool loadDefaults = true)
		{
			// The flag is read and then cleared on every construction, so a request from FromModel
			// affects only the next constructor on the same thread.
			bool lockedDNLDIC = VMBaseDynamic.DoNotLoadDefaultsInConstructor;
			VMBaseDynamic.DoNotLoadDefaultsInConstructor = false;

			if (loadDefaults && !lockedDNLDIC)
			{
				LoadDefaults();
			}
		}

		protected void LoadDefaults()
		{
			LoadFromModel(CreateNewModel());
		}

		public void LoadFromModel(TModel model, bool readOnlyFields = false)
		{
			ModelMap<TModel>.AutoLoadFromDataModel(this, model, readOnlyFields);
			DoSpecialLoadFromModel(model, readOnlyFields);
		}

		public void SaveToModel(TModel model)
		{
			ModelMap<TModel>.AutoSaveToDataModel(this, model);
			DoSpecialSaveToModel(model);
		}

		public static IEnumerable<TViewModel> FromModel(IEnumerable<TModel> models)
		{
			// A null sequence yields null; an empty one yields an empty list.
			if (models == null) { return null; }

			IList<TViewModel> visList = new List<TViewModel>();
			foreach (TModel m in models)
			{
				// Set inside the loop because each constructor clears it again.
				DoNotLoadDefaultsInConstructor = true;
				TViewModel curVm = new TViewModel();
				curVm.LoadFromModel(m);
				visList.Add(curVm);
			}

			return visList;
		}

		public static TViewModel FromModel(TModel model)
		{
			if (model == null) { return default(TViewModel); }

			DoNotLoadDefaultsInConstructor = true;
			TViewModel v = new TViewModel();
			v.LoadFromModel(model);
			return v;
		}

		public TModel ToModel()
		{
			TModel model = CreateNewModel();
			SaveToModel(model);
			return model;
		}

		private static TModel CreateNewModel()
		{
			Type modelType = typeof(TModel);

			// A registered substitute type, if any, is instantiated instead of TModel; either way
			// Activator needs a public parameterless constructor.
			if (EntityFactory.IsTypeRegistered(modelType))
			{
				modelType = EntityFactory.GetRegisteredType(modelType);
			}

			return (TModel)Activator.CreateInstance(modelType);
		}

		public TViewModel RefreshDisplayFields(DataRepository repo)
		{
			using (new DataScope(RepoSource.Existing(repo)))
			{
				TModel model = null;
				if (!ModelExists())
				{
					model = CreateNewModel();
				}
				else
				{
					model = repo.Single<TModel>(Id);
				}
				
				// readOnlyFields true is passed to the mapper and reaches the
				// DoSpecialLoadFromModel hook as displayFieldsOnly.
				LoadFromModel(model, readOnlyFields: true);
				return (TViewModel)this;
			}
		}

		public TModel SaveToDatabase(DataRepository repo)
		{
			TModel m = null;

			// A new entity is filled when the Id marks no stored model; otherwise the stored one
			// is fetched by Id and overwritten before repo.Save.
			if (!ModelExists())
			{
				m = CreateNewModel();
			}
			else
			{
				m = repo.Single<TModel>(Id);
			}

			SaveToModel(m);
			repo.Save(m);

			return m;
		}

		public TModel SaveAndFlushToDatabase(DataRepository repo)
		{
			TModel m = SaveToDatabase(repo);
			repo.Flush();

			return m;
		}

		public TModel SaveAndFlushToDatabase()
		{
			using (TransactionDataScope ds = new TransactionDataScope(RepoSource.New()))
         		{
            				TModel m = SaveAndFlushToDatabase(ds.Repository);
            				// Complete is reached only when the save and flush return without
            				// throwing.
            				ds.Complete();
            				return m;
         		}
		}

		public static TViewModel FromDatabaseById(DataRepository repo, object id)
		{
			TModel model = repo.Single<TModel>(id);
			return FromModel(model);
		}

		/// <summary>
		/// The default forwards to the one-argument overload, so subclasses that override only that
		/// overload still run.
		/// </summary>
		protected virtual void DoSpecialLoadFromModel(TModel model, bool displayFieldsOnly)
		{
			// For backward compatibility - defer to obsolete method if no new methods defined
			DoSpecialLoadFromModel(model);
		}

		[Obsolete("Use DoSpecialLoadFromModel(TModel model, bool displayFieldsOnly)")]
		protected virtual void DoSpecialLoadFromModel(TModel model)
		{ }

		protected virtual void DoSpecialSaveToModel(TModel model)
		{ }

		public static ModelMap<TModel> ModelMap(Expression<Func<TModel, object>> exp)
		{
			return new ModelMap<TModel>(exp);
		}

		public static ModelMapId<TModel, TProperty> ModelMapId<TProperty>(Expression<Func<TModel, TProperty>> exp) where TProperty : class
		{
			return new ModelMapId<TModel, TProperty>(exp);
		}

		public static QueryableVM<TViewModel, TViewModel, TModel, VMQueryExecutor<TViewModel, TModel>> Query(DataRepository repo, IQueryable<TModel> baseQuery = null)
		{
			return new QueryableVM<TViewModel, TViewModel, TModel, VMQueryExecutor<TViewModel, TModel>>(repo, baseQuery);
		}
	}
}
