/*
 * Maps FileAttachmentData for lazy ActiveRecord loading, so reading its row waits until first
 * access.
 */
using System;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true)]
	public class FileAttachmentData : FileAttachmentDataBase
	{
		public FileAttachmentData() { }
	}
}
