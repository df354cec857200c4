/*
 * Exposes template, template-content and identity entities (users, roles, user policies, user
 * options and user directories) through typed reader and writer interfaces. Each interface member
 * forwards to a generic operation inherited from TypedWriter, with the type argument fixed to the
 * entity's interface. Reads come back as LINQ queryables, NHibernate criteria, read-only lists,
 * bools, long counts, single entities or proxies by Guid. Writes cover create, update, save,
 * merge, delete, by-id delete and table locks, each with AndFlush variants. No member here holds
 * state or adds logic, so behaviour on null, missing or duplicate input is whatever the inherited
 * operation does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;
using MelveTec.Typed;

namespace BelriZo.Business.Data
{
    internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
    {
		/// <summary>
		/// Locks the table behind ITemplate, not template content, at Read level. Callers that need
		/// a stronger level use the overload below that takes a TableLockLevel.
		/// </summary>
		void IBelriZoModelWriter.LockTemplateTable()
		{
			Lock<BelriZo.Business.Data.ITemplate>(TableLockLevel.Read);
		}

		/// <summary>
		/// Passes the caller's level through unchanged, so the parameterless overload above is the
		/// same as calling this one with TableLockLevel.Read.
		/// </summary>
		void IBelriZoModelWriter.LockTemplateTable(MelveTec.TableLockLevel lockLevel)
		{
			Lock<BelriZo.Business.Data.ITemplate>(lockLevel);
		}

		/// <summary>
		/// Every member below is an explicit interface implementation, so it can be reached only
		/// through an IBelriZoModelReaderBase, IBelriZoModelReader, IBelriZoModelWriterBase or
		/// IBelriZoModelWriter reference, never on the class type itself. Each getter builds a
		/// fresh queryable on each access, and nothing runs against the database until it is
		/// enumerated.
		/// </summary>
		IQueryable<BelriZo.Business.Data.ITemplateContent> IBelriZoModelReaderBase.TemplateContents
		{
			get { return Linq<BelriZo.Business.Data.ITemplateContent>(); }
		}

		/// <summary>
		/// Returns an NHibernate ICriteria rooted at ITemplateContent. The caller adds
		/// restrictions, ordering and paging, and no query runs until the caller lists the criteria
		/// or asks it for a unique result.
		/// </summary>
		NHibernate.ICriteria IBelriZoModelReaderBase.TemplateContentCriteriaQuery()
		{
			return Criteria<BelriZo.Business.Data.ITemplateContent>();
		}

		/// <summary>
		/// Takes no filter, so the result is whatever the inherited List yields for the type,
		/// gathered into one read-only list. To narrow it, filter through TemplateContents or the
		/// criteria query before materialising.
		/// </summary>
		IReadOnlyList<BelriZo.Business.Data.ITemplateContent> IBelriZoModelReaderBase.ListTemplateContents()
		{
			return List<BelriZo.Business.Data.ITemplateContent>();
		}

		/// <summary>
		/// Returns a bool, while CountTemplateContents below returns a long total. Neither takes a
		/// filter.
		/// </summary>
		bool IBelriZoModelReaderBase.AnyTemplateContents()
		{
			return Any<BelriZo.Business.Data.ITemplateContent>();
		}

		/// <summary>
		/// The count is a long, so a caller storing it in an int needs an explicit conversion.
		/// </summary>
		long IBelriZoModelReaderBase.CountTemplateContents()
		{
			return Count<BelriZo.Business.Data.ITemplateContent>();
		}

		/// <summary>
		/// This overload takes neither an id nor a filter. Which row it returns, and what happens
		/// with zero or several rows, is left entirely to the inherited Single.
		/// </summary>
		BelriZo.Business.Data.ITemplateContent IBelriZoModelReaderBase.SingleTemplateContent()
		{
			return Single<BelriZo.Business.Data.ITemplateContent>();
		}

		/// <summary>
		/// Looks up by Guid through the inherited Single. SingleOrDefaultTemplateContent below
		/// sends the same id to the OrDefault variant instead.
		/// </summary>
		BelriZo.Business.Data.ITemplateContent IBelriZoModelReaderBase.SingleTemplateContent(System.Guid id)
		{
			return Single<BelriZo.Business.Data.ITemplateContent>(id);
		}

		/// <summary>
		/// Callers using this variant should be ready for a null result, since null is the default
		/// of the interface return type.
		/// </summary>
		BelriZo.Business.Data.ITemplateContent IBelriZoModelReaderBase.SingleOrDefaultTemplateContent(System.Guid id)
		{
			return SingleOrDefault<BelriZo.Business.Data.ITemplateContent>(id);
		}

		/// <summary>
		/// Asks the base for a new ITemplateContent instance. Nothing here passes it to Create,
		/// Save or Merge, so that step is left to the caller.
		/// </summary>
		BelriZo.Business.Data.ITemplateContent IBelriZoModelReaderBase.NewTemplateContent()
		{
			return New<BelriZo.Business.Data.ITemplateContent>();
		}

		/// <summary>
		/// Declared on IBelriZoModelReader rather than the base reader, so only holders of the
		/// wider interface can request proxies. The Guid goes straight to the inherited GetProxy.
		/// </summary>
		BelriZo.Business.Data.ITemplateContent IBelriZoModelReader.TemplateContentProxy(System.Guid id)
		{
			return GetProxy<BelriZo.Business.Data.ITemplateContent>(id);
		}

		/// <summary>
		/// Create, Update and Delete come from the base writer interface. The id and Flush variants
		/// below come from IBelriZoModelWriter, which splits the same operations across two
		/// interfaces.
		/// </summary>
		void IBelriZoModelWriterBase.Create(global::Pleasant.Templating.ITemplateContent entity)
		{
			// The parameter is typed as Pleasant.Templating.ITemplateContent, not the
			// BelriZo.Business.Data interface the reader members use, so overload resolution picks
			// whichever inherited Create accepts that type. The call cannot recurse, because an
			// explicit interface member is never reachable by its simple name inside the class.
			Create(entity);
		}

		void IBelriZoModelWriterBase.Update(global::Pleasant.Templating.ITemplateContent entity)
		{
			// Like the Create above, this takes the Pleasant.Templating interface. Delete below
			// does the same.
			Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(global::Pleasant.Templating.ITemplateContent entity)
		{
			// Deletes by entity reference. DeleteTemplateContentById below removes an entity by
			// Guid alone.
			Delete(entity);
		}

		void IBelriZoModelWriterBase.DeleteTemplateContentById(System.Guid id)
		{
			// The type argument must be written out because a bare Guid carries no entity type
			// from which it could be inferred.
			DeleteById<BelriZo.Business.Data.ITemplateContent>(id);
		}

		void IBelriZoModelWriter.Create(BelriZo.Business.Data.ITemplateContent entity, System.Guid id)
		{
			// Passes the caller's Guid on to the inherited two-argument Create, so the identifier
			// comes from the caller rather than from whatever the single-argument form uses.
			Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ITemplateContent entity)
		{
			// The AndFlush variants differ from their plain counterparts only in which inherited
			// method they call. This class adds no flush of its own.
			CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ITemplateContent entity, System.Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.ITemplateContent entity)
		{
			UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(BelriZo.Business.Data.ITemplateContent entity)
		{
			// Save exists only on IBelriZoModelWriter, not on the base writer. Its behaviour is
			// entirely that of the inherited Save.
			Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.ITemplateContent entity)
		{
			SaveAndFlush(entity);
		}

		BelriZo.Business.Data.ITemplateContent IBelriZoModelWriter.Merge(BelriZo.Business.Data.ITemplateContent entity)
		{
			// The inherited Merge's result is returned rather than discarded, so callers can carry
			// on with that instance instead of the argument they passed in.
			return Merge(entity);
		}

		BelriZo.Business.Data.ITemplateContent IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.ITemplateContent entity)
		{
			return MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.ITemplateContent entity)
		{
			DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteTemplateContentByIdAndFlush(System.Guid id)
		{
			// Combines by-id deletion with the flushing variant. As with
			// DeleteTemplateContentById, the explicit type argument names the entity.
			DeleteByIdAndFlush<BelriZo.Business.Data.ITemplateContent>(id);
		}

		void IBelriZoModelWriter.LockTemplateContentTable()
		{
			// Read is the fixed level for the parameterless lock, the same as LockTemplateTable at
			// the top.
			Lock<BelriZo.Business.Data.ITemplateContent>(TableLockLevel.Read);
		}

		void IBelriZoModelWriter.LockTemplateContentTable(MelveTec.TableLockLevel lockLevel)
		{
			Lock<BelriZo.Business.Data.ITemplateContent>(lockLevel);
		}

		/// <summary>
		/// The identity-model members follow the same pattern as the template members above, typed
		/// to BeltaTor.Model and its interfaces. One writer can serve both the BelriZo and
		/// identity contracts over the same session.
		/// </summary>
		IQueryable<BeltaTor.Model.IUser> BeltaTor.Model.IIdentityModelReaderBase.Users
		{
			get { return Linq<BeltaTor.Model.IUser>(); }
		}

		/// <summary>
		/// Each identity criteria query is rooted at its own entity interface. A criteria object
		/// for users cannot be reused to query roles or policies.
		/// </summary>
		NHibernate.ICriteria BeltaTor.Model.IIdentityModelReaderBase.UserCriteriaQuery()
		{
			return Criteria<BeltaTor.Model.IUser>();
		}

		IReadOnlyList<BeltaTor.Model.IUser> BeltaTor.Model.IIdentityModelReaderBase.ListUsers()
		{
			// The returned IReadOnlyList exposes no add or remove, so changing which users exist
			// goes through Create and Delete, not through this list.
			return List<BeltaTor.Model.IUser>();
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyUsers()
		{
			return Any<BeltaTor.Model.IUser>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountUsers()
		{
			// Returns a long, like every other Count member in this class.
			return Count<BeltaTor.Model.IUser>();
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReaderBase.SingleUser()
		{
			return Single<BeltaTor.Model.IUser>();
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReaderBase.SingleUser(System.Guid id)
		{
			// The Guid overload picks a user by id. The parameterless SingleUser above leaves
			// selection entirely to the inherited Single.
			return Single<BeltaTor.Model.IUser>(id);
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReaderBase.SingleOrDefaultUser(System.Guid id)
		{
			return SingleOrDefault<BeltaTor.Model.IUser>(id);
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReaderBase.NewUser()
		{
			// As with NewTemplateContent, the instance returned here is not handed to any write
			// method by this class.
			return New<BeltaTor.Model.IUser>();
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReader.UserProxy(System.Guid id)
		{
			// Requires the wider IIdentityModelReader. Callers holding only
			// IIdentityModelReaderBase cannot reach proxies.
			return GetProxy<BeltaTor.Model.IUser>(id);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Create(BeltaTor.Model.IUser entity)
		{
			// Unlike the template-content Create, this takes the same BeltaTor.Model interface the
			// user reader members return, so one type flows through both reads and writes.
			Create(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Update(BeltaTor.Model.IUser entity)
		{
			Update(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Delete(BeltaTor.Model.IUser entity)
		{
			Delete(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.DeleteUserById(System.Guid id)
		{
			// The explicit type argument routes the Guid to the user entity. The same Guid passed
			// to DeleteRoleById would target the role entity instead.
			DeleteById<BeltaTor.Model.IUser>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.Create(BeltaTor.Model.IUser entity, System.Guid id)
		{
			// The caller's Guid is passed through to the two-argument Create. The same id overload
			// exists for roles, user policies, user options and user directories.
			Create(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUser entity)
		{
			CreateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUser entity, System.Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUser entity)
		{
			UpdateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Save(BeltaTor.Model.IUser entity)
		{
			Save(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUser entity)
		{
			SaveAndFlush(entity);
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelWriter.Merge(BeltaTor.Model.IUser entity)
		{
			// Returns the inherited Merge's result, so callers should continue with the returned
			// user rather than the argument.
			return Merge(entity);
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUser entity)
		{
			return MergeAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUser entity)
		{
			DeleteAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteUserByIdAndFlush(System.Guid id)
		{
			DeleteByIdAndFlush<BeltaTor.Model.IUser>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserTable()
		{
			// Locks are per entity type. This locks only the user entity, and roles, policies,
			// options and directories each need their own lock call.
			Lock<BeltaTor.Model.IUser>(TableLockLevel.Read);
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserTable(MelveTec.TableLockLevel lockLevel)
		{
			Lock<BeltaTor.Model.IUser>(lockLevel);
		}

		IQueryable<BeltaTor.Model.IRole> BeltaTor.Model.IIdentityModelReaderBase.Roles
		{
			get { return Linq<BeltaTor.Model.IRole>(); }
		}

		NHibernate.ICriteria BeltaTor.Model.IIdentityModelReaderBase.RoleCriteriaQuery()
		{
			return Criteria<BeltaTor.Model.IRole>();
		}

		IReadOnlyList<BeltaTor.Model.IRole> BeltaTor.Model.IIdentityModelReaderBase.ListRoles()
		{
			return List<BeltaTor.Model.IRole>();
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyRoles()
		{
			return Any<BeltaTor.Model.IRole>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountRoles()
		{
			// Counts roles alone, independent of users or any link between the two.
			return Count<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReaderBase.SingleRole()
		{
			return Single<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReaderBase.SingleRole(System.Guid id)
		{
			return Single<BeltaTor.Model.IRole>(id);
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReaderBase.SingleOrDefaultRole(System.Guid id)
		{
			return SingleOrDefault<BeltaTor.Model.IRole>(id);
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReaderBase.NewRole()
		{
			return New<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReader.RoleProxy(System.Guid id)
		{
			// Forwards the Guid to GetProxy with the type fixed to IRole. The result is typed as
			// the role interface, whatever the base builds.
			return GetProxy<BeltaTor.Model.IRole>(id);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Create(BeltaTor.Model.IRole entity)
		{
			Create(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Update(BeltaTor.Model.IRole entity)
		{
			Update(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Delete(BeltaTor.Model.IRole entity)
		{
			Delete(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.DeleteRoleById(System.Guid id)
		{
			// Role deletion by id follows the same explicit-type-argument rule as the user and
			// template-content versions.
			DeleteById<BeltaTor.Model.IRole>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.Create(BeltaTor.Model.IRole entity, System.Guid id)
		{
			Create(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IRole entity)
		{
			CreateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IRole entity, System.Guid id)
		{
			// Combines a caller-supplied Guid with the flushing create.
			CreateAndFlush(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IRole entity)
		{
			UpdateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Save(BeltaTor.Model.IRole entity)
		{
			Save(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IRole entity)
		{
			SaveAndFlush(entity);
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelWriter.Merge(BeltaTor.Model.IRole entity)
		{
			return Merge(entity);
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IRole entity)
		{
			// Like Merge, hands back the inherited result instead of discarding it.
			return MergeAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IRole entity)
		{
			DeleteAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteRoleByIdAndFlush(System.Guid id)
		{
			DeleteByIdAndFlush<BeltaTor.Model.IRole>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.LockRoleTable()
		{
			// Defaults to Read. Pass a TableLockLevel to the overload below for anything else.
			Lock<BeltaTor.Model.IRole>(TableLockLevel.Read);
		}

		void BeltaTor.Model.IIdentityModelWriter.LockRoleTable(MelveTec.TableLockLevel lockLevel)
		{
			Lock<BeltaTor.Model.IRole>(lockLevel);
		}

		IQueryable<BeltaTor.Model.IUserPolicy> BeltaTor.Model.IIdentityModelReaderBase.UserPolicies
		{
			// The collection member is plural (UserPolicies) while single-entity members use
			// UserPolicy. Both names refer to the same IUserPolicy type.
			get { return Linq<BeltaTor.Model.IUserPolicy>(); }
		}

		NHibernate.ICriteria BeltaTor.Model.IIdentityModelReaderBase.UserPolicyCriteriaQuery()
		{
			return Criteria<BeltaTor.Model.IUserPolicy>();
		}

		IReadOnlyList<BeltaTor.Model.IUserPolicy> BeltaTor.Model.IIdentityModelReaderBase.ListUserPolicies()
		{
			// Returns the unfiltered policy list in read-only form. Filter through UserPolicies or
			// the criteria query for a subset.
			return List<BeltaTor.Model.IUserPolicy>();
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyUserPolicies()
		{
			return Any<BeltaTor.Model.IUserPolicy>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountUserPolicies()
		{
			return Count<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReaderBase.SingleUserPolicy()
		{
			return Single<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReaderBase.SingleUserPolicy(System.Guid id)
		{
			return Single<BeltaTor.Model.IUserPolicy>(id);
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReaderBase.SingleOrDefaultUserPolicy(System.Guid id)
		{
			// Null is possible here, as with the other SingleOrDefault members.
			return SingleOrDefault<BeltaTor.Model.IUserPolicy>(id);
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReaderBase.NewUserPolicy()
		{
			return New<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReader.UserPolicyProxy(System.Guid id)
		{
			return GetProxy<BeltaTor.Model.IUserPolicy>(id);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Create(BeltaTor.Model.IUserPolicy entity)
		{
			Create(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Update(BeltaTor.Model.IUserPolicy entity)
		{
			Update(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserPolicy entity)
		{
			Delete(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.DeleteUserPolicyById(System.Guid id)
		{
			// Removes a policy by Guid, with IUserPolicy named explicitly as the type argument.
			DeleteById<BeltaTor.Model.IUserPolicy>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.Create(BeltaTor.Model.IUserPolicy entity, System.Guid id)
		{
			Create(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			CreateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserPolicy entity, System.Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			UpdateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Save(BeltaTor.Model.IUserPolicy entity)
		{
			Save(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			SaveAndFlush(entity);
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelWriter.Merge(BeltaTor.Model.IUserPolicy entity)
		{
			return Merge(entity);
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			return MergeAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			DeleteAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteUserPolicyByIdAndFlush(System.Guid id)
		{
			DeleteByIdAndFlush<BeltaTor.Model.IUserPolicy>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserPolicyTable()
		{
			// Locks only the policy entity at Read level.
			Lock<BeltaTor.Model.IUserPolicy>(TableLockLevel.Read);
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserPolicyTable(MelveTec.TableLockLevel lockLevel)
		{
			Lock<BeltaTor.Model.IUserPolicy>(lockLevel);
		}

		IQueryable<BeltaTor.Model.IUserOptions> BeltaTor.Model.IIdentityModelReaderBase.UserOptions
		{
			// Here the collection property and the entity share the name UserOptions, so the List,
			// Any and Count members below reuse it where other entities switch to a plural form.
			get { return Linq<BeltaTor.Model.IUserOptions>(); }
		}

		NHibernate.ICriteria BeltaTor.Model.IIdentityModelReaderBase.UserOptionsCriteriaQuery()
		{
			return Criteria<BeltaTor.Model.IUserOptions>();
		}

		IReadOnlyList<BeltaTor.Model.IUserOptions> BeltaTor.Model.IIdentityModelReaderBase.ListUserOptions()
		{
			// Same shape as ListUsers, typed to IUserOptions.
			return List<BeltaTor.Model.IUserOptions>();
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyUserOptions()
		{
			return Any<BeltaTor.Model.IUserOptions>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountUserOptions()
		{
			return Count<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelReaderBase.SingleUserOptions()
		{
			return Single<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelReaderBase.SingleUserOptions(System.Guid id)
		{
			return Single<BeltaTor.Model.IUserOptions>(id);
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelReaderBase.SingleOrDefaultUserOptions(System.Guid id)
		{
			return SingleOrDefault<BeltaTor.Model.IUserOptions>(id);
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelReaderBase.NewUserOptions()
		{
			// Returns a new options instance from the base. Persisting it is left to the caller.
			return New<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelReader.UserOptionsProxy(System.Guid id)
		{
			return GetProxy<BeltaTor.Model.IUserOptions>(id);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Create(BeltaTor.Model.IUserOptions entity)
		{
			Create(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Update(BeltaTor.Model.IUserOptions entity)
		{
			Update(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserOptions entity)
		{
			Delete(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.DeleteUserOptionsById(System.Guid id)
		{
			// The explicit IUserOptions type argument ties the Guid to options rather than to the
			// user they may belong to.
			DeleteById<BeltaTor.Model.IUserOptions>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.Create(BeltaTor.Model.IUserOptions entity, System.Guid id)
		{
			Create(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			CreateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserOptions entity, System.Guid id)
		{
			CreateAndFlush(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			UpdateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Save(BeltaTor.Model.IUserOptions entity)
		{
			Save(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			// Flushing counterpart of Save for options. Its behaviour comes from the inherited
			// SaveAndFlush.
			SaveAndFlush(entity);
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelWriter.Merge(BeltaTor.Model.IUserOptions entity)
		{
			return Merge(entity);
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			return MergeAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			DeleteAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteUserOptionsByIdAndFlush(System.Guid id)
		{
			DeleteByIdAndFlush<BeltaTor.Model.IUserOptions>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserOptionsTable()
		{
			Lock<BeltaTor.Model.IUserOptions>(TableLockLevel.Read);
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserOptionsTable(MelveTec.TableLockLevel lockLevel)
		{
			Lock<BeltaTor.Model.IUserOptions>(lockLevel);
		}

		IQueryable<BeltaTor.Model.IUserDirectory> BeltaTor.Model.IIdentityModelReaderBase.UserDirectories
		{
			// Exposes user directories as a queryable, like the other identity entities.
			get { return Linq<BeltaTor.Model.IUserDirectory>(); }
		}

		NHibernate.ICriteria BeltaTor.Model.IIdentityModelReaderBase.UserDirectoryCriteriaQuery()
		{
			return Criteria<BeltaTor.Model.IUserDirectory>();
		}

		IReadOnlyList<BeltaTor.Model.IUserDirectory> BeltaTor.Model.IIdentityModelReaderBase.ListUserDirectories()
		{
			// The result is typed as a read-only list of IUserDirectory.
			return List<BeltaTor.Model.IUserDirectory>();
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyUserDirectories()
		{
			return Any<BeltaTor.Model.IUserDirectory>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountUserDirectories()
		{
			return Count<BeltaTor.Model.IUserDirectory>();
		}

		BeltaTor.Model.IUserDirectory BeltaTor.Model.IIdentityModelReaderBase.SingleUserDirectory()
		{
			return Single<BeltaTor.Model.IUserDirectory>();
		}

		BeltaTor.Model.IUserDirectory BeltaTor.Model.IIdentityModelReaderBase.SingleUserDirectory(System.Guid id)
		{
			// Looks a directory up by Guid through the inherited Single.
			return Single<BeltaTor.Model.IUserDirectory>(id);
		}

		BeltaTor.Model.IUserDirectory BeltaTor.Model.IIdentityModelReaderBase.SingleOrDefaultUserDirectory(System.Guid id)
		{
			return SingleOrDefault<BeltaTor.Model.IUserDirectory>(id);
		}

		BeltaTor.Model.IUserDirectory BeltaTor.Model.IIdentityModelReaderBase.NewUserDirectory()
		{
			return New<BeltaTor.Model.IUserDirectory>();
		}

		BeltaTor.Model.IUserDirectory BeltaTor.Model.IIdentityModelReader.UserDirectoryProxy(System.Guid id)
		{
			return GetProxy<BeltaTor.Model.IUserDirectory>(id);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Create(BeltaTor.Model.IUserDirectory entity)
		{
			// Takes the BeltaTor.Model directory interface, matching the type the reader members
			// return.
			Create(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Update(BeltaTor.Model.IUserDirectory entity)
		{
			Update(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserDirectory entity)
		{
			Delete(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.DeleteUserDirectoryById(System.Guid id)
		{
			// Removes a directory by Guid alone, with IUserDirectory named as the type argument.
			DeleteById<BeltaTor.Model.IUserDirectory>(id);
		}

		void BeltaTor.Model.IIdentityModelWriter.Create(BeltaTor.Model.IUserDirectory entity, System.Guid id)
		{
			Create(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserDirectory entity)
		{
			CreateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserDirectory entity, System.Guid id)
		{
			// Supplies both the entity and the caller's Guid to the inherited flushing create.
			CreateAndFlush(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUserDirectory entity)
		{
			UpdateAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Save(BeltaTor.Model.IUserDirectory entity)
		{
			Save(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUserDirectory entity)
		{
			// The last directory member. Like the others, it forwards the entity unchanged and
			// adds nothing of its own.
			SaveAndFlush(entity);
		}
    }
}
