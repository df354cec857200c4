/*
 * MVC controller for tag data, with the PermitAuthenticatedUsers attribute on the class. One
 * action returns every visible tag as JSON. The other renders the "CredentialListTag" view for one
 * tag, with its name and custom fields. Both actions read the data context from the base class and
 * pass it to each call on the injected business layer.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Website.Areas.WebClient.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
    [PermitAuthenticatedUsers]
    public class TagController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public TagController(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        public ActionResult AllTags()
        {
            var ctx = CurrentDataContext;
            var tags = _bl.GetAllVisibleTags(ctx, true);
            return Json(tags);
        }

        public ActionResult CredentialsTaggedWithList(Guid tagId)
        {
            var ctx = CurrentDataContext;
            // An empty id and an invalid-argument fault from the business layer both end in an
            // empty response, so the caller gets no view and no error page.
            if (tagId == Guid.Empty)
            {
                return new EmptyResult();
            }

            try
            {
                var tag = _bl.ReadTag(ctx, tagId);
                var model = new VMCredentialTag
                {
                    Name = tag.Name,
                    Id = tagId,
                    CustomFields = _bl.GetCustomFieldsByTag(ctx, tagId).ToArray()
                };
                return View("CredentialListTag", model);
            }
            catch (BLFaultExceptionInvalidArgument)
            {
                return new EmptyResult();
            }
        }
    }
}
