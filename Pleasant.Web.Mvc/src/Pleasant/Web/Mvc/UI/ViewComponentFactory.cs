/*
 * Gives a view access to its helpers: the HtmlHelper, Dojo script registrar and head editor passed
 * in, plus a UnitViewHelper created for each factory. Register runs a component factory and
 * registers the result with the Dojo registrar before returning it, so components made this way
 * are collected by that registrar.
 */
using System;
using System.ComponentModel;
using System.Web.Mvc;
using Pleasant.Web.Mvc.UI.Components;
using Pleasant.Web.Mvc.UI.Placeholder;

namespace Pleasant.Web.Mvc.UI
{
    public class ViewComponentFactory<TModel>
    {
        readonly DojoScriptRegistrar _dojoScriptRegistrar;
        readonly HeadEditor _headEditor;

        readonly UnitViewHelper<TModel> _unitHelper;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public HtmlHelper<TModel> HtmlHelper { get; set; }


        public ViewComponentFactory(
            HtmlHelper<TModel> htmlHelper,
            DojoScriptRegistrar dojoScriptRegistrar,
            HeadEditor headEditor
            )
        {
            HtmlHelper = htmlHelper;
            _dojoScriptRegistrar = dojoScriptRegistrar;
            _headEditor = headEditor;

            // Created here rather than passed in, so each factory has its own unit helper.
            _unitHelper = new UnitViewHelper<TModel>();
        }

        public DojoScriptRegistrar Dojo()
        {
            return _dojoScriptRegistrar;
        }

        public HeadEditor HeadEditor()
        {
            return _headEditor;
        }

        public UnitViewHelper<TModel> Unit()
        {
            return _unitHelper;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public TViewComponent Register<TViewComponent>(Func<TViewComponent> factory) where TViewComponent : ViewComponentBase
        {
            var component = factory();

            // Registration happens before the return, so the registrar holds the component even if
            // the caller discards it.
            _dojoScriptRegistrar.Register(component);

            return component;
        }

        /// <summary>
        /// Reads HtmlHelper on each access, so it follows a replaced HtmlHelper.
        /// </summary>
        ViewContext ViewContext
        {
            get { return HtmlHelper.ViewContext; }
        }
    }
}
