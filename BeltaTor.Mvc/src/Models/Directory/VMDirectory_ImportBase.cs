/*
 * View models for importing from a directory. The base class maps the directory's id, name, auth
 * type and stored-credentials state through ModelMap. It also holds up to four filter rows and an
 * admin user name and password. The abstract import classes add a schema type and query hooks. The
 * generic subclass casts the schema to its concrete type, and ApplyToQuery replaces a query's
 * filters with the valid rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using Pleasant.Extensions;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Directory {
    public class VMDirectory_ImportBase : VMBase<VMDirectory_ImportBase, IUserDirectory> {
        private ModelMap IdMap;
        private ModelMap NameMap;
        private ModelMap AuthTypeMap;
        private ModelMap HasStoredCredentialsMap;

        public VMDirectory_ImportBase() : base(false) {
            IdMap = ModelMap(u => u.Id);
            NameMap = ModelMap(u => u.Name);
            AuthTypeMap = ModelMap(u => u.AuthType);
            // True when a user name is stored or default credentials are allowed; an empty
            // Username with AllowDefaultCredentials set still gives true.
            HasStoredCredentialsMap = ModelMap(u => !string.IsNullOrEmpty(u.Username) || u.AllowDefaultCredentials);
            // Starts empty so that SetFilters can fill it to exactly MaxFilters rows.
            Filter = new List<VMDirectory_Filter>();
        }

        [ReadOnly(true)]
        public string Name { get; set; }

        [ReadOnly(true)]
        public DirectoryAuthType AuthType { get; set; }

        [ReadOnly(true)]
        public int NumFilters { get { return MaxFilters; } }

        public const int MaxFilters = 4;

        public List<VMDirectory_Filter> Filter { get; private set; } 
        [ReadOnly(true)]
        public bool HasStoredCredentials { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryAdminUser")]
        public string UserName { get; set; }
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// Keeps at most four filters and pads the list with blank rows up to four: six filters
        /// give the first four, and one filter gives three blank rows. It expects Filter to be
        /// empty, because a second call makes the pad count negative and Enumerable.Repeat then
        /// throws.
        /// </summary>
        protected virtual void SetFilters(IEnumerable<VMDirectory_Filter> filters) {
            Filter.AddRange(filters.Take(MaxFilters));
            Filter.AddRange(Enumerable.Repeat(new VMDirectory_Filter(), MaxFilters - Filter.Count()));
        }
    }

    public abstract class VMDirectory_Import : VMDirectory_ImportBase {
        [Required]
        public string SchemaType { get; set; }
        /// <summary>
        /// The concrete schema type this import model works with, fixed by the generic subclass.
        /// </summary>
        public abstract Type ForType { get; }

        protected VMDirectory_Import() {
        }

        public abstract void ForGroupsQuery(DirectorySchema schema);

        public abstract void ForUsersQuery(DirectorySchema schema);

        public abstract void ApplyToQuery(DirectoryQuery query);
    }

    public abstract class VMDirectory_Import<TSchemaObject> : VMDirectory_Import where TSchemaObject : DirectorySchema {
        public sealed override Type ForType {
            get { return typeof (TSchemaObject); }
        }

        protected VMDirectory_Import() {
        }

        protected abstract void ApplyGroupsQueryFromSchema(TSchemaObject schema);

        protected abstract void ApplyUsersQueryFromSchema(TSchemaObject schema);

        public sealed override void ForGroupsQuery(DirectorySchema schema) {
            // The cast throws if the schema passed in is not a TSchemaObject.
            ApplyGroupsQueryFromSchema((TSchemaObject)schema);
        }

        public sealed override void ForUsersQuery(DirectorySchema schema) {
            ApplyUsersQueryFromSchema((TSchemaObject)schema);
        }

        /// <summary>
        /// A null Filter leaves the query's existing filters alone. Otherwise the filters are
        /// cleared and only valid rows are added, so all-blank rows give a query with no filters.
        /// </summary>
        public override void ApplyToQuery(DirectoryQuery query) {
            if (Filter != null) {
                query.ClearFilters();
                foreach (var kvp in Filter.Where(f => f.IsValidFilter()).Select(f => f.ToModel())) {
                    query.AddFilter(kvp.Key, kvp.Value);
                }
            }
        }
    }
}
