/*
 * Opens a window in which a PropertyGrid edits one meta-class model, and a save button validates
 * that model and stores it. The model is either loaded by the name given as the first argument or
 * assembled from default parts. On save, Design turns the grid model into a MetaObjectModel. The
 * class component is built first so that its ID can be handed to the other components, while the
 * field component takes the table component's ID instead. Validation must pass before Design runs,
 * and the result of SaveModel decides which message is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRARIA.InitComponents;
using BRIRARIA.InitComponents.MetaComponents;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.Example
{
    /// <summary>
    /// 示例：设计器中的一个窗体，PropertyGrid 显示一个元类，“保存”校验后经 MetaObjectModel 保存。
    /// 用法：BRIRARIA.Example.exe [已保存的类名]；不给类名时新建一个类。
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            MetaClassPGModel model;
            if (args.Length > 0)
            {
                // Only the first argument is used: the name goes through GetClassIDByName, then
                // Modal.DefaultModal.GetObject, then LoadCompleteDataOfMetaClass.
                model = MetaClassManager.LoadCompleteDataOfMetaClass(Modal.DefaultModal.GetObject(DBManager.GetClassIDByName(args[0], "S_CF_Class")));
            }
            else
            {
                model = new MetaClassPGModel();
                model.BaseModel = MetaClassManager.LoadDefaultDataOfMetaBaseObject();
                model.IDSpaceModel = MetaClassManager.LoadDefaultDataOfIDSpaceObject();
                model.TableModel = MetaClassManager.LoadDefaultDataOfTableObject();
                // A new class starts with only the base, ID space and table parts, and relation
                // and method are set to null, so Design builds no components for them.
                model.RelationModel = null;
                model.MethodModel = null;
            }

            Form form = new Form();
            form.Text = "元类设计";
            form.Width = 640;
            form.Height = 720;
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            //Mono 的 PropertyGrid 分类显示时会丢掉标题与分类同名的行（“基本信息”），所以不分类
            grid.PropertySort = PropertySort.NoSort;
            grid.SelectedObject = model;
            Button save = new Button();
            save.Text = "保存";
            save.Dock = DockStyle.Bottom;
            // The handler captures model, so whatever was edited in the grid is what gets
            // validated and saved; a failed validation shows its message and returns before Design
            // runs.
            save.Click += delegate
            {
                string message;
                if (!model.Validate(out message))
                {
                    MessageBox.Show(message, "校验");
                    return;
                }
                MetaObjectModel design = Design(model);
                bool saved = design.SaveModel();
                MessageBox.Show(saved ? "已保存，类ID：" + design.ClassModel.ID : "保存失败。", "保存");
            };
            form.Controls.Add(grid);
            form.Controls.Add(save);
            Application.Run(form);
        }

        /// <summary>
        /// 由属性网格模型建立各构件：先类构件（找到或分配类ID），字段用实体表构件的ID
        /// </summary>
        private static MetaObjectModel Design(MetaClassPGModel model)
        {
            MetaObjectModel design = new MetaObjectModel();
            design.ClassModel = new MetaClassModelComponent(model, model.IDSpaceModel);
            // The ID is read once, after the class component is built, and every component below
            // except the fields is tied to it.
            long classID = design.ClassModel.ID;
            if (model.IDSpaceModel != null)
            {
                design.IdSpaceModel = new MetaIDSpaceModelComponent(model.IDSpaceModel, classID);
            }
            if (model.InheritorModel != null)
            {
                design.InheritorModel = new MetaInheritorModelComponent(model.InheritorModel, classID, model.IDSpaceModel);
            }
            if (model.RelationModel != null)
            {
                // Each of the relation and method grid models becomes a one-element list.
                design.RelationModel = new List<MetaRelationModelComponent> { new MetaRelationModelComponent(model.RelationModel, classID, model.IDSpaceModel) };
            }
            if (model.PropertyModel != null)
            {
                design.PropertyModel = new MetaPropertiesModelComponent(model.PropertyModel, classID);
            }
            if (model.MethodModel != null)
            {
                design.MethodModel = new List<MetaMethodModelComponent> { new MetaMethodModelComponent(model.MethodModel, classID, model.IDSpaceModel) };
            }
            if (model.TableModel != null)
            {
                design.TableModel = new MetaTableModelComponent(model.TableModel, classID, model.IDSpaceModel);
                // Fields are only built when a table model exists, and they take the table
                // component's ID rather than the class ID.
                if (model.FieldModel != null)
                {
                    design.FieldModel = new MetaFieldsModelComponent(model.FieldModel, design.TableModel.ID);
                }
            }
            return design;
        }
    }
}
