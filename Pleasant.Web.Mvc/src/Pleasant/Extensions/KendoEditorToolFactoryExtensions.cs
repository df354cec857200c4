/*
 * Fills a Kendo editor toolbar with a fixed set of tools. Clear drops any tools already
 * configured, so the toolbar holds only the tools chained here, in this order.
 */
using System.Diagnostics.CodeAnalysis;
using Kendo.Mvc.UI.Fluent;

namespace Pleasant.Extensions {
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  public static class KendoEditorToolFactoryExtensions {
    public static EditorToolFactory All(this EditorToolFactory toolFactory) {
      return toolFactory.Clear()
                        .Bold().Italic().Underline().Strikethrough()
                        .JustifyLeft().JustifyCenter().JustifyRight().JustifyFull()
                        .InsertUnorderedList().InsertOrderedList().Outdent().Indent()
                        .CreateLink().Unlink().InsertImage()
                        .SubScript().SuperScript()
                        .ViewHtml()
                        .Formatting()
                        .FontName().FontSize().FontColor().BackColor();
    }
  }
}
