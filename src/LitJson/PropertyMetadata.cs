#region Header
/**
 * PropertyMetadata.cs
 *   Stores information about a property or field of a ObjectMetadata.
 **/
#endregion

using System.Reflection;

namespace LitJson
{
    /// <summary>
    /// Being a struct, every assignment copies Info, IsField and Type together as one value.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public System.Type    Type;

    }
}
