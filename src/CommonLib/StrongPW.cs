using System.Security.Cryptography;
using System.Text;

namespace CommonLib
{
	/// <summary>
	/// Encrypts passwords for the current user, so they are not kept as plain text.
	/// </summary>
	public class StrongPW
	{
		public byte[] EncryptPW(string password)
		{
			return ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
		}

		public string DecryptPW(byte[] encryptedPassword)
		{
			return Encoding.UTF8.GetString(ProtectedData.Unprotect(encryptedPassword, null, DataProtectionScope.CurrentUser));
		}
	}
}
