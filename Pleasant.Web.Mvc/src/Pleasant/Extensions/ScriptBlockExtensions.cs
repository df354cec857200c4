using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace Pleasant.Extensions
{
    public static class ScriptBlockExtensions
    {
        /// <summary>
        /// Captures the output written inside a using block and stores it for later rendering.
        /// </summary>
        private class ScriptBlock : IDisposable
        {
            /// <summary>
            ///     The dictionary key used to store script blocks
            /// </summary>
            private const string scriptsKey = "Pleasant.Web.Mvc.ScriptBlock";
            /// <summary>
            ///     An unique key that identifies a script block. Can be automatically generated or manually set.
            /// </summary>
            private readonly string _key;

            /// <summary>
            ///     The current Web Page
            /// </summary>
            private readonly WebViewPage _webPageBase;

            /// <summary>
            ///     Gets the page scripts
            /// </summary>
            /// <value> The page scripts. </value>
            public static IDictionary<string, StringWriter> PageScripts
            {
                get
                {
                    // Stored in HttpContext.Items so blocks are collected per request and shared
                    // by the views and partials that request renders.
                    if(HttpContext.Current.Items[scriptsKey] == null)
                        HttpContext.Current.Items[scriptsKey] = new Dictionary<string, StringWriter>();
                    return (IDictionary<string, StringWriter>) HttpContext.Current.Items[scriptsKey];
                }
            }

            public ScriptBlock(WebViewPage webPageBase, string key)
            {
                _webPageBase = webPageBase;
                // Redirects view output into a fresh writer until Dispose, so the block's markup
                // is not written in place.
                _webPageBase.OutputStack.Push(new StringWriter());
                _key = key;
            }

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                // Pops the writer pushed by the constructor. Blocks must be disposed in reverse
                // order of creation, or the wrong writer is stored.
                PageScripts[_key] = (StringWriter) _webPageBase.OutputStack.Pop();
            }
        }

        /// <summary>
        ///     Begins a script block on an MVC view page that gets rendered later with the <see cref="RenderScriptBlocks" /> extension.
        /// </summary>
        /// <param name="htmlHelper"> The HTML helper. </param>
        /// <returns> </returns>
        public static IDisposable BeginScriptBlock(this HtmlHelper htmlHelper)
        {
            // A new GUID key means unnamed blocks never overwrite each other.
            return htmlHelper.BeginScriptBlock(Guid.NewGuid().ToString());
        }

        /// <summary>
        ///     Begins a named (keyed) script block on an MVC view page that gets rendered later with the <see cref="RenderScriptBlocks" /> extension.
        ///     Calling this multiple times with the same key overwrites the earlier script block.
        /// </summary>
        /// <param name="htmlHelper">The HTML helper.</param>
        /// <param name="key">A key that identifies a unique script block</param>
        /// <returns></returns>
        public static IDisposable BeginScriptBlock(this HtmlHelper htmlHelper, string key)
        {
            // Throws if the helper's container is not a WebViewPage.
            return new ScriptBlock((WebViewPage) htmlHelper.ViewDataContainer, key);
        }

        /// <summary>
        ///     Renders all script blocks started with <see cref="BeginScriptBlock(HtmlHelper)" /> or
        ///     <see cref="BeginScriptBlock(HtmlHelper, string)" />, ensuring that each keyed block only gets rendered once.
        /// </summary>
        /// <param name="htmlHelper">The HTML Helper.</param>
        /// <returns></returns>
        public static MvcHtmlString RenderScriptBlocks(this HtmlHelper htmlHelper)
        {
            // Joins the blocks with new lines. Dictionary order is not guaranteed, so blocks
            // should not depend on each other's order.
            return
                MvcHtmlString.Create(string.Join(Environment.NewLine,
                    ScriptBlock.PageScripts.Values.Select(s => s.ToString())));
        }
    }
}
