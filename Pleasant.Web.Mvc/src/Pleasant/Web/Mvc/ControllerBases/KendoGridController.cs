using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using MelveTec;
using Pleasant.Web.Mvc.Filters;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Web.Mvc.ControllerBases
{
    /// <summary>
    /// The actions a Kendo grid posts to: Read answers the requested page, sort and filter of the
    /// view models over Query's models; Create, Update and Destroy change one model and call the
    /// hooks around it. A hook that adds a model error stops the change and the errors go back to
    /// the grid; an exception goes back as the grid's error.
    /// </summary>
    [KendoGridErrorHandler]
    public abstract class KendoGridController<TViewModel, TModel> : PleasantController
        where TViewModel : VMBaseDynamic<TViewModel, TModel>, new()
        where TModel : class
    {
        [HttpPost]
        public virtual ActionResult Read([DataSourceRequest] DataSourceRequest request)
        {
            using (var scope = new DataScope())
            {
                return Json(VMBaseDynamic<TViewModel, TModel>.Query(scope.Repository, Query(scope.Repository)).ToDataSourceResult(request));
            }
        }

        [HttpPost]
        public virtual ActionResult Create([DataSourceRequest] DataSourceRequest request, TViewModel vm)
        {
            if (ModelState.IsValid)
            {
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    var model = vm.ToModel();
                    OnBeforeInsert(model);
                    if (ModelState.IsValid)
                    {
                        scope.Repository.SaveAndFlush(model);
                        scope.Complete();
                        vm.LoadFromModel(model);
                    }
                }
                if (ModelState.IsValid)
                    OnAfterChange();
            }
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [HttpPost]
        public virtual ActionResult Update([DataSourceRequest] DataSourceRequest request, TViewModel vm)
        {
            if (ModelState.IsValid)
            {
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    var model = scope.Repository.Single<TModel>(vm.Id);
                    vm.SaveToModel(model);
                    OnBeforeUpdate(model);
                    if (ModelState.IsValid)
                    {
                        scope.Repository.SaveAndFlush(model);
                        scope.Complete();
                    }
                }
                if (ModelState.IsValid)
                    OnAfterChange();
            }
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [HttpPost]
        public virtual ActionResult Destroy([DataSourceRequest] DataSourceRequest request, TViewModel vm)
        {
            return ExecuteDestroy(request, vm);
        }

        /// <summary>
        /// The models the grid shows, before the grid's filter, sort and page.
        /// </summary>
        protected virtual IQueryable<TModel> Query(DataRepository repo)
        {
            return repo.Linq<TModel>();
        }

        protected virtual JsonResult ExecuteDestroy(DataSourceRequest request, TViewModel vm)
        {
            using (var scope = new TransactionDataScope(RepoSource.New()))
            {
                var model = scope.Repository.Single<TModel>(vm.Id);
                OnBeforeDelete(model);
                if (!ModelState.IsValid)
                    return Json(ModelState.ToDataSourceResult());

                scope.Repository.DeleteAndFlush(model);
                scope.Complete();
            }
            OnAfterChange();
            return Json(new { });
        }

        protected virtual void OnBeforeInsert(TModel model)
        {
        }

        protected virtual void OnBeforeUpdate(TModel model)
        {
        }

        protected virtual void OnBeforeDelete(TModel model)
        {
        }

        protected virtual void OnAfterChange()
        {
        }
    }
}
