using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SampleApp_NFC_melsaRel_VS2010
{
    /// <summary>This class rapresent a single NDEF Record and offers some callback methods to manage raw data</summary>
    /// <remarks>Data parsing is made according NFC NDEF Specification 1.0</remarks>
    public class NdefRecord
    {
        /// <summary>NDEF Hedaer object</summary>
        private NdefRecordHeader Header;
        /// <summary>Type Bytes</summary>
        public byte[] TypeBytes;
        /// <summary>ID Bytes</summary>
        public byte[] IdBytes;
        /// <summary>Payload Bytes</summary>
        public byte[] PayloadBytes;

        /// <summary>MessageBegin flag</summary>
        public bool MessageBegin
        {
            get { return Header.MessageBegin; }
            set { Header.MessageBegin = value; }
        }

        /// <summary>MessageEnd flag</summary>
        public bool MessageEnd
        {
            get { return Header.MessageEnd; }
            set { Header.MessageEnd = value; }
        }

        /// <summary>ChunkFlag flag</summary>
        public bool ChunkFlag
        {
            get { return Header.ChunkFlag; }
            set { Header.ChunkFlag = value; }
        }

        /// <summary>ShortRecord flag</summary>
        public bool ShortRecord
        {
            get { return Header.ShortRecord; }
            set { Header.ShortRecord = value; }
        }

        /// <summary>TNF Value</summary>
        public byte Tnf
        {
            get { return Header.Tnf; }
            set { Header.Tnf = value; }
        }

        /// <summary>Type Length</summary>
        public byte TypeLength
        {
            get { return Header.TypeLength; }
            set { Header.TypeLength = value; }
        }

        /// <summary>Payload length</summary>
        public uint PayloadLength
        {
            get { return Header.PayloadLength; }
            set { Header.PayloadLength = value; }
        }

        /// <summary>Id Length</summary>
        public byte IdLength
        {
            get { return Header.IdLength; }
            set { Header.IdLength = value; }
        }

        /// <summary>Return the total byte length of the record</summary>
        public uint TotalByteLength
        {
            get
            {
                return Header.TotalByteLength;
            }
        }

        /// <summary>Construct an empty NDEF Record</summary>
        public NdefRecord()
        {
            Header = new NdefRecordHeader();
            SetType(null);
            SetPayload(null);
            SetId(null);
        }

        /// <summary>Construct a full feature NDEF Record</summary>
        /// <param name="_begin">MessageBegin flag</param>
        /// <param name="_chunk">ChunkFlag flag</param>
        /// <param name="_end">MessageEnd flag</param>
        /// <param name="_tnf">TNF value</param>
        /// <param name="_type">Type bytes</param>
        /// <param name="_id">Id bytes</param>
        /// <param name="_payload">Payload bytes</param>
        public NdefRecord(bool _begin, bool _chunk, bool _end, byte _tnf, byte[] _type, byte[] _id, byte[] _payload)
        {
            // The header works out the lengths and the SR/IL flags from the arrays, then the
            // setters below set those lengths again from the same arrays.
            Header = new NdefRecordHeader(_begin, _chunk, _end, _tnf, _type, _id, _payload);
            SetType(_type);
            SetPayload(_payload);
            SetId(_id);
        }

        /// <summary>Construct an NDEF Record</summary>
        /// <param name="_tnf">TNF value</param>
        /// <param name="_type">Type bytes</param>
        /// <param name="_id">Id bytes</param>
        /// <param name="_payload">Payload bytes</param>
        public NdefRecord(byte _tnf, byte[] _type, byte[] _id, byte[] _payload)
            :this(true, false, true, _tnf, _type, _id, _payload)
        {
        }
        
        /// <summary>Construct an NDEF Record</summary>
        /// <param name="_tnf">TNF value</param>
        /// <param name="_type">Type bytes</param>
        /// <param name="_payload">Payload bytes</param>
        public NdefRecord(byte _tnf, byte[] _type, byte[] _payload)
            :this(true, false, true, _tnf, _type, null, _payload)
        {
        }

        /// <summary>Construct an NDEF Record from a byte array</summary>
        /// <param name="_recordBytes">array of bytes</param>
        public NdefRecord(byte[] _recordBytes)
        {
            //check incoming data before
            if (_recordBytes.Length < 3)
                throw new ArgumentOutOfRangeException("Not enough bytes to create an NDEFRecord");
            //Extract header
            Header = new NdefRecordHeader(_recordBytes);
            //check incoming data against header
            if (_recordBytes.Length < Header.TotalByteLength)
                throw new ArgumentOutOfRangeException("Not enough bytes to create an NDEFRecord. "
                                                        + String.Format("Received: {0}, Expected: {1}"
                                                            , _recordBytes.Length, Header.TotalByteLength));

            //Remove Header bytes
            List<byte> byteData = new List<byte>();
            // Working on a copy lets each field be cut from the front in wire order: header, type,
            // ID, payload.
            byteData.AddRange(_recordBytes);
            byteData.RemoveRange(0, (int)Header.HeadByteLength);

            //Extract Type bytes
            TypeBytes = byteData.GetRange(0, Header.TypeLength).ToArray();
            byteData.RemoveRange(0, Header.TypeLength);
            //Extract Id bytes
            IdBytes = byteData.GetRange(0, Header.IdLength).ToArray();
            byteData.RemoveRange(0, Header.IdLength);
            //Extract Payload bytes
            if (Header.PayloadLength > int.MaxValue)  //Fix for chuncked record before the final chunk
            {
                List<byte> tmpDataByte = new List<byte>();
                tmpDataByte.AddRange(byteData.GetRange(0, int.MaxValue).ToArray());
                byteData.RemoveRange(0, int.MaxValue);
                // The payload in this branch goes into a local list and is never assigned to
                // PayloadBytes.
                int residualData = (int)((UInt64)Header.PayloadLength - ((UInt64)tmpDataByte.Count));
                tmpDataByte.AddRange(byteData.GetRange(0, residualData).ToArray());
                byteData.RemoveRange(0, residualData);
            }
            else
            {
                // Bytes after the payload are ignored, so the caller must give exactly one record
                // or use GetRecordLength to split them.
                PayloadBytes = byteData.GetRange(0, (int)Header.PayloadLength).ToArray();
                byteData.RemoveRange(0, (int)Header.PayloadLength);
            }

            //Verify data
            switch (Header.Tnf)
            {
                // TNF rules are checked only after all fields are sliced, so a bad TNF still
                // throws after the lengths have been read.
                case 0x00:
                    if ((Header.TypeLength != 0) || (Header.IdLength != 0) || (Header.PayloadLength != 0))
                        throw new ArgumentException("If TNF = Empty, NDEFRecord should be empty too!");
                    break;
                case 0x05:  //Unknown TNF type
                    if (Header.TypeLength != 0)
                        throw new ArgumentException("If TNF = Unknown, Type must be omited");
                    break;
                case 0x06:  //Unchanged TNF type (continuation record)
                    if (Header.TypeLength != 0)
                        throw new ArgumentException("If TNF = Unchanged, Type must be omited");
                    break;
                case 0x07:  //Reserved
                    throw new ArgumentException("TNF must not be 0x07");
            }
        }
        #region Payload Methods

        /// <summary>Set record type</summary>
        /// <param name="_typeBytes">type bytes</param>
        public void SetType(byte[] _typeBytes)
        {
            // Only the length is kept in the header; the array is stored by reference, not copied.
            // TYPE_LENGTH is one byte, so a longer type cannot be written.
            if ((_typeBytes != null) && (_typeBytes.Length > 255))
                throw new ArgumentException("Type is too long!");
            if (_typeBytes != null)
                Header.TypeLength = (byte)_typeBytes.Length;
            else
                Header.TypeLength = 0;
            TypeBytes = _typeBytes;
        }

        /// <summary>Set Id bype</summary>
        /// <param name="_idBytes">Id bytes</param>
        public void SetId(byte[] _idBytes)
        {
            if (_idBytes != null)
            {
                Header.IdLength = (byte)_idBytes.Length;
            }
            else
            {
                Header.IdLength = 0;
            }
            IdBytes = _idBytes;
        }

        /// <summary>Set Payload bytes</summary>
        /// <param name="_payloadBytes">payload bytes</param>
        public void SetPayload(byte[] _payloadBytes)
        {
            if (_payloadBytes != null)
                Header.PayloadLength = (uint)_payloadBytes.Length;
            else
                Header.PayloadLength = 0;
            PayloadBytes = _payloadBytes;
        }
        
        /// <summary>Return Type as readable string, empty string in case of problems</summary>
        /// <returns>Constructed string</returns>
        public string GetTypeString()
        {
            if(TypeBytes != null)
            {
                try
                {
                    return DataConverter.BytesArrayToString(TypeBytes);
                }
                catch
                {
                    //nothing to do
                }
            }

            return "";
        }

        /// <summary>Return the payload bytes as readable string</summary>
        /// <returns>Constructed string</returns>
        public string GetPayloadString()
        {
            //check TNF
            string toReturn = "";
            //Working List
            List<byte> payload = new List<byte>();
            // A record built with no payload, such as an absolute URI record, has none to add.
            if (PayloadBytes != null)
                payload.AddRange(PayloadBytes);
            byte payloadInfo;
            switch (Header.Tnf)
            {
                case 0x01:  //Well known type
                    // Throws ArgumentNullException from the encoder when TypeBytes is null, as in
                    // continuation chunks.
                    switch (DataConverter.BytesArrayToString(TypeBytes))
                    {
                        // Status byte: bit 7 picks UTF-16 (set) or UTF-8 (clear), and the low 6
                        // bits are the language code length to skip. UTF-16 without a byte order
                        // mark is big-endian.
                        case "T":   //Text Record
                            //Get info
                            payloadInfo = payload[0];
                            //Remove info byte
                            payload.RemoveAt(0);
                            //Remove language code
                            payload.RemoveRange(0, payloadInfo & 0x3F);
                            //Decode depending on encoding field
                            if ((payloadInfo & 0x80) == 0)
                                toReturn = Encoding.UTF8.GetString(payload.ToArray(), 0, payload.Count);
                            else
                                toReturn = new StreamReader(new MemoryStream(payload.ToArray()), Encoding.BigEndianUnicode, true).ReadToEnd();
                            break;
                        // The first byte is a prefix code expanded by NDEF.GetWktUriPrepending,
                        // and the rest is the URI as ASCII.
                        case "U":   //URI Record 
                                    //get URI beginning
                            toReturn = NDEF.GetWktUriPrepending(payload[0]);
                            //Remove the first byte
                            payload.RemoveAt(0);
                            //Finish with rest of text
                            //Add text
                            toReturn += DataConverter.BytesArrayToString(payload.ToArray());
                            break;
                        case "Sp":  //Smart Poster Record
                        case "Sig": //Signatuter Record (reserved as time of writtings)
                        case "Gc":  //Generic Control Record (reserved as time of writtings)
                        // Smart Poster, signature and generic control records give an empty
                        // string.
                        default:    //Not supported (yet)
                            break;
                    }
                    break;
                case 0x02:  //MIME Type
                    //Switch on char set class field
                    switch (DataConverter.BytesArrayToString(TypeBytes))
                    {
                        case "text/plain":
                        case "text/plain; charset=us-ascii":
                            toReturn = DataConverter.BytesArrayToString(payload.ToArray());
                            break;
                        case "text/plain; charset=iso-8859-1":
                            // Encoding.GetEncoding throws if the platform lacks the code page.
                            toReturn = Encoding.GetEncoding("ISO-8859-1").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        case "text/plain; charset=iso-8859-2":
                            toReturn = Encoding.GetEncoding("ISO-8859-2").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        case "text/plain; charset=iso-8859-3":
                            toReturn = Encoding.GetEncoding("ISO-8859-3").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        case "text/plain; charset=iso-8859-4":
                            toReturn = Encoding.GetEncoding("ISO-8859-4").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        case "text/plain; charset=iso-8859-5":
                            toReturn = Encoding.GetEncoding("ISO-8859-5").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        case "text/plain; charset=iso-8859-6":
                            toReturn = Encoding.GetEncoding("ISO-8859-6").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        case "text/plain; charset=iso-8859-7":
                            toReturn = Encoding.GetEncoding("ISO-8859-7").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        case "text/plain; charset=iso-8859-8":
                            toReturn = Encoding.GetEncoding("ISO-8859-8").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        case "text/plain; charset=iso-8859-9":
                            toReturn = Encoding.GetEncoding("ISO-8859-9").GetString(payload.ToArray(), 0, payload.Count);
                            break;
                        default:
                            break;
                    }

                    break;
                // The URI of an absolute URI record is held in the type field, so there is no
                // payload text to show.
                case 0x03:  //Absolute URI
                    toReturn = "";
                    break;
                case 0x04:  //External type
                    toReturn = DataConverter.BytesArrayToString(payload.ToArray());
                    break;

            }
            return toReturn;
        }

        #endregion

        /// <summary>ToString override to rapresent the record</summary>
        /// <returns>payload content as string</returns>
        public override string ToString()
        {
            string message = string.Format("    Type: '{0}'\r\n", GetTypeString());
            // Only a text record has a language, whose length the low 6 bits of the first payload byte give.
            if (Header.Tnf == 0x01 && GetTypeString() == "T")
                message += string.Format("    Lang: '{0}'\r\n", DataConverter.BytesArrayToString(PayloadBytes, 1, PayloadBytes[0] & 0x3F));
            message += string.Format("    Payload Length: {0} Bytes\r\n", PayloadLength);
            message += string.Format("    Payload Text: {0}\r\n", GetPayloadString());
            message += string.Format("    Payload data:\r\n        {0}",
                                       DataConverter.ByteArrayToHEXString(PayloadBytes, 0, (int)PayloadLength, " "));
            message += Environment.NewLine;
            return message;
        }

        /// <summary>Return the object bytes: into the class are stored in the right order like NFC Summary specificaation 1.0</summary>
        /// <returns>specific bytes array</returns>
        public byte[] ToByteArray()
        {
            List<byte> recordBytes = new List<byte>();

            //Add Header
            recordBytes.AddRange(Header.ToByteArray());

            //Add Type
            if (TypeBytes != null)
                recordBytes.AddRange(TypeBytes);

            //Add ID
            if (Header.IdLength > 0)
                recordBytes.AddRange(IdBytes);

            //Add Payload
            if(PayloadBytes != null)
                recordBytes.AddRange(PayloadBytes);
            
            return recordBytes.ToArray();
        }

        #region Static Methods for Record Handling
        /// <summary>Static utility to get the length of a NDEF record from his Header</summary>
        /// <param name="_recordBytes">NDEF Record as bytes</param>
        /// <returns>Record size</returns>
        public static UInt32 GetRecordLength(Byte[] _recordBytes)
        {
            // Parses only the header and ignores the bytes after it; no data is checked against
            // the size.
            return new NdefRecordHeader(_recordBytes).TotalByteLength;
        }

        /// <summary>Static utility to get record from NDEF Message Data bytes</summary>
        /// <param name="_ndefMessageDataBytes">NDEF Message Data bytes</param>
        /// <returns>NDEF Records array</returns>
        public static NdefRecord[] GetRecords(byte[] _ndefMessageDataBytes)
        {
            //Prepare list to store NDEF Records
            List<NdefRecord> recordList = new List<NdefRecord>();
            //Convert to a list containing only record raw data
            List<byte> messageDataBytes = new List<byte>();
            // Records are taken one by one from the front until the data runs out.
            messageDataBytes.AddRange(_ndefMessageDataBytes);

            //Track record length
            UInt32 recordLength = 0;
            //Track NRF buffer ready flag: sometime buffer is longer then the real record
            while (messageDataBytes.Count > 0)
            {
                // A parse error ends the loop and keeps the records read so far, so trailing
                // padding or a bad record cuts the list short without an error.
                try
                {
                    //Get record length
                    recordLength = GetRecordLength(messageDataBytes.ToArray());
                    //Extract and add record
                    recordList.Add(new NdefRecord(messageDataBytes.GetRange(0, (int)recordLength).ToArray()));
                    //Remove this record
                    messageDataBytes.RemoveRange(0, (int)recordLength);
                }
                catch
                {
                    //...nothing to do
                    break;
                }
            }
            //Return records
            return recordList.ToArray();
        }
        #endregion

        #region Static Methods to Create Simple Records
        /// <summary>Create an NDEF external type record</summary>
        /// <param name="_domain">Domain as plain string (e.g. android.com)</param>
        /// <param name="_type">Type string (e.g. pkg)</param>
        /// <param name="_data">Associated data</param>
        /// <returns></returns>
        public static NdefRecord GetExternalTypeRecord(string _domain, string _type, byte[] _data)
        {
            return GetExternalTypeRecord(_domain + ":" + _type, _data);
        }

        /// <summary>Create an NDEF external type record</summary>
        /// <param name="_type">NFC Forum external type (e.g. android.com:pkg)</param>
        /// <param name="_data">Associated data</param>
        /// <returns></returns>
        public static NdefRecord GetExternalTypeRecord(string _type, byte[] _data)
        {
            // TNF 0x04 is the external type; the type string goes out as ASCII, e.g.
            // "android.com:pkg".
            return new NdefRecord(0x04, DataConverter.StringToByteArray(_type), _data);
        }

        /// <summary>Creates an NDEF MIME Type Record</summary>
        /// <param name="_mimeType">MIME Type Description (e.g. image/png) </param>
        /// <param name="_data">MIME data bytes (e.g. PNG bytes)</param>
        /// <returns></returns>
        public static NdefRecord GetMimeTypeRecord(string _mimeType, byte[] _data)
        {
            return new NdefRecord(0x02, DataConverter.StringToByteArray(_mimeType), _data);
        }

        /// <summary>Creates NDEF Absolute URI Type record</summary>
        /// <param name="_uriString">Absolute URI string</param>
        /// <returns>NDEF TYPE 3: Absolute URI</returns>
        public static NdefRecord GetAbsoluteUriRecord(string _uriString)
        {
            // No payload: the URI itself is the type, matching how GetPayloadString returns
            // nothing for TNF 0x03.
            return new NdefRecord(0x03, DataConverter.StringToByteArray(_uriString), null);
        }

        /// <summary>Creates an NDEF WKT Type record with URI [WKT/U]</summary>
        /// <param name="_uriString">URI string ("www.google.com" or "http://www.google.com") </param>
        /// <returns>NDEF TYPE 1: WKT/Uri</returns>
        public static NdefRecord GetWktUriRecord(string _uriString)
        {
            //Payload:
            List<byte> payload = new List<byte>();
            //Uri Idenfifier Code (URI Identifier field)
            payload.Add(NDEF.GetWktUriIdCode(_uriString));
            //Store the entire URI (URI Field) byte to byte
            payload.AddRange(DataConverter.StringToByteArray(
                _uriString.Substring(NDEF.GetWktUriPrepending(payload[0]).Length)));

            //The NFC header for this type is 0x11 that means SR=true, TYP=1
            return new NdefRecord(0x01, new byte[1] { 0x55 }, payload.ToArray());
        }

        /// <summary>Creates an NDEF WKT Text Type record [WKT/T]</summary>
        /// <param name="_langCode">Language code (2/3 letters)</param>
        /// <param name="_text">Text to store into the record</param>
        /// <returns>NDEF TYPE 1: WKT/T (text)</returns>
        public static NdefRecord GetWktTextRecord(string _langCode, string _text)
        {
            // The language length has to fit in the 6 low bits of the status byte, so 63 is the
            // most.
            if (_langCode.Length > 0x3F)
                throw new ArgumentException("Language code is too long!");

            //Payload:
            List<byte> payload = new List<byte>();
            //Status: UTF8, ..length
            payload.Add(0x00);
            // Bit 7 stays clear, so the text is flagged as UTF-8, matching the encoder used below.
            payload[0] = (byte)(payload[0] | ((byte)(_langCode.Length & 0x3F)));
            //Language Code
            payload.AddRange(DataConverter.StringToByteArray(_langCode));
            //Text String in UTF8 encoding
            payload.AddRange(Encoding.UTF8.GetBytes(_text));
            // Type 0x54 is ASCII "T", the text record type that GetPayloadString matches.
            return new NdefRecord(0x01, new byte[1] { 0x54 }, payload.ToArray());
        }
        #endregion
    }
}
