/*
 * Checks NdefRecord, NdefMessage, NDEF and DataConverter at the byte level. Records are built,
 * turned into bytes and parsed back, and the tests compare header flags, TNF, length fields, TLV
 * framing, URI codes, charset handling and where parsing stops. RoundTrip wraps one record in a
 * message, serializes it with its TLV and parses it back.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

namespace SampleApp_NFC_melsaRel_VS2010.Tests
{
    /// <summary>The NDEF rules that writing and reading rest on</summary>
    public class NdefTests
    {
        private static NdefRecord RoundTrip(NdefRecord record)
        {
            NdefMessage message = new NdefMessage();
            message.AddRecord(record);
            // Single makes the round trip fail if parsing yields no record or more than one.
            return new NdefMessage(message.ToByteArray()).GetRecords().Single();
        }

        [Fact]
        public void TextRecordRoundTripsUtf8WithLanguageLengthInStatusByte()
        {
            NdefRecord record = NdefRecord.GetWktTextRecord("fra", "Grüße");
            // Status byte 0x03: bit 7 is clear for UTF-8 and the language length is 3 for "fra";
            // the non-ASCII letters check that the text is UTF-8 both ways.
            Assert.Equal(0x03, record.PayloadBytes[0]);
            Assert.Equal("Grüße", RoundTrip(record).GetPayloadString());
            // UTF-16: status bit 7 set, language length 2 in the low 6 bits
            NdefRecord utf16 = NdefRecord.GetRecords(new byte[] { 0xD1, 0x01, 0x07, 0x54, 0x82, 0x65, 0x6E, 0x00, 0x48, 0x00, 0x69 }).Single();
            // Payload length 7 is the status byte, 2 language bytes and 4 text bytes; 00 48 00 69
            // gives "Hi" as big-endian UTF-16.
            Assert.Contains("Lang: 'en'", utf16.ToString());
            Assert.Equal("Hi", utf16.GetPayloadString());
        }

        [Fact]
        public void UriRecordTakesTheLongestPrefixAndRoundTrips()
        {
            NdefRecord record = NdefRecord.GetWktUriRecord("https://www.example.com");
            Assert.Equal(new byte[] { 0xD1, 0x01, 0x0C, 0x55, 0x02 }.Concat(Encoding.ASCII.GetBytes("example.com")), record.ToByteArray());
            Assert.Equal("https://www.example.com", RoundTrip(record).GetPayloadString());
            Assert.Equal(0x01, NDEF.GetWktUriIdCode("http://www.x"));
            Assert.Equal(0x03, NDEF.GetWktUriIdCode("http://x"));
            Assert.Equal(0x1E, NDEF.GetWktUriIdCode("urn:epc:id:x"));
            Assert.Equal(0x00, NDEF.GetWktUriIdCode("www.x"));
            Assert.Equal("", NDEF.GetWktUriPrepending(0x24));
        }

        [Fact]
        public void AbsoluteUriRecordHoldsTheUriAsTypeAndNoPayloadText()
        {
            NdefRecord record = NdefRecord.GetAbsoluteUriRecord("http://example.com/a");
            // The URI sits in the type field, so the payload is empty.
            Assert.Equal("", record.GetPayloadString());
            Assert.Contains("Type: 'http://example.com/a'", record.ToString());
        }

        [Fact]
        public void LongPayloadGivesLongRecordAndThreeByteTlvLength()
        {
            NdefMessage message = new NdefMessage();
            message.AddRecord(NdefRecord.GetMimeTypeRecord("text/plain", Encoding.ASCII.GetBytes(new string('a', 300))));
            byte[] bytes = message.ToByteArray();
            // TLV 03 FF 01 3C (316 bytes), then MB ME TNF 2 without SR, type length 10, length 00 00 01 2C
            Assert.Equal(new byte[] { 0x03, 0xFF, 0x01, 0x3C, 0xC2, 0x0A, 0x00, 0x00, 0x01, 0x2C }, bytes.Take(10));
            // 316 is the flags byte, type length byte, 4 payload length bytes, 10 type bytes and
            // 300 payload bytes; the TLV length counts only the record.
            Assert.Equal(316, NdefMessage.GetNdefMessageDataLength(bytes));
            NdefRecord record = new NdefMessage(bytes).GetRecords().Single();
            // ShortRecord is false because the payload is over 255 bytes.
            Assert.False(record.ShortRecord);
            Assert.Equal(new string('a', 300), record.GetPayloadString());
            // the long form may hold a payload of 255 bytes or less
            byte[] longForm = new byte[] { 0xC2, 0x0A, 0x00, 0x00, 0x00, 0x02 }.Concat(Encoding.ASCII.GetBytes("text/plainab")).ToArray();
            // Parsing follows the SR flag, not the size, so a long header with payload length 2
            // still reads back.
            Assert.Equal("ab", NdefRecord.GetRecords(longForm).Single().GetPayloadString());
        }

        [Fact]
        public void ChunkedRecordsFlagAllButTheLastChunkAndLeaveTheirTypeUnchanged()
        {
            NdefMessage message = new NdefMessage();
            foreach (string chunk in new[] { "a", "b", "c" })
                message.AddChunkedRecord(0x02, Encoding.ASCII.GetBytes("text/plain"), Encoding.ASCII.GetBytes(chunk));
            NdefRecord[] records = new NdefMessage(message.ToByteArray()).GetRecords();
            // MB CF SR TNF 2; CF SR TNF 6; ME SR TNF 6
            Assert.Equal(new byte[] { 0xB2, 0x36, 0x56 }, records.Select(r => r.ToByteArray()[0]));
            // Only the first chunk carries the 10-byte type "text/plain"; later chunks keep TNF 6
            // and type length 0.
            Assert.Equal(new byte[] { 10, 0, 0 }, records.Select(r => r.TypeLength));
        }

        [Fact]
        public void MimeTextWithIsoCharsetDecodes()
        {
            NdefRecord record = NdefRecord.GetMimeTypeRecord("text/plain; charset=iso-8859-1", new byte[] { 0x47, 0x72, 0xFC, 0xDF, 0x65 });
            // Under iso-8859-1 each byte is one character, so FC and DF come out as ü and ß.
            Assert.Equal("Grüße", record.GetPayloadString());
        }

        [Fact]
        public void GetRecordsEndsAtReservedTnfOrEmptyTnfWithPayload()
        {
            byte[] uri = NdefRecord.GetWktUriRecord("http://x").ToByteArray();
            // 0x17 is SR with the reserved TNF 7; parsing stops there, so the second URI record is
            // never reached.
            Assert.Single(NdefRecord.GetRecords(uri.Concat(new byte[] { 0x17, 0x00, 0x00 }).Concat(uri).ToArray()));
            // 0x10 is SR with TNF 0 but a 1-byte payload, which also ends parsing and leaves one
            // record.
            Assert.Single(NdefRecord.GetRecords(uri.Concat(new byte[] { 0x10, 0x00, 0x01, 0x41 }).Concat(uri).ToArray()));
        }

        [Fact]
        public void MessageLengthNeedsTheNdefTlv()
        {
            // FE is the Terminator TLV, not the NDEF TLV 03, so no message length can be read.
            Assert.Throws<ArgumentException>(() => NdefMessage.GetNdefMessageDataLength(new byte[] { 0xFE, 0x05 }));
        }

        [Fact]
        public void ByteArrayToHexStringStopsAtTheEndAndDropsTheLastSpacer()
        {
            // From index 1, 5 bytes are asked for but only 0A and FF remain, and the spacer goes
            // only between them; null gives an empty string.
            Assert.Equal("0A FF", DataConverter.ByteArrayToHEXString(new byte[] { 0x00, 0x0A, 0xFF }, 1, 5, " "));
            Assert.Equal("", DataConverter.ByteArrayToHEXString(null, 0, 1, " "));
        }
    }
}
