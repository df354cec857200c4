/*
 * Wires Kendo TreeView drag-and-drop events to MVC actions by emitting JavaScript handlers. Each
 * event method resolves an action URL on the server, then registers a script that collects the
 * tree's data items and event fields, POSTs them to that URL and cancels the client event when the
 * reply carries an Error. BindDragAndDropTo is the entry point: it takes the event configuration
 * in which DragStart, Drag, Drop and DragEnd are chained. All four event methods need an active
 * MVC request, because they read the handler of HttpContext.Current.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Kendo.Mvc.UI.Fluent;

namespace Pleasant.Extensions
{
    public static class KendoTreeViewExtensions
    {
        /// <summary>
        /// Hands the event configuration straight to Events and returns the same builder so the
        /// tree definition can keep chaining, e.g. BindDragAndDropTo(e =&gt; e.DragStart("Start",
        /// "Tree").Drop("Drop", "Tree")).
        /// </summary>
        public static TreeViewBuilder BindDragAndDropTo(this TreeViewBuilder builder,
            Action<TreeViewEventBuilder> expression)
        {
            builder.Events(expression);
            return builder;
        }

        /// <summary>
        /// Registers a dragstart handler that posts the dragged item, current target, target, event
        /// type and status to actionName on controllerName; a reply with Error set stops the drag
        /// before it begins.
        /// </summary>
        public static TreeViewEventBuilder DragStart(this TreeViewEventBuilder builder,
            string actionName,
            string controllerName)
        {
            // Casts the current handler to MvcHandler to reuse its request context; outside a
            // request handled by MvcHandler, the HttpContext.Current access or the cast throws.
            var url = new UrlHelper(((MvcHandler) HttpContext.Current.Handler)
                .RequestContext);
            // The URL is generated from the current request's routes and written into the script
            // as a quoted literal, so it is fixed when the view renders.
            var uriString = url.Action(actionName, controllerName);

            // async: false makes the browser wait for the reply, so the success callback runs
            // while the event handler is still on the stack and e.preventDefault() can still
            // cancel the event; an asynchronous call would return too late. ShowError only decides
            // whether the Error text is also shown in an alert.
            builder.DragStart(@"function(e) {
                                        var postObject = {
                                            item: this.dataItem(e.item),
                                            currentTarget: this.dataItem(e.currentTarget),
                                            target: this.dataItem(e.target),
                                            type: e.type,
                                            status: e.status
                                        };
                                        var post = $.ajax({
                                            async: false,
                                            type: 'POST',
                                            url: '" + uriString +
                               @"',
                                            data: postObject,
                                            dataType: 'json',
                                            success: function(data, textStatus, jqXHR)
                                                    {
                                                        if(pleasant.isSet(data.Error))
                                                        {
                                                            e.preventDefault();
                                                            if(data.ShowError)
                                                                alert(data.Error);
                                                        }
                                                    }
                                        })
                                    }");
            return builder;
        }

        /// <summary>
        /// Same as DragStart but for the drag event, which fires repeatedly while the pointer
        /// moves, so one blocking POST is sent per drag event.
        /// </summary>
        public static TreeViewEventBuilder Drag(this TreeViewEventBuilder builder, string actionName,
            string controllerName)
        {
            var url = new UrlHelper(((MvcHandler) HttpContext.Current.Handler)
                .RequestContext);
            // Each call resolves the URL anew, so the four events may post to different
            // controllers.
            var uriString = url.Action(actionName, controllerName);

            // Only this request is synchronous, so the reply is in before the handler ends.
            builder.Drag(@"function(e) {
                                        var postObject = {
                                            item: this.dataItem(e.item),
                                            currentTarget: this.dataItem(e.currentTarget),
                                            target: this.dataItem(e.target),
                                            type: e.type,
                                            status: e.status
                                        };
                                        $.ajax({
                                            async: false,
                                            type: 'POST',
                                            url: '" + uriString + @"',
                                            data: postObject,
                                            dataType: 'json',
                                            success: function(data, textStatus, jqXHR)
                                                    {
                                                        if(pleasant.isSet(data.Error))
                                                        {
                                                            e.preventDefault();
                                                            if(data.ShowError)
                                                                alert(data.Error);
                                                        }
                                                    }
                                        });
                                    }");
            return builder;
        }

        /// <summary>
        /// Handles drop and adds destinationItem and dropPosition, so the action can tell where the
        /// node lands relative to the destination node; an Error reply prevents the drop from being
        /// applied.
        /// </summary>
        public static TreeViewEventBuilder Drop(this TreeViewEventBuilder builder, string actionName,
            string controllerName)
        {
            var url = new UrlHelper(((MvcHandler) HttpContext.Current.Handler)
                .RequestContext);
            var uriString = url.Action(actionName, controllerName);

            builder.Drop(@"function(e) {
                                        var postObject = {
                                            item: this.dataItem(e.item),
                                            destinationItem: this.dataItem(e.destinationItem),
                                            dropPosition: e.dropPosition,
                                            currentTarget: this.dataItem(e.currentTarget),
                                            target: this.dataItem(e.target),
                                            type: e.type,
                                            status: e.status
                                        };
                                        $.ajax({
                                            async: false,
                                            type: 'POST',
                                            url: '" + uriString + @"',
                                            data: postObject,
                                            dataType: 'json',
                                            success: function(data, textStatus, jqXHR)
                                                    {
                                                        if(pleasant.isSet(data.Error))
                                                        {
                                                            e.preventDefault();
                                                            if(data.ShowError)
                                                                alert(data.Error);
                                                        }
                                                    }
                                        });
                                    }");
            return builder;
        }

        /// <summary>
        /// Posts the same fields as Drop, including destinationItem and dropPosition, once the drag
        /// operation ends, with the same Error handling.
        /// </summary>
        public static TreeViewEventBuilder DragEnd(this TreeViewEventBuilder builder, string actionName,
            string controllerName)
        {
            var url = new UrlHelper(((MvcHandler) HttpContext.Current.Handler)
                .RequestContext);
            var uriString = url.Action(actionName, controllerName);

            // Each of these methods builds its own copy of the handler script, so a change to the
            // payload or to the error handling has to be made in all four strings.
            builder.DragEnd(@"function(e) {
                                        var postObject = {
                                            item: this.dataItem(e.item),
                                            destinationItem: this.dataItem(e.destinationItem),
                                            dropPosition: e.dropPosition,
                                            currentTarget: this.dataItem(e.currentTarget),
                                            target: this.dataItem(e.target),
                                            type: e.type,
                                            status: e.status
                                        };
                                        $.ajax({
                                            async: false,
                                            type: 'POST',
                                            url: '" + uriString + @"',
                                            data: postObject,
                                            dataType: 'json',
                                            success: function(data, textStatus, jqXHR)
                                                    {
                                                        if(pleasant.isSet(data.Error))
                                                        {
                                                            e.preventDefault();
                                                            if(data.ShowError)
                                                                alert(data.Error);
                                                        }
                                                    }
                                        });
                                    }");
            return builder;
        }
    }
}
