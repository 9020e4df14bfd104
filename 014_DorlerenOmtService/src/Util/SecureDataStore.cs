using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Util
{
    /// <summary>
    /// Keeps secrets for the clients: each one encrypted for this machine in its own file under
    /// the program data folder, found again by the token it was stored under.
    /// </summary>
    public class SecureDataStore : ISecureDataStore
    {
        private readonly string m_path = Path.Combine(NonVol.GetProgramDataPath(), "SecureData");

        public async Task<string> SetDataAsync(byte[] data)
        {
            var token = Guid.NewGuid().ToString("N");
            await UpdateDataAsync(token, data);
            return token;
        }

        public Task<bool> UpdateDataAsync(string token, byte[] data)
        {
            Directory.CreateDirectory(m_path);
            File.WriteAllBytes(GetPath(token), ProtectedData.Protect(data, null, DataProtectionScope.LocalMachine));
            return Task.FromResult(true);
        }

        public Task<bool> DeleteDataAsync(string token)
        {
            var path = GetPath(token);
            var exists = File.Exists(path);
            File.Delete(path);
            return Task.FromResult(exists);
        }

        public Task<byte[]> GetDataAsync(string token)
        {
            var path = GetPath(token);
            return Task.FromResult(File.Exists(path) ? ProtectedData.Unprotect(File.ReadAllBytes(path), null, DataProtectionScope.LocalMachine) : null);
        }

        private string GetPath(string token) => Path.Combine(m_path, token);
    }
}
