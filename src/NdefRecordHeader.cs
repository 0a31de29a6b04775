using System;
using System.Collections.Generic;
using System.Linq;

namespace SampleApp_NFC_melsaRel_VS2010
{
    /// <summary>Rapresent an NDEF Record Header</summary>
    /// <remarks>Define the structure of an NDEF Record</remarks>
    internal class NdefRecordHeader
    {
        /// <summary>Field to se MB status</summary>
        public bool MessageBegin;
        /// <summary>Field to set ME status</summary>
        public bool MessageEnd;
        /// <summary>Field to set CF status</summary>
        public bool ChunkFlag;
        /// <summary>Field to set SR status</summary>
        public bool ShortRecord;
        /// <summary>Field to set IL status</summary>
        public bool IdLengthPresent;
        /// <summary>TNF value</summary>
        public byte Tnf;
        /// <summary>TYPE length</summary>
        public byte TypeLength;

        /// <summary>Data length</summary>
        private uint m_PayloadLength;
        /// <summary>ID length</summary>
        private byte m_IdLength;

        /// <summary>Data length (bytes)</summary>
        public uint PayloadLength
        {
            get { return m_PayloadLength; }
            set
            {
                m_PayloadLength = value;
                // Assigning the length also picks the record form: over 255 needs the four-byte
                // length, so ShortRecord is cleared.
                if(m_PayloadLength > 255)
                    ShortRecord = false;
                else
                    ShortRecord = true;
            }
        }


        /// <summary>Data ID length (bytes). It applies only if idLengthPresent set to true!</summary>
        /// <remarks>When IL flag is set to 0 (false) ID_LENGTH must be ignoring and ID_FIELD must be not present in the message!</remarks>
        public byte IdLength
        { 
            get
            {
                if(IdLengthPresent)
                    return m_IdLength;
                else
                    return 0;
            }
            set
            {
                // Setting 0 also clears IdLengthPresent, so the ID_LENGTH byte is left out of the
                // header; any non-zero value turns it on.
                if (value <= 0)
                {
                    IdLengthPresent = false;
                    m_IdLength = 0;
                }
                else
                {
                    IdLengthPresent = true;
                    m_IdLength = value;
                }
            }
        }

        /// <summary>Return the Total Byte Length</summary>
        public uint TotalByteLength
        {
            get {
                // Example: short record, type length 1, no ID, payload 10 gives 3 + 1 + 0 + 10 =
                // 14 bytes.
                return HeadByteLength
                        + TypeLength
                        + IdLength
                        + PayloadLength;
            }
        }

        /// <summary>returns the header length in bytes</summary>
        public uint HeadByteLength
        {
            get
            {
                // Base size of flag byte plus TYPE_LENGTH; the payload length field adds 1 byte
                // (short) or 4 (long), and an ID length byte adds 1 more.
                uint hbl = 2;                        //HEADER byte + TYPE_LENGTH byte                
                if (ShortRecord)
                    hbl++;                           //+   + PAYLOAD_LENGTH byte (SR == 1)
                else
                    hbl += 4;                        //+   + PAYLOAD_LENGTH byte (SR == 0)
                if (IdLengthPresent)
                {
                    hbl++;                           //+   IL         = 1 (+   + ID_LENGTH byte)
                }
                return hbl;
            }
        }

        /// <summary>Construct an empty NDEF header record</summary>
        public NdefRecordHeader()
        {
            MessageBegin = true;
            MessageEnd = true;
            ChunkFlag = false;
            ShortRecord = true;
            Tnf = 0;
            TypeLength = 0;
            // Goes through the property setters, so IdLengthPresent is cleared and ShortRecord set
            // again by the order of these assignments.
            IdLength = 0;
            PayloadLength = 0;
        }
        
        /// <summary>Construct a full featured NDEF Header Record</summary>
        /// <param name="_begin">MessageBegin flag</param>
        /// <param name="_chunk">ChunkFlag flag</param>
        /// <param name="_end">MessageEnd flag</param>
        /// <param name="_tnf">TNF value</param>
        /// <param name="_type">Type array</param>
        /// <param name="_id">ID array</param>
        /// <param name="_payload">Payload array</param>
        public NdefRecordHeader(bool _begin, bool _chunk, bool _end, byte _tnf, byte[] _type, byte[] _id, byte[] _payload)
        {
            MessageBegin = _begin;
            MessageEnd = _end;
            ChunkFlag = _chunk;

            // ShortRecord is set again by the PayloadLength setter below; this earlier check gives
            // the same result.
            if(_payload != null)
            {
                if(_payload.Length > 255)
                    ShortRecord = false;
                else
                    ShortRecord = true;
            }
            else
                ShortRecord = true;

            Tnf = _tnf;

            // Lengths are cast to byte, so a type or ID longer than 255 bytes wraps around and no
            // longer matches the bytes written.
            if(_type != null)
                TypeLength = (byte) _type.Length; else TypeLength = 0;

            if (_id != null)
                IdLength = (byte)_id.Length; 
            else 
                IdLength = 0;

            if (_payload != null)
                PayloadLength = (uint) _payload.Length;
            else
                PayloadLength = 0;
        }

        /// <summary>Construct a full featured NDEF Header Record</summary>
        /// <param name="_tnf">TNF value</param>
        /// <param name="_type">Type array</param>
        /// <param name="_id">ID array</param>
        /// <param name="_payload">Payload array</param>
        public NdefRecordHeader(byte _tnf,byte[] _type, byte[] _id, byte[] _payload)
            :this(true,false,true, _tnf, _type, _id, _payload)
        {
        }

        /// <summary>Construct a NDEF Header Record</summary>
        /// <param name="_tnf">TNF value</param>
        /// <param name="_type">Type array</param>
        /// <param name="_payload">Payload array</param>
        public NdefRecordHeader(byte _tnf, byte[] _type, byte[] _payload)
            :this(true,false, true, _tnf, _type, null, _payload)
        {
        }

        /// <summary>Construct a NDEF Header Record from a byte array</summary>
        /// <param name="_recordBytes">array of bytes</param>
        public NdefRecordHeader (byte[] _recordBytes)
        {
            //An empty NDEF record must be constructed at least with a:
            //Header Byte, a Type Length Byte, and a Payload Length Byte. 
            if(_recordBytes.Length<3)
                throw new ArgumentOutOfRangeException("Not enough bytes to create an NDEFRecord");

            // Flag bits of the first byte: MB 0x80, ME 0x40, CF 0x20, SR 0x10, IL 0x08, and the
            // low three bits are the TNF.
            MessageBegin = ! ((_recordBytes[0] & 0x80) == 0);
            MessageEnd = ! ((_recordBytes[0] & 0x40) == 0);
            ChunkFlag = ! ((_recordBytes[0] & 0x20) == 0);
            ShortRecord = ! ((_recordBytes[0] & 0x10) == 0);
            IdLengthPresent = ! ((_recordBytes[0] & 0x08) == 0);
            Tnf = (byte)(_recordBytes[0] & 0x07);

            // The long form needs a four-byte payload length, so at least 6 bytes are required
            // before reading them.
            if (!ShortRecord)
                if (_recordBytes.Length<6)
                    throw new ArgumentOutOfRangeException("Not enough bytes to create an NDEFRecord (Long Record)");
            
            TypeLength = _recordBytes[1];

            // Long lengths are big-endian, e.g. 00 00 01 2C gives 300. The field is set, not the
            // setter, so a long-form value of 255 or less keeps the long form.
            if (ShortRecord)
                PayloadLength = _recordBytes[2];
            else
                m_PayloadLength = _recordBytes[2] * 16777216u +
                                _recordBytes[3] * 65536u +
                                _recordBytes[4] * 256u +
                                _recordBytes[5];

            int idLengthPos=0;
            if (ShortRecord)
                idLengthPos = 3;
            else
                idLengthPos = 6;

            // The ID length byte follows the payload length field, at offset 3 (short) or 6
            // (long); this index is not checked against the array length.
            if (IdLengthPresent)
            {
                m_IdLength = _recordBytes[idLengthPos];
            }
        }

        /// <summary>Returns this object bytes: used to read and write from a tag</summary>
        /// <returns>Byte Array</returns>
        public byte[] ToByteArray()
        {
            List<byte> headerBytes = new List<byte>();

            headerBytes.Add(0x00);

            if (MessageBegin)
                headerBytes[0] |= 0x80;
            if (MessageEnd)
                headerBytes[0] |= 0x40;
            if (ChunkFlag)
                headerBytes[0] |= 0x20;
            if (ShortRecord)
                headerBytes[0] |= 0x10;
            if (IdLengthPresent)
                headerBytes[0] |= 0x08;

            // TNF is ORed in unmasked, so a value above 7 would also set the IL or other flag
            // bits.
            headerBytes[0] |= Tnf;
            headerBytes.Add(TypeLength);

            if (ShortRecord)
                headerBytes.Add((byte)(PayloadLength & 0xFF));
            else
            {
                // Big-endian four-byte length, the same byte order the parsing constructor reads.
                headerBytes.Add((byte)((PayloadLength & 0xFF000000) >> 24)); 
                headerBytes.Add((byte)((PayloadLength & 0x00FF0000) >> 16));
                headerBytes.Add((byte)((PayloadLength & 0x0000FF00) >> 8));
                headerBytes.Add((byte)(PayloadLength & 0x000000FF));           
            }

            if (IdLengthPresent)
                headerBytes.Add(IdLength);

            return headerBytes.ToArray();
        }
    

    }
}
