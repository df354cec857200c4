/*
 * Maps FileAttachment as a lazily loaded ActiveRecord entity built entirely on FileAttachmentBase.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy = true)]
	public class FileAttachment : FileAttachmentBase
	{
		public FileAttachment() { }
	}
}
