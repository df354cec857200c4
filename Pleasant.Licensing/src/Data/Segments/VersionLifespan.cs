/*
 * Stores an optional ceiling version in a DataBlock and checks installed versions against it. The
 * Allow methods set the ceiling relative to a starting version or remove it entirely. IsValidFor
 * accepts any version below the ceiling, or any version when no ceiling is stored.
 */
using System;

namespace Pleasant.Licensing.Data.Segments
{
    public class VersionLifespan : DataSegment
    {
        public const string ExpiryKey = "LifespanVersionExpiry";

        private Version ExpiryVersion
        {
            get { return Getter(ExpiryKey, Version.Parse); }
            // The ceiling is written with all four parts, so Version.Parse reads back an equal
            // value.
            set { Setter(ExpiryKey, value, v => v.ToString(4)); }
        }

        public void AllowMajorUpdates()
        {
            ExpiryVersion = null;
        }
        public void AllowMinorUpdates(Version fromVersion)
        {
            ExpiryVersion = new Version(fromVersion.Major + 1, 0, 0, 0);
        }

        public void AllowBuildUpdates(Version fromVersion)
        {
            ExpiryVersion = new Version(fromVersion.Major, fromVersion.Minor + 1, 0, 0);
        }
        
        public void AllowNoUpdates(Version fromVersion)
        {
            ExpiryVersion = new Version(fromVersion.Major, fromVersion.Minor, fromVersion.Build + 1, 0);
        }

        public bool IsValidFor(Version installedVersion)
        {
            var sanitizedVersion = new Version(
                installedVersion.Major,
                installedVersion.Minor,
                (installedVersion.Build >= 0) ? installedVersion.Build : 0,
                (installedVersion.Revision >= 0) ? installedVersion.Revision : 0);
            var allowableVersion = ExpiryVersion;
            return (allowableVersion == null) || (sanitizedVersion < allowableVersion);
        }

    }
}
