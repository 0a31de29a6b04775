using System;

namespace SampleApp_NFC_melsaRel_VS2010
{
    /// <summary>NFC Forum helpers: the tag's Capability Container and the URI Identifier Codes of URI records</summary>
    public class NDEF
    {
        /// <summary>URI prefixes according NFC Forum URI Record Type Definition: the index is the URI Identifier Code</summary>
        private static readonly string[] UriPrefixes = new string[]
        {
            "",                             //0x00 no prepending
            "http://www.",                  //0x01
            "https://www.",                 //0x02
            "http://",                      //0x03
            "https://",                     //0x04
            "tel:",                         //0x05
            "mailto:",                      //0x06
            "ftp://anonymous:anonymous@",   //0x07
            "ftp://ftp.",                   //0x08
            "ftps://",                      //0x09
            "sftp://",                      //0x0A
            "smb://",                       //0x0B
            "nfs://",                       //0x0C
            "ftp://",                       //0x0D
            "dav://",                       //0x0E
            "news:",                        //0x0F
            "telnet://",                    //0x10
            "imap:",                        //0x11
            "rtsp://",                      //0x12
            "urn:",                         //0x13
            "pop:",                         //0x14
            "sip:",                         //0x15
            "sips:",                        //0x16
            "tftp:",                        //0x17
            "btspp://",                     //0x18
            "btl2cap://",                   //0x19
            "btgoep://",                    //0x1A
            "tcpobex://",                   //0x1B
            "irdaobex://",                  //0x1C
            "file://",                      //0x1D
            "urn:epc:id:",                  //0x1E
            "urn:epc:tag:",                 //0x1F
            "urn:epc:pat:",                 //0x20
            "urn:epc:raw:",                 //0x21
            "urn:epc:",                     //0x22
            "urn:nfc:"                      //0x23
        };

        /// <summary>Return the URI Identifier Code whose prefix starts the URI: the longest one, 0x00 if none does</summary>
        /// <param name="_uriString">URI string (e.g. "http://www.google.com")</param>
        /// <returns>URI Identifier Code</returns>
        public static byte GetWktUriIdCode(string _uriString)
        {
            byte code = 0x00;
            for (int x = 1; x < UriPrefixes.Length; x++)
            {
                if (_uriString.StartsWith(UriPrefixes[x], StringComparison.Ordinal)
                    && (UriPrefixes[x].Length > UriPrefixes[code].Length))
                    code = (byte)x;
            }
            return code;
        }

        /// <summary>Return the URI prefix of a URI Identifier Code, empty string for 0x00 and undefined codes</summary>
        /// <param name="_idCode">URI Identifier Code</param>
        /// <returns>URI prefix</returns>
        public static string GetWktUriPrepending(byte _idCode)
        {
            if (_idCode < UriPrefixes.Length)
                return UriPrefixes[_idCode];
            return "";
        }

        /// <summary>Rapresents the Capability Container of a NFC Forum tag</summary>
        public class CCblock
        {
            /// <summary>CC bytes: magic number E1, version and access, data area size / 8, access</summary>
            private byte[] CCBytes;

            /// <summary>Construct the CC from the 4 bytes read from the tag</summary>
            /// <param name="_ccBytes">CC bytes</param>
            public CCblock(byte[] _ccBytes)
            {
                CCBytes = _ccBytes;
            }

            /// <summary>Size of the tag's NDEF data area in bytes</summary>
            public int MemoryInBytes
            {
                get { return CCBytes[2] * 8; }
            }
        }
    }
}
