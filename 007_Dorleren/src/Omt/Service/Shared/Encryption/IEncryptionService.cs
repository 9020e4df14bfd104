/*
 * Encrypts and decrypts byte arrays using extra entropy bytes and a platform data protection
 * scope.
 */
using System.Security.Cryptography;

namespace Dorleren.Omt.Service.Shared.Encryption
{
    public interface IEncryptionService
    {
        byte[] Encrypt(byte[] data, byte[] entropyBytes, DataProtectionScope scope);
        byte[] Decrypt(byte[] encryptedBytes, byte[] entropyBytes, DataProtectionScope scope);
    }
}
