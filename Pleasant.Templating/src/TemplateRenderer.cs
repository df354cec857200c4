using Pleasant.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using Pleasant.Logging;
using Pleasant.VirtualFileSystem;
using System.Text.RegularExpressions;
using Pleasant.IO;
using System.Reflection;
using System.Collections;
using System.IO;

namespace Pleasant.Templating
{
    /// <summary>
    /// Base for renderers that turn a template of layout TLayout into a TObject; subclasses supply
    /// only the final Build from the rendered parts.
    /// </summary>
    public abstract class TemplateRenderer<TLayout, TObject> : ITemplateRenderer<TLayout, TObject>
        where TLayout : class, ITemplateLayout
        where TObject : class
    {
        protected readonly ITemplateEngine Engine;
        private static readonly ILog _logger = LogManager.GetCurrentClassLogger();

        protected TemplateRenderer(ITemplateEngine engine)
        {
            Engine = engine;
        }


        /// <summary>
        /// Renders the template contents within a TLayout, using a view model built from the template data
        /// and the supplied data.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// The TObject built from the <see cref="RenderedTemplate" />, or null when the template's
        /// render condition evaluates to false.
        /// </returns>
        public TObject Build(ITemplate template, object data)
        {
            if (template == null) throw new ArgumentNullException("template");

            // The template's layout type must be TLayout or derive from it, otherwise rendering is
            // refused before any work is done.
            if (!typeof(TLayout).IsAssignableFrom(template.LayoutType))
            {
                _logger.ErrorFormat("Failure to render template {0} <{1}>: Layout type expected was {2}",
                    template.Name, template.LayoutType, typeof(TLayout));
                throw new TemplatingException(string.Format("Template layout type of {0} is not compatible with {1}",
                    template.LayoutType, this.GetType()));
            }

            _logger.DebugFormat("Rendering template {0} <{1}> into {2}", template.Name, typeof(TLayout), typeof(TObject));
            // Any failure below, including one from the subclass Build, is rethrown as a
            // TemplatingException carrying the template name.
            try
            {
                var viewModel = TemplateViewModelFactory.Build(template.TemplateData, data);
                var templateRendering = Render(template, viewModel);

                var renderCondition = templateRendering.Part<ConditionalRenderPart>();
                // A blank condition means render; only a value that converts to false suppresses
                // output, so an unparseable value does not stop rendering.
                if (!string.IsNullOrWhiteSpace(renderCondition) &&
                    Conversion.NullableConverter.ToNullableBool(renderCondition).Equals(false))
                {
                    // Returns null, as TObject is constrained to a class, so callers must treat
                    // null as "nothing to send".
                    return default(TObject);
                }

                var newMail = Build(templateRendering, viewModel);
                return newMail;
            }
            catch (Exception inner)
            {
                throw new TemplatingException(
                     string.Format("Template Renderer error for template <{0}>, see inner exception for details",
                        template.Name), inner);
            }
        }

        protected abstract TObject Build(RenderedTemplate renderedTemplate, object viewModel);

        protected virtual RenderedTemplate Render(ITemplate template, object viewModel)
        {
            return Engine.Render(template, viewModel);
        }


        /// <summary>
        /// Replaces the image source paths in the HTML with the values returned by the mapping function.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="mapImage">The function that maps an image path to a new string value.</param>
        protected static string ProcessImgSrc(string html, Func<string, string> mapImage)
        {
            // Each distinct decoded path is mapped once; repeated images reuse the first result,
            // so mapImage runs at most once per path.
            var knownImages = new Dictionary<string, string>();

            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            // Background images on table cells are remapped along with img sources, as mail
            // layouts often use them.
            var imageAttributes = new[]
            {
                    new Tuple<string, string>("img", "src"),
                    new Tuple<string, string>("td", "background")
            };

            foreach (var imageAttr in imageAttributes)
            {
                foreach (var img in doc.DocumentNode.DescendantsAndSelf(imageAttr.Item1))
                {
                    // Elements without the attribute are left untouched; an empty value is still
                    // mapped.
                    if (img.GetAttributeValue(imageAttr.Item2, null) != null)
                    {
                        // Paths are unescaped before lookup, so "a%20b.png" and "a b.png" share
                        // one mapping and the file system sees the plain name.
                        var path = Uri.UnescapeDataString(img.GetAttributeValue(imageAttr.Item2, null));
                        if (!knownImages.ContainsKey(path))
                        {
                            knownImages[path] = mapImage(path);
                        }
                        img.SetAttributeValue(imageAttr.Item2, knownImages[path]);
                    }
                }
            }
            // The whole document is re-serialised, so markup HtmlAgilityPack normalises may differ
            // from the input even when no path changes.
            using (var writer = new StringWriter())
            {
                doc.Save(writer);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Maps the image source paths that exist in the virtual file system
        /// using the supplied function and the content of the respective files.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="mapImage">The function that maps the path and byte content of an image to a new string value.</param>
        protected static string ProcessImgSrcVfs(string html, Func<string, byte[], string> mapImage)
        {
            var knownImages = new Dictionary<string, string>();
            return ProcessImgSrc(html, path =>
            {
                // Drops every "Vfs" segment and any segment starting with "VfsIgnore",
                // case-insensitively; for example "/Vfs/VfsIgnore1/img/a.png" becomes
                // "/img/a.png".
                path = string.Join("/", path.Split('/').Where(s => !s.Equals("Vfs", StringComparison.InvariantCultureIgnoreCase))
                  .Where(s => !s.StartsWith("VfsIgnore", StringComparison.InvariantCultureIgnoreCase)));
                // Missing files keep their stripped path, so the output no longer carries the Vfs
                // segments even when no file was found.
                if (Vfs.FileExists(path))
                {
                    // This cache is keyed by the stripped path, so two raw paths that strip to the
                    // same file read it only once.
                    if (!knownImages.ContainsKey(path))
                    {
                        knownImages[path] = mapImage(path, Vfs.ReadAllBytes(path));
                    }
                }
                else
                {
                    knownImages[path] = path;
                }
                return knownImages[path];
            });
        }

        /// <summary>
        /// Maps the image source paths of {{file_wrapper}} place holders
        /// using the supplied function and the content of the wrapper.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="viewModel">The template rendering view model.</param>
        /// <param name="mapImage">The map image.</param>
        protected static string ProcessImgSrcFileWrappers(string html, object viewModel,
            Func<string, byte[], string> mapImage)
        {
            var knownImages = new Dictionary<string, string>();
            return ProcessImgSrc(html, path =>
            {
                // The img path is resolved as a view-model property path; when it names a list,
                // the first wrapper reached wins because later ones hit the cache check.
                ProcessFileWrapper(path, viewModel, (file) =>
                {
                    if (knownImages.ContainsKey(path))
                    {
                        return;
                    }
                    // A null wrapper maps the path to itself rather than calling mapImage with no
                    // data.
                    if (file == null)
                    {
                        knownImages[path] = path;
                        return;
                    }
                    knownImages[path] = mapImage(path, file.Data);
                });
                string mapped;
                // When no wrapper is found at all, the path is returned unchanged.
                return knownImages.TryGetValue(path, out mapped) ? mapped : path;
            });
        }


        /// <summary>
        /// Parses the content, looking for {{file_wrapper}} place holders and processes their paths using the supplied view model.
        /// </summary>
        /// <param name="content">The content to parse.</param>
        /// <param name="viewModel">The model used for rendering the content.</param>
        /// <param name="action">The action to take when a file wrapper place holder is identified.</param>
        protected static void ProcessFileWrappers(string content, object viewModel, Action<FileWrapper> action)
        {
            if (string.IsNullOrWhiteSpace(content) || viewModel == null)
            {
                return;
            }
            _logger.Debug("Attempting to parse FileWrapper paths from: " + content);
            // Matches "{{name}}" or "{{ a.b }}" with at most one space inside each brace pair;
            // filters or other characters make the placeholder invisible here.
            var regex = new Regex(@"\{{2}\s?([\.\w]+)\s?\}{2}");

            var fileWrapperPaths = regex.Matches(content).Cast<Match>()
                .Where(match => match.Success && match.Groups[1].Success).Select(match => match.Groups[1].Value);
            foreach (var urlPath in fileWrapperPaths)
            {
                ProcessFileWrapper(urlPath, viewModel, action);
            }
        }

        protected static void ProcessFileWrapper(string path, object viewModel, Action<FileWrapper> action)
        {
            if (string.IsNullOrWhiteSpace(path) || viewModel == null)
            {
                return;
            }
            if (action == null) throw new ArgumentNullException("action");

            // Any run of non-word characters separates parts, so "data.Mail.Logo" and
            // "data/Mail/Logo" both give three parts.
            var regex = new Regex(@"(\w+)");

            _logger.Debug("Attempting to resolve FileWrapper path: " + path);
            var propertyParts = regex.Matches(path).Cast<Match>()
                .Where(match => match.Success && match.Groups[1].Success).Select(match => match.Groups[1].Value)
                .ToArray();

            if (propertyParts.Length <= 0)
            {
                return;
            }

            //If we're lookin at a data property: skip it and go to the second part of the path
            var index = propertyParts[0].Equals("data", StringComparison.InvariantCultureIgnoreCase) ? 1 : 0;
            if (index > 0)
            {
                _logger.Trace("Skipping initial 'data' property");
            }
            var o = viewModel;
            PropertyInfo prop = null;

            while (index < propertyParts.Length)
            {
                // Each part must be both a drop member of the current object's type and a public
                // property with the exact, case-sensitive name.
                var metadata = DropMemberMetadata.GetMemberMetadata(o.GetType());
                var m = metadata.SingleOrDefault(m1 => m1.Name.Equals(propertyParts[index]));
                if (m == null)
                {
                    _logger.Error("Unable to locate metadata for property: " + string.Join(".", propertyParts, 0, index + 1));
                    return;
                }

                prop = o.GetType().GetProperty(propertyParts[index]);
                if (prop == null)
                {
                    _logger.Error("Unable to locate property: " + string.Join(".", propertyParts, 0, index + 1));
                    return;
                }

                o = prop.GetValue(o, null);
                if (o == null)
                {
                    _logger.Debug("Property is null: " + string.Join(".", propertyParts, 0, index + 1));
                    return;
                }

                // A FileWrapper member is accepted only as the last or second-to-last part; with
                // "x.Logo.Url" the trailing "Url" is ignored and the wrapper itself is passed on.
                if (typeof(FileWrapper).IsAssignableFrom(m.BaseType) && index >= propertyParts.Length - 2)
                {
                    if (index < propertyParts.Length - 1)
                    {
                        _logger.Debug("Ignoring subproperty of FileWrapper: " + propertyParts.Last());
                    }

                    // List members deliver every element; Cast throws if an element is not a
                    // FileWrapper.
                    if (m.IsEnumerable && o is IEnumerable)
                    {
                        _logger.Trace("Adding a list of attachments");
                        foreach (var fileWrapper in ((IEnumerable)o).Cast<FileWrapper>())
                        {
                            action(fileWrapper);
                        }
                    }
                    else
                    {
                        var fileWrapper = o as FileWrapper;
                        if (fileWrapper != null)
                        {
                            action(fileWrapper);
                        }
                    }

                    return;
                }

                // Non-wrapper lists cannot be walked into, since no element index is taken from
                // the path.
                if (m.IsEnumerable)
                {
                    _logger.Warn("Unable to process IEnumerable property: " + string.Join(".", propertyParts, 0, index + 1));
                    return;
                }

                index++;
            }

        }

    }
}
