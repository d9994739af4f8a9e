/*
 * Computes a CRC-32 checksum inside the HashAlgorithm pipeline: HashCore folds each byte into a
 * running register using a 256-entry table built once for all instances, and HashFinal inverts the
 * register and returns it as four big-endian bytes.
 */
using System.Security.Cryptography;

namespace Quant.Core.Security
{
    /// <summary>
    /// CRC32 哈希算法（IEEE 802.3 多项式 0xEDB88320），结果为大端 4 字节
    /// </summary>
    public class CRC32 : HashAlgorithm
    {
        private static readonly uint[] _table = CreateTable();
        private uint _crc;

        public CRC32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        public override void Initialize()
        {
            // Resets the register to all ones, so the instance can start a new checksum.
            _crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                // Table-driven step of a reflected CRC: the low byte of register XOR input selects
                // the entry that accounts for the eight bits shifted out.
                _crc = (_crc >> 8) ^ _table[(_crc ^ array[i]) & 0xFF];
            }
        }

        protected override byte[] HashFinal()
        {
            uint value = ~_crc;
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                {
                    // For each bit: if the low bit is set, shift right and XOR in the reflected
                    // polynomial; otherwise only shift.
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[i] = c;
            }
            return table;
        }
    }
}
