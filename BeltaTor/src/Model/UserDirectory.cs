/*
 * Persisted directory entity whose name and alias setters trim input, plus static lookups that
 * match a directory by name or alias regardless of case.
 */
using Castle.ActiveRecord;
using MelveTec;
using System;
using System.Linq;


namespace BeltaTor.Model
{
    [ActiveRecord(Lazy = true)]
    public class UserDirectory : UserDirectoryBase
    {
        public override string Name
        {
            get => base.Name;
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                base.Name = value;
            }
        }

        public override string Alias
        {
            get => base.Alias;
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                base.Alias = value;
            }
        }

        public static IUserDirectory FindByName(string name)
        {
            // Null and empty input throw, but whitespace-only input passes and trims to an empty
            // string. It then matches only a directory whose name lowercases to empty.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Both sides are lowercased invariantly, so " Corp " matches a stored "CORP". The
            // first match is returned, or null when there is none.
            name = name.Trim().ToLowerInvariant();
            using var scope = new DataScope(RepoSource.Inherit<IUserDirectory>());
            return scope.Repository.Linq<IUserDirectory>().FirstOrDefault(x => x.Name.ToLowerInvariant() == name);
        }

        public static IUserDirectory FindByAlias(string alias)
        {
            if (string.IsNullOrEmpty(alias))
            {
                throw new ArgumentNullException(nameof(alias));
            }

            // Same trimming, lowercasing and first-match rule as FindByName, applied to the alias.
            alias = alias.Trim().ToLowerInvariant();
            using var scope = new DataScope(RepoSource.Inherit<IUserDirectory>());
            return scope.Repository.Linq<IUserDirectory>().FirstOrDefault(x => x.Alias.ToLowerInvariant() == alias);
        }
    }
}
