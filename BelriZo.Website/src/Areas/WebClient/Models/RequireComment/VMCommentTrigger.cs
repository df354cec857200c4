/*
 * Carries a comment trigger's id and name between the business CommentTrigger and the view,
 * copying both fields in each direction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models.RequireComment
{
	public class VMCommentTrigger
	{
		public Guid Id { get; set; }
		public string Name { get; set; }

		public VMCommentTrigger(CommentTrigger model)
		{
			this.Id = model.Id;
			this.Name = model.Name;
		}

		public CommentTrigger ToBusinessObject()
		{
			CommentTrigger blObj = new CommentTrigger();
			blObj.Id = Id;
			blObj.Name = Name;
			return blObj;
		}
	}
}
