/*
 * View model for the license status page; one constructor fills it from the manager, the empty one
 * is for model binding.
 */
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Activation.Mvc.Models
{
	public class VMActivationPage
	{

		[Required]
		[Display(Name = "Product Key")]
		public string ProductKey { get; set; }



		public string KeyMask { get; set; }

		/// <summary>
		/// Turns each 'A' in KeyMask into 'X', so "AAAA-AA" gives "XXXX-XX"; a null KeyMask throws.
		/// </summary>
		public string PlaceholderMask { get { return KeyMask.Replace('A', 'X'); } }

		[Display(Name = "License Status: ")]
		public ActivationStatus Status { get; set; }


		public VMActivationPage()
		{ }

		public VMActivationPage(ActivationManagerMvc activationManager)
		{
			KeyMask = activationManager.KeyMask;
			Status = activationManager.Status;
		}
	}
}
