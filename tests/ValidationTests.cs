/*
 * Checks the Validate methods of the property-grid models. Each one returns whether the model
 * passes and builds a message that starts with a heading, lists every problem as an indented
 * numbered line, and ends with a closing sentence. Several rules compare names, codes and ID
 * ranges with rows already in the database, so some tests save a class first or reuse built-in
 * entries such as the base classes and the yes/no dictionary. ValidBase, ValidProperty and IDSpace
 * start from the manager's default models and fill in only what a test needs.
 */
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.ToolUtilities;
using Xunit;

namespace BRIRARIA.InitComponents.Tests
{
    public class ValidationTests
    {
        private static MetaBasePGModel ValidBase(string name)
        {
            MetaBasePGModel model = MetaClassManager.LoadDefaultDataOfMetaBaseObject();
            model.Name = name;
            // A dotted full class name that the naming rule accepts.
            model.FullClassName = "Demo.Biz.Valid";
            return model;
        }

        private static MetaPropertyPGModel ValidProperty()
        {
            MetaPropertyPGModel model = MetaClassManager.LoadDefaultDataOfPropertyObject(0);
            model.Name = "NAME";
            model.Code = "NAME";
            return model;
        }

        private static MetaIDSpacePGModel IDSpace(long min, long max, long current)
        {
            MetaIDSpacePGModel model = MetaClassManager.LoadDefaultDataOfIDSpaceObject();
            model.MinValue = min;
            model.MaxValue = max;
            model.CurrentValue = current;
            return model;
        }

        /// <summary>
        /// Each problem must appear as four spaces, its 1-based number in parentheses and then its
        /// text, so the order of the problems matters; checking that the number problems.Length + 1
        /// is absent catches any extra problem.
        /// </summary>
        private static void AssertFailsWith(bool valid, string message, string heading, params string[] problems)
        {
            Assert.False(valid);
            Assert.StartsWith(heading, message);
            for (int i = 0; i < problems.Length; i++)
            {
                Assert.Contains("    (" + (i + 1) + ")" + problems[i], message);
            }
            Assert.DoesNotContain("(" + (problems.Length + 1) + ")", message);
            Assert.Contains("您只有修复上述问题后", message);
        }

        [Fact]
        public void BaseModelNameFullClassNameAndClassType()
        {
            string message;
            Assert.True(ValidBase("未用的类名").Validate(out message));
            // A passing model leaves the message empty.
            Assert.Equal("", message);

            MetaBasePGModel model = ValidBase("业务对象基类");
            model.FullClassName = "Demo..Order";
            model.ClassType = 0;
            // The problems come out in a fixed order: the name clash, then the missing class type,
            // then the full class name.
            AssertFailsWith(model.Validate(out message), message, "基本信息校验存在问题：",
                "【基本信息】名称：“业务对象基类”已经存在", "【元类类型】：必须选择一项！", "【全类名】：“Demo..Order”不符合命名规则");

            // Validate_Update passes for the same name, because the model carries the ID of the
            // existing class that has that name.
            MetaBasePGModel saved = ValidBase("业务对象基类");
            saved.ID = 100002000000000003;
            Assert.True(saved.Validate_Update(out message), message);
        }

        [Fact]
        public void IDSpaceStepValidCountAndValues()
        {
            string message;
            MetaIDSpacePGModel model = MetaClassManager.LoadDefaultDataOfIDSpaceObject();
            Assert.True(model.Validate(out message), message);

            // Step is allowed from 1 to 100 and the valid count from 1 to 999999999999, so zero
            // fails both.
            model.Step = 0;
            model.ValidCount = 0;
            AssertFailsWith(model.Validate(out message), message, "ID空间校验存在问题：",
                "【步长】：值必须在（1-100）之间！", "【有效个数】：值必须在（1-999999999999）之间！");
        }

        [Fact]
        public void PropertyFieldTableAndInheritorModels()
        {
            string message;
            Assert.True(ValidProperty().Validate(out message), message);
            MetaPropertyPGModel property = ValidProperty();
            property.Name = "";
            property.DataType = 0;
            AssertFailsWith(property.Validate(out message), message, "属性校验存在问题：", "【名称】：不能为空", "【数据类型】：必须选择一项！");

            MetaFieldPGModel field = MetaClassManager.LoadDefaultDataOfFieldObject();
            field.Name = "F1";
            field.Code = "F1";
            Assert.True(field.Validate(out message), message);
            // A null name fails the same way as an empty one, and the length must be from 1 to
            // 4000.
            field.Name = null;
            field.Length = 0;
            AssertFailsWith(field.Validate(out message), message, "数据字段校验存在问题：", "【名称】：不能为空", "【长度】：值必须在（1-4000）之间！");

            MetaClassPGModel saved = Design.NewClass("TableCheck");
            // Saving the class creates table T_TableCheck, so a new table with that name and code
            // clashes on both, with the code reported first.
            Design.Components(saved).SaveModel();
            MetaTablePGModel table = MetaClassManager.LoadDefaultDataOfTableObject();
            table.Name = "T_FREE";
            table.Code = "T_FREE";
            Assert.True(table.Validate(out message), message);
            table.Name = "T_TableCheck";
            table.Code = "T_TableCheck";
            AssertFailsWith(table.Validate(out message), message, "数据表校验存在问题：", "【数据表】编码：“T_TableCheck”已经存在", "【数据表】名称：“T_TableCheck”已经存在");

            Assert.True(new MetaInheritorPGModel().Validate(out message), message);
        }

        [Fact]
        public void DictionaryClassAndValueModels()
        {
            string message;
            MetaStaticDictClassPGModel dictionary = MetaClassManager.LoadDefaultDataOfStaticClassObject();
            dictionary.Name = "新字典";
            dictionary.Code = "NEWDICT";
            Assert.True(dictionary.Validate(out message), message);
            // The yes/no dictionary already exists, so its name and code clash.
            dictionary.Name = "是/否";
            dictionary.Code = "YESNO";
            AssertFailsWith(dictionary.Validate(out message), message, "静态字典类校验存在问题：", "【静态字典类】编码：“YESNO”已经存在", "【静态字典类】名称：“是/否”已经存在");

            MetaStaticDictValuePGModel value = MetaClassManager.LoadDefaultDataOfStaticValueObject(0);
            value.Name = "值";
            value.Code = "VALUE";
            Assert.True(value.Validate(out message), message);
            value.Name = "是";
            value.Code = "YES";
            value.No = 0;
            AssertFailsWith(value.Validate(out message), message, "静态字典值校验存在问题：", "【静态字典值】编码：“YES”已经存在", "【静态字典值】名称：“是”已经存在", "【序号】：值必须在（1-9999）之间！");
        }

        [Fact]
        public void ClassModelChecksItsNestedModels()
        {
            string message;
            MetaClassPGModel model = Design.NewClass("Nested");
            // Null relation and method models do not fail validation, and neither does the null ID
            // space set below.
            model.RelationModel = null;
            model.MethodModel = null;
            Assert.True(model.Validate(out message), message);

            model.IDSpaceModel = null;
            Assert.True(model.Validate(out message), message);

            model.BaseModel.ClassType = 0;
            model.IDSpaceModel = MetaClassManager.LoadDefaultDataOfIDSpaceObject();
            model.IDSpaceModel.Step = 0;
            // The class-level message lists one summary line for each failing nested model rather
            // than that model's individual problems.
            AssertFailsWith(model.Validate(out message), message, "新类校验发生问题：", "基本信息校验发生错误", "ID空间校验发生错误");
        }

        [Fact]
        public void TextScopeAndDropDownRules()
        {
            string message;
            MetaPropertyPGModel model = ValidProperty();
            // An empty alias and no chosen dictionary class are accepted, and the ends of each
            // range pass: No 1 and 9999, and display level 999.
            model.AliasName = "";
            model.StaticDictClass = 0;
            model.No = 1;
            model.DisplayLevel = 999;
            Assert.True(model.Validate(out message), message);
            model.No = 9999;
            Assert.True(model.Validate(out message), message);

            model.No = 0;
            model.DisplayLevel = 1000;
            // A group name made only of a space counts as empty, and Display 0 means nothing was
            // chosen.
            model.GroupName = " ";
            model.Display = 0;
            AssertFailsWith(model.Validate(out message), message, "属性校验存在问题：",
                "【序号】：值必须在（1-9999）之间！", "【属性组】：不能为空", "【是否显示】：必须选择一项！", "【显示级别】：值必须在（1-999）之间！");
        }

        [Fact]
        public void UniqueAndNameRules()
        {
            string message;
            MetaBasePGModel model = ValidBase("系统对象基类");
            // No name clash is reported here, because the ID is set to that existing class's own
            // ID; an empty full class name is also accepted.
            model.ID = 100002000000000002;
            model.FullClassName = "";
            Assert.True(model.Validate(out message), message);

            model.ID = 100002000000000001;
            // With a different ID the same name clashes, and a full class name that starts with a
            // digit breaks the naming rule.
            model.FullClassName = "1Demo.Order";
            AssertFailsWith(model.Validate(out message), message, "基本信息校验存在问题：",
                "【基本信息】名称：“系统对象基类”已经存在", "【全类名】：“1Demo.Order”不符合命名规则");

            model.Name = "另一个未用的类名";
            // A single segment with no dots passes the naming rule.
            model.FullClassName = "Order";
            Assert.True(model.Validate(out message), message);
        }

        [Fact]
        public void IDValueValidateBranches()
        {
            string message;
            long min = MetaClassManager.LoadDefaultDataOfIDSpaceObject().MinValue;
            // Ranges are built from the default minimum: prefix = min - 1, and the passing space
            // runs up to prefix + 999999999999 with its current value at min + 5.
            long prefix = min - 1;
            Assert.True(IDSpace(min, prefix + 999999999999, min + 5).Validate(out message), message);

            // Both a minimum that is too short (123) and a maximum that runs a further 10^12 past
            // the passing one get the same 18-digit message.
            AssertFailsWith(IDSpace(123, prefix + 999999999999, min).Validate(out message), message, "ID空间校验存在问题：", "【最大值、最小值、当前值】：值的长度必须是18位");
            AssertFailsWith(IDSpace(min, prefix + 1999999999999, min).Validate(out message), message, "ID空间校验存在问题：", "【最大值、最小值、当前值】：值的长度必须是18位");
            AssertFailsWith(IDSpace(min + 10, min + 5, min + 7).Validate(out message), message, "ID空间校验存在问题：", "【最大值、最小值、当前值】：最大值不能小于最小值！");
            // The current value must lie between the minimum and the maximum, and the message
            // quotes that range: here a current value of min + 5 fails against min + 10 to min +
            // 20.
            AssertFailsWith(IDSpace(min + 10, min + 20, min + 5).Validate(out message), message, "ID空间校验存在问题：", "【最大值、最小值、当前值】：当前值必须在（" + (min + 10) + "-" + (min + 20) + "）之间！");
            // This range clashes with an ID space already in the database.
            AssertFailsWith(IDSpace(100002000000000001, 100002999999999999, 100002000000000001).Validate(out message), message, "ID空间校验存在问题：", "【最大值、最小值、当前值】：与现有的ID空间重复");
            // An ID space loaded back from its own saved row passes, so the overlap check does not
            // report a space against its own record.
            MetaIDSpacePGModel saved = MetaClassManager.ConvertIdSpaceObjectToPGModel(Modal.DefaultModal.GetObject(100001000000000001));
            Assert.True(saved.Validate(out message), message);
        }
    }
}
