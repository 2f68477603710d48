/*
 * Defines a three-int version triple and four string structs that keep 32, 64, 128 or 256 bytes
 * inline. The string structs convert to and from string through Memory's UTF8 helpers, bounded by
 * that capacity. Implicit operators let a plain string be assigned to any of them and read back,
 * each going through the str property.
 */
namespace StarClient.StarType
{
    using System;
    public struct StarClientVersion
    {
        public int major;
        public int minor;
        public int revision;

        public StarClientVersion(int major, int minor, int revision)
        {
            this.major = major;
            this.minor = minor;
            this.revision = revision;
        }
    }

    #region String
    public unsafe struct SCString32
    {
        /// <summary>
        /// A fixed buffer stores the bytes inside the struct itself, so copying the struct copies
        /// the text, and its size grows with the capacity.
        /// </summary>
        private fixed byte _str[32];

        public string str
        {
            get
            {
                // fixed pins the inline buffer for the call, and the capacity passed is the full
                // buffer length, so the helper is bounded by it.
                fixed (byte* ptr = _str) return Memory.UTF8_FromPointer(ptr, 32);
            }
            set
            {
                fixed (byte* ptr = _str) Memory.UTF8_ToPointer(value, ptr, 32);
            }
        }

        public static implicit operator SCString32(string value)
        {
            // Starts from a default struct whose buffer is all zero, then writes through the
            // setter.
            return new SCString32() { str = value };
        }

        public static implicit operator string(SCString32 value)
        {
            return value.str;
        }
    }
    public unsafe struct SCString64
    {
        private fixed byte _str[64];

        public string str
        {
            get
            {
                fixed (byte* ptr = _str) return Memory.UTF8_FromPointer(ptr, 64);
            }
            set
            {
                fixed (byte* ptr = _str) Memory.UTF8_ToPointer(value, ptr, 64);
            }
        }

        public static implicit operator SCString64(string value)
        {
            return new SCString64() { str = value };
        }

        public static implicit operator string(SCString64 value)
        {
            return value.str;
        }
    }
    public unsafe struct SCString128
    {
        private fixed byte _str[128];

        public string str
        {
            get
            {
                fixed (byte* ptr = _str) return Memory.UTF8_FromPointer(ptr, 128);
            }
            set
            {
                fixed (byte* ptr = _str) Memory.UTF8_ToPointer(value, ptr, 128);
            }
        }

        public static implicit operator SCString128(string value)
        {
            return new SCString128() { str = value };
        }

        public static implicit operator string(SCString128 value)
        {
            return value.str;
        }
    }
    public unsafe struct SCString256
    {
        private fixed byte _str[256];

        /// <summary>
        /// length is a separate field that str and the conversions neither set nor read.
        /// </summary>
        public int length;

        public string str
        {
            get
            {
                fixed (byte* ptr = _str) return Memory.UTF8_FromPointer(ptr, 256);
            }
            set
            {
                fixed (byte* ptr = _str) Memory.UTF8_ToPointer(value, ptr, 256);
            }
        }

        public static implicit operator SCString256(string value)
        {
            return new SCString256() { str = value };
        }

        public static implicit operator string(SCString256 value)
        {
            return value.str;
        }
    }
    #endregion
}
