/*
 * Declares a disposable password changer with a Bind step and a ChangePassword call.
 */
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.PasswordAutoChange
{
	public interface IPasswordChanger : IDisposable
	{
		void Bind();
		void ChangePassword(string newPassword);
	}
}
