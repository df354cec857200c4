/*
 * Gathers the identity model's entity classes, their interface bindings and their relations into
 * one ModelInformation. GetModelInfo calls the four static builders and passes their results to
 * the constructor in the order types, audit tables, concrete map, relations. Each call builds new
 * arrays, so callers never share an instance. GetAuditTables returns an empty array, and it is
 * private, so it is reached only through GetModelInfo.
 */
using System;
using System.Collections.Generic;
using SelviTia.Support;

namespace BeltaTor.Model {
    public class IdentityModelHelper {
        public static Type[] GetTypes() {
            return new []{
                typeof(Role), 
                typeof(User), 
                typeof(UserDirectory), 
                typeof(UserInfo), 
                typeof(UserOptions), 
                typeof(UserPolicy), 
            };
        }

        /// <summary>
        /// Each of the six interfaces maps to exactly one class, and every class here also appears
        /// in GetTypes, so the two lists must be edited together.
        /// </summary>
        public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap() {
            return new []{
                new KeyValuePair<Type, Type>(typeof(IRole),typeof(Role)), 
                new KeyValuePair<Type, Type>(typeof(IUser),typeof(User)), 
                new KeyValuePair<Type, Type>(typeof(IUserDirectory),typeof(UserDirectory)), 
                new KeyValuePair<Type, Type>(typeof(IUserInfo),typeof(UserInfo)), 
                new KeyValuePair<Type, Type>(typeof(IUserOptions),typeof(UserOptions)), 
                new KeyValuePair<Type, Type>(typeof(IUserPolicy),typeof(UserPolicy)), 
            };
        }

        static Type[] GetAuditTables() {
            return new Type[]{
            };
        }

        /// <summary>
        /// Role appears in three many-to-one relations and two many-to-many ones, one of them with
        /// itself through ParentRoles and ChildRoles. User and Role each reach UserDirectory under
        /// the same name, Directory. Every entry passes false as its last argument.
        /// </summary>
        public static IEnumerable<RelationInfo> GetAuditRelationInfo() {
            return new []{
                new RelationInfo(typeof(Role), typeof(UserOptions), RelationTypeEnum.ManyToOne, "UserOptions", "InitialRoles", false), 
                new RelationInfo(typeof(UserOptions), typeof(UserPolicy), RelationTypeEnum.ManyToOne, "DefaultPolicy", "UserOptions", false), 
                new RelationInfo(typeof(Role), typeof(UserPolicy), RelationTypeEnum.ManyToOne, "Policy", "Roles", false), 
                new RelationInfo(typeof(User), typeof(UserPolicy), RelationTypeEnum.ManyToOne, "DirectPolicy", "Users", false), 
                new RelationInfo(typeof(User), typeof(UserDirectory), RelationTypeEnum.ManyToOne, "Directory", "Users", false), 
                new RelationInfo(typeof(Role), typeof(UserDirectory), RelationTypeEnum.ManyToOne, "Directory", "Roles", false), 
                new RelationInfo(typeof(Role), typeof(Role), RelationTypeEnum.ManyToMany, "ParentRoles", "ChildRoles", false), 
                new RelationInfo(typeof(User), typeof(Role), RelationTypeEnum.ManyToMany, "DirectRoles", "DirectUsers", false), 
            };
        }

        /// <summary>
        /// The argument order must match the ModelInformation constructor, because the two middle
        /// arguments differ in type but the outer two are plain collections.
        /// </summary>
        public static ModelInformation GetModelInfo() {
            return new ModelInformation(
                GetTypes(),
                GetAuditTables(),
                GetConcreteTypeMap(),
                GetAuditRelationInfo());
        }
    }
}
