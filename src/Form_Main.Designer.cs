namespace SampleApp_NFC_melsaRel_VS2010
{
  partial class Form_Main
  {
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Main));
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.Color_Status = new System.Windows.Forms.ToolStripStatusLabel();
      this.Reader_Status = new System.Windows.Forms.ToolStripStatusLabel();
      this.Driver_Info = new System.Windows.Forms.ToolStripStatusLabel();
      this.TextBox_Write = new System.Windows.Forms.TextBox();
      this.TextBox_Read = new System.Windows.Forms.TextBox();
      this.button_Read = new System.Windows.Forms.Button();
      this.button_Write = new System.Windows.Forms.Button();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.programToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.Timer_CheckReader = new System.Windows.Forms.Timer(this.components);
      this.Timer_ReadNFC = new System.Windows.Forms.Timer(this.components);
      this.Timer_WriteNFC = new System.Windows.Forms.Timer(this.components);
      this.comboBox_Typ = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.panel_RW = new System.Windows.Forms.Panel();
      this.label3 = new System.Windows.Forms.Label();
      this.label_Code = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.comboBox_language = new System.Windows.Forms.ComboBox();
      this.label_Size = new System.Windows.Forms.Label();
      this.statusStrip1.SuspendLayout();
      this.menuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Color_Status,
            this.Reader_Status,
            this.Driver_Info});
      this.statusStrip1.Location = new System.Drawing.Point(0, 389);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(613, 22);
      this.statusStrip1.TabIndex = 0;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // Color_Status
      // 
      this.Color_Status.AutoSize = false;
      this.Color_Status.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
      this.Color_Status.Name = "Color_Status";
      this.Color_Status.Size = new System.Drawing.Size(20, 17);
      this.Color_Status.Text = "  ";
      // 
      // Reader_Status
      // 
      this.Reader_Status.BackColor = System.Drawing.SystemColors.Control;
      this.Reader_Status.Name = "Reader_Status";
      this.Reader_Status.Size = new System.Drawing.Size(117, 17);
      this.Reader_Status.Text = "READER not initilized";
      // 
      // Driver_Info
      // 
      this.Driver_Info.BackColor = System.Drawing.SystemColors.Control;
      this.Driver_Info.Name = "Driver_Info";
      this.Driver_Info.Size = new System.Drawing.Size(60, 17);
      this.Driver_Info.Text = "Driver Ver.";
      // 
      // TextBox_Write
      // 
      this.TextBox_Write.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.TextBox_Write.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.TextBox_Write.Location = new System.Drawing.Point(328, 127);
      this.TextBox_Write.Multiline = true;
      this.TextBox_Write.Name = "TextBox_Write";
      this.TextBox_Write.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.TextBox_Write.Size = new System.Drawing.Size(273, 127);
      this.TextBox_Write.TabIndex = 2;
      this.TextBox_Write.TextChanged += new System.EventHandler(this.TextBox_Write_TextChanged);
      // 
      // TextBox_Read
      // 
      this.TextBox_Read.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.TextBox_Read.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.TextBox_Read.Location = new System.Drawing.Point(12, 85);
      this.TextBox_Read.MaxLength = 50000;
      this.TextBox_Read.Multiline = true;
      this.TextBox_Read.Name = "TextBox_Read";
      this.TextBox_Read.ReadOnly = true;
      this.TextBox_Read.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.TextBox_Read.Size = new System.Drawing.Size(279, 238);
      this.TextBox_Read.TabIndex = 3;
      // 
      // button_Read
      // 
      this.button_Read.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.button_Read.Location = new System.Drawing.Point(89, 44);
      this.button_Read.Name = "button_Read";
      this.button_Read.Size = new System.Drawing.Size(110, 35);
      this.button_Read.TabIndex = 4;
      this.button_Read.Text = "Read NDEF";
      this.button_Read.UseVisualStyleBackColor = true;
      this.button_Read.Click += new System.EventHandler(this.button_Read_Click);
      // 
      // button_Write
      // 
      this.button_Write.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.button_Write.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.button_Write.Location = new System.Drawing.Point(403, 288);
      this.button_Write.Name = "button_Write";
      this.button_Write.Size = new System.Drawing.Size(110, 35);
      this.button_Write.TabIndex = 5;
      this.button_Write.Text = "Write NDEF";
      this.button_Write.UseVisualStyleBackColor = true;
      this.button_Write.Click += new System.EventHandler(this.button_Write_Click);
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.programToolStripMenuItem});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new System.Drawing.Size(613, 24);
      this.menuStrip1.TabIndex = 6;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // programToolStripMenuItem
      // 
      this.programToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.exitToolStripMenuItem});
      this.programToolStripMenuItem.Name = "programToolStripMenuItem";
      this.programToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
      this.programToolStripMenuItem.Text = "Program";
      // 
      // aboutToolStripMenuItem
      // 
      this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
      this.aboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
      this.aboutToolStripMenuItem.Text = "About";
      this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
      this.exitToolStripMenuItem.Text = "Exit";
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // Timer_CheckReader
      // 
      this.Timer_CheckReader.Interval = 5000;
      this.Timer_CheckReader.Tick += new System.EventHandler(this.Timer_CheckReader_Tick);
      // 
      // Timer_ReadNFC
      // 
      this.Timer_ReadNFC.Tick += new System.EventHandler(this.Timer_ReadNFC_Tick);
      // 
      // Timer_WriteNFC
      // 
      this.Timer_WriteNFC.Tick += new System.EventHandler(this.Timer_WriteNFC_Tick);
      // 
      // comboBox_Typ
      // 
      this.comboBox_Typ.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.comboBox_Typ.FormattingEnabled = true;
      this.comboBox_Typ.Items.AddRange(new object[] {
            "Text (Wkt - text/plain)",
            "Link (Wkt - Uri)"});
      this.comboBox_Typ.Location = new System.Drawing.Point(424, 44);
      this.comboBox_Typ.Name = "comboBox_Typ";
      this.comboBox_Typ.Size = new System.Drawing.Size(177, 24);
      this.comboBox_Typ.TabIndex = 7;
      this.comboBox_Typ.SelectedIndexChanged += new System.EventHandler(this.comboBox_Typ_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(327, 47);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(91, 17);
      this.label1.TabIndex = 8;
      this.label1.Text = "DataSet Typ:";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label2.Location = new System.Drawing.Point(327, 103);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(39, 17);
      this.label2.TabIndex = 9;
      this.label2.Text = "Text:";
      // 
      // panel_RW
      // 
      this.panel_RW.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panel_RW.Location = new System.Drawing.Point(329, 348);
      this.panel_RW.Name = "panel_RW";
      this.panel_RW.Size = new System.Drawing.Size(23, 24);
      this.panel_RW.TabIndex = 16;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label3.Location = new System.Drawing.Point(153, 347);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(170, 25);
      this.label3.TabIndex = 17;
      this.label3.Text = "Operation Status :";
      // 
      // label_Code
      // 
      this.label_Code.AutoSize = true;
      this.label_Code.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_Code.Location = new System.Drawing.Point(358, 352);
      this.label_Code.Name = "label_Code";
      this.label_Code.Size = new System.Drawing.Size(0, 17);
      this.label_Code.TabIndex = 18;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label4.Location = new System.Drawing.Point(342, 74);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(76, 17);
      this.label4.TabIndex = 20;
      this.label4.Text = "Language:";
      // 
      // comboBox_language
      // 
      this.comboBox_language.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.comboBox_language.FormattingEnabled = true;
      this.comboBox_language.Items.AddRange(new object[] {
            "en",
            "de",
            "it",
            "nl",
            "fr",
            "ru",
            "kr",
            "cn",
            "uk",
            "ca",
            "es"});
      this.comboBox_language.Location = new System.Drawing.Point(424, 71);
      this.comboBox_language.Name = "comboBox_language";
      this.comboBox_language.Size = new System.Drawing.Size(177, 24);
      this.comboBox_language.TabIndex = 21;
      // 
      // label_Size
      // 
      this.label_Size.AutoSize = true;
      this.label_Size.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_Size.Location = new System.Drawing.Point(470, 257);
      this.label_Size.Name = "label_Size";
      this.label_Size.Size = new System.Drawing.Size(131, 17);
      this.label_Size.TabIndex = 22;
      this.label_Size.Text = "NDEF Size: 3 Bytes";
      // 
      // Form_Main
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.ClientSize = new System.Drawing.Size(613, 411);
      this.Controls.Add(this.label_Size);
      this.Controls.Add(this.comboBox_language);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label_Code);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.panel_RW);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.comboBox_Typ);
      this.Controls.Add(this.button_Write);
      this.Controls.Add(this.button_Read);
      this.Controls.Add(this.TextBox_Read);
      this.Controls.Add(this.TextBox_Write);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.menuStrip1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip1;
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(619, 440);
      this.Name = "Form_Main";
      this.Text = "NDEF Sample code -Example Vendor iID®3000PRO driver engine";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_Form_FormClosing);
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel Color_Status;
    private System.Windows.Forms.ToolStripStatusLabel Reader_Status;
    private System.Windows.Forms.ToolStripStatusLabel Driver_Info;
    private System.Windows.Forms.TextBox TextBox_Write;
    private System.Windows.Forms.TextBox TextBox_Read;
    private System.Windows.Forms.Button button_Read;
    private System.Windows.Forms.Button button_Write;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem programToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.Timer Timer_CheckReader;
    private System.Windows.Forms.Timer Timer_ReadNFC;
    private System.Windows.Forms.Timer Timer_WriteNFC;
    private System.Windows.Forms.ComboBox comboBox_Typ;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Panel panel_RW;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label_Code;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox comboBox_language;
    private System.Windows.Forms.Label label_Size;
  }
}
