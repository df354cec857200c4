/*
 * Carries one IP filter rule, made of an Id, an allow or deny style action and an IP range,
 * between the stored model and the business layer. FromDataModel returns null for a null model.
 * CopyToModel writes back only Action and IpRange and leaves the model's Id unchanged.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business.Policies
{
    public class IpFilterPolicy
    {
        public Guid Id { get; set; }

        public IpFilteringAction Action { get; set; }

        public string IpRange { get; set; }

        public static IpFilterPolicy FromDataModel(IIpFilteringPolicy model)
        {
            if (model == null)
            {
                return null;
            }

            return new IpFilterPolicy()
            {
                Id = model.Id,
                Action = model.Action,
                IpRange = model.IpRange
            };
        }

        internal void CopyToModel(IIpFilteringPolicy model)
        {
            model.Action = this.Action;
            model.IpRange = this.IpRange;
        }
    }
}
