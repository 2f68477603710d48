using System;
using System.Text;

namespace StarClient
{
    /// <summary>
    /// UTF-8 text in fixed-size buffers: zero-padded, cut at the size without splitting a
    /// character, and read up to the first zero byte or the size.
    /// </summary>
    public static unsafe class Memory
    {
        public static string UTF8_FromPointer(byte* ptr, int size)
        {
            int length = 0;
            while (length < size && ptr[length] != 0)
                length++;
            return Encoding.UTF8.GetString(ptr, length);
        }

        public static void UTF8_ToPointer(string value, byte* ptr, int size)
        {
            byte[] bytes = UTF8_ToBytes(value);
            int length = Math.Min(bytes.Length, size);
            // A continuation byte at the cut means the last character would be split.
            while (length < bytes.Length && length > 0 && (bytes[length] & 0xC0) == 0x80)
                length--;
            for (int i = 0; i < size; i++)
                ptr[i] = i < length ? bytes[i] : (byte)0;
        }

        public static byte[] UTF8_ToBytes(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }
    }
}
