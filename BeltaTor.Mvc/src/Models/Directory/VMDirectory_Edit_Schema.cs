/*
 * Lets callers handle any directory schema edit model without knowing its schema type. The generic
 * subclass casts incoming objects to its schema type and sends them to its typed FromModel and
 * SaveToModel. Saving reads the stored schema through the serializer, applies the edits and writes
 * the schema back, so values the model does not touch are kept. ForType reports which schema type
 * a model handles.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.Directory.Ldap;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Directory {
    public abstract class VMDirectory_Edit_Schema {
        [Required]
        public string SchemaType { get; set; }
        [System.ComponentModel.ReadOnly(true)]
        public bool CanAllowDefaultCredentials { get; private set; }

        public abstract void SaveToModel(IUserDirectory userDirectory, IDirectorySchemaSerializer serializer);
        public abstract void FromObject(object schema);
        public abstract Type ForType { get; }

        protected VMDirectory_Edit_Schema(bool canAllowDefaultCredentials) {
            CanAllowDefaultCredentials = canAllowDefaultCredentials;
        }
    }

    public abstract class VMDirectory_Edit_Schema<TSchemaObject> : VMDirectory_Edit_Schema where TSchemaObject : DirectorySchema {
        public sealed override Type ForType {
            get { return typeof (TSchemaObject); }
        }

        protected VMDirectory_Edit_Schema(bool canAllowDefaultCredentials) : base(canAllowDefaultCredentials) {
        }

        public abstract void FromModel(TSchemaObject schema);

        public sealed override void FromObject(object model) {
            // The cast throws if the object is not a TSchemaObject, so callers should match it on
            // ForType first.
            FromModel((TSchemaObject)model);
        }

        public abstract void SaveToModel(TSchemaObject schema);

        public override void SaveToModel(IUserDirectory userDirectory, IDirectorySchemaSerializer serializer) {
            // The schema is deserialized fresh rather than built from scratch, so edits are
            // applied to the stored values.
            var schema = (TSchemaObject)serializer.DeserializeFrom(userDirectory);
            SaveToModel(schema);
            serializer.SerializeTo(userDirectory, schema);
        }
    }
}
