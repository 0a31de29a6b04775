/*
 * Drives Form_Main end to end through its named controls. The reader comes from the NFC_READER_ID
 * variable and the tag from the file named in NFC_TAG_FILE, whose first byte is the tag type and
 * the rest the tag memory. Each test lays down a tag with PutTag, starts the form and clicks a
 * button through Run. WaitFor then polls until the form's timers finish, and the test checks the
 * tag bytes, status texts, label_Code and the panel_RW colour. The constructor sets both variables
 * before any test calls Start, and Dispose closes a still open form and removes the tag file.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SampleApp_NFC_melsaRel_VS2010.Tests
{
    /// <summary>The form tests share the driver stand-in and the environment, so they run one at a time</summary>
    [CollectionDefinition("Form", DisableParallelization = true)]
    public class FormCollection
    {
    }

    /// <summary>Form_Main as Program starts it, on the stand-ins from stubs/ and a tag file of the test's own</summary>
    [Collection("Form")]
    public class FormTests : IDisposable
    {
        /// <summary>
        /// A fresh temp file for each test instance, so every test starts from its own tag and
        /// Dispose can delete it.
        /// </summary>
        private readonly string TagFile = Path.GetTempFileName();
        private Form_Main Form;

        public FormTests()
        {
            // Environment variables are process-wide, which is why the collection turns off
            // parallel runs; a test that needs no reader clears this one again before Start.
            Environment.SetEnvironmentVariable("NFC_READER_ID", "7");
            Environment.SetEnvironmentVariable("NFC_TAG_FILE", TagFile);
        }

        public void Dispose()
        {
            // Skips Close when the test has already closed the form, as ExitClosesTheForm does.
            if (Form != null && !Form.IsDisposed)
                Form.Close();
            File.Delete(TagFile);
        }

        private void Start()
        {
            Form = new Form_Main();
            Form.Show();
        }

        private T Find<T>(string name) where T : Control
        {
            // Searches nested controls too; Single fails the test if the name matches no control
            // or more than one.
            return (T)Form.Controls.Find(name, true).Single();
        }

        private string Status(string name)
        {
            return Find<StatusStrip>("statusStrip1").Items[name].Text;
        }

        /// <summary>Gives the timers time until the condition holds, 10 s at the most</summary>
        private void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 10 ms and pumps the message queue with DoEvents so WinForms timers on
            // this thread can fire; the final Assert turns a 10 s timeout into a failure.
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        /// <summary>Clicks the button and waits until it reads its idle text again</summary>
        private void Run(string button, string idleText)
        {
            Button b = Find<Button>(button);
            // The operation counts as done only once the button's text is back to idleText, which
            // is what the wait checks.
            b.PerformClick();
            WaitFor(() => b.Text == idleText);
        }

        /// <summary>Puts a tag of the type with the memory in the field</summary>
        private void PutTag(byte type, byte[] memory)
        {
            // The type byte goes first, so TagMemory skips exactly one byte to compare only the
            // memory.
            File.WriteAllBytes(TagFile, new byte[] { type }.Concat(memory).ToArray());
        }

        private byte[] TagMemory()
        {
            return File.ReadAllBytes(TagFile).Skip(1).ToArray();
        }

        private static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        /// <summary>An ISO 15693 tag's memory: the CC for 112 bytes, then the message with a text record "Hallo" in "de"</summary>
        private static readonly byte[] HalloOnIso15693 = new byte[] { 0xE1, 0x40, 0x0E, 0x00, 0x03, 0x0C, 0xD1, 0x01, 0x08, 0x54, 0x02 }
            .Concat(Ascii("deHallo")).Concat(new byte[] { 0xFE }).ToArray();

        /// <summary>An NFC Type 2 tag: pages 0 to 2 serial number and lock bytes, page 3 the CC for 48 bytes</summary>
        private static byte[] Type2Memory()
        {
            byte[] memory = new byte[64];
            // Bytes 12 to 15 are page 3: E1, 10, then 06, which times 8 gives the 48 bytes, so
            // user data starts at byte 16, page 4.
            new byte[] { 0x04, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88, 0x00, 0x00, 0x00, 0xE1, 0x10, 0x06, 0x00 }.CopyTo(memory, 0);
            return memory;
        }

        [Fact]
        public void StartShowsReaderIdAndDriverVersion()
        {
            Start();
            Assert.Equal("READER ID 7 initialized", Status("Reader_Status"));
            Assert.Contains("Driver Ver 16.81 (0x10.0x51)", Status("Driver_Info"));
        }

        [Fact]
        public void StartWithoutReaderShowsItAndTheCheckDisablesTheButtons()
        {
            // Clearing the reader id makes the form start without a reader.
            Environment.SetEnvironmentVariable("NFC_READER_ID", null);
            Start();
            Assert.Equal("No READER connected", Status("Reader_Status"));
            // The test name puts the disabling in a later check rather than at start, so the test
            // polls for it.
            WaitFor(() => !Find<Button>("button_Read").Enabled && !Find<Button>("button_Write").Enabled);
        }

        [Fact]
        public void WriteTextRecordOntoIso15693TagPutsCcHeaderFirst()
        {
            // 128 zero bytes hold no CC, yet the expected image has E1 40 0E 00 in front (0x0E
            // times 8 is 112), then the TLV 03 0C around the 12-byte record and FE.
            PutTag(0xD8, new byte[128]);
            Start();
            // Index 1 gives the language "de", as the status and language bytes 02 'd' 'e' in the
            // expected image show.
            Find<ComboBox>("comboBox_language").SelectedIndex = 1;
            Find<TextBox>("TextBox_Write").Text = "Hallo";
            Run("button_Write", "Write NDEF");
            Assert.Equal(HalloOnIso15693, TagMemory().Take(HalloOnIso15693.Length));
            Assert.Equal(Color.Green, Find<Panel>("panel_RW").BackColor);
        }

        [Fact]
        public void WriteLinkRecordOntoType2TagStartsAtFirstUserPage()
        {
            PutTag(0xB0, Type2Memory());
            Start();
            // Index 1 of comboBox_Typ is the link type.
            Find<ComboBox>("comboBox_Typ").SelectedIndex = 1;
            Find<TextBox>("TextBox_Write").Text = "https://www.example.com";
            Run("button_Write", "Write NDEF");
            // Pages 0 to 3 stay as they were and the TLV starts at byte 16: payload 02 plus 11
            // characters gives length 0x0C, and with its 4 header bytes the record is 0x10 bytes.
            byte[] expected = Type2Memory().Take(16).Concat(new byte[] { 0x03, 0x10, 0xD1, 0x01, 0x0C, 0x55, 0x02 })
                .Concat(Ascii("example.com")).Concat(new byte[] { 0xFE }).ToArray();
            Assert.Equal(expected, TagMemory().Take(expected.Length));
        }

        [Fact]
        public void ReadTextRecordFromIso15693Tag()
        {
            PutTag(0xD8, HalloOnIso15693.Concat(new byte[100]).ToArray());
            Start();
            Run("button_Read", "Read NDEF");
            string text = Find<TextBox>("TextBox_Read").Text;
            // 112 is CC byte 0x0E times 8; 14 matches the 12-byte record plus the two TLV header
            // bytes 03 0C.
            Assert.Contains(" - Maximun NDEF size : 112 Bytes", text);
            Assert.Contains(" - Current NDEF size : 14 Bytes", text);
            Assert.Contains("Type: 'T'", text);
            Assert.Contains("Lang: 'de'", text);
            Assert.Contains("Payload Text: Hallo", text);
            Assert.Equal(Color.Green, Find<Panel>("panel_RW").BackColor);
        }

        [Fact]
        public void ReadFromType2TagTakesCcFromBlock3()
        {
            byte[] memory = Type2Memory();
            new byte[] { 0x03, 0x0A, 0xD1, 0x01, 0x06, 0x55, 0x06 }.Concat(Ascii("a@b.c")).ToArray().CopyTo(memory, 16);
            PutTag(0xB0, memory);
            Start();
            Run("button_Read", "Read NDEF");
            string text = Find<TextBox>("TextBox_Read").Text;
            Assert.Contains(" - Maximun NDEF size : 48 Bytes", text);
            Assert.Contains("Type: 'U'", text);
            Assert.Contains("Payload Text: mailto:a@b.c", text);
            Assert.DoesNotContain("Lang:", text);
        }

        [Fact]
        public void ReadOfMessageRunningPastTheTagShowsTheCode()
        {
            // The 13 bytes keep a TLV header that claims 12 bytes, but only 7 of them follow, so
            // the message runs past the tag's end.
            PutTag(0xD8, HalloOnIso15693.Take(13).ToArray());
            Start();
            Find<Button>("button_Read").PerformClick();
            // Here label_Code is watched instead of the button text, and the read box must stay
            // empty.
            WaitFor(() => Find<Label>("label_Code").Text != "");
            Assert.Equal("(Code: 0x02)", Find<Label>("label_Code").Text);
            Assert.Equal("", Find<TextBox>("TextBox_Read").Text);
        }

        [Fact]
        public void LongTextWithThreeByteTlvLengthReadsBack()
        {
            // A CC at bytes 12 to 15 with 0x30 times 8 giving 384 bytes, matching the memory past
            // the first 16 bytes.
            byte[] memory = new byte[16 + 384];
            new byte[] { 0xE1, 0x10, 0x30, 0x00 }.CopyTo(memory, 12);
            PutTag(0xB0, memory);
            Start();
            // 300 characters push the text record past 255 bytes, so writing needs a long record
            // and a three-byte TLV length, and reading must undo both.
            string longText = new string('x', 300);
            Find<TextBox>("TextBox_Write").Text = longText;
            Run("button_Write", "Write NDEF");
            Run("button_Read", "Read NDEF");
            // The trailing CR LF shows that the text came back whole and was not cut short.
            Assert.Contains("Payload Text: " + longText + "\r\n", Find<TextBox>("TextBox_Read").Text);
            Assert.Equal(Color.Green, Find<Panel>("panel_RW").BackColor);
        }

        [Fact]
        public void WriteOntoTagWithoutNdefEndsWithCode24()
        {
            // Bytes 0 to 63 in order leave neither byte 0 nor byte 12 at E1, so no CC is found;
            // the write must stop with code 0x24 and leave every byte unchanged.
            byte[] memory = Enumerable.Range(0, 64).Select(x => (byte)x).ToArray();
            PutTag(0x80, memory);
            Start();
            Find<TextBox>("TextBox_Write").Text = "Hallo";
            Run("button_Write", "Write NDEF");
            Assert.Equal("(Code: 0x24)", Find<Label>("label_Code").Text);
            Assert.Equal(memory, TagMemory());
        }

        [Fact]
        public void ReadWithoutTagShowsErrorCodeAndGivesUp()
        {
            // Without the file there is no tag; the read must end with some error code, a red
            // panel and the write button enabled again.
            File.Delete(TagFile);
            Start();
            Run("button_Read", "Read NDEF");
            Assert.StartsWith("(Code: 0x", Find<Label>("label_Code").Text);
            Assert.Equal(Color.Red, Find<Panel>("panel_RW").BackColor);
            Assert.True(Find<Button>("button_Write").Enabled);
        }

        [Fact]
        public void SizeLabelFollowsTextAndLinkTypeDisablesLanguage()
        {
            Start();
            Find<TextBox>("TextBox_Write").Text = "Hallo";
            // 12 bytes matches a text record with a two-letter language: 4 header bytes, the
            // status byte, 2 language bytes and 5 text bytes.
            Assert.Equal("NDEF Size: 12 Bytes", Find<Label>("label_Size").Text);
            Find<ComboBox>("comboBox_Typ").SelectedIndex = 1;
            Assert.False(Find<ComboBox>("comboBox_language").Enabled);
        }

        [Fact]
        public void ExitClosesTheForm()
        {
            Start();
            ToolStripMenuItem program = (ToolStripMenuItem)Find<MenuStrip>("menuStrip1").Items["programToolStripMenuItem"];
            program.DropDownItems["exitToolStripMenuItem"].PerformClick();
            // The menu click disposes the form right away, with no waiting.
            Assert.True(Form.IsDisposed);
        }
    }
}
