/*
 * A window where the user builds a list of frequencies as text entries in a list box, adding one
 * entry each time Enter is pressed, shown in the selected unit (kHz, MHz or GHz). Entries are kept
 * as formatted strings, so every handler that needs numbers parses them back. The unit radio
 * buttons rewrite each entry and the text box into the new unit, and UnitIndex records the unit
 * the text is currently in. Saving and restoring use a binary file that stores each entry as MHz
 * steps; MHz and Normalize convert between the displayed unit and MHz. Setting the list clears the
 * WiMax frequency list, adds every entry in MHz, sends the list and closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// Frequency List Editor.  Allows the user to in-line edit frequency lists.  Lists are
    /// resizable 
    /// </summary>
    public class FrequencyList : Form
    {
        #region Form Variables

        private System.ComponentModel.IContainer components;
        private TextBox tbFrequency;
        private ListBox lbList;
        private Button btnSetList;
        private Button btnDelete;
        private Button btnSaveList;
        private Button btnRestoreList;
        private Button btnClearList;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private Button btnExit;
        private GroupBox groupBox1;
        private RadioButton rbGHz;
        private RadioButton rbMHz;
        private RadioButton rbkHz;

        /// <summary>
        /// Releases the designer's component container, plus the form's own resources, when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their handlers. MHz starts checked to match the initial
        /// UnitIndex of 1, and the set and exit buttons carry OK and Cancel dialog results, so a
        /// modal caller can see which one closed the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrequencyList));
            this.tbFrequency = new System.Windows.Forms.TextBox();
            this.lbList = new System.Windows.Forms.ListBox();
            this.btnSetList = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSaveList = new System.Windows.Forms.Button();
            this.btnRestoreList = new System.Windows.Forms.Button();
            this.btnClearList = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.btnExit = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbGHz = new System.Windows.Forms.RadioButton();
            this.rbMHz = new System.Windows.Forms.RadioButton();
            this.rbkHz = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbFrequency
            // 
            this.tbFrequency.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbFrequency.Location = new System.Drawing.Point(18, 22);
            this.tbFrequency.Name = "tbFrequency";
            this.tbFrequency.Size = new System.Drawing.Size(294, 31);
            this.tbFrequency.TabIndex = 1;
            this.tbFrequency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbFrequency_KeyUp);
            // 
            // lbList
            // 
            this.lbList.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbList.FormattingEnabled = true;
            this.lbList.ItemHeight = 25;
            this.lbList.Location = new System.Drawing.Point(18, 68);
            this.lbList.Name = "lbList";
            this.lbList.Size = new System.Drawing.Size(294, 229);
            this.lbList.TabIndex = 2;
            this.lbList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lbList_KeyUp);
            // 
            // btnSetList
            // 
            this.btnSetList.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSetList.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetList.Location = new System.Drawing.Point(18, 400);
            this.btnSetList.Name = "btnSetList";
            this.btnSetList.Size = new System.Drawing.Size(294, 41);
            this.btnSetList.TabIndex = 3;
            this.btnSetList.Text = "SET AS CURRENT LIST";
            this.btnSetList.UseVisualStyleBackColor = true;
            this.btnSetList.Click += new System.EventHandler(this.btnSetList_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete.Location = new System.Drawing.Point(352, 68);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(114, 71);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "DELETE SELECTED ENTRY";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSaveList
            // 
            this.btnSaveList.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveList.Location = new System.Drawing.Point(18, 312);
            this.btnSaveList.Name = "btnSaveList";
            this.btnSaveList.Size = new System.Drawing.Size(138, 49);
            this.btnSaveList.TabIndex = 5;
            this.btnSaveList.Text = "SAVE  THIS LIST";
            this.btnSaveList.UseVisualStyleBackColor = true;
            this.btnSaveList.Click += new System.EventHandler(this.btnSaveList_Click);
            // 
            // btnRestoreList
            // 
            this.btnRestoreList.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRestoreList.Location = new System.Drawing.Point(174, 312);
            this.btnRestoreList.Name = "btnRestoreList";
            this.btnRestoreList.Size = new System.Drawing.Size(138, 49);
            this.btnRestoreList.TabIndex = 6;
            this.btnRestoreList.Text = "RESTORE LIST";
            this.btnRestoreList.UseVisualStyleBackColor = true;
            this.btnRestoreList.Click += new System.EventHandler(this.btnRestoreList_Click);
            // 
            // btnClearList
            // 
            this.btnClearList.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearList.Location = new System.Drawing.Point(352, 226);
            this.btnClearList.Name = "btnClearList";
            this.btnClearList.Size = new System.Drawing.Size(114, 71);
            this.btnClearList.TabIndex = 7;
            this.btnClearList.Text = "CLEAR THIS LIST";
            this.btnClearList.UseVisualStyleBackColor = true;
            this.btnClearList.Click += new System.EventHandler(this.btnClearList_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "bfl";
            this.openFileDialog.FileName = "mylist.bfl";
            this.openFileDialog.Filter = "List files|*.bfl|All files|*.*";
            this.openFileDialog.Title = "Restore Frequency List";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "bfl";
            this.saveFileDialog.FileName = "mylist.bfl";
            this.saveFileDialog.Filter = "List files|*.bfl|All files|*.*";
            this.saveFileDialog.Title = "Save Frequency List";
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExit.Location = new System.Drawing.Point(352, 400);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(276, 41);
            this.btnExit.TabIndex = 8;
            this.btnExit.Text = "EXIT";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbGHz);
            this.groupBox1.Controls.Add(this.rbMHz);
            this.groupBox1.Controls.Add(this.rbkHz);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(504, 22);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(124, 196);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Units";
            // 
            // rbGHz
            // 
            this.rbGHz.AutoSize = true;
            this.rbGHz.Location = new System.Drawing.Point(31, 144);
            this.rbGHz.Name = "rbGHz";
            this.rbGHz.Size = new System.Drawing.Size(60, 24);
            this.rbGHz.TabIndex = 2;
            this.rbGHz.Text = "GHz";
            this.rbGHz.UseVisualStyleBackColor = true;
            this.rbGHz.CheckedChanged += new System.EventHandler(this.rbGHz_CheckedChanged);
            // 
            // rbMHz
            // 
            this.rbMHz.AutoSize = true;
            this.rbMHz.Checked = true;
            this.rbMHz.Location = new System.Drawing.Point(31, 93);
            this.rbMHz.Name = "rbMHz";
            this.rbMHz.Size = new System.Drawing.Size(60, 24);
            this.rbMHz.TabIndex = 1;
            this.rbMHz.TabStop = true;
            this.rbMHz.Text = "MHz";
            this.rbMHz.UseVisualStyleBackColor = true;
            this.rbMHz.CheckedChanged += new System.EventHandler(this.rbMHz_CheckedChanged);
            // 
            // rbkHz
            // 
            this.rbkHz.AutoSize = true;
            this.rbkHz.Location = new System.Drawing.Point(31, 46);
            this.rbkHz.Name = "rbkHz";
            this.rbkHz.Size = new System.Drawing.Size(55, 24);
            this.rbkHz.TabIndex = 0;
            this.rbkHz.Text = "kHz";
            this.rbkHz.UseVisualStyleBackColor = true;
            this.rbkHz.CheckedChanged += new System.EventHandler(this.rbkHz_CheckedChanged);
            // 
            // FrequencyList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.ClientSize = new System.Drawing.Size(650, 453);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnClearList);
            this.Controls.Add(this.btnRestoreList);
            this.Controls.Add(this.btnSaveList);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSetList);
            this.Controls.Add(this.lbList);
            this.Controls.Add(this.tbFrequency);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrequencyList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Channel List Editor";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrequencyList_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Unit the list and text box are currently written in, using the numbering in the
        /// constructor comment. The radio handlers read it to choose the conversion factor and then
        /// update it.
        /// </summary>
        int UnitIndex = 1;

        /// <summary>
        /// The Constructor.
        ///   0 = kHz
        ///   1 = MHz
        ///   2 = GHz
        /// </summary>

        public FrequencyList()
        {
            InitializeComponent();
        }

        private void FrequencyList_Load(object sender, EventArgs e)
        {
        }

        private void lbList_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Delete in the list removes the selected entry. With nothing selected (index
            // -1) nothing is removed, and focus returns to the entry box either way.
            if (e.KeyData == Keys.Delete)
            {
                if (lbList.SelectedIndex >= 0) lbList.Items.RemoveAt(lbList.SelectedIndex);
                tbFrequency.Focus();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lbList.SelectedIndex >= 0) lbList.Items.RemoveAt(lbList.SelectedIndex);            
            tbFrequency.Focus();
        }

        private void btnSetList_Click(object sender, EventArgs e)
        {
            double frequency = 0.0;

            // Rebuilds the remote list from scratch: it clears first, then calls AddFrequency once
            // per entry converted to MHz, then sends once. An entry that fails to parse leaves
            // frequency at 0 and is still added.
            WiMax.ClearFrequencyList();
            for (int i = 0; i < lbList.Items.Count; i++)
            {
                Double.TryParse(lbList.Items[i].ToString(), out frequency);
                WiMax.AddFrequency(MHz(frequency));
            }
            WiMax.SendFrequencyList();

            tbFrequency.Focus();
            // Because btnSetList has DialogResult OK, a modal caller receives OK when this closes
            // the form.
            Close();
        }

        private void btnSaveList_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // FileMode.Create overwrites an existing file of the same name.
                FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);

                uint nentries = (uint)lbList.Items.Count;

                // Layout: 6 magic bytes, a 4-byte entry count at offset 6, then 4 bytes per entry
                // from offset 10. Three entries give 3 * 4 + 10 = 22 bytes.
                uint nbytes = nentries * 4 + 10;
                byte[] b = new byte[nbytes];

                double frequency = 0.0;

                b[0] = (byte)'B';
                b[1] = (byte)'V';
                b[2] = (byte)'S';
                b[3] = (byte)'B';
                b[4] = (byte)'F';
                b[5] = (byte)'L';

                short index = 6;
                uint val = 0;

                // Writes the count at offset 6 and moves index to 10, where the first entry goes.
                Toolbox.ToBytes(nentries, ref b, index); index += 4;

                for (int i = 0; i < nentries; i++)
                {
                    Double.TryParse(lbList.Items[i].ToString(), out frequency);

                    // Entries are stored in MHz as whole steps of 0.05 MHz, rounded to the nearest
                    // step, so 146.52 MHz gives 2930.4, is stored as 2930 and reloads as 146.50.
                    val = (uint)Math.Round(MHz(frequency) / RF.STEP_MHZ);

                    Toolbox.ToBytes(val, ref b, index);
                    index += 4;
                }

                // By now index has advanced past the last entry, so it equals nbytes and the whole
                // buffer is written.
                bw.Write(b, 0, index);

                bw.Close();
                fs.Close();
            }
            tbFrequency.Focus();
        }

        private void btnRestoreList_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Opened read-only and read back field by field in the order the save handler
                // wrote them.
                FileStream fs = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);

                byte[] b = br.ReadBytes(6);

                ASCIIEncoding encoding = new ASCIIEncoding();
                string s = encoding.GetString(b, 0, 6);

                // Only a file starting with the six magic bytes is loaded. Anything else shows a
                // message and leaves the list as it was, because the clear below happens only
                // after the header matches.
                if (s == "BVSBFL")
                {
                    double frequency = 0.0;

                    lbList.Items.Clear();

                    b = br.ReadBytes(4);
                    // The count and each value are read as 4-byte unsigned integers with
                    // BitConverter, which uses the machine's byte order.
                    uint count = BitConverter.ToUInt32(b, 0);

                    for (int i = 0; i < count; i++)
                    {
                        b = br.ReadBytes(4);
                        uint val = BitConverter.ToUInt32(b, 0);

                        // Stored steps become MHz again, then Normalize moves them into the
                        // selected unit and they are formatted the same way as typed entries. For
                        // example, 2930 steps is 146.50 MHz, or 146500.00 when kHz is selected.
                        frequency = val * RF.STEP_MHZ;

                        lbList.Items.Add(Normalize(frequency).ToString(rbGHz.Checked ? "0.00###" : "F02"));
                    }
                }
                else MessageBox.Show("This file is not a valid frequency list.");

                br.Close();
                fs.Close();
            }
            tbFrequency.Focus();
        }

        /// <summary>
        /// Converts a value in MHz into the selected unit: 2400 MHz gives 2.4 with GHz selected, or
        /// 2400000 with kHz selected.
        /// </summary>
        private double Normalize(double val)
        {
            if (rbGHz.Checked) return val / 1000;
            else if (rbkHz.Checked) return val * 1000;
            else return val;
        }

        /// <summary>
        /// Inverse of Normalize, turning a value in the selected unit into MHz: 2.4 in GHz gives
        /// 2400, and 146520 in kHz gives 146.52.
        /// </summary>
        private double MHz(double val)
        {
            if (rbGHz.Checked) return val * 1000;
            else if (rbkHz.Checked) return val / 1000;
            else return val;
        }

        private void btnClearList_Click(object sender, EventArgs e)
        {
            lbList.Items.Clear();
            tbFrequency.Focus();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tbFrequency_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter commits the typed value as a new entry, with two decimals for kHz and MHz and
            // two to five for GHz. Text that does not parse is added as a zero entry.
            if (e.KeyCode == Keys.Return)
            {
                double freq = 0;
                Double.TryParse(tbFrequency.Text, out freq);

                lbList.Items.Add(freq.ToString(rbGHz.Checked ? "0.00###" : "F02"));
                tbFrequency.Clear();
                tbFrequency.Focus();
            }
        }

        private void rbkHz_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            // CheckedChanged fires both for the button being cleared and for the one being set, so
            // the conversion runs only for the newly checked button, starting from the unit
            // recorded in UnitIndex.
            if (rb.Checked)
            {
                double freq = 0;

                for (int i = 0; i < lbList.Items.Count; i++)
                {
                    Double.TryParse(lbList.Items[i].ToString(), out freq);
                    // Coming from MHz, one factor of 1000 is enough; coming from GHz, a second
                    // factor is applied, so 2.4 GHz becomes 2400000.00 kHz.
                    freq *= 1000;
                    if (UnitIndex == 2) freq *= 1000;

                    // Replacing the entry at the same index keeps the list order and the loop
                    // position unchanged.
                    lbList.Items.RemoveAt(i);
                    lbList.Items.Insert(i, freq.ToString("F02"));
                }

                // A non-empty text box is converted too, so a half-typed value keeps its meaning
                // in the new unit.
                if (tbFrequency.Text.Length > 0)
                {
                    Double.TryParse(tbFrequency.Text, out freq);
                    freq *= 1000;                
                    if (UnitIndex == 2) freq *= 1000;

                    tbFrequency.Text = freq.ToString("F02");
                }

                UnitIndex = 0;
            }
        }

        private void rbMHz_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            if (rb.Checked)
            {
                double freq = 0;

                for (int i = 0; i < lbList.Items.Count; i++)
                {
                    Double.TryParse(lbList.Items[i].ToString(), out freq);

                    // Coming from GHz, multiply; otherwise the previous unit was kHz and dividing
                    // gives MHz. So 146520 kHz becomes 146.52, and 2.4 GHz becomes 2400.00.
                    if (UnitIndex == 2) freq *= 1000; else freq /= 1000;

                    lbList.Items.RemoveAt(i);
                    lbList.Items.Insert(i, freq.ToString("F02"));
                }

                if (tbFrequency.Text.Length > 0)
                {
                    Double.TryParse(tbFrequency.Text, out freq);
                    if (UnitIndex == 2) freq *= 1000; else freq /= 1000;

                    tbFrequency.Text = freq.ToString("F02");
                }

                UnitIndex = 1;
            }
        }

        private void rbGHz_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            if (rb.Checked)
            {
                double freq = 0;

                for (int i = 0; i < lbList.Items.Count; i++)
                {
                    Double.TryParse(lbList.Items[i].ToString(), out freq);
                    freq /= 1000;
                    // Coming from kHz, a second division applies, so 2400000 kHz becomes 2.4 GHz.
                    // The GHz format keeps up to five decimals, so 146.52 MHz shows as 0.14652
                    // rather than being cut to two places.
                    if (UnitIndex == 0) freq /= 1000;

                    lbList.Items.RemoveAt(i);
                    lbList.Items.Insert(i, freq.ToString("0.00###"));
                }

                if (tbFrequency.Text.Length > 0)
                {
                    Double.TryParse(tbFrequency.Text, out freq);
                    freq /= 1000;                
                    if (UnitIndex == 0) freq /= 1000;

                    tbFrequency.Text = freq.ToString("0.00###");
                }

                UnitIndex = 2;
            }
        }
    }
}
