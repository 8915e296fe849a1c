/*
 * Drop-down control that edits an int as a set of bit flags. The caller fills ValueItems with
 * name-to-flag pairs and calls PrepareValues, which lists the names and checks those whose bits
 * are all present in the starting value. Save ORs the flags of the checked items into Value and
 * closes the drop-down through the service given to the constructor. Cancel closes it and leaves
 * Value as it was.
 */
using System.Windows.Forms.Design;
using System.ComponentModel;
using System;
using System.Drawing.Design;
using System.Windows.Forms;

namespace BRIRARIA.MetaData.EntityProperty
{
    public class ByteValueEditor : UserControl
    {
        private int _value;
        private CheckedListBox checkedListBox1;
        private Panel panel1;
        private Button buttonSave;
        private Button buttonClear;
        private Button buttonCancel;
        /// <summary>
        /// Name-to-flag map; the names double as list item text, which GetItemValue uses to look
        /// the flags back up.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, int> ValueItems = new System.Collections.Generic.Dictionary<string, int>();
        private IWindowsFormsEditorService _iws = null;
        private IContainer components = null;

        /// <summary>
        /// ByteValueEditor构造函数
        /// </summary>
        /// <param name="iws">设置编辑器的服务接口</param>
        /// <param name="defaultValue">编辑器默认值</param>
        public ByteValueEditor(IWindowsFormsEditorService iws, int defaultValue)
        {
            InitializeComponent();
            _value = defaultValue;
            _iws = iws;
        }

        /// <summary>
        /// Only unchecks the items; Value changes only when Save is pressed.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                checkedListBox1.SetItemChecked(i, false);
            }
        }

        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
        }

        //获得指定项的值
        private int GetItemValue(int index)
        {
            string key = checkedListBox1.Items[index].ToString();
            // Item text missing from ValueItems counts as flag 0.
            if (ValueItems.ContainsKey(key))
                return ValueItems[key];
            else
                return 0;
        }

        public int Value
        {
            get { return _value; }
            set { _value = value;}
        }

        public void PrepareValues()
        {
            checkedListBox1.Items.Clear();
            //绑定文本
            foreach (string key in ValueItems.Keys)
            {
                checkedListBox1.Items.Add(key);
            }
            //绑定编辑器的值
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                int itemValue = GetItemValue(i);
                // A zero flag is checked only when Value is 0, and any other item needs all of its
                // bits set. E.g. with A=1, B=2, C=4 and Value 5, A and C are checked.
                bool bIsSet = itemValue == 0 ? this.Value == 0 : ((itemValue)&this.Value) == itemValue;
                checkedListBox1.SetItemChecked(i, bIsSet);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            //循环每一个选择项
            int newValue = 0;
            // Checked items A=1 and C=4 give 1|4 = 5; with none checked, Value becomes 0.
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                int itemValue = GetItemValue(i);
                if (checkedListBox1.GetItemChecked(i))
                    newValue |= itemValue;
            }

            _value = newValue;
            _iws.CloseDropDown();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closing without writing _value hands the caller its starting value.
            _iws.CloseDropDown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(0, 0);
            this.checkedListBox1.MultiColumn = true;
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(178, 160);
            this.checkedListBox1.TabIndex = 0;
            this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonSave);
            this.panel1.Controls.Add(this.buttonClear);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 166);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(178, 34);
            this.panel1.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(128, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(45, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(82, 6);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(45, 23);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "确认";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(3, 6);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(45, 23);
            this.buttonClear.TabIndex = 0;
            this.buttonClear.Text = "清除";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // ByteValueEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.panel1);
            this.Name = "ByteValueEditor";
            this.Size = new System.Drawing.Size(178, 200);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
