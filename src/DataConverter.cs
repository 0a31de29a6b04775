using System;
using System.Collections.Generic;
using System.Text;

namespace SampleApp_NFC_melsaRel_VS2010
{
    /// <summary>
    /// Static helpers shared by the record and message classes; the text helpers use US-ASCII, so
    /// bytes above 0x7F decode as '?' and non-ASCII characters encode as '?'.
    /// </summary>
    public class DataConverter
    {
        /// <summary>Convert byte array to string using US-ASCII encoding</summary>
        /// <param name="_input">byte array</param>
        /// <returns>string</returns>
        public static string BytesArrayToString(byte[] _input)
        {
            //because we know the input's encoding then we choose: US-ASCII
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetString(_input, 0, _input.Length);
        }

        /// <summary>Convert byte array to string using US-ASCII encoding</summary>
        /// <param name="_input">byte array</param>
        /// <param name="_start">index of start</param>
        /// <param name="_length">length</param>
        /// <returns>string</returns>
        public static string BytesArrayToString(byte[] _input, int _start, int _length)
        {
            //because we know the input's encoding then we choose: US-ASCII
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetString(_input, _start, _length);
        }

        /// <summary>Convert string to byte array using US-ASCII encoding </summary>
        /// <param name="_str">string</param>
        /// <returns>byte array</returns>
        public static byte[] StringToByteArray(string _str)
        {
            //because we know the input's encoding then we choose: US-ASCII
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetBytes(_str);

        }

        /// <summary>Convert Byte Array to Hex String</summary>
        /// <param name="_input">Input</param>
        /// <param name="_startIndex">start index</param>
        /// <param name="_length">length</param>
        /// <param name="_spacer">spacer string</param>
        /// <returns>constructed string</returns>
        public static string ByteArrayToHEXString(byte[] _input, int _startIndex, int _length, string _spacer)
        {
            if (_input == null)
                return "";
            String hex = "";
            // Stops at the end of the array as well as at start+length, so a length running past
            // the input yields fewer bytes instead of throwing.
            for (int x = _startIndex; x < _input.Length && x < _length + _startIndex; x++)
            {
                // Each byte becomes two upper-case hex digits plus the spacer, e.g. {0x0A, 0xFF}
                // with " " builds "0A FF " before the trailing spacer is cut.
                hex += String.Format("{0:X2}{1}", _input[x], _spacer);
            }
            // Drops only the final spacer; an empty result or an empty spacer is returned
            // unchanged.
            if (hex.Length > _spacer.Length)
                return hex.Remove(hex.Length - _spacer.Length, _spacer.Length);
            else
                return hex;
        }
    }
}
