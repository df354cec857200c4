using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelveTec;
using Pleasant.Extensions;
using SelviTia.Support.Wpf;

namespace Pleasant.VirtualFileSystem
{
	/// <summary>
	/// Static entry point for the database-backed file system; every public call opens its own data
	/// scope, so calls can nest inside an outer scope.
	/// </summary>
	public static class Vfs
	{
		/// <summary>
		/// The path separator used for Vfs paths.
		/// Paths are broken up by the <see cref="SplitPath"/> method before interaction with the rest of the Vfs methods.
		/// </summary>
		public const char PathSeparator = '/';

		/// <summary>
		/// Returns a value which is <c>true</c> if a specified directory exists inside the Virtual File System.
		/// </summary>
		/// <param name="path">The path to check.</param>
		/// <returns>A value which is <c>true</c> if the specified directory exists.</returns>
		public static bool DirectoryExists(string path)
		{
			using (new DataScope())
			{
				return GetDirectory(path, false) != null;
			}
		}

		/// <summary>
		/// Returns a value which is <c>true</c> if a specified file exists inside the Virtual File System.
		/// </summary>
		/// <param name="path">The path to check.</param>
		/// <returns>A value which is <c>true</c> if the specified file exists.</returns>
		public static bool FileExists(string path)
		{
			using (new DataScope())
			{
				return GetFile(path, false) != null;
			}
		}

		/// <summary>
		/// Gets the path of the parent directory of the specified file or directory path.
		/// </summary>
		/// <param name="path">The file or directory path.</param>
		/// <returns>The path of the parent directory.</returns>
		public static string GetParentPath(string path)
		{
			var pathPieces = SplitPath(path);

			// A single piece is the root directory, which has no parent.
			if (pathPieces.Length == 1) { return null; }

			// Pieces keep their trailing separator, so joining with no delimiter rebuilds the
			// prefix. Example: "/a/b/c.txt" splits to "/", "a/", "b/", "c.txt" and yields "/a/b/".
			return pathPieces.Take(pathPieces.Length - 1).StringJoin("");
		}

		public static byte[] ReadAllBytes(string filePath)
		{
			using (new DataScope())
			{
				// Throws FileNotFoundException when the path does not resolve to a stored file.
				return GetFile(filePath).Data.Data;
			}
		}

		/// <summary>
		/// Updates the MIME type on the virtual file.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <param name="mimeType">The new MIME type.</param>
		public static void SetMimeType(string filePath, string mimeType)
		{
			using (var ds = new TransactionDataScope())
			{
				var file = GetFile(filePath);
				file.MimeType = mimeType;
				// Only the attribute date changes here; ModificationDate tracks content writes
				// alone.
				file.AttributeModificationDate = DateTimeOffset.Now;

				ds.Repository.Save(file);
				ds.FlushAndComplete();
			}
		}

		/// <summary>
		/// Sets the metadata for a file.
		/// </summary>
		/// <param name="filePath">The Vfs path to the file.</param>
		/// <param name="identifier">The string to identify the described data.</param>
		/// <param name="data">The data to store. A <c>null</c> value removes existing metadata with the identifier.</param>
		public static void SetMetadata(string filePath, string identifier, object data)
		{
			// A null identifier is stored and looked up as the empty string, so null and ""
			// address the same entry.
			identifier = identifier ?? string.Empty;

			using (var ds = new TransactionDataScope())
			{
				var file = GetFile(filePath);
				// SingleOrDefault throws if two metadata rows share an identifier, so identifiers
				// must stay unique per file.
				var metadata = file.Metadata.SingleOrDefault(m => m.Identifier == identifier);

				// A null value with no existing entry falls through and adds an entry whose data
				// is null.
				if (metadata != null && data == null)
				{
					file.Metadata.Remove(metadata);
				}
				else
				{
					if (metadata == null)
					{
						metadata = ds.Repository.New<IVirtualFileMetadata>();
						metadata.Identifier = identifier;
						file.Metadata.Add(metadata);
					}

					metadata.Data = data;
				}

				ds.Repository.Save(file);
				ds.FlushAndComplete();
			}
		}

		/// <summary>
		/// Gets the metadata object saved for a file path and identifier.
		/// </summary>
		/// <param name="filePath">The Vfs path to the file.</param>
		/// <param name="identifier">The string identifier associated with the data to return.</param>
		/// <returns>An object that was previously saved using the identifier and specified file.</returns>
		public static object GetMetadata(string filePath, string identifier)
		{
			identifier = identifier ?? String.Empty;

			using (new DataScope())
			{
				var file = GetFile(filePath);
				var metadata = file.Metadata.SingleOrDefault(m => m.Identifier == identifier);

				return metadata == null ? null : metadata.Data;
			}
		}

		/// <summary>
		/// Gets some metadata about the specified file.
		/// </summary>
		/// <param name="filePath">The Vfs path to the file.</param>
		/// <param name="loadMetadata">When <c>true</c> all metadata attached to the Vfs file is loaded immediately and made available on the return entry.</param>
		/// <returns>Data about the file.</returns>
		public static VfsFileEntry GetFileEntry(string filePath, bool loadMetadata = false)
		{
			using (new DataScope())
			{
				return new VfsFileEntry(GetFile(filePath), loadMetadata);
			}
		}

		/// <summary>
		/// Gets all the files in a specified virtual directory.
		/// </summary>
		/// <param name="directory">The directory whose files should be retrieved.</param>
		/// <param name="loadMetadata">If <c>true</c>, makes all metadata for each file immediately available on the return entry object.</param>
		public static IEnumerable<VfsFileEntry> GetFileEntries(string directory, bool loadMetadata = false)
		{
			using (new DataScope())
			{
				// ToList materialises the entries while the scope is still open; lazily loaded
				// collections would fail after disposal.
				return GetDirectory(directory).Files.Select(f => new VfsFileEntry(f, loadMetadata)).ToList();
			}
		}

		/// <summary>
		/// Gets some metadata about the specified directory.
		/// </summary>
		/// <param name="directory">The directory path.</param>
		/// <remarks>To get the files inside the directory invoke <see cref="GetFileEntries"/> with the <see cref="VfsEntry.FullName"/> value.</remarks>
		public static VfsDirectoryEntry GetDirectoryEntry(string directory)
		{
			using (new DataScope())
			{
				return new VfsDirectoryEntry(GetDirectory(directory));
			}
		}

		/// <summary>
		/// Gets metadata about all the directories in the directory described by the specified path.
		/// </summary>
		/// <param name="directory">The directory path.</param>
		/// <returns>A sequence of <see cref="VfsDirectoryEntry"/> objects that contain metadata about each directory in the specified directory.</returns>
		/// <remarks>To get the files inside a directory, invoke the <see cref="GetFileEntries"/> method with the directory's <see cref="VfsEntry.FullName"/> value.</remarks>
		public static IEnumerable<VfsDirectoryEntry> GetDirectoryEntries(string directory)
		{
			using (new DataScope())
			{
				return GetDirectory(directory).Children.Select(d => new VfsDirectoryEntry(d)).ToList();
			}
		}

		public static IEnumerable<VfsEntry> GetEntries(string directory)
		{
			using (new DataScope())
			{
				// Files come before directories in the combined list.
				return GetFileEntries(directory).Cast<VfsEntry>().Concat(GetDirectoryEntries(directory)).ToList();
			}
		}

		/// <summary>
		/// Deletes the specified virtual file.
		/// </summary>
		/// <param name="path">The path to the file to delete.</param>
		public static void DeleteFile(string path)
		{
			using (var ds = new TransactionDataScope())
			{
				var file = GetFile(path);
				// The file is detached from its directory before deletion so the directory's
				// collection no longer holds it.
				file.Directory = null;
				ds.Repository.Delete(file);
				ds.FlushAndComplete();
			}
		}

		/// <summary>
		/// Deletes the specified virtual directory, along with all its descendent files and subdirectories.
		/// </summary>
		/// <param name="path">The path to the virtual directory to delete.</param>
		public static void DeleteDirectory(string path)
		{
			using (var ds = new TransactionDataScope())
			{
				var dir = GetDirectory(path);
				RecursiveDelete(dir);
				ds.FlushAndComplete();
			}
		}

		public static void CreateDirectory(string path)
		{
			// Checked outside the transaction so an existing directory returns without opening
			// one.
			if (DirectoryExists(path)) { return; }

			using (var ds = new TransactionDataScope())
			{
				// A file and a directory may not share a path.
				if (FileExists(path)) { throw new IOException("Cannot replace a VFS file with a directory: " + path); }

				var pieces = SplitDirectoryPath(path);
				var dir = ds.Repository.New<IVirtualDirectory>();

				if (pieces.Length == 1)
				{
					dir.Parent = null;
				}
				else
				{
					// GetParentPath keeps the trailing separator; it is trimmed so the recursive
					// call sees a plain directory path.
					var parentPath = GetParentPath(path).TrimEnd(PathSeparator);

					// Creates missing ancestors first; each level is a no-op if it already exists.
					CreateDirectory(parentPath);
					dir.Parent = GetDirectory(parentPath);
				}

				dir.Name = pieces.Last();

				ds.Repository.Save(dir);
				ds.FlushAndComplete();
			}
		}

		/// <summary>
		/// Creates a new file in the virtual file system.
		/// </summary>
		/// <param name="path">The path to the virtual file.</param>
		/// <param name="data">The file data to store in the virtual file system.</param>
		public static void CreateFile(string path, byte[] data)
		{
			using (var ds = new TransactionDataScope())
			{
				// Checks run inside the transaction so the existence test and the insert share one
				// scope.
				if (DirectoryExists(path)) { throw new UnauthorizedAccessException("There is already a VFS directory with the same name: " + path); }
				if (FileExists(path)) { throw new IOException("VFS file already exists: " + path); }

				var file = ds.Repository.New<IVirtualFile>();
				// SplitFilePath rejects root-level paths and paths ending in a separator before
				// anything is saved.
				file.Name = SplitFilePath(path).Last();
				file.Directory = GetDirectory(GetParentPath(path));
				file.CreationDate = DateTimeOffset.Now;
				file.ModificationDate = file.CreationDate;
				file.AttributeModificationDate = file.CreationDate;
				file.Data = ds.Repository.New<IVirtualFileData>();
				file.Data.Data = data;
				// A null data array throws here before the file is saved.
				file.Length = data.Length;

				ds.Repository.Save(file);
				ds.FlushAndComplete();
			}
		}

		/// <summary>
		/// Creates a file in the Vfs that contains the provided data. If the file doesn't already exist it will be created.
		/// </summary>
		/// <param name="filePath">The path to the file.</param>
		/// <param name="data">The data to write to the file.</param>
		/// <remarks>If a file already exists it is completely overwritten by this method. Providing a zero length
		/// <paramref name="data"/> array removes all data from the existing file.</remarks>
		public static void WriteFile(string filePath, byte[] data)
		{
			using (var ds = new TransactionDataScope())
			{
				var file = GetFile(filePath, false);

				if (file != null)
				{
					file.Data.Data = data;
					file.ModificationDate = DateTimeOffset.Now;
					file.Length = data.Length;
					// The existing data row is reused; CreationDate and metadata are kept.
					ds.Repository.SaveAndFlush(file);
				}
				else
				{
					// CreateFile opens its own scope within this transaction, so Complete below
					// commits either branch.
					CreateFile(filePath, data);
				}

				ds.Complete();
			}
		}

		/// <summary>
		/// Combines two path strings.
		/// </summary>
		/// <param name="path1">The first path to combine.</param>
		/// <param name="path2">The second path to combine.</param>
		/// <returns>The result of combining the two provided paths.</returns>
		public static string PathCombine(string path1, string path2)
		{
			return PathCombine(new[] {path1, path2});
		}

		/// <summary>
		/// Combines any number of path strings.
		/// </summary>
		/// <param name="paths">The paths to combine.</param>
		/// <returns>The result of combining the provided paths.</returns>
		public static string PathCombine(params string[] paths)
		{
			if (!paths.Any()) { return String.Empty; }

			// A lone "/" gives no leading separator, so ("/", "a") becomes "a", not "/a".
			var leadingSlash = paths.First().StartsWith(PathSeparator.ToString()) && paths.First().Length > 1;
			var trailingSlash = paths.Last().EndsWith(PathSeparator.ToString()) && paths.Last().Length > 1;
			// Separators are trimmed from both ends of each part so joins never double them; empty
			// parts still leave a double separator.
			var mid = paths.Select(p => p.Trim(PathSeparator));

			return string.Format("{0}{1}{2}",
				leadingSlash ? PathSeparator.ToString() : String.Empty,
				string.Join(PathSeparator.ToString(), mid),
				trailingSlash ? PathSeparator.ToString() : String.Empty);
		}

		/// <summary>
		/// Separates a Virtual File System path into an array of path pieces that can be used to query the database.
		/// </summary>
		/// <param name="path">The path to separate into pieces.</param>
		/// <returns>An array of strings that contains the individual path pieces.</returns>
		public static string[] SplitPath(string path)
		{
			if (String.IsNullOrEmpty(path))
			{
				throw new ArgumentException("Path cannot be null or empty");
			}

			var items = new List<string>();
			var idx = 0;

			for (var c = 0; c < path.Length; c++)
			{
				if (path[c] != PathSeparator) { continue; }

				// Each piece includes its separator, so "/a/b" gives "/", "a/", "b".
				items.Add(path.Substring(idx, c - idx + 1));
				idx = c + 1;
			}

			// A trailing part without a separator, usually a file name, is added last.
			if (idx < path.Length)
			{
				items.Add(path.Substring(idx));
			}

			return items.ToArray();
		}

		/// <summary>
		/// "Normalizes" the directory path by removing the leading and/or trailing slash characters if present.
		/// </summary>
		/// <param name="path">The path to split.</param>
		/// <returns>The split path.</returns>
		private static string[] SplitDirectoryPath(string path)
		{
			var pieces = SplitPath(path);

			if (pieces.Length > 0)
			{
				// A leading root piece is dropped, so "/a/b" and "a/b" resolve the same way.
				if (pieces[0] == PathSeparator.ToString())
				{
					pieces = pieces.Skip(1).ToArray();
				}
			}

			// Example: "/a/b/" becomes "a", "b".
			return pieces.Select(p => p.EndsWith(VirtualFileSystem.Vfs.PathSeparator.ToString()) ? p.Substring(0, p.Length - 1) : p).ToArray();
		}

		/// <summary>
		/// Splits a Vfs file path into its component parts (for querying the database).
		/// </summary>
		/// <param name="path">The path to split.</param>
		/// <returns>The array of path parts.</returns>
		private static string[] SplitFilePath(string path)
		{
			var pieces = SplitPath(path);

			// Never true, because SplitPath throws on empty input and otherwise yields at least
			// one piece.
			if (pieces.Length == 0) { throw new ArgumentException("The root directory cannot be used as a file path."); }
			if (pieces[pieces.Length - 1].EndsWith(PathSeparator.ToString())) { throw new ArgumentException("File paths cannot end with a slash."); }
			if (pieces[0] == "/") { pieces = pieces.Skip(1).ToArray(); }
			// A file needs at least one directory before its name; "/x.txt" is rejected.
			if (pieces.Length < 2) { throw new ArgumentException("Files cannot be stored in the root of the virtual file system."); }

			return pieces.Select(p => p.EndsWith(PathSeparator.ToString()) ? p.Substring(0, p.Length - 1) : p).ToArray();
		}

		private static IVirtualFile GetFile(string path, bool throwIfNotFound = true)
		{
			using (var ds = new DataScope())
			{
				var parentPath = GetParentPath(path);

				// A single-piece path has no directory to hold a file.
				if (parentPath == null)
				{
					if (throwIfNotFound) { throw new FileNotFoundException("Could not find the VFS file: " + path); }
					return null;
				}

				var parent = GetDirectory(parentPath, false);

				if (parent == null)
				{
					if (throwIfNotFound) { throw new FileNotFoundException("Could not find the VFS file: " + path); }
					return null;
				}

				// A path ending in a separator names a directory, never a file.
				if (!throwIfNotFound && path.EndsWith(PathSeparator.ToString())) { return null; }

				// Called only after the parent resolved, so other path-shape errors surface as
				// ArgumentException for malformed names.
				var parts = SplitFilePath(path);

				var result = ds.Repository.Linq<IVirtualFile>().SingleOrDefault(f => f.Directory == parent && f.Name == parts.Last());

				if (result == null)
				{
					if (throwIfNotFound) { throw new FileNotFoundException("Could not find the VFS file: " + path); }
					return null;
				}

				return result;
			}
		}

		private static IVirtualDirectory GetDirectory(string path, bool throwIfNotFound = true)
		{
			var pieces = SplitDirectoryPath(path);

			// The bare root "/" leaves no pieces and is reported as not found; the root itself is
			// not a stored directory.
			if (pieces.Length == 0)
			{
				if (throwIfNotFound) { throw new DirectoryNotFoundException("Could not find VFS directory: " + path); }
				return null;
			}

			using (var ds = new DataScope())
			{
				int index = 0;
				IVirtualDirectory parent = null;

				do
				{
					// Walks one level per piece from a null (top-level) parent; SingleOrDefault
					// assumes names are unique per parent.
					var result = ds.Repository.Linq<IVirtualDirectory>().SingleOrDefault(d => d.Name == pieces[index] && d.Parent == parent);

					if (result == null)
					{
						if (throwIfNotFound) { throw new DirectoryNotFoundException("Could not find VFS directory: " + path); }
						return null;
					}

					index++;
					parent = result;
				} while (index != pieces.Length);

				return parent;
			}
		}

		private static void RecursiveDelete(IVirtualDirectory directory)
		{
			using (var ds = new DataScope())
			{
				// The list is copied first because deleting while enumerating the mapped
				// collection would change it.
				directory.Files.ToList().ForEach(f =>
				{
					f.Directory = null;
					ds.Repository.Delete(f);
				});

				// Children are deleted depth-first before their parent so no row points at a
				// deleted parent.
				directory.Children.ToList().ForEach(RecursiveDelete);

				directory.Parent = null;
				ds.Repository.Delete(directory);
			}
		}

		internal static string FullPath(IVirtualDirectory directory)
		{
			// Builds "/top/…/name" by walking parents up to a top-level directory; no trailing
			// separator.
			var result = PathSeparator + directory.Name;

			while (directory.Parent != null)
			{
				directory = directory.Parent;
				result = PathSeparator + directory.Name + result;
			}

			return result;
		}
	}

	public abstract class VfsEntry
	{
		public string FullName { get; private set; }
		public string Name { get; private set; }
		public VfsEntryType Type { get; private set; }

		internal VfsEntry(string path, string name, VfsEntryType type)
		{
			this.FullName = path;
			this.Name = name;
			this.Type = type;
		}
	}

	public class VfsDirectoryEntry : VfsEntry
	{
		internal VfsDirectoryEntry(IVirtualDirectory directory)
			: base(VirtualFileSystem.Vfs.FullPath(directory), directory.Name, VfsEntryType.Directory)
		{ }
	}

	public class VfsFileEntry : VfsEntry
	{
		public long Length { get; private set; }
		public DateTimeOffset CreationTime { get; private set; }
		public DateTimeOffset LastWriteTime { get; private set; }
		public DateTimeOffset AttributeLastWriteTime { get; private set; }
		public string MimeType { get; private set; }
		public IDictionary<string, object> Metadata { get; private set; }

		internal VfsFileEntry(IVirtualFile file, bool loadMetadata = false)
			: base(VirtualFileSystem.Vfs.FullPath(file.Directory) + "/" + file.Name, file.Name, VfsEntryType.File)
		{
			Length = file.Length;
			CreationTime = file.CreationDate;
			LastWriteTime = file.ModificationDate;
			AttributeLastWriteTime = file.AttributeModificationDate;
			MimeType = file.MimeType;
			Metadata = new Dictionary<string, object>();
			// The dictionary is filled only when requested; otherwise it is empty rather than
			// null. ToDictionary throws on duplicate identifiers.
			Metadata = (loadMetadata) ? file.Metadata.ToDictionary(k => k.Identifier, v => v.Data) : new Dictionary<string, object>();
		}
	}
}
