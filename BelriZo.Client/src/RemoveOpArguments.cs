/*
 * Carries removal options: a nullable mode, left null when none is chosen, plus a comment.
 */
using System;

namespace BelriZo.Client
{
	public class RemoveOpArguments
	{
		public DeletionType? Action { get; set; }
		
		public string Comment { get; set; }
	}
}
