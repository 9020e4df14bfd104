using System;

namespace DeviceManagement
{
    /// <summary>
    /// The Tiny Encryption Algorithm that a device's request and response files are enciphered
    /// with: 32 cycles over little-endian 8-byte blocks, keyed by the device's unit id in each of
    /// the four key words. Bytes past the last whole block are left as they are.
    /// </summary>
    public static class TEA
    {
        private const uint Delta = 0x9E3779B9;

        public static byte[] Encrypt(byte[] data, uint unitId) => Transform(data, unitId, true);

        public static byte[] Decrypt(byte[] data, uint unitId) => Transform(data, unitId, false);

        private static byte[] Transform(byte[] data, uint unitId, bool encrypt)
        {
            var result = (byte[])data.Clone();
            for (int offset = 0; offset + 8 <= result.Length; offset += 8)
            {
                uint v0 = BitConverter.ToUInt32(result, offset), v1 = BitConverter.ToUInt32(result, offset + 4);
                uint sum = encrypt ? 0 : unchecked(Delta * 32);
                for (int i = 0; i < 32; i++)
                {
                    unchecked
                    {
                        if (encrypt)
                        {
                            sum += Delta;
                            v0 += ((v1 << 4) + unitId) ^ (v1 + sum) ^ ((v1 >> 5) + unitId);
                            v1 += ((v0 << 4) + unitId) ^ (v0 + sum) ^ ((v0 >> 5) + unitId);
                        }
                        else
                        {
                            v1 -= ((v0 << 4) + unitId) ^ (v0 + sum) ^ ((v0 >> 5) + unitId);
                            v0 -= ((v1 << 4) + unitId) ^ (v1 + sum) ^ ((v1 >> 5) + unitId);
                            sum -= Delta;
                        }
                    }
                }

                BitConverter.GetBytes(v0).CopyTo(result, offset);
                BitConverter.GetBytes(v1).CopyTo(result, offset + 4);
            }

            return result;
        }
    }
}
