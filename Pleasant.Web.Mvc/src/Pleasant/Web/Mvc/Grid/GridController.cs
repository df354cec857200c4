/*
 * Base controller for Telerik grid endpoints over one model type, shown through a view model type.
 * Select queries the models, maps them through the view model's Query and renders the "grid" view.
 * Delete, Update and Insert change data, then return Select's result so the grid shows the new
 * state. Subclasses narrow the query or act before each action and before insert through the
 * virtual hooks.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using MelveTec;
using Pleasant.Web.Mvc.Filters;
using Pleasant.Web.Mvc.ViewModel;
using Telerik.Web.Mvc;

namespace Pleasant.Web.Mvc.Grid
{
	public class GridController<TViewModel, TModel> : Controller where TViewModel : VMBaseDynamic<TViewModel, TModel>, new()
																		 where TModel : class
	{
		/// <summary>
		/// Provides a default select method.
		/// </summary>
		[GridAction, HttpPost, AutoEndReadTransaction()]
		public virtual ActionResult Select(GridCommand command = null)
		{
			// The scope stays open until AutoEndReadTransaction disposes it after the result runs.
			AutoEndReadTransactionAttribute.BeginTransaction(HttpContext);
			// A null command, as from the calls in the other actions, becomes an empty
			// GridCommand.
			command = command ?? new GridCommand();
			OnBeforeAction();
			using(DataScope dac = new DataScope())
				return View("grid", new GridModel(VMBaseDynamic<TViewModel, TModel>.Query(dac.Repository, Query(dac.Repository, command))));	
		}

		[HttpPost, GridAction, AutoEndReadTransactionAttribute]
		public virtual ActionResult Delete(Guid id)
		{
			OnBeforeAction();

			if (ModelState.IsValid)
			{
				DataRepository.DeleteById<TModel>(id);
			}
			return Select();
		}

		[HttpPost, GridAction, AutoEndReadTransactionAttribute()]
		public virtual ActionResult Update(Guid id, TViewModel statusView)
		{
			OnBeforeAction();

			if (ModelState.IsValid)
			{
				statusView.SaveAndFlushToDatabase();
			}
			return Select();
		}

		[AutoEndReadTransactionAttribute(), HttpPost, GridAction]
		public virtual ActionResult Insert(TViewModel statusView)
		{
			OnBeforeAction();

			using(DataScope dac = new DataScope(true))
			{
				TModel m = statusView.ToModel();
				OnBeforeInsert(dac.Repository, m);
				if (ModelState.IsValid)
				{
					dac.Repository.SaveAndFlush(m);
				}
			}
			return Select();
		}

		protected virtual IQueryable<TModel> Query(DataRepository repo)
		{
			return repo.Linq<TModel>();
		}

		protected virtual IQueryable<TModel> Query(DataRepository repo, GridCommand command)
		{
			return Query(repo);
		}

		protected virtual void OnBeforeInsert(DataRepository repo, TModel model)
		{
		}

		protected virtual void OnBeforeAction()
		{
		}
	}
}
