using System;
using System.Collections.Generic;
using System.Linq;

namespace SampleApp_NFC_melsaRel_VS2010
{
    /// <summary>
    /// Rapresents an NDEF Message according NFC NDEF Message Specification
    /// Message could be created by adding NDEFRecord
    /// </summary>
    public class NdefMessage
    {
        /// <summary>Records List stored inside this message</summary>
        private List<NdefRecord> RecordList;

        /// <summary>Static utility to get the length of a NDEF message from his Header</summary>
        /// <param name="_messageHeaderBytes">NDEF Message header bytes</param>
        /// <returns>Message Data Length</returns>
        public static int GetNdefMessageDataLength(byte[] _messageHeaderBytes)
        {
            //Check if message is supported: at least 2 bytes of TLV
            if (_messageHeaderBytes.Length < 2)
                throw new ArgumentException("Not enough bytes for a NDEFMessage TLV");
            //Check T
            if (_messageHeaderBytes[0] != 0x03)
                throw new ArgumentException("Bytes do not represent an NDEFMessage");
            //Check L and return size
            if (_messageHeaderBytes[1] == 0xFF)
            {
                if (_messageHeaderBytes.Length < 4)
                    throw new ArgumentException("Not enough bytes for a NDEFMessage TLV");
                // Three-byte length form: 0xFF marks it and the next two bytes are big-endian,
                // e.g. FF 01 2C gives 1*256 + 44 = 300.
                return _messageHeaderBytes[2] * 256 + _messageHeaderBytes[3];
            }
            else
                return _messageHeaderBytes[1];

        }


        /// <summary>Creates an Empty NDEF Message</summary>
        public NdefMessage()
        {
            RecordList = new List<NdefRecord>();
        }

        /// <summary>Creates an NDEF Message from a set of bytes</summary>
        /// <param name="_messageBytes">Bytes</param>
        public NdefMessage(byte[] _messageBytes)
            : this()
        {
            //Verify if bytes are at least of 2 bytes
            if (_messageBytes.Length < 2)
                throw new ArgumentException("Not enough bytes to contain an NDEF Message");
            //Verify Message Type
            if (_messageBytes[0] != 0x03)
                throw new ArgumentException("Bytes do not represent an NDEFMessage");
            //Get data length
            // Throws ArgumentException too when the three-byte form lacks bytes 2 and 3.
            int dataLength = GetNdefMessageDataLength(_messageBytes);

            // The T and L fields take 2 bytes, or 4 in the three-byte length form removed below.
            if((_messageBytes.Length - (dataLength < 0xFF ? 2 : 4)) < dataLength )
                throw new ArgumentException("Not enough bytes to complete NDEF MEssage! Expected >= " + dataLength);
            //Extract message Data
            List<byte> dataByte = new List<byte>();
            // Works on a copy so the caller's array is not altered while the T and L fields are
            // stripped.
            dataByte.AddRange(_messageBytes);
            //remove Message type
            dataByte.RemoveAt(0);
            //remove length
            if (dataLength < 0xFF)
                dataByte.RemoveAt(0);
            else
                dataByte.RemoveRange(0, 3);
            //Extract records
            try
            {
                // Record parse errors are swallowed, so a malformed message gives whatever records
                // parsed before the fault, possibly none, instead of an exception.
                RecordList.AddRange(NdefRecord.GetRecords(dataByte.GetRange(0, dataLength).ToArray()));
            }
            catch
            {
                //nothing to do
            }
        }
        
        /// <summary>Add a new NDEF Record</summary>
        /// <param name="_tnf">Record TNF</param>
        /// <param name="_type">Record Type bytes</param>
        /// <param name="_payload">Payload bytes</param>
        public void AddRecord(byte _tnf, byte[] _type,byte[] _payload)
        {
            // Keeps the flag rule that only the last record carries MessageEnd: each addition
            // clears the end flag on earlier records and adds the new one as the end.
            switch (RecordList.Count)
            {
                case 0: //Empty List
                    //Add new message as begin and end
                    RecordList.Add(new NdefRecord(_tnf, _type, _payload));
                    break;
                // The new record is built with MessageBegin false so only the first record keeps
                // it.
                case 1: //One
                    //remove old end flag
                    RecordList[0].MessageEnd = false;
                    //Add new message as end
                    RecordList.Add(new NdefRecord(false, false, true,
                        _tnf, _type,null, _payload));
                    break;
                default:    //More
                    //Remove all End flags
                    for (int x = 1; x < RecordList.Count; x++)
                    {
                        // Starts at 1 and never clears index 0; with two or more records index 0
                        // already lost its end flag when the second record was added.
                        RecordList[x].MessageEnd = false;
                    }
                    //Add new message as end
                    RecordList.Add(new NdefRecord(false, false, true,
                        _tnf, _type, null, _payload));
                    break;
            }
        }

        /// <summary>Add a new NDEF Record</summary>
        /// <param name="_tnf">Record TNF</param>
        /// <param name="_type">Record type bytes</param>
        /// <param name="_payload">Payload bytes</param>
        public void AddChunkedRecord(byte _tnf, byte[] _type, byte[] _payload)
        {
            // Chunked layout: the first record keeps its type and TNF with ChunkFlag set, later
            // chunks use TNF 0x06 (Unchanged) with no type, and only the last chunk has ChunkFlag
            // clear and MessageEnd set.
            switch (RecordList.Count)
            {
                case 0: //Empty List
                    //Add new message as begin and end
                    RecordList.Add(new NdefRecord(_tnf, _type, _payload));
                    break;
                case 1: //One
                    //remove old end flag
                    RecordList[0].MessageEnd = false;
                    //set chunched flag true
                    RecordList[0].ChunkFlag = true;
                    //Add new message as continuation and end of message
                    RecordList.Add(new NdefRecord(false, false, true,
                        0x06, null, null, _payload));
                    break;
                default:    //More
                    //Set chunched flag true
                    RecordList[0].ChunkFlag = true;
                    //Clear Type, TNF, chunk flag and end record flag
                    for (int x = 1; x < RecordList.Count; x++)
                    {
                        // Each former last chunk becomes a middle chunk: not the end, chunked,
                        // typeless, TNF Unchanged.
                        RecordList[x].MessageEnd = false;
                        RecordList[x].ChunkFlag = true;
                        RecordList[x].SetType(null);
                        RecordList[x].Tnf = 0x06;
                    }
                    //Add new Continuation Record
                    RecordList.Add(new NdefRecord(false, false, true,
                        0x06, null, null, _payload));
                    break;
            }

        }

        /// <summary>Add a NDEF Record</summary>
        /// <param name="_record">Record to add</param>
        public void AddRecord(NdefRecord _record)
        {
            // Overwrites the incoming record's MB/ME flags, so whatever flags the caller set are
            // ignored; the first record added becomes begin+end.
            switch (RecordList.Count)
            {
                case 0: //Empty list
                    _record.MessageBegin = true;
                    _record.MessageEnd = true;
                    RecordList.Add(_record);
                    break;
                case 1: //One
                    RecordList[0].MessageEnd = false;
                    _record.MessageBegin = false;
                    _record.MessageEnd = true;
                    RecordList.Add(_record);
                    break;
                default:    //More than one
                    for (int x = 1; x < RecordList.Count; x++)
                    {
                        RecordList[x].MessageEnd = false;
                    }
                    _record.MessageBegin = false;
                    _record.MessageEnd = true;
                    RecordList.Add(_record);
                    break;
            }
        }

        /// <summary>Return the record list</summary>
        /// <returns>array of NDEFRecord</returns>
        public NdefRecord[] GetRecords()
        {
            // Returns a new array, but the records in it are the same objects, so changing their
            // flags changes this message.
            return RecordList.ToArray();
        }

        /// <summary>Return a record from the list at a specified index</summary>
        /// <param name="_index">Index of the Record</param>
        /// <returns>NDEFRecord at specified index, null in case of wrong index</returns>
        public NdefRecord GetRecordAt(int _index)
        {
            // Out-of-range indexes return null instead of throwing.
            if(_index < 0)
                return null;

            if(_index >= RecordList.Count)
                return null;

            return RecordList[_index];
        }

        /// <summary>ToString override to rapresent the NDEF Message</summary>
        /// <returns>Constructed string</returns>
        public override string ToString()
        {
            string message = "";

            message += string.Format(" - Record count : {0}\r\n", RecordList.Count.ToString());
            message += "  <----------- NDEF Records ------------------>\r\n";
            //Read all records
            for (int x = 0; x < RecordList.Count; x++)
            {
                message += "\r\n";
                message += string.Format("- Record [ {0} ] :\r\n", x);
                message += RecordList[x].ToString();
            }

            return message;
        }

        /// <summary>Return bytes of this object: Used to read or write on the tag</summary>
        /// <returns>Byte Array</returns>
        public byte[] ToByteArray()
        {
            //Get all bytes
            List<byte> messageBytes = new List<byte>();
            // Record bytes come first so their total size is known before the TLV header is put in
            // front.
            foreach (NdefRecord x in RecordList)
            {
                messageBytes.AddRange(x.ToByteArray());
            }

            //Add header
            int dataLength = messageBytes.Count;
            // Up to 254 bytes use a one-byte length; 255 and more use FF plus two big-endian
            // bytes, e.g. 300 becomes FF 01 2C. Lengths over 65535 lose their high bits.
            if (dataLength < 0xFF)
                messageBytes.Insert(0, (byte)dataLength);
            else
                messageBytes.InsertRange(0, new byte[] { 0xFF, (byte)(dataLength >> 8), (byte)(dataLength & 0xFF) });
            // Inserted last so 0x03 ends up before the length field.
            messageBytes.Insert(0, 0x03); //T field
            //Add Terminator
            messageBytes.Add(0xFE);

            return messageBytes.ToArray();
        }
    }
}
