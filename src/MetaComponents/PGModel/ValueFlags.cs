/*
 * Declares five [Flags] enums in three namespaces, each with the same three bit values, so members
 * combine by OR: Reference | Query is 3 and all three together are 7.
 */
using System;

namespace BRIRARIA.MetaComponent
{
    /// <summary>
    /// 元类风格动作
    /// </summary>
    [Flags]
    public enum METActionEnum
    {
        Reference = 1,
        Query = 2,
        /// <summary>
        /// Each member is a separate power of two, so a further member would need the value 8.
        /// </summary>
        New = 4
    }
}

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 元类风格动作（复选列表）
    /// </summary>
    [Flags]
    public enum ActionValue
    {
        Reference = 1,
        Query = 2,
        New = 4
    }

    /// <summary>
    /// 元类风格类型（复选列表）
    /// </summary>
    [Flags]
    public enum OperateValue
    {
        Reference = 1,
        Query = 2,
        New = 4
    }
}

namespace BRIRARIA.MetaData.EntityProperty
{
    /// <summary>
    /// 属性风格类型（复选列表）
    /// </summary>
    [Flags]
    public enum PropertyKindValue
    {
        Reference = 1,
        Query = 2,
        New = 4
    }

    /// <summary>
    /// 属性风格操作（复选列表）
    /// </summary>
    [Flags]
    public enum PropertyOperValue
    {
        Reference = 1,
        Query = 2,
        New = 4
    }
}
