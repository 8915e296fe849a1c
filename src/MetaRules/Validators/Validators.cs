/*
 * Defines validation attributes that check a value and, when the check fails, add a message naming
 * the title in 【】 to the result set; a passing value adds nothing. The text, range and drop-down
 * checks treat empty or zero as the failing case. The uniqueness check queries the database
 * through DBManager, and the naming check matches a regular expression. Each class keeps its
 * constructor arguments in fields and reads them in DoValidate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.MetaRules.Validators
{
    /// <summary>
    /// 文本校验：不允许为空时，空值不通过
    /// </summary>
    public class TextValidatorAttribute : ValidatorAttribute
    {
        private string m_Title;
        private bool m_CanBeEmpty;

        public TextValidatorAttribute(string title, bool canBeEmpty)
        {
            this.m_Title = title;
            this.m_CanBeEmpty = canBeEmpty;
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            // Text is trimmed first, so a whitespace-only value such as "  " counts as empty; with
            // canBeEmpty true nothing is checked at all.
            if (!this.m_CanBeEmpty && (objectToValidate == null || objectToValidate.ToString().Trim().Length == 0))
            {
                string message = "【" + this.m_Title + "】：不能为空，请设置！";
                validationResults.AddResult(new ValidationResult(message, currentTarget, key, null, null));
            }
        }
    }

    /// <summary>
    /// 取值范围校验：值必须在最小值与最大值之间（含两端）
    /// </summary>
    public class ScopeValueValidatorAttribute : ValidatorAttribute
    {
        private string m_Title;
        private long m_Min;
        private long m_Max;

        public ScopeValueValidatorAttribute(string title, long min, long max)
        {
            this.m_Title = title;
            this.m_Min = min;
            this.m_Max = max;
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            // The value goes through ValueObject.ToLong first, and both ends are inclusive: with
            // min 1 and max 10, the values 1 and 10 pass while 0 and 11 fail.
            long value = ValueObject.ToLong(objectToValidate);
            if (value < this.m_Min || value > this.m_Max)
            {
                string message = "【" + this.m_Title + "】：值必须在（" + this.m_Min + "-" + this.m_Max + "）之间！";
                validationResults.AddResult(new ValidationResult(message, currentTarget, key, null, null));
            }
        }
    }

    /// <summary>
    /// 下拉选择校验：值为0表示未选择，必须选择时不通过
    /// </summary>
    public class DropDownValidatorAttribute : ValidatorAttribute
    {
        private string m_Title;
        private bool m_MustChoose;

        public DropDownValidatorAttribute(string title, bool mustChoose)
        {
            this.m_Title = title;
            this.m_MustChoose = mustChoose;
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            // Zero means nothing has been chosen, so a required drop-down whose value converts to
            // 0 fails; with mustChoose false nothing is checked.
            if (this.m_MustChoose && ValueObject.ToLong(objectToValidate) == 0)
            {
                string message = "【" + this.m_Title + "】：必须选择一项！";
                validationResults.AddResult(new ValidationResult(message, currentTarget, key, null, null));
            }
        }
    }

    /// <summary>
    /// 唯一性校验：除本对象（同ID）外，数据表中不能有别的行取同一个值
    /// </summary>
    public class UniqueValidatorAttribute : ValidatorAttribute
    {
        private string m_ObjectTitle;
        private string m_FieldTitle;
        private string m_Column;
        private string m_Table;

        public UniqueValidatorAttribute(string objectTitle, string fieldTitle, string column, string table)
        {
            this.m_ObjectTitle = objectTitle;
            this.m_FieldTitle = fieldTitle;
            this.m_Column = column;
            this.m_Table = table;
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            if (objectToValidate == null)
            {
                return;
            }
            // The object's own row is excluded through its ID property; without such a property
            // the id is 0, and every row holding the value counts as a clash.
            PropertyInfo idProperty = currentTarget.GetType().GetProperty("ID");
            long id = idProperty == null ? 0 : ValueObject.ToLong(idProperty.GetValue(currentTarget, null));
            // Single quotes in the value are doubled so that it stays inside the SQL string
            // literal, for example a'b becomes a''b.
            List<long> ids = DBManager.GetIDSBySql("SELECT ID FROM " + this.m_Table + " WHERE " + this.m_Column + "='"
                + objectToValidate.ToString().Replace("'", "''") + "' AND ID<>" + id);
            // A null list from the query is treated the same as finding no matching row.
            if (ids != null && ids.Count > 0)
            {
                string message = "【" + this.m_ObjectTitle + "】" + this.m_FieldTitle + "：“" + objectToValidate + "”已经存在，请重新设置！";
                validationResults.AddResult(new ValidationResult(message, currentTarget, key, null, null));
            }
        }
    }

    /// <summary>
    /// 命名规则校验：按给定的正则表达式；表达式为空时按带点的C#类名；空值通过
    /// </summary>
    public class NameRegularValidatorAttribute : ValidatorAttribute
    {
        /// <summary>
        /// Matches dot-separated identifiers that each start with a letter or underscore: "A.B_1"
        /// passes, while "1A" and "A..B" fail.
        /// </summary>
        private const string ClassNamePattern = @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*$";
        private string m_Title;
        private string m_Pattern;

        public NameRegularValidatorAttribute(string title, string pattern)
        {
            this.m_Title = title;
            // A null or empty pattern falls back to the class-name pattern.
            this.m_Pattern = string.IsNullOrEmpty(pattern) ? ClassNamePattern : pattern;
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            // Null and empty values pass. Regex.IsMatch is not anchored, so a given pattern
            // without ^ and $ can match just part of the value.
            if (objectToValidate != null && objectToValidate.ToString().Length > 0 && !Regex.IsMatch(objectToValidate.ToString(), this.m_Pattern))
            {
                string message = "【" + this.m_Title + "】：“" + objectToValidate + "”不符合命名规则，请重新设置！";
                validationResults.AddResult(new ValidationResult(message, currentTarget, key, null, null));
            }
        }
    }
}
