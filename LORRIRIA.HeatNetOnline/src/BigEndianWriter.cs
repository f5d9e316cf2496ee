/*
 * Writes big-endian values to a stream by overriding BinaryWriter's numeric writes. Each override
 * stores the value in one shared NumericUnion, and WriteBigEndian then emits its sizeof(T) bytes
 * from the highest index down. This is the reverse of BigEndianReader's fill order, so a value
 * written here reads back unchanged there. Char writes always throw NotSupportedException.
 */
using System;
using System.IO;

namespace LORRIRIA.HeatNetOnline
{
    public sealed class BigEndianWriter : BinaryWriter
    {
        /// <summary>
        /// Scratch buffer shared by every write; it holds only the most recent value.
        /// </summary>
        NumericUnion m_value = new NumericUnion();

        public BigEndianWriter(Stream stream) : base(stream) { }

        /// <summary>
        /// Index size-1 is written first and index 0 last; for an Int16 that is index 1, then index
        /// 0. Unlike the reader, a size of zero or less writes nothing and returns.
        /// </summary>
        void WriteBigEndian(int size)
        {
            if (size <= 0) return;
            for (int ii = size - 1; ii >= 0; ii--)
            {
                Write(m_value[ii]);
            }
        }

        public override void Write(bool value)
        {
            m_value.AsBoolean = value;
            WriteBigEndian(sizeof(bool));
        }

        public override void Write(char ch)
        {
            throw new NotSupportedException();
        }

        public override void Write(char[] chars, int index, int count)
        {
            throw new NotSupportedException();
        }

        public override void Write(Int16 value)
        {
            m_value.AsInt16 = value;
            WriteBigEndian(sizeof(Int16));
        }

        public override void Write(UInt16 value)
        {
            m_value.AsUInt16 = value;
            WriteBigEndian(sizeof(UInt16));
        }

        public override void Write(Int32 value)
        {
            m_value.AsInt32 = value;
            WriteBigEndian(sizeof(Int32));
        }


        public override void Write(UInt32 value)
        {
            m_value.AsUInt32 = value;
            WriteBigEndian(sizeof(UInt32));
        }

        public override void Write(Int64 value)
        {
            m_value.AsInt64 = value;
            WriteBigEndian(sizeof(Int64));
        }


        public override void Write(UInt64 value)
        {
            m_value.AsUInt64 = value;
            WriteBigEndian(sizeof(UInt64));
        }

        public override void Write(float value)
        {
            m_value.AsSingle = value;
            WriteBigEndian(sizeof(float));
        }

        public override void Write(double value)
        {
            m_value.AsDouble = value;
            WriteBigEndian(sizeof(double));
        }

        public override void Write(decimal value)
        {
            m_value.AsDecimal = value;
            WriteBigEndian(sizeof(decimal));
        }
    }
}
