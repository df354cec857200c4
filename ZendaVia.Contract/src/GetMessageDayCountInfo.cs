/*
 * Pairs a date with an integer count; IChatAdminContract.GetExternalUserGetMessageCounts returns a
 * sequence of these for one external user GUID.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public class GetMessageDayCountInfo
    {
        public GetMessageDayCountInfo(DateTimeOffset date, int count)
        {
            Date = date;
            Count = count;
        }

        [DataMember]
        public DateTimeOffset Date { get; set; }
        [DataMember]
        public int Count { get; set; }
    }
}
