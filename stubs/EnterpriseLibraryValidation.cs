// 替身（stand-in）：Microsoft Enterprise Library 的 Validation 与 Common（NuGet 不提供）。
// 只含本项目调用的成员，由调用处推出写成，真实地按特性做校验：
// 属性上的校验特性校验该属性的值（IgnoreNulls 时 null 通过），类上的校验特性校验对象本身，
// ObjectValidator 用嵌套对象自身类型的校验器校验它（null 通过），[SelfValidation] 方法带结果集被调用。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// 容器：按类型给出实例
    /// </summary>
    public class EnterpriseLibraryContainer
    {
        private static readonly EnterpriseLibraryContainer current = new EnterpriseLibraryContainer();

        public static EnterpriseLibraryContainer Current
        {
            get { return current; }
        }

        public T GetInstance<T>()
        {
            // Creates a new instance by reflection on every call, including through a non-public
            // constructor, whereas the real container resolves the type from its configured
            // container.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>
    /// 组合方式
    /// </summary>
    public enum CompositionType
    {
        /// <summary>
        /// Only And exists here; the real CompositionType also has Or.
        /// </summary>
        And
    }

    /// <summary>
    /// 校验器工厂：按类型上的特性建立校验器
    /// </summary>
    public class ValidatorFactory
    {
        public Validator<T> CreateValidator<T>()
        {
            return new Validator<T>();
        }
    }

    /// <summary>
    /// 校验器
    /// </summary>
    public abstract class Validator
    {
        public ValidationResults Validate(object target)
        {
            ValidationResults results = new ValidationResults();
            this.DoValidate(target, target, null, results);
            return results;
        }

        public abstract void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults);

        /// <summary>
        /// 按类型上的校验特性校验对象
        /// </summary>
        internal static void ValidateType(Type type, object target, ValidationResults results)
        {
            foreach (ValidatorAttribute attribute in type.GetCustomAttributes(typeof(ValidatorAttribute), true))
            {
                attribute.DoValidate(target, target, null, results);
            }
            if (target == null)
            {
                return;
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object[] attributes = property.GetCustomAttributes(typeof(ValidatorAttribute), true);
                if (attributes.Length == 0 || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                object value = property.GetValue(target, null);
                if (value == null && property.IsDefined(typeof(IgnoreNullsAttribute), true))
                {
                    continue;
                }
                foreach (ValidatorAttribute attribute in attributes)
                {
                    attribute.DoValidate(value, target, property.Name, results);
                }
            }
            if (type.IsDefined(typeof(HasSelfValidationAttribute), true))
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    if (method.IsDefined(typeof(SelfValidationAttribute), true))
                    {
                        method.Invoke(target, new object[] { results });
                    }
                }
            }
        }
    }

    /// <summary>
    /// 某类型的校验器：读该类型的校验特性
    /// </summary>
    public class Validator<T> : Validator
    {
        public ValidationResults Validate(T target)
        {
            return base.Validate(target);
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            ValidateType(typeof(T), objectToValidate, validationResults);
        }
    }

    /// <summary>
    /// 一条校验结果
    /// </summary>
    public class ValidationResult
    {
        private readonly string message;

        public ValidationResult(string message, object target, string key, string tag, Validator validator)
        {
            // Target, key, tag and validator are dropped, whereas the real ValidationResult keeps
            // them as properties.
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }
    }

    /// <summary>
    /// 校验结果集
    /// </summary>
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> results = new List<ValidationResult>();

        public bool IsValid
        {
            get { return results.Count == 0; }
        }

        public void AddResult(ValidationResult validationResult)
        {
            results.Add(validationResult);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return results.GetEnumerator();
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Validators
{
    /// <summary>
    /// 校验特性的基类：每个特性校验它所在的属性值（或类上的对象）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public abstract class ValidatorAttribute : Attribute
    {
        public abstract void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults);
    }

    /// <summary>
    /// 值不能为 null
    /// </summary>
    public class NotNullValidatorAttribute : ValidatorAttribute
    {
        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            if (objectToValidate == null)
            {
                validationResults.AddResult(new ValidationResult("值不能为空。", currentTarget, key, null, null));
            }
        }
    }

    /// <summary>
    /// 以给定方式组合属性上的校验器（And：每个校验器都要通过）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidatorCompositionAttribute : Attribute
    {
        /// <summary>
        /// The composition type is ignored and every validator on the property runs, whereas the
        /// real attribute uses it to combine the property's validators with And or Or.
        /// </summary>
        public ValidatorCompositionAttribute(CompositionType compositionType)
        {
        }
    }

    /// <summary>
    /// 值为 null 时不校验
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreNullsAttribute : Attribute
    {
    }

    /// <summary>
    /// 类中有自校验方法
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HasSelfValidationAttribute : Attribute
    {
    }

    /// <summary>
    /// 自校验方法
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SelfValidationAttribute : Attribute
    {
    }

    /// <summary>
    /// 用嵌套对象自身类型的校验器校验它；null 通过
    /// </summary>
    public class ObjectValidatorAttribute : ValidatorAttribute
    {
        public string MessageTemplate { get; set; }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            if (objectToValidate == null)
            {
                return;
            }
            ValidationResults nested = new ValidationResults();
            Validator.ValidateType(objectToValidate.GetType(), objectToValidate, nested);
            if (!nested.IsValid)
            {
                validationResults.AddResult(new ValidationResult(this.MessageTemplate, currentTarget, key, null, null));
            }
        }
    }
}
