using System.Security.Cryptography;

namespace Dorleren.Omt.Service.Shared.Encryption
{
    /// <summary>
    /// Service used for encrypting and decrypting byte arrays. The scope determines the type of encryption done.
    /// The default is DataProtectionScope.CurrentUser. The entropy is used as extra info that makes it harder to decrypt.
    /// </summary>
    public class EncryptionService : IEncryptionService
    {
        /// <summary>
        /// Wraps Windows DPAPI; data protected with CurrentUser scope can only be unprotected by
        /// the same user, and the same entropy must be given to decrypt.
        /// </summary>
        public byte[] Encrypt(byte[] encryptedBytes, byte[] entropyBytes, DataProtectionScope scope)
        {
            return ProtectedData.Protect(encryptedBytes, entropyBytes, scope);
        }

        public byte[] Decrypt(byte[] encryptedBytes, byte[] entropyBytes, DataProtectionScope scope)
        {
            return ProtectedData.Unprotect(encryptedBytes, entropyBytes, scope);
        }
    }
}
