/*
 * Reads big-endian values from a stream by overriding BinaryReader's numeric reads. Each override
 * has ReadBigEndian pull sizeof(T) bytes into one shared NumericUnion in reverse index order, then
 * returns the union viewed as the requested type. Char reads always throw NotSupportedException.
 */
using System;
using System.IO;

namespace LORRIRIA.HeatNetOnline
{
    public sealed class BigEndianReader : BinaryReader
    {
        /// <summary>
        /// Every read reuses this one buffer, so a value must be taken out before the next read
        /// overwrites its bytes.
        /// </summary>
        NumericUnion m_value = new NumericUnion();

        public BigEndianReader(Stream stream) : base(stream) { }

        /// <summary>
        /// The first byte read goes to index size-1 and the last to index 0; for an Int32 whose
        /// stream bytes are 0A 0B 0C 0D, index 3 gets 0A and index 0 gets 0D. A size of zero or
        /// less throws ArithmeticException.
        /// </summary>
        void ReadBigEndian(int size)
        {
            if (size <= 0) throw (new ArithmeticException());
            for (int ii = size - 1; ii >= 0; ii--)
            {
                m_value[ii] = ReadByte();
            }
        }

        public override bool ReadBoolean()
        {
            ReadBigEndian(sizeof(bool));
            return (m_value.AsBoolean);
        }

        public override char ReadChar()
        {
            throw new NotSupportedException();
        }

        public override char[] ReadChars(int count)
        {
            throw new NotSupportedException();
        }

        public override Int16 ReadInt16()
        {
            ReadBigEndian(sizeof(Int16));
            return (m_value.AsInt16);
        }

        public override UInt16 ReadUInt16()
        {
            ReadBigEndian(sizeof(UInt16));
            return (m_value.AsUInt16);
        }

        public override Int32 ReadInt32()
        {
            ReadBigEndian(sizeof(Int32));
            return (m_value.AsInt32);
        }


        public override UInt32 ReadUInt32()
        {
            ReadBigEndian(sizeof(UInt32));
            return (m_value.AsUInt32);
        }

        public override Int64 ReadInt64()
        {
            ReadBigEndian(sizeof(Int64));
            return (m_value.AsInt64);
        }


        public override UInt64 ReadUInt64()
        {
            ReadBigEndian(sizeof(UInt64));
            return (m_value.AsUInt64);
        }

        public override float ReadSingle()
        {
            ReadBigEndian(sizeof(float));
            return (m_value.AsSingle);
        }

        public override double ReadDouble()
        {
            ReadBigEndian(sizeof(double));
            return (m_value.AsDouble);
        }

        public override decimal ReadDecimal()
        {
            ReadBigEndian(sizeof(decimal));
            return (m_value.AsDecimal);
        }
    }
}
