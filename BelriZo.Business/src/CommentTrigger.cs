/*
 * Builds a CommentTrigger from its data model by copying the ids of the required comments into a
 * fresh list and the shared fields through CopyFromModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;
using BelriZo.Business.Data;
using Obtics.Collections;

namespace BelriZo.Business
{
    public class CommentTrigger : CredObjAction
    {
        public IList<Guid> RequiredComments { get; set; }

        public static CommentTrigger FromDataModel(ICommentTrigger model)
        {
            var entity = new CommentTrigger
            {
                RequiredComments = new List<Guid>(),
            };

            // ToList takes the ids at once, so later changes to the model's collection are not
            // reflected.
            entity.RequiredComments.AddRange(model.RequireComments.Select(x => x.Id).ToList());
            entity.CopyFromModel(model);

            return entity;
        }

        public void CopyToModel(ICommentTrigger model)
        {
            base.CopyToModel(model);
        }
    }
}
