// Stand-in for the Stimulsoft report designer and renderer, which no registry serves and which is
// not rebuilt: only the members that Pleasant.Reporting calls. A report keeps its layout text as
// loaded and the data registered with it; rendering gives a plain HTML page with one table per
// data source (its public properties as columns). Showing, printing and designing need the
// engine's windows: they do nothing but say so.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Stimulsoft.Report
{
    public enum StiExportFormat
    {
        Html5,
        HtmlDiv,
        HtmlTable
    }

    public class StiReport
    {
        private readonly List<KeyValuePair<string, object>> _data = new List<KeyValuePair<string, object>>();
        private string _layout = "";
        private string _document;

        public StiReport()
        {
            Dictionary = new Dictionary.StiDictionary();
        }

        public Dictionary.StiDictionary Dictionary { get; private set; }

        public string[] ReferencedAssemblies { get; set; }

        public void LoadFromString(string layout) { _layout = layout ?? ""; }

        public void Load(Stream stream)
        {
            using (var reader = new StreamReader(stream)) _layout = reader.ReadToEnd();
        }

        public void Load(string path) { _layout = File.ReadAllText(path); }

        public void Save(string path) { File.WriteAllText(path, _layout); }

        public string SaveToString() { return _layout; }

        /// <summary>Registers data under a name; a name given again replaces the earlier data.</summary>
        public void RegData(string name, object data)
        {
            _data.RemoveAll(d => d.Key == name);
            _data.Add(new KeyValuePair<string, object>(name, data));
        }

        public void RenderWithWpf() { _document = Html(true); }

        /// <summary>The rendered document (rendering first if it has not been).</summary>
        public string SaveDocumentToString() { return _document ?? Html(true); }

        public void ExportDocument(StiExportFormat format, Stream stream)
        {
            var bytes = Encoding.UTF8.GetBytes(format == StiExportFormat.HtmlDiv ? Html(false) : SaveDocumentToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        public void ExportDocument(StiExportFormat format, string path)
        {
            using (var stream = File.Create(path)) ExportDocument(format, stream);
        }

        public void ShowWithWpf() { NotShown("shown"); }
        public void ShowWithWpf(bool modal) { NotShown("shown"); }
        public void DesignWithWpf() { NotShown("designed"); }
        public void PrintWithWpf(bool showPrintDialog) { NotShown("printed"); }
        public void PrintWithWpf(bool showPrintDialog, int copies, string printerName) { NotShown("printed"); }

        private static void NotShown(string what)
        {
            Trace.TraceWarning("The report engine's stand-in has no viewer, designer or printer: the report is not " + what + ".");
        }

        /// <summary>The report's name: the Name attribute of the layout's root element, when the layout is XML.</summary>
        private string Name
        {
            get
            {
                try { return (string)XDocument.Parse(_layout).Root.Attribute("Name") ?? "Report"; }
                catch (System.Xml.XmlException) { return "Report"; }
            }
        }

        private string Html(bool page)
        {
            var html = new StringBuilder("<div class=\"report\">");
            foreach (var data in _data)
            {
                html.Append("<h2>").Append(WebUtility.HtmlEncode(data.Key)).Append("</h2>");
                Table(html, data.Value);
            }
            html.Append("</div>");
            if (!page) return html.ToString();
            return "<!DOCTYPE html><html><head><title>" + WebUtility.HtmlEncode(Name) + "</title><style type=\"text/css\">table{border-collapse:collapse}th,td{border:1px solid #999;padding:2px 6px}</style></head><body>" + html + "</body></html>";
        }

        /// <summary>A sequence gives a row an item, anything else one row; plain values have one column.</summary>
        private static void Table(StringBuilder html, object data)
        {
            var items = data is IEnumerable && !(data is string) ? ((IEnumerable)data).Cast<object>().ToList() : new List<object> { data };
            var type = ElementType(data) ?? items.FirstOrDefault(i => i != null)?.GetType() ?? typeof(object);
            var plain = type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(object);
            var properties = plain ? new System.Reflection.PropertyInfo[0] : AllProperties(type).Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
            html.Append("<table><tr>");
            foreach (var name in plain ? new[] { "Value" } : properties.Select(p => p.Name)) html.Append("<th>").Append(WebUtility.HtmlEncode(name)).Append("</th>");
            html.Append("</tr>");
            foreach (var item in items.Where(i => i != null))
            {
                html.Append("<tr>");
                foreach (var value in plain ? new[] { item } : properties.Select(p => p.GetValue(item, null))) html.Append("<td>").Append(WebUtility.HtmlEncode(Convert.ToString(value))).Append("</td>");
                html.Append("</tr>");
            }
            html.Append("</table>");
        }

        private static Type ElementType(object data)
        {
            if (data == null || data is string) return null;
            if (!(data is IEnumerable)) return data.GetType();
            var enumerable = data.GetType().GetInterfaces().Concat(new[] { data.GetType() }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }

        /// <summary>The type's properties; for an interface, also those of the interfaces it extends.</summary>
        private static IEnumerable<System.Reflection.PropertyInfo> AllProperties(Type type)
        {
            return type.IsInterface ? new[] { type }.Concat(type.GetInterfaces()).SelectMany(i => i.GetProperties()) : type.GetProperties();
        }
    }

    /// <summary>The engine's progress display: nothing to show here.</summary>
    public class StiProgressInformation
    {
    }

    /// <summary>The engine's global settings that callers set.</summary>
    public static class StiOptions
    {
        public static class Dictionary
        {
            public static class BusinessObjects
            {
                public static int MaxLevel { get; set; }
            }
        }

        public static class Designer
        {
            public static bool DontAskSaveReport { get; set; }
        }

        public static class Viewer
        {
            public static class Windows
            {
                public static bool ShowSendEMailButton { get; set; }
                public static bool ShowSendEMailDocumentFileButton { get; set; }
                public static bool ShowSaveButton { get; set; }
                public static bool ShowSaveDocumentFileButton { get; set; }
                public static bool ShowOpenButton { get; set; }
                public static bool ShowPageDesignButton { get; set; }

                public static class Exports
                {
                    public static bool ShowExcel { get; set; }
                    public static bool ShowExcel2007 { get; set; }
                    public static bool ShowExcelXml { get; set; }
                    public static bool ShowPdf { get; set; }
                    public static bool ShowPng { get; set; }
                    public static bool ShowJpeg { get; set; }
                    public static bool ShowGif { get; set; }
                    public static bool ShowBmp { get; set; }
                    public static bool ShowPcx { get; set; }
                    public static bool ShowTiff { get; set; }
                    public static bool ShowSvg { get; set; }
                }
            }
        }
    }
}

namespace Stimulsoft.Report.Dictionary
{
    /// <summary>The data a report knows; the registered data is all there is, so there is nothing to synchronize.</summary>
    public class StiDictionary
    {
        public void Synchronize()
        {
        }
    }
}

namespace Stimulsoft.Report.Wpf
{
    /// <summary>The engine's clipboard for its WPF windows: nothing to hold here.</summary>
    public class StiWpfClipboard
    {
    }
}

// Namespaces that callers import with `using` but take no type from; a namespace exists only with a type in it.
namespace Stimulsoft.Report.WpfDesign { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.BarCodes { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.Print { internal static class NamespaceMarker { } }
