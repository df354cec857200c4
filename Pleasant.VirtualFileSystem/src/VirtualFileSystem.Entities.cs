using System;
using Castle.ActiveRecord;
using Newtonsoft.Json;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace Pleasant.VirtualFileSystem
{
    /// <summary>
    /// Model base class for the VirtualDirectory entity: a named folder in a tree of folders.
    /// </summary>
    public abstract class VirtualDirectoryBase : ModellerRecordBase, IVirtualDirectory
    {
        public const string NameProperty = "Name";
        public const string ParentProperty = "Parent";

        private string _name;
        private IVirtualDirectory _parent;
        private readonly AutomaticObservableCollection<IVirtualDirectory> _children;
        private readonly AutomaticObservableCollection<IVirtualFile> _files;

        public VirtualDirectoryBase()
        {
            _children = new AutomaticObservableCollection<IVirtualDirectory>(new ObservableList<IVirtualDirectory>());
            // Adding a child sets its Parent. The _parent != value check in SetParent ends the
            // round trip back into this list.
            _children.ItemAdded += item => item.Parent = this;
            // Removing a child only clears its Parent. With no cascade on Children, the child
            // record is not deleted.
            _children.ItemRemoved += item => item.Parent = null;
            _files = new AutomaticObservableCollection<IVirtualFile>(new ObservableList<IVirtualFile>());
            _files.ItemAdded += item => item.Directory = this;
            _files.ItemRemoved += item => item.Directory = null;

            // Runs last, so both collections and their handlers already exist.
            PartialClassInitializer<VirtualDirectoryBase>.Initialize(this);
        }

        /// <summary>
        /// Mapped not-null, so a directory needs a name before it is saved.
        /// </summary>
        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged(NameProperty);
                }
            }
        }

        /// <summary>
        /// Children is inverse, so this reference alone writes ParentId. A child added to a list is
        /// stored under that parent only because the add handler sets Parent.
        /// </summary>
        [BelongsTo("ParentId", Type = typeof(VirtualDirectory), Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual IVirtualDirectory Parent
        {
            get { return _parent; }
            set { SetParent(value, SetOptions.Default); }
        }

        /// <summary>
        /// Bidirectional False changes this side only. Default and True also move this directory
        /// between the old and new parent's Children.
        /// </summary>
        public virtual void SetParent(IVirtualDirectory value, SetOptions options)
        {
            if (_parent != value)
            {
                IVirtualDirectory oldValue = _parent;
                _parent = value;
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    // The old parent is detached first. Its remove handler sets Parent to null,
                    // and the add that follows sets it back to the new value.
                    if (oldValue != null && oldValue.Children.Contains(this))
                        oldValue.Children.Remove(this);
                    if (value != null && !value.Children.Contains(this))
                        value.Children.Add(this);
                }
                NotifyPropertyChanged(ParentProperty);
            }
        }

        /// <summary>
        /// Target of the "Internal" accessor for Children. Swapping the list keeps the wrapper and
        /// its handlers in place.
        /// </summary>
        private IObservableList<IVirtualDirectory> ChildrenInternal
        {
            get { return _children.List; }
            set { _children.List = value; }
        }

        /// <summary>
        /// Inverse with no cascade: saving a directory neither saves its children nor writes their
        /// ParentId.
        /// </summary>
        [HasMany(typeof(VirtualDirectory), ColumnKey = "ParentId", CustomAccess = "Pleasant.VirtualFileSystem.VirtualFileSystemModelInternalPropertyAccessor, Pleasant.VirtualFileSystem", Inverse = true, Lazy = true, RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<IVirtualDirectory>))]
        public virtual IObservableList<IVirtualDirectory> Children
        {
            get { return _children; }
        }

        private IObservableList<IVirtualFile> FilesInternal
        {
            get { return _files.List; }
            set { _files.List = value; }
        }

        /// <summary>
        /// Same as Children, keyed on DirectoryId; files are saved on their own.
        /// </summary>
        [HasMany(typeof(VirtualFile), ColumnKey = "DirectoryId", CustomAccess = "Pleasant.VirtualFileSystem.VirtualFileSystemModelInternalPropertyAccessor, Pleasant.VirtualFileSystem", Inverse = true, Lazy = true, RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<IVirtualFile>))]
        public virtual IObservableList<IVirtualFile> Files
        {
            get { return _files; }
        }

        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Model base class for the VirtualFile entity: a file's name, dates, length and MIME type; its
    /// content is a separate VirtualFileData record that lives and dies with the file.
    /// </summary>
    public abstract class VirtualFileBase : ModellerRecordBase, IVirtualFile
    {
        public const string AttributeModificationDateProperty = "AttributeModificationDate";
        public const string CreationDateProperty = "CreationDate";
        public const string LengthProperty = "Length";
        public const string MimeTypeProperty = "MimeType";
        public const string ModificationDateProperty = "ModificationDate";
        public const string NameProperty = "Name";
        public const string DirectoryProperty = "Directory";
        public const string DataProperty = "Data";

        private DateTimeOffset _attributeModificationDate;
        private DateTimeOffset _creationDate;
        private long _length;
        private string _mimeType;
        private DateTimeOffset _modificationDate;
        private string _name;
        private IVirtualDirectory _directory;
        private IVirtualFileData _data;
        private readonly AutomaticObservableCollection<IVirtualFileMetadata> _metadata;

        public VirtualFileBase()
        {
            _metadata = new AutomaticObservableCollection<IVirtualFileMetadata>(new ObservableList<IVirtualFileMetadata>());
            // Adding metadata sets its File. Removing it clears File, and the delete-orphan
            // cascade on Metadata then deletes the record.
            _metadata.ItemAdded += item => item.File = this;
            _metadata.ItemRemoved += item => item.File = null;

            PartialClassInitializer<VirtualFileBase>.Initialize(this);
        }

        /// <summary>
        /// A value type: a file never given a date saves DateTimeOffset.MinValue rather than
        /// failing the not-null rule.
        /// </summary>
        [Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual DateTimeOffset AttributeModificationDate
        {
            get { return _attributeModificationDate; }
            set
            {
                if (_attributeModificationDate != value)
                {
                    _attributeModificationDate = value;
                    NotifyPropertyChanged(AttributeModificationDateProperty);
                }
            }
        }

        [Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual DateTimeOffset CreationDate
        {
            get { return _creationDate; }
            set
            {
                if (_creationDate != value)
                {
                    _creationDate = value;
                    NotifyPropertyChanged(CreationDateProperty);
                }
            }
        }

        /// <summary>
        /// Defaults to 0 and is not derived from Data.
        /// </summary>
        [Property(ColumnType = "Int64", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual long Length
        {
            get { return _length; }
            set
            {
                if (_length != value)
                {
                    _length = value;
                    NotifyPropertyChanged(LengthProperty);
                }
            }
        }

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string MimeType
        {
            get { return _mimeType; }
            set
            {
                if (_mimeType != value)
                {
                    _mimeType = value;
                    NotifyPropertyChanged(MimeTypeProperty);
                }
            }
        }

        [Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual DateTimeOffset ModificationDate
        {
            get { return _modificationDate; }
            set
            {
                if (_modificationDate != value)
                {
                    _modificationDate = value;
                    NotifyPropertyChanged(ModificationDateProperty);
                }
            }
        }

        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged(NameProperty);
                }
            }
        }

        private IObservableList<IVirtualFileMetadata> MetadataInternal
        {
            get { return _metadata.List; }
            set { _metadata.List = value; }
        }

        /// <summary>
        /// Saved and deleted with the file; metadata removed from the list is deleted.
        /// </summary>
        [HasMany(typeof(VirtualFileMetadata), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "FileId", CustomAccess = "Pleasant.VirtualFileSystem.VirtualFileSystemModelInternalPropertyAccessor, Pleasant.VirtualFileSystem", Inverse = true, Lazy = true, RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<IVirtualFileMetadata>))]
        public virtual IObservableList<IVirtualFileMetadata> Metadata
        {
            get { return _metadata; }
        }

        /// <summary>
        /// Files is inverse, so this reference is what writes DirectoryId.
        /// </summary>
        [BelongsTo("DirectoryId", Type = typeof(VirtualDirectory), Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual IVirtualDirectory Directory
        {
            get { return _directory; }
            set { SetDirectory(value, SetOptions.Default); }
        }

        /// <summary>
        /// Same pattern as SetParent: the old directory's Files lose the file before the new
        /// directory's Files gain it, and False skips both lists.
        /// </summary>
        public virtual void SetDirectory(IVirtualDirectory value, SetOptions options)
        {
            if (_directory != value)
            {
                IVirtualDirectory oldValue = _directory;
                _directory = value;
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (oldValue != null && oldValue.Files.Contains(this))
                        oldValue.Files.Remove(this);
                    if (value != null && !value.Files.Contains(this))
                        value.Files.Add(this);
                }
                NotifyPropertyChanged(DirectoryProperty);
            }
        }

        /// <summary>
        /// The content record is saved and deleted with the file.
        /// </summary>
        [BelongsTo("DataId", Type = typeof(VirtualFileData), Access = PropertyAccess.FieldCamelcaseUnderscore, Cascade = CascadeEnum.All)]
        public virtual IVirtualFileData Data
        {
            get { return _data; }
            set { SetData(value, SetOptions.Default); }
        }

        /// <summary>
        /// The content record keeps no list of its files, so there is no other side to update.
        /// </summary>
        public virtual void SetData(IVirtualFileData value, SetOptions options)
        {
            // Replacing Data leaves the previous content record in place. Cascade All does not
            // delete a record that is only dropped.
            if (_data != value)
            {
                _data = value;
                NotifyPropertyChanged(DataProperty);
            }
        }

        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Model base class for the VirtualFileData entity: the bytes of a file.
    /// </summary>
    public abstract class VirtualFileDataBase : ModellerRecordBase, IVirtualFileData
    {
        public const string DataProperty = "Data";

        private byte[] _data;

        public VirtualFileDataBase()
        {
            PartialClassInitializer<VirtualFileDataBase>.Initialize(this);
        }

        [Property(ColumnType = "BinaryBlob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual byte[] Data
        {
            get { return _data; }
            set
            {
                // Arrays compare by reference, so changing bytes inside the current array raises
                // no notification and is not treated as a change here.
                if (_data != value)
                {
                    _data = value;
                    NotifyPropertyChanged(DataProperty);
                }
            }
        }

        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Model base class for the VirtualFileMetadata entity: an object stored under an identifier on
    /// a file, kept as JSON with its type.
    /// </summary>
    public abstract class VirtualFileMetadataBase : ModellerRecordBase, IVirtualFileMetadata
    {
        public const string IdentifierProperty = "Identifier";
        public const string SerializedObjectProperty = "SerializedObject";
        public const string TypeProperty = "Type";
        public const string FileProperty = "File";

        private string _identifier;
        private string _serializedObject;
        private Type _type;
        private IVirtualFile _file;

        public VirtualFileMetadataBase()
        {
            PartialClassInitializer<VirtualFileMetadataBase>.Initialize(this);
        }

        /// <summary>
        /// Required; a record without an identifier cannot be saved.
        /// </summary>
        [Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
        public virtual string Identifier
        {
            get { return _identifier; }
            set
            {
                if (_identifier != value)
                {
                    _identifier = value;
                    NotifyPropertyChanged(IdentifierProperty);
                }
            }
        }

        [Property(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string SerializedObject
        {
            get { return _serializedObject; }
            set
            {
                if (_serializedObject != value)
                {
                    _serializedObject = value;
                    NotifyPropertyChanged(SerializedObjectProperty);
                }
            }
        }

        /// <summary>
        /// Mapped with the System.Type column type; null when no object is stored.
        /// </summary>
        [Property(ColumnType = "System.Type", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual Type Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    NotifyPropertyChanged(TypeProperty);
                }
            }
        }

        [BelongsTo("FileId", Type = typeof(VirtualFile), Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual IVirtualFile File
        {
            get { return _file; }
            set { SetFile(value, SetOptions.Default); }
        }

        /// <summary>
        /// Same pattern as SetParent. It keeps the old and new file's Metadata lists in step unless
        /// Bidirectional is False.
        /// </summary>
        public virtual void SetFile(IVirtualFile value, SetOptions options)
        {
            if (_file != value)
            {
                IVirtualFile oldValue = _file;
                _file = value;
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (oldValue != null && oldValue.Metadata.Contains(this))
                        oldValue.Metadata.Remove(this);
                    if (value != null && !value.Metadata.Contains(this))
                        value.Metadata.Add(this);
                }
                NotifyPropertyChanged(FileProperty);
            }
        }

        /// <summary>
        /// The stored object: written as JSON with its type, read back as that type; null clears both.
        /// </summary>
        public virtual object Data
        {
            // Each read deserializes anew, so changes made to a returned object are not stored
            // until it is assigned back.
            get { return SerializedObject == null ? null : JsonConvert.DeserializeObject(SerializedObject, Type); }
            set
            {
                // The runtime type is recorded, so an object held through a base type reads back
                // as its own type. For example, assigning a List<int> of 1 and 2 stores "[1,2]"
                // with type List<int>.
                Type = value == null ? null : value.GetType();
                SerializedObject = value == null ? null : JsonConvert.SerializeObject(value);
            }
        }

        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
