// Stand-in for Kendo.Mvc (not served here): what the editor's file and image browsers ask of their controller.
using System.Web;
using System.Web.Mvc;

namespace Kendo.Mvc.UI
{
    public enum FileBrowserEntryType
    {
        File,
        Directory
    }

    /// <summary>A file or folder, as listed to the browser and posted back by it.</summary>
    public class FileBrowserEntry
    {
        public string Name { get; set; }

        public FileBrowserEntryType EntryType { get; set; }

        public long Size { get; set; }
    }

    /// <summary>The actions a file browser calls; <c>path</c> is relative to the browser's root.</summary>
    public interface IFileBrowserController
    {
        JsonResult Read(string path);

        ActionResult Destroy(string path, FileBrowserEntry entry);

        ActionResult Create(string path, FileBrowserEntry entry);

        ActionResult Upload(string path, HttpPostedFileBase file);
    }

    /// <summary>An image browser also shows each image, and a small version of it.</summary>
    public interface IImageBrowserController : IFileBrowserController
    {
        ActionResult Image(string path);

        ActionResult Thumbnail(string path);
    }
}
