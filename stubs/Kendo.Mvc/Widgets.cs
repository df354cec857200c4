// Stand-in for Kendo.Mvc (not served here): the grid and tree view as the parts extend them. A widget writes a
// plain element and a script that starts the Kendo widget on it with its settings as JSON (through the
// IJavaScriptInitializer that the MVC dependency resolver gives, else the default one) and its client events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Kendo.Mvc.Infrastructure;

namespace Kendo.Mvc
{
    /// <summary>Makes the URLs of a widget's actions.</summary>
    public interface IUrlGenerator
    {
    }

    /// <summary>
    /// Declares no members in this stub, unlike Kendo's URL generator, which builds action URLs.
    /// </summary>
    public class UrlGenerator : IUrlGenerator
    {
    }
}

namespace Kendo.Mvc.UI
{
    public abstract class WidgetBase : IHtmlString
    {
        private readonly string _plugin;

        /// <param name="plugin">The jQuery plug-in that starts the widget, e.g. "kendoGrid".</param>
        protected WidgetBase(ViewContext viewContext, string plugin)
        {
            ViewContext = viewContext;
            _plugin = plugin;
        }

        public ViewContext ViewContext { get; }

        /// <summary>The id of the element.</summary>
        public string Name { get; set; }

        /// <summary>Client event name, then its handler as JavaScript (a function, or the name of one).</summary>
        public IDictionary<string, string> Events { get; } = new Dictionary<string, string>();

        protected abstract IDictionary<string, object> Settings();

        public string ToHtmlString()
        {
            var initializer = DependencyResolver.Current.GetService(typeof(IJavaScriptInitializer)) as IJavaScriptInitializer ?? new JavaScriptInitializer();
            var serializer = initializer.CreateSerializer();
            var script = new StringBuilder("jQuery(function(){var o=").Append(serializer.Serialize(Settings())).Append(";");
            foreach (var handler in Events)
                script.Append("o[").Append(serializer.Serialize(handler.Key)).Append("]=").Append(handler.Value).Append(";");
            script.Append("jQuery(document.getElementById(").Append(serializer.Serialize(Name)).Append("))." + _plugin + "(o);});");
            return "<div id=\"" + HttpUtility.HtmlAttributeEncode(Name) + "\"></div><script>" + script + "</script>";
        }
    }

    public class Grid<T> : WidgetBase
    {
        public Grid(ViewContext viewContext)
            : base(viewContext, "kendoGrid")
        {
        }

        public IList<GridColumnBase<T>> Columns { get; } = new List<GridColumnBase<T>>();

        protected override IDictionary<string, object> Settings()
        {
            // Writes only the columns here, unlike the Kendo grid, which also writes its data
            // source and other options.
            return new Dictionary<string, object> { { "columns", Columns.Select(x => x.Settings()).ToList() } };
        }
    }

    public abstract class GridColumnBase<T>
    {
        protected GridColumnBase(Grid<T> grid)
        {
            Grid = grid;
        }

        public Grid<T> Grid { get; }

        /// <summary>The model member shown (a dotted path).</summary>
        public string Member { get; set; }

        /// <summary>A format string such as "{0:d}".</summary>
        public string Format { get; set; }

        /// <summary>A Kendo template for the cell, run in the browser.</summary>
        public string ClientTemplate { get; set; }

        internal IDictionary<string, object> Settings()
        {
            var settings = new Dictionary<string, object> { { "field", Member } };
            if (Format != null)
                settings["format"] = Format;
            if (ClientTemplate != null)
                settings["template"] = ClientTemplate;
            return settings;
        }
    }

    public class GridBoundColumn<TModel, TValue> : GridColumnBase<TModel>
    {
        public GridBoundColumn(Grid<TModel> grid, Expression<Func<TModel, TValue>> expression)
            : base(grid)
        {
            Member = ExpressionHelper.GetExpressionText(expression);
        }
    }

    public class TreeView : WidgetBase
    {
        public TreeView(ViewContext viewContext)
            : base(viewContext, "kendoTreeView")
        {
        }

        protected override IDictionary<string, object> Settings()
        {
            // Writes no settings in this stub, unlike the Kendo tree view, which writes its items
            // and options.
            return new Dictionary<string, object>();
        }
    }
}

namespace Kendo.Mvc.UI.Fluent
{
    public class GridColumnFactory<T>
    {
        public GridColumnFactory(Grid<T> container)
        {
            Container = container;
        }

        public Grid<T> Container { get; }
    }

    public class GridBoundColumnBuilder<T>
    {
        public GridBoundColumnBuilder(GridColumnBase<T> column, ViewContext viewContext, IUrlGenerator urlGenerator)
        {
            Column = column;
        }

        public GridColumnBase<T> Column { get; }

        public GridBoundColumnBuilder<T> Format(string format)
        {
            Column.Format = format;
            return this;
        }

        public GridBoundColumnBuilder<T> ClientTemplate(string template)
        {
            Column.ClientTemplate = template;
            return this;
        }
    }

    public class TreeViewBuilder : IHtmlString
    {
        public TreeViewBuilder(TreeView component)
        {
            Component = component;
        }

        public TreeView Component { get; }

        public TreeViewBuilder Events(Action<TreeViewEventBuilder> configurator)
        {
            configurator(new TreeViewEventBuilder(Component.Events));
            return this;
        }

        public string ToHtmlString()
        {
            return Component.ToHtmlString();
        }
    }

    /// <summary>Sets the tree view's client handlers (JavaScript functions, or their names).</summary>
    public class TreeViewEventBuilder
    {
        private readonly IDictionary<string, string> _events;

        public TreeViewEventBuilder(IDictionary<string, string> events)
        {
            _events = events;
        }

        public TreeViewEventBuilder DragStart(string handler) => Set("dragstart", handler);

        public TreeViewEventBuilder Drag(string handler) => Set("drag", handler);

        public TreeViewEventBuilder Drop(string handler) => Set("drop", handler);

        public TreeViewEventBuilder DragEnd(string handler) => Set("dragend", handler);

        private TreeViewEventBuilder Set(string name, string handler)
        {
            _events[name] = handler;
            return this;
        }
    }

    /// <summary>Fills the editor's tool bar, a list of Kendo tool names, in the order called.</summary>
    public class EditorToolFactory
    {
        private readonly IList<string> _tools;

        public EditorToolFactory(IList<string> tools)
        {
            _tools = tools;
        }

        public EditorToolFactory Clear()
        {
            _tools.Clear();
            return this;
        }

        public EditorToolFactory Bold() => Add("bold");
        public EditorToolFactory Italic() => Add("italic");
        public EditorToolFactory Underline() => Add("underline");
        public EditorToolFactory Strikethrough() => Add("strikethrough");
        public EditorToolFactory JustifyLeft() => Add("justifyLeft");
        public EditorToolFactory JustifyCenter() => Add("justifyCenter");
        public EditorToolFactory JustifyRight() => Add("justifyRight");
        public EditorToolFactory JustifyFull() => Add("justifyFull");
        public EditorToolFactory InsertUnorderedList() => Add("insertUnorderedList");
        public EditorToolFactory InsertOrderedList() => Add("insertOrderedList");
        public EditorToolFactory Outdent() => Add("outdent");
        public EditorToolFactory Indent() => Add("indent");
        public EditorToolFactory CreateLink() => Add("createLink");
        public EditorToolFactory Unlink() => Add("unlink");
        public EditorToolFactory InsertImage() => Add("insertImage");
        public EditorToolFactory SubScript() => Add("subscript");
        public EditorToolFactory SuperScript() => Add("superscript");
        public EditorToolFactory ViewHtml() => Add("viewHtml");
        public EditorToolFactory Formatting() => Add("formatting");
        public EditorToolFactory FontName() => Add("fontName");
        public EditorToolFactory FontSize() => Add("fontSize");
        public EditorToolFactory FontColor() => Add("foreColor");
        public EditorToolFactory BackColor() => Add("backColor");

        private EditorToolFactory Add(string tool)
        {
            _tools.Add(tool);
            return this;
        }
    }
}
