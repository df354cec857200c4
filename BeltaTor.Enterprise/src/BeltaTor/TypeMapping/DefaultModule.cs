/*
 * Registers each bulk user and role action interface against its concrete class in the given type
 * mapping collection, so the dependency container can resolve them. Level returns a new
 * DefaultModuleLevel on every read, and the debug build adds no mappings.
 */
namespace BeltaTor.TypeMapping
{
    using Pleasant.DependencyInjection;
    using BeltaTor.Enterprise.BulkActions;
    
    public class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level { get { return new DefaultModuleLevel(); } }
        
        public void Build(TypeMappingCollection typeMappings)
        {
            // Fourteen registrations follow, each pairing an interface with the class of the
            // matching name; SyncRoles below is the implementation behind ISyncRoles.
            typeMappings.Register<IAddRolesToUsers, AddRolesToUsers>();
            typeMappings.Register<IRemoveRolesFromUsers, RemoveRolesFromUsers>();
            typeMappings.Register<IDeleteUsers, DeleteUsers>();
            typeMappings.Register<IModifyUsers, ModifyUsers>();
            typeMappings.Register<ISetPolicies, SetPolicies>();
            typeMappings.Register<ISyncUsers, SyncUsers>();
            typeMappings.Register<IDeleteRoles, DeleteRoles>();
            typeMappings.Register<IAddUsersToRoles, AddUsersToRoles>();
            typeMappings.Register<IRemoveUsersFromRoles, RemoveUsersFromRoles>();
            typeMappings.Register<IAddPermissions, AddPermissions>();
            typeMappings.Register<IRemovePermissions, RemovePermissions>();
            typeMappings.Register<IAddSubRolesToRoles, AddSubRolesToRoles>();
            typeMappings.Register<IRemoveSubRolesFromRoles, RemoveSubRolesFromRoles>();
            typeMappings.Register<ISyncRoles, SyncRoles>();
        }
        
        /// <summary>
        /// Empty on purpose of the code as shown: debug builds get exactly the mappings made in
        /// Build.
        /// </summary>
        public void BuildDebug(TypeMappingCollection typeMappings) {}
    }
}
