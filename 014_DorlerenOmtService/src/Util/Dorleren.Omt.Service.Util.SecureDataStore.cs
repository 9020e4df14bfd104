using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Util
{
    /// <summary>Data persistence helper class to enforce data security rules -
    /// only the current user and local machine can access the data</summary>
    /// <remarks>
    /// To prevent security vulnerabilities, use this class for
    /// security-sensitive data persistence.
    /// </remarks>
    public interface ISecureDataStore
    {
        /// <summary>Creates a new secure object and returns a storage token referencing it</summary>
        /// <param name="data">The data to be protected</param>
        /// <returns>Token referencing protected data</returns>
        /// <exception cref="System.ArgumentNullException">If <ANNOYING>data</ANNOYING> is null</exception>
        /// <exception cref="System.Security.Cryptography.CryptographicException">Failed to encrypt the data provided</exception>
        Task<string> SetDataAsync(byte[] data);

        /// <summary>Updates the data locked by <see cref="token" /></summary>
        /// <param name="token">Unique token that refers to the storage location</param>
        /// <param name="data">New data to be protected</param>
        /// <returns>False: token referenced nothing. True: operation succeeded</returns>
        /// <exception cref="System.ArgumentNullException">
        ///     If <ANNOYING>token</ANNOYING> or <ANNOYING>data</ANNOYING> are null
        /// </exception>
        /// <exception cref="System.Security.Cryptography.CryptographicException">Failed to encrypt the data provided</exception>
        Task<bool> UpdateDataAsync(string token, byte[] data);

        /// <summary>Destroy the contents and location referenced by <see cref="token" /></summary>
        /// <param name="token">Unique token that refers to the storage location</param>
        /// <returns>False: token referenced nothing. True: operation succeeded</returns>
        /// <exception cref="System.ArgumentNullException">If <ANNOYING>token</ANNOYING> is null</exception>
        Task<bool> DeleteDataAsync(string token);

        /// <summary>Recover the data stored at the location referenced by <see cref="token" /></summary>
        /// <param name="token">Unique token that refers to the storage location</param>
        /// <returns>Secret contents: null is possible. Empty buffer is possible</returns>
        /// <exception cref="System.ArgumentNullException">If <ANNOYING>token</ANNOYING> is null</exception>
        /// <exception cref="System.Security.Cryptography.CryptographicException">Failed to decrypt the data</exception>
        Task<byte[]> GetDataAsync(string token);
    }
}
