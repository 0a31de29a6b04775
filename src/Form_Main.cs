using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SampleApp_NFC_melsaRel_VS2010
{
  public partial class Form_Main : Form
  {
    #region Constants

    private const Byte CCBLOCK_ISO14443_ADR = 3;
    private const Byte CCBLOCK_ISO15693 = 0;
    private const Int32 MAX_REPEAT = 10;

    private const Int32 STATUS_OK = 0;
    private const Int32 STATUS_NOT_NDEF = 0x24;
    private const Int32 TAGTYPE_D6 = 0xD6;
    private const Int32 TAGTYPE_D8 = 0xD8;

    #endregion

    #region Variables

    private IContainer components = null;

    private RFIDClass Reader;
    private Int32 StatusRes;
    private Boolean OpComplete;
    private Int32[] counters = new Int32[2];
    private Int32 Opcounter = 0;
    private NDEF.CCblock CCBytes;

    #endregion

    #region DllImports

    public enum MessageBeepType : int
    {
      Default = -1,
      Ok = 0x00000000,
      Error = 0x00000010,
      Question = 0x00000020,
      Warning = 0x00000030,
      Information = 0x00000040,
    }

    [DllImport("user32.dll")]
    public static extern Boolean MessageBeep(MessageBeepType type);

    #endregion

    #region Constructor/Destructor
    public Form_Main()
    {
      InitializeComponent();

      this.OpComplete = false;

      comboBox_Typ.SelectedIndex = 0;
      comboBox_language.SelectedIndex = 0;

      // Create the reader
      Reader = new RFIDClass();

      // Tag "Stop" marks a button as idle and "Start" marks its operation as running. The click
      // handlers choose start or cancel by this value, so it must be set before the first click.
      button_Read.Tag = button_Write.Tag = "Stop";
      // Initialize interface
      InitSettings_AndReader();
    }

    /// <summary>
    /// Main Form closing des Interfaces.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
    private void Main_Form_FormClosing(object sender, FormClosingEventArgs e)
    {
      // OpComplete is cleared and all timers are stopped before the interface closes, so no tick
      // reaches the reader after Reader_CloseInterface.
      OpComplete = false;
      Timer_CheckReader.Stop();
      Timer_ReadNFC.Stop();
      Timer_WriteNFC.Stop();
      // close interface
      Reader.Reader_CloseInterface();
      
      MessageBeep(MessageBeepType.Ok);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Initialize driver parameter and open interface
    /// </summary>
    private void InitSettings_AndReader()
    {
      // show message
      Reader_Status.Text = "Loading...";
      // set parameter
      Reader.PortName = "COM1:";
      Reader.PortType = 4;
      Reader.InterfaceType = 1356;
      Reader.ProtocolType = 0x3;
      Reader.DriverTimeOut = 500;
      // The driver settings must all be set before Driver_SetParameters, which hands them to the
      // driver engine. Reader_OpenInterface follows it.
      Reader.DriverSystemMask = (int)(RFIDClass.DriverRFIDSystems.GROUP_MIFAREUL | RFIDClass.DriverRFIDSystems.GROUP_ISO15693);

      // set parameter to driver engine
      Reader.Driver_SetParameters();
      // open interface
      Reader.Reader_OpenInterface();

      // Interface initilize?
      if (Reader.Port_Initialized == 0)
      {
        Reader_Status.Text = "Port not valid...";
        // The check timer polls the port and reopens it.
        Timer_CheckReader.Start();
        return;
      }
      // Reader connect?
      if (Reader.Reader_Connected == 1)
      {
        Reader_Status.Text = String.Format("READER ID {0} initialized", Reader.Reader_Id);
        Color_Status.BackColor = Color.LightGreen;
        MessageBeep(MessageBeepType.Ok);
      }
      else
      {
        Reader_Status.Text = String.Format("No READER connected");
        Color_Status.BackColor = Color.Red;
      }

      // Show drivers info
      Driver_Info.Text = String.Format(", Driver Ver {0}.{1} (0x{0:X2}.0x{1:X2}) initialized", Reader.Version_Main_Driver_Engine, Reader.Version_Sub_Driver_Engine);

      // The main version is not checked; only the sub version below 78 shows the notice.
      if (Reader.Version_Sub_Driver_Engine < 78)
        MessageBox.Show("Driver version 0x10.0x51 recommended for ISO14443-NFC functionality");

      Timer_CheckReader.Start();
    }

    /// <summary>
    /// Check the interface and reader
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
    private void Timer_CheckReader_Tick(object sender, EventArgs e)
    {
      // Reader_GetState refreshes Port_Initialized and Reader_Connected, and the branches below
      // depend on them.
      Reader.Reader_GetState();

      // reader is initialized   
      if ((Reader.Port_Initialized == 1) && (Reader.Reader_Connected == 1))
      {
        Reader_Status.Text = String.Format("Reader ID {0} initialized", Reader.Reader_Id);
        Driver_Info.Text = String.Format(", Driver Ver {0}.{1} (0x{0:X2}.0x{1:X2}).", Reader.Version_Main_Driver_Engine, Reader.Version_Sub_Driver_Engine);
        Color_Status.BackColor = Color.LightGreen;

        // The buttons are only set back to enabled after a tick that disabled them.
        if ((button_Read.Enabled == false) || (button_Write.Enabled == false))
        {
          button_Read.Enabled = true;
          button_Write.Enabled = true;
        }
      }
      // interface connection error
      else if (Reader.Port_Initialized == 0)
      {
        Reader_Status.Text = "Port not valid!";          
        Driver_Info.Text = "";
        Color_Status.BackColor = Color.Orange;
        // Refresh paints the orange state before the close and reopen calls block the UI thread.
        this.Refresh();       
        // close interface
        Reader.Reader_CloseInterface();
        // try to re-open the interface
        Reader.Reader_OpenInterface();
        // interface initilize?
        if (Reader.Port_Initialized == 1)
        {
          Reader_Status.Text = "Port re-initialized!";          
          Driver_Info.Text = "";
          Color_Status.BackColor = Color.Yellow;
        }
      }
      // no reader connection
      else // Reader.Reader_Connected == 0 
      {
        Reader_Status.Text = "No READER connected";
        Driver_Info.Text = String.Format(", Driver Ver {0}.{1}(0x{0:X2}.0x{1:X2}) ready.", Reader.Version_Main_Driver_Engine, Reader.Version_Sub_Driver_Engine);
        Color_Status.BackColor = Color.Red;
        this.Refresh();        
        // Disable buttons
        button_Read.Enabled = false;
        // Both buttons stay disabled until a later tick finds the reader connected.
        button_Write.Enabled = false;
      }
    }


    /// <summary>
    /// Event, when Menü "... About" clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
    private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      MessageBox.Show("Example Vendor iID3000 PRO NFC .Net sample code (C#/VS.Net2010) " + "\r\nV1.0.0 (Jan 2017)", "Information");
    }

    /// <summary>
    /// Event, when Menü "Exit" clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    #region Buttons
    /// <summary>
    /// Event, when button "Read NFC" clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
    private void button_Read_Click(object sender, EventArgs e)
    {
      // The operation starts only when the tag says idle. Otherwise this click cancels the running
      // read.
      if (button_Read.Tag.ToString().CompareTo("Stop") == 0)
      {
        // operation status
        OpComplete = false;
        // respeat counter
        Opcounter = 0;
        // set RW-Panel background color
        panel_RW.BackColor = System.Drawing.Color.Transparent;
        // Refresh paints the cleared panel at once, because the timer ticks run on the UI thread.
        this.Refresh();
        // reset operation code
        label_Code.Text = string.Empty;
        TextBox_Read.Text = string.Empty;
        // disable write button
        button_Write.Enabled = false;
        // set read button to cancel
        Set_Button(button_Read, " Cancel");
        // stop the check operation timer
        this.Timer_CheckReader.Stop();
        // stop the write operation timer
        if (Timer_WriteNFC.Enabled) Timer_WriteNFC.Stop();
        // Start Read operation
        this.Timer_ReadNFC.Start();
      }
      else
      {
        // stop the read operation
        this.Timer_ReadNFC.Stop();
        // start the Check operation
        this.Timer_CheckReader.Start();
        // reset button 
        Reset_Button(button_Read, " Read NDEF ");
        //enable write button
        button_Write.Enabled = true;
      }
    }

    /// <summary>
    /// Event, Tag-Type read
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
    private void Timer_ReadNFC_Tick(object sender, EventArgs e)
    {
      List<Byte> Block_data = new List<Byte>();

      // operation completed!
      if (this.OpComplete)
      {
        // enable write button
        button_Write.Enabled = true;
        // reset button
        Reset_Button(button_Read, "Read NDEF");
        // stop read operation
        Timer_ReadNFC.Stop();
        // Start Check operation
        Timer_CheckReader.Start();
      }
      else
      {
        // identify the tag and get teh UID
        StatusRes = Reader.Reader_Identify();

        if (StatusRes == STATUS_OK)
        {
          // read the CC block
          if ((Reader.TagType == TAGTYPE_D6) || (Reader.TagType == TAGTYPE_D8))
            // use CCblock in Block 0
            StatusRes = Reader.Reader_ReadBytes(CCBLOCK_ISO15693, 4);
          else
            // ISO14443 CCblock in Block 3
            StatusRes = Reader.Reader_ReadISO14443Block16(CCBLOCK_ISO14443_ADR);


          if (StatusRes == STATUS_OK)
          {
            // Get the array
            try
            {
              // Read_Array is copied into a list so that GetRange can slice it.
              Block_data = Reader.Read_Array.ToList<Byte>();
              // Only bytes 1 to 4 of Read_Array go into the CC block, so byte 0 is skipped. If the
              // array holds fewer than 5 bytes, GetRange throws, and the catch below ends the
              // operation.
              this.CCBytes = new NDEF.CCblock(Block_data.GetRange(1, 4).ToArray());
            }
            catch (Exception ex)
            {
              TextBox_Read.AppendText(String.Format(">> {0}", ex.Message));
              Color_Status.BackColor = Color.Red;
              this.Refresh();
              this.OpComplete = true;
              return;
            }

            // first Ndef Message Block
            if ((Reader.TagType == TAGTYPE_D6) || (Reader.TagType == TAGTYPE_D8))
              // first Ndef Message Block is in Block 1
              StatusRes = Reader.Reader_ReadBytes(4, 4);
            else
              // ISO14443 first Ndef Message Block
              StatusRes = Reader.Reader_ReadBytes(0, 4);
            // successful?
            if (StatusRes == STATUS_OK)
            {
              // Get the array, little endian!
              try
              {
                Block_data = Reader.Read_Array.ToList<Byte>();
                // skip the NdefMessage 0x03 
                Int32 NdefMessageLength = NdefMessage.GetNdefMessageDataLength(Block_data.GetRange(1, Block_data[0]).ToArray());
                // with the T and L fields: 2 bytes, or 4 in the 3-byte length form (03 FF HH LL)
                Int32 DataLength = NdefMessageLength + (NdefMessageLength < 0xFF ? 2 : 4);
                // start address of the data to read
                Int32 addr = 0;
                // D6/D8 tags start the data read at address 4, past the block holding the CC
                // bytes. Every other tag type starts at 0.
                if ((Reader.TagType == TAGTYPE_D6) || (Reader.TagType == TAGTYPE_D8))
                  addr = 4;//1 block descripto=Block0 + 3 first 4 bytes of the Block 1

                // read the second block
                StatusRes = Reader.Reader_ReadBytes(addr, DataLength);
                // A failed data read is shown like a failed block read and leaves OpComplete false.
                if (StatusRes != STATUS_OK)
                {
                  panel_RW.BackColor = Color.Red;
                  this.Refresh();
                  label_Code.Text = String.Format("(Code: 0x{0:X2})", StatusRes);
                  return;
                }
                // show Data
                ShowReadData(Block_data, DataLength);

                // read operation complete
                this.OpComplete = true;

              }
              catch (Exception ex)
              {
                TextBox_Read.AppendText(String.Format(">> {0}\r\n", ex.Message));
                Color_Status.BackColor = Color.Red;
                this.Refresh();
                // read operation complete
                this.OpComplete = true;
              }
            }
            else
            {
              // set RW panel 
              panel_RW.BackColor = Color.Red;              
              // A failed NDEF block read leaves OpComplete false and does not touch Opcounter, so
              // the timer keeps trying until Cancel is pressed.
              this.Refresh();
              // Set operation code
              label_Code.Text = String.Format("(Code: 0x{0:X2})", StatusRes);
            }
          }
          else
          {
            // set RW panel 
            panel_RW.BackColor = Color.Red;
            // A failed CC block read leaves OpComplete false and does not touch Opcounter, so the
            // timer keeps trying until Cancel is pressed.
            this.Refresh();
            // Set operation code
            label_Code.Text = String.Format("(Code: 0x{0:X2})", StatusRes);
          }
        }
        else
        {
          // Set operation code
          label_Code.Text = String.Format("(Code: 0x{0:X2})", StatusRes);
          // set RW panel 
          panel_RW.BackColor = Color.Red;          
          this.Refresh();
          
          // MAx. repeat
          if (Opcounter == MAX_REPEAT)            
            this.OpComplete = true;
          else
            Opcounter++;
        }

      }
    }

    /// <summary>
    /// Function to show data in edit field
    /// </summary>
    /// <param name="Block_data">data bytes</param>
    /// <param name="Lenght">data length</param>
    private void ShowReadData(List<Byte> Block_data, Int32 Lenght)
    {
      // little endian
      Block_data = Reader.Read_Array.ToList<Byte>();
      // get ndef data
      NdefMessage message = new NdefMessage(Block_data.GetRange(1, Lenght).ToArray());

      TextBox_Read.AppendText("  <----------- NDEF Information  ------------->\r\n");
      TextBox_Read.AppendText(String.Format(" - Maximun NDEF size : {0} Bytes\r\n", CCBytes.MemoryInBytes));
      TextBox_Read.AppendText(String.Format(" - Current NDEF size : {0} Bytes\r\n", Lenght));
      
      // Indexing record 0 throws if the message has no records, and the caller's catch then
      // reports the message. The record text is printed only when the first payload is not empty.
      // The size lines are always printed.
      if (message.GetRecords()[0].PayloadLength != 0)
        TextBox_Read.AppendText(String.Format("{0}", message.ToString()));

      MessageBeep(MessageBeepType.Ok);
      
      // set RW-Panel background color
      panel_RW.BackColor = System.Drawing.Color.Green;
     
      this.Refresh();
    }

    /// <summary>
    /// Event, when button "Write NFC" clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
    private void button_Write_Click(object sender, EventArgs e)
    {
      // The operation starts only when the tag says idle. Otherwise this click cancels the running
      // write.
      if (button_Write.Tag.ToString().CompareTo("Stop") == 0)
      {
        // An empty text box stops the write before any timer starts, so nothing is sent to the
        // tag.
        if (TextBox_Write.Text == String.Empty)
        {
          // pls insert some character first!
          MessageBox.Show("Please insert some Text data first", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }
        // read operation status
        OpComplete = false;
        // respeat counter
        Opcounter = 0;
        // reset RW-Panel background color to default
        panel_RW.BackColor = System.Drawing.Color.Transparent;
        this.Refresh();
        // Reset operation Code
        label_Code.Text = string.Empty;
        // disable read button
        button_Read.Enabled = false;
        // set write button to cancel
        Set_Button(button_Write, "Cancel");
        // stop the check operation timer
        this.Timer_CheckReader.Stop();
        // stop the read operation timer
        if (Timer_ReadNFC.Enabled) Timer_ReadNFC.Stop();
        // Start write operation
        this.Timer_WriteNFC.Start();
      }
      else
      {
        // reset button
        button_Write.Tag = "Stop";
        Reset_Button(button_Write, "Write NDEF");
        //enable read button
        button_Read.Enabled = true;
        //stop the write operation 
        this.Timer_WriteNFC.Stop();
        // Start teh check operation
        this.Timer_CheckReader.Start();
      }
    }

    /// <summary>
    /// Event, write bytes to NFC
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
    private void Timer_WriteNFC_Tick(object sender, EventArgs e)
    {
      byte[] ISO14443_NdefSelectHeader = { 0xe1, 0x40, 20, 0 };
      byte[] ISO15693_NdefSelectHeader = { 0xe1, 0x40, 14, 0 };

      // operation completed!
      if (OpComplete)
      {
        // enable read button
        button_Read.Enabled = true;
        // reset button
        Reset_Button(button_Write, "Write NDEF");
        //stop the write operation 
        this.Timer_WriteNFC.Stop();
        // Start teh check operation
        this.Timer_CheckReader.Start();
      }
      else
      {
        // identify the tag and get teh UID
        StatusRes = Reader.Reader_Identify();

        if (StatusRes == STATUS_OK)
        {
          Boolean hasNDEF = true;

          //test if the tag type can be written
          if (Reader.TagType < 0xB0)
          {
            hasNDEF = false;
          }
          else if (Reader.TagType >= 0xC4)
          {
            if ((Reader.TagType != TAGTYPE_D6) &&
                (Reader.TagType != TAGTYPE_D8))
            {
              hasNDEF = false;
            }
          }

          // halt here if tag has not NDEF
          if (hasNDEF == false)
          {
            // This status is set locally and not returned by the reader. It shows in the code
            // label, and the write ends at once without retries.
            StatusRes = STATUS_NOT_NDEF;
            // Set operation code
            label_Code.Text = String.Format("(Code: 0x{0:X2})", StatusRes);
            // set RW panel 
            panel_RW.BackColor = Color.Red;
            this.Refresh();

            // force operation end
            OpComplete = true;
            return;
          }

          //build the new NDEF record set
          NdefMessage message = new NdefMessage();

          // Only index 0 (text) and index 1 (link) build a record. Any other index leaves the
          // message empty.
          switch (comboBox_Typ.SelectedIndex)
          {
            case 0:
              // The language code is the text of the selected combo item and goes into the text
              // record.
              message.AddRecord(NdefRecord.GetWktTextRecord(comboBox_language.Text, TextBox_Write.Text));
              break;
            case 1:
              message.AddRecord(NdefRecord.GetWktUriRecord(TextBox_Write.Text));
              break;
          }


          // fill the data in a list container
          List<Byte> listByte = new List<Byte>();
          // add select header for the first block on the tag
          if (Reader.TagType == TAGTYPE_D6)
          {
            // A select header is put in front of the message only for D6 or D8 tags. The two
            // headers differ only in their third byte. Other writable types get the bare message.
            listByte.AddRange(ISO14443_NdefSelectHeader);
          }
          if (Reader.TagType == TAGTYPE_D8)
          {
            listByte.AddRange(ISO15693_NdefSelectHeader);
          }
          listByte.AddRange(message.ToByteArray());
          // Get total size
          Int32 size = listByte.ToArray().Length;
          // Fill array with the new NDEF message
          Reader.Write_Array = listByte.ToArray();

          // Write array
          StatusRes = Reader.Reader_WriteBytes(size);
          if (StatusRes == STATUS_OK)
          {
            // Big Beep
            MessageBeep(MessageBeepType.Ok);
            // set RW panel 
            panel_RW.BackColor = Color.Green;
            // Update
            this.Refresh();
            // write operation complete
            OpComplete = true;
          }
          else
          {
            // show error code
            label_Code.Text = String.Format("(Code: 0x{0:X2})", StatusRes);
            // set RW panel 
            panel_RW.BackColor = Color.Red;
            // Update
            this.Refresh();
            // MAx. repeat
            if (Opcounter == MAX_REPEAT)            
              OpComplete = true;
            else
              Opcounter++;
          }
        }
        else
        {
          // show error code
          label_Code.Text = String.Format("(Code: 0x{0:X2})", StatusRes);
          // set RW panel 
          panel_RW.BackColor = Color.Red;
          // Update
          this.Refresh();

          // MAx. repeat
          if (Opcounter == MAX_REPEAT)
            OpComplete = true;            
          else
            Opcounter++;
        }
      }
    }

    private void Reset_Button(Button _button, String _textButton)
    {
      // Setting Tag to "Stop" marks the button idle again for the click handler.
      _button.Tag = "Stop";
      _button.Text = _textButton;
      _button.BackColor = Color.LightGray;
    }

    private void Set_Button(Button _button, String _textButton)
    {
      _button.Tag = "Start";
      _button.Text = " Cancel ";
      _button.BackColor = Color.Red;
    }

    #endregion

    #region RFID functions   

    /// <summary>
    /// Select language
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void comboBox_Typ_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox cmb = sender as ComboBox;

      // The language applies only to text records (index 0), so it is disabled for links.
      if (cmb.SelectedIndex == 0)
        comboBox_language.Enabled = true;
      else
        comboBox_language.Enabled = false;
    }

    /// <summary>
    /// Create ndef records
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextBox_Write_TextChanged(object sender, EventArgs e)
    {
      try
      {
        Int32 ndefSize = 0;
        //build the  NDEF record set
        NdefMessage message = new NdefMessage();

        // Any index other than 0 builds a link record here. Timer_WriteNFC_Tick builds nothing for
        // such an index.
        if (comboBox_Typ.SelectedIndex == 0)
          message.AddRecord(NdefRecord.GetWktTextRecord(comboBox_language.Text, TextBox_Write.Text));
        else
          message.AddRecord(NdefRecord.GetWktUriRecord(TextBox_Write.Text));

        // get the length
        ndefSize = NdefMessage.GetNdefMessageDataLength(message.ToByteArray());

        label_Size.Text = String.Format("NDEF Size: {0} Bytes", ndefSize);
      }
      catch (Exception ex)
      {
        // A failure while building the record only goes to debug output, and label_Size keeps its
        // last value.
        System.Diagnostics.Debug.WriteLine(ex.Message);
      }
    }
    #endregion



    #endregion Methods
  }
}
