/*
 * Lists this namespace's model classes and pairs each model interface with the class that
 * implements it. Both methods build a new array on every call, so a caller can change the result
 * without affecting later calls.
 */
using System;
using System.Collections.Generic;
using BelriZo.Data;

namespace BelriZo.Data
{
	public class BelriZoModelHelper {
		public static Type[] GetTypes() {
			return new Type[] {
				typeof(AssignedPermission),
typeof(Credential),
typeof(CredentialGroup),
typeof(CustomApplicationField),
typeof(CustomField),
typeof(CustomUserField),
typeof(MasterKey),
typeof(Role),
typeof(User)
			};
		}
		/// <summary>
		/// Twelve pairs, keyed by interface. AssignedPermission, Role and User each appear twice,
		/// once for the local interface and once for the Pleasant.Users interface of the same name.
		/// The keys are unique but the values are not.
		/// </summary>
		public static IEnumerable<KeyValuePair<Type,Type>> GetConcreteTypeMap() {
			return new KeyValuePair<Type,Type>[] {
				new KeyValuePair<Type,Type>(typeof(IAssignedPermission), typeof(AssignedPermission)),
new KeyValuePair<Type,Type>(typeof(Pleasant.Users.IAssignedPermission), typeof(AssignedPermission)),
new KeyValuePair<Type,Type>(typeof(ICredential), typeof(Credential)),
new KeyValuePair<Type,Type>(typeof(ICredentialGroup), typeof(CredentialGroup)),
new KeyValuePair<Type,Type>(typeof(ICustomApplicationField), typeof(CustomApplicationField)),
new KeyValuePair<Type,Type>(typeof(ICustomField), typeof(CustomField)),
new KeyValuePair<Type,Type>(typeof(ICustomUserField), typeof(CustomUserField)),
new KeyValuePair<Type,Type>(typeof(IMasterKey), typeof(MasterKey)),
new KeyValuePair<Type,Type>(typeof(IRole), typeof(Role)),
new KeyValuePair<Type,Type>(typeof(Pleasant.Users.IRole), typeof(Role)),
new KeyValuePair<Type,Type>(typeof(IUser), typeof(User)),
new KeyValuePair<Type,Type>(typeof(Pleasant.Users.IUser), typeof(User))
			};
		}
	}
}
