/*
 * Drives the property-grid models, type converters and UI type editors the way the Windows Forms
 * PropertyGrid does. EditorService stands in for the grid's drop-down host. It places each
 * editor's control on a real form and runs the test's Act delegate against it before handing
 * control back, so EditValue returns whatever the test clicked. Row and Text find grid items by
 * label and render their values through each row's own converter, which matches what the grid
 * shows. Some tests rename or insert dictionary rows in the shared database and undo the change in
 * finally blocks, so later tests see the original data.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.InitComponents.PropertyGridModel.Converter;
using BRIRARIA.ToolUtilities;
using Xunit;

namespace BRIRARIA.InitComponents.Tests
{
    public class PropertyGridTests
    {
        /// <summary>
        /// 编辑器服务：下拉时把控件放进窗体，由测试像人一样操作
        /// </summary>
        private class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            /// <summary>
            /// Runs while the control is on screen; it must be set before any editor drops down,
            /// because DropDownControl invokes it directly.
            /// </summary>
            public Action<Control> Act;

            /// <summary>
            /// Editors ask the provider for IWindowsFormsEditorService, and answering with this
            /// object routes their drop-downs here; any other service request gets null.
            /// </summary>
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            /// <summary>
            /// Act runs before this method returns, so when the editor resumes after its drop-down,
            /// the control already holds the test's edits.
            /// </summary>
            public void DropDownControl(Control control)
            {
                using (Form form = new Form())
                {
                    form.Controls.Add(control);
                    form.Show();
                    Act(control);
                    // The control comes off the form before the using block disposes the form,
                    // because disposing a form also disposes the controls it contains, and the
                    // editor still reads this control afterwards.
                    form.Controls.Remove(control);
                }
            }

            /// <summary>
            /// There is nothing to close, since the drop-down already ends when DropDownControl
            /// returns.
            /// </summary>
            public void CloseDropDown()
            {
            }

            /// <summary>
            /// Dialogs are shown for real and block; the file test answers them from a timer.
            /// </summary>
            public DialogResult ShowDialog(Form dialog)
            {
                return dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Finds the single child row with this label; Single throws if no row or several rows
        /// match.
        /// </summary>
        private static GridItem Row(GridItem parent, string label)
        {
            return parent.GridItems.Cast<GridItem>().Single(item => item.Label == label);
        }

        /// <summary>
        /// Formats the value through the row's own converter, so summary rows and drop-down rows
        /// read as the same text the grid shows.
        /// </summary>
        private static string Text(GridItem item)
        {
            return item.PropertyDescriptor.Converter.ConvertToString(item.Value);
        }

        [Fact]
        public void ModelShowsInAPropertyGridWithTitlesOrderAndSummaries()
        {
            MetaClassPGModel model = Design.NewClass("Grid");
            using (PropertyGrid grid = new PropertyGrid())
            {
                grid.PropertySort = PropertySort.NoSort;
                grid.SelectedObject = model;
                grid.Refresh();
                // SelectedGridItem is some row inside the grid, so the loop climbs from it to the
                // root to reach the top-level category rows.
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                {
                    root = root.Parent;
                }

                // Both sides are sorted, so this checks only which top-level rows exist; the order
                // of the base model's properties is checked through GetProperties below.
                Assert.Equal(new[] { "基本信息", "ID空间", "继承", "关联", "属性", "方法", "实体表", "字段" }.OrderBy(label => label), root.GridItems.Cast<GridItem>().Select(item => item.Label).OrderBy(label => label));
                GridItem baseRow = Row(root, "基本信息");
                Assert.StartsWith("名称:类Grid,编码:Grid,元类类型:100009100001000002", Text(baseRow));
                // The model's custom descriptor returns browsable properties in display order,
                // with name, code, short class name, full class name and class type first.
                PropertyDescriptorCollection ordered = ((ICustomTypeDescriptor)model.BaseModel).GetProperties(new Attribute[] { BrowsableAttribute.Yes });
                Assert.Equal(new[] { "名称", "编码", "短类名", "全类名", "元类类型" }, ordered.Cast<PropertyDescriptor>().Take(5).Select(pd => pd.DisplayName));
                CustomPropertyDescriptor name = (CustomPropertyDescriptor)ordered["Name"];
                // SetCategory and SetDisplayName change the descriptor the grid reads, so the new
                // category and title come back from its properties.
                name.SetCategory("类");
                name.SetDisplayName("类名");
                Assert.Equal("类", name.Category);
                Assert.Equal("类名", name.DisplayName);
                Assert.Equal(12, baseRow.GridItems.Count);
                Assert.Equal("标识", Row(baseRow, "名称").PropertyDescriptor.Category);
                // The class type is stored as an ID, but the converter shows the dictionary name.
                Assert.Equal("实体类", Text(Row(baseRow, "元类类型")));
                Assert.StartsWith("ID空间:GridID空间,最小值:", Text(Row(root, "ID空间")));
                Assert.Equal("父类:100002000000000003,备注:", Text(Row(root, "继承")));
                // The parent class row shows the parent's name rather than its stored ID.
                Assert.Equal("业务对象基类", Text(Row(Row(root, "继承"), "父类")));
                Assert.StartsWith("名称:T_Grid,", Text(Row(root, "实体表")));
                GridItem properties = Row(root, "属性");
                // A collection row shows a fixed caption and expands into one child per item, each
                // labelled with the item's name.
                Assert.Equal("设置对象属性", Text(properties));
                Assert.Equal(new[] { "P1", "P2" }, properties.GridItems.Cast<GridItem>().Select(item => item.Label));
                Assert.StartsWith("编码:p2,名称:P2,", Text(Row(properties, "P2")));
                GridItem fields = Row(root, "字段");
                Assert.Equal("设置字段", Text(fields));
                Assert.StartsWith("编码:P1,名称:P1,", Text(Row(fields, "P1")));

                MetaStaticDictClassPGModel dictionary = new MetaStaticDictClassPGModel();
                MetaStaticDictValuePGModel value = new MetaStaticDictValuePGModel();
                value.Name = "红";
                value.Code = "RED";
                dictionary.Values.Add(value);
                grid.SelectedObject = dictionary;
                // Switching the selected object changes the selected row, so the test goes through
                // that row's parent to reach its siblings.
                GridItem values = grid.SelectedGridItem.Parent.GridItems.Cast<GridItem>().Single(item => item.Label == "静态字典值");
                Assert.Equal("设置静态字典值", Text(values));
                Assert.StartsWith("编码:RED,名称:红,", Text(Row(values, "红")));
            }
            // Without a filter, the plain TypeDescriptor list has ID at position 11.
            Assert.Equal("ID", TypeDescriptor.GetProperties(new MetaBasePGModel())[11].Name);
            Assert.Equal("BaseModel", TypeDescriptor.GetDefaultProperty(model).Name);
            Assert.Equal("Name", TypeDescriptor.GetDefaultProperty(model.MethodModel).Name);
            Assert.Equal("FatherClass", TypeDescriptor.GetDefaultProperty(model.InheritorModel).Name);
            // FatherClass can be reset while it holds a parent ID; resetting sets it to 0, and
            // after that no reset is offered.
            PropertyDescriptor father = ((ICustomTypeDescriptor)model.InheritorModel).GetProperties(new Attribute[0])["FatherClass"];
            Assert.True(father.CanResetValue(model.InheritorModel));
            father.ResetValue(model.InheritorModel);
            Assert.Equal(0L, model.InheritorModel.FatherClass);
            Assert.False(father.CanResetValue(model.InheritorModel));

            // The collection wrappers hand their arrays back exactly as they were set.
            MetaFieldsCollectionPGModel fieldCollection = new MetaFieldsCollectionPGModel();
            fieldCollection.Fields = model.FieldModel.Fields;
            MetaPropertiesCollectionPGModel propertyCollection = new MetaPropertiesCollectionPGModel();
            propertyCollection.Properties = model.PropertyModel.Properties;
            MetaStaticDictValuesCollectionPGModel valueCollection = new MetaStaticDictValuesCollectionPGModel();
            valueCollection.Properties = new[] { new MetaStaticDictValuePGModel() };
            Assert.Equal(new[] { "P1", "P2" }, fieldCollection.Fields.Select(f => f.Name));
            Assert.Equal(new[] { "P1", "P2" }, propertyCollection.Properties.Select(p => p.Name));
            Assert.Single(valueCollection.Properties);
            // The models expose no events, with or without an attribute filter.
            Assert.Empty(TypeDescriptor.GetEvents(model));
            Assert.Empty(TypeDescriptor.GetEvents(model, new Attribute[0]));
        }

        [Fact]
        public void DropDownsListNamesFromTheDatabaseAndStoreIDs()
        {
            // Saving a class first gives the class and table converters a known entry to list.
            Design.Components(Design.NewClass("DropDown")).SaveModel();

            Assert.Equal(new[] { "抽象类", "实体类" }, new ClassTypeDropdownConverter().GetStandardValues(null).Cast<string>());
            Assert.Equal(new[] { "是", "否" }, new YesNoDropdownConverter().GetStandardValues(null).Cast<string>());
            Assert.Equal(new[] { "NUMBER(18)", "VARCHAR2", "NUMBER(10,6)", "DATE", "BLOB", "LONG" }, new DataTypeDropdownConverter().GetStandardValues(null).Cast<string>());
            // Subset takes the converter's list as the superset, so all three named base classes
            // must appear in it, possibly alongside other entries.
            Assert.Subset(new BaseClassTypeDropdownConverter().GetStandardValues(null).Cast<string>().ToHashSet(), new[] { "元数据基类对象", "系统对象基类", "业务对象基类" }.ToHashSet());
            Assert.Contains("类DropDown", new MetaClassDropdownConverter().GetStandardValues(null).Cast<string>());
            // Base classes are left out of the ordinary class list.
            Assert.DoesNotContain("业务对象基类", new MetaClassDropdownConverter().GetStandardValues(null).Cast<string>());
            Assert.Contains("T_DropDown", new MetaTableDropdownConverter().GetStandardValues(null).Cast<string>());
            Assert.Contains("数据类型", new StaticDictClassDropdownConverter().GetStandardValues(null).Cast<string>());
            // This converter shows each value as its name followed by its ID in parentheses.
            Assert.Equal(new[] { "抽象类(100009100001000001)", "实体类(100009100001000002)" }, new DropdownStringConverter().GetStandardValues(null).Cast<string>());
            Assert.Equal("否", new YesNoDropdownConverter().ConvertToString(100009100002000002L));
            // _hash maps a stored ID to its display name.
            Assert.Equal("是", new YesNoDropdownConverter()._hash[100009100002000001L]);
            Assert.Equal(3L, TypeDescriptor.GetProperties(typeof(MetaClassTablePGModel))["No"].Converter.ConvertFrom("3"));
            long tableID = DBManager.GetIDSBySql("SELECT ID FROM S_CF_Table WHERE NAME='T_DropDown'")[0];
            Assert.Equal("T_DropDown", TypeDescriptor.GetProperties(typeof(MetaFieldPGModel))["TableID"].Converter.ConvertToString(tableID));
            // A third value added to the same dictionary class shows up as a third entry; the
            // finally block deletes it again so later tests still see two.
            DBManager.Query("INSERT INTO S_Static_DictValue (ID, NAME, STATICDICTCLASSID) VALUES (100009100001000003, '接口类', 100009100001000000)", null);
            try
            {
                Assert.Equal(3, new DropdownStringConverter().GetStandardValues(null).Count);
            }
            finally
            {
                DBManager.Query("DELETE FROM S_Static_DictValue WHERE ID=100009100001000003", null);
            }

            MetaPropertyPGModel model = MetaClassManager.LoadDefaultDataOfPropertyObject(0);
            PropertyDescriptor dataType = ((ICustomTypeDescriptor)model).GetProperties(new Attribute[0])["DataType"];
            // Setting the value through the descriptor with the converter's output stores the ID
            // behind the chosen name, not the text.
            dataType.SetValue(model, dataType.Converter.ConvertFrom("DATE"));
            Assert.Equal(100009100003000004, model.DataType);

            // SortHashTable keeps keys in insertion order, and removing one leaves the rest in
            // that order: 3, 1, 2 with 1 removed gives 3, 2.
            SortHashTable table = new SortHashTable();
            table.Add(3L, "c");
            table.Add(1L, "a");
            table.Add(2L, "b");
            table.Remove(1L);
            Assert.Equal(new object[] { 3L, 2L }, table.Keys.Cast<object>());
        }

        [Fact]
        public void DropDownsListTheirOwnItemsWhenTheDatabaseHasNone()
        {
            // Adding a suffix to the dictionary class names and moving classes off a null ID-space
            // column leave the converters nothing to find in the database, so they must fall back
            // to their built-in items; the finally block undoes both changes.
            DBManager.Query("UPDATE S_Static_DictClass SET NAME=CONCAT(NAME, '-停用') WHERE NAME IN ('元类类型', '是/否', '数据类型')", null);
            DBManager.Query("UPDATE S_CF_Class SET IDSPACEID=-1 WHERE IDSPACEID IS NULL", null);
            try
            {
                Assert.Equal(new[] { "元数据基类对象", "系统对象基类", "业务对象基类" }, new BaseClassTypeDropdownConverter().GetStandardValues(null).Cast<string>());
                Assert.Equal(new[] { "抽象类", "实体类" }, new ClassTypeDropdownConverter().GetStandardValues(null).Cast<string>());
                // The fallback items carry IDs of their own, which differ from the database ones,
                // and here DataTypeDropdownConverter.ConvertFrom returns the ID as text.
                Assert.Equal("否", new YesNoDropdownConverter().ConvertToString(100010000000000004L));
                Assert.Equal(100010000000000008L.ToString(), new DataTypeDropdownConverter().ConvertFrom("DATE"));
            }
            finally
            {
                DBManager.Query("UPDATE S_Static_DictClass SET NAME=REPLACE(NAME, '-停用', '') WHERE NAME LIKE '%-停用'", null);
                DBManager.Query("UPDATE S_CF_Class SET IDSPACEID=NULL WHERE IDSPACEID=-1", null);
            }
        }

        [Fact]
        public void NamelessValueShowsAsItselfAndSetValueKeepsTextOrStoresID()
        {
            // An ID with no matching name is shown as its own digits.
            Assert.Equal("12345", new YesNoDropdownConverter().ConvertToString(12345L));

            MetaPropertyPGModel model = MetaClassManager.LoadDefaultDataOfPropertyObject(0);
            PropertyDescriptorCollection properties = ((ICustomTypeDescriptor)model).GetProperties(new Attribute[0]);
            // Name has no list converter, so the text is stored as given; Display goes through its
            // converter, which turns "否" into its stored ID.
            properties["Name"].SetValue(model, "客户名称");
            properties["Display"].SetValue(model, properties["Display"].Converter.ConvertFrom("否"));
            Assert.Equal("客户名称", model.Name);
            Assert.Equal(100009100002000002, model.Display);
        }

        [Fact]
        public void EditorsReturnWhatWasEditedInTheirDropDowns()
        {
            EditorService service = new EditorService();
            // Replaces the rich text box's text, and the editor returns that text in place of the
            // old value.
            service.Act = control => ((RichTextBox)control).Text = "第一行\n第二行";
            Assert.Equal("第一行\n第二行", new MultiLineTextEditor().EditValue(null, service, "旧"));

            DateTime shown = DateTime.MinValue;
            // Records the date the calendar opened on and then picks a new one; the editor returns
            // the picked date as a short date string.
            service.Act = control =>
            {
                MonthCalendar calendar = (MonthCalendar)control;
                shown = calendar.SelectionStart;
                calendar.SelectionStart = new DateTime(2026, 12, 24);
            };
            Assert.Equal(new DateTime(2026, 12, 24).ToShortDateString(), new DatePickerEditor().EditValue(null, service, "2026-01-05"));
            Assert.Equal(new DateTime(2026, 1, 5), shown);
            // An empty starting value opens the calendar on today's date.
            new DatePickerEditor().EditValue(null, service, "");
            Assert.Equal(DateTime.Today, shown);

            string path = System.IO.Path.GetTempFileName();
            // EditValue does not return until a file is chosen, so a Windows Forms timer tries
            // every 200 ms to fill in the path; its ticks arrive through the UI thread's message
            // loop while the dialog waits.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) => ChooseFile(path);
            timer.Start();
            Assert.Equal(path, new OpenFileEditor().EditValue(null, service, "旧文件"));
            timer.Stop();
        }

        /// <summary>
        /// 在打开的文件对话框中填入文件名并点击“Open”
        /// </summary>
        private static void ChooseFile(string path)
        {
            // Copies the open-forms list first, since clicking Open may close a form while the
            // loop is still walking the list.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                Label label = form.Controls.OfType<Label>().FirstOrDefault(l => l.Text == "File name:");
                if (label != null)
                {
                    // The file-name box is taken to be the combo box that sits nearest the label
                    // vertically.
                    form.Controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = path;
                    form.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                }
            }
        }

        /// <summary>
        /// Yields every control under this one, depth first, with each child coming before its own
        /// children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        [Fact]
        public void FlagCheckListsTickClearAndCancel()
        {
            EditorService service = new EditorService();
            bool[] ticked = null;
            // Starting from 5, items 0 and 2 are ticked (1 + 4). Ticking item 1 and clearing item
            // 2 leaves items 0 and 1, which the editor returns as 1 + 2 = 3.
            service.Act = control =>
            {
                CheckedListBox list = Descendants(control).OfType<CheckedListBox>().Single();
                ticked = Enumerable.Range(0, list.Items.Count).Select(list.GetItemChecked).ToArray();
                list.SetItemChecked(1, true);
                list.SetItemChecked(2, false);
                Descendants(control).OfType<Button>().Single(b => b.Text == "确认").PerformClick();
            };
            // All four flag editors are expected to map item positions to bits in the same way, so
            // each one turns 5 into 3.
            Assert.Equal(3, new ClassKindActionEditor().EditValue(null, service, 5L));
            Assert.Equal(new[] { true, false, true }, ticked);
            Assert.Equal(3, new ClassKindOperateEditor().EditValue(null, service, 5L));
            Assert.Equal(3, new PropertyKindActionEditor().EditValue(null, service, 5L));
            Assert.Equal(3, new PropertyKindOperateEditor().EditValue(null, service, 5L));

            service.Act = control =>
            {
                // Clear unticks every item, so confirming afterwards returns 0.
                Descendants(control).OfType<Button>().Single(b => b.Text == "清除").PerformClick();
                ticked = Enumerable.Range(0, 3).Select(Descendants(control).OfType<CheckedListBox>().Single().GetItemChecked).ToArray();
                Descendants(control).OfType<Button>().Single(b => b.Text == "确认").PerformClick();
            };
            Assert.Equal(0, new ClassKindActionEditor().EditValue(null, service, 7L));
            Assert.Equal(new[] { false, false, false }, ticked);

            // Cancel discards the unticked item and returns the starting value, 7, unchanged.
            service.Act = control =>
            {
                Descendants(control).OfType<CheckedListBox>().Single().SetItemChecked(0, false);
                Descendants(control).OfType<Button>().Single(b => b.Text == "取消").PerformClick();
            };
            Assert.Equal(7, new PropertyKindOperateEditor().EditValue(null, service, 7L));

            // With the value 1, PrepareValues ticks the item worth 1 and leaves the item worth 0
            // unticked.
            BRIRARIA.MetaData.EntityProperty.ByteValueEditor editor = new BRIRARIA.MetaData.EntityProperty.ByteValueEditor(service, 1);
            editor.ValueItems.Add("None", 0);
            editor.ValueItems.Add("Reference", 1);
            editor.PrepareValues();
            CheckedListBox items = Descendants(editor).OfType<CheckedListBox>().Single();
            Assert.Equal(new[] { false, true }, Enumerable.Range(0, 2).Select(items.GetItemChecked));
        }
    }
}
