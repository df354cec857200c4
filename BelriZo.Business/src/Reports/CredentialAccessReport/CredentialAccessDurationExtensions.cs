/*
 * Tells which duration kinds carry a custom start or end date and formats such a date in roundtrip
 * form. When the kind carries no date of that sort the formatter returns null, so callers can
 * always pass a date value and an unused one is dropped.
 */
using System;

namespace BelriZo.Business.Reports.CredentialAccessReport
{
    public static class CredentialAccessDurationExtensions
    {
        public static bool HasStartDate(this CredentialAccessDuration d)
        {
            return d == CredentialAccessDuration.CustomStartOnly
                   || d == CredentialAccessDuration.CustomStartAndEnd;
        }

        public static bool HasEndDate(this CredentialAccessDuration d)
        {
            return d == CredentialAccessDuration.CustomStartAndEnd;
        }

        /// <summary>
        /// CustomStartOnly gives a formatted start but a null end; CustomStartAndEnd gives both.
        /// </summary>
        public static string ToRoundtripStart(this CredentialAccessDuration d, DateTimeOffset dto)
        {
            if (!d.HasStartDate()) {return null;}
            return TimeHelper.ToRoundtrip(dto);
        }

        public static string ToRoundtripEnd(this CredentialAccessDuration d, DateTimeOffset dto)
        {
            if (!d.HasEndDate()) {return null;}
            return TimeHelper.ToRoundtrip(dto);
        }
    }
}
