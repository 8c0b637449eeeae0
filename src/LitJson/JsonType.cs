#region Header
/**
 * JsonType.cs
 *   Enumeration of the different JSON data types.
 **/
#endregion

namespace LitJson {
    public enum JsonType {
        /// <summary>
        /// None is 0, so an unset JsonType field reads as None.
        /// </summary>
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Single,
        Double,
        Boolean
    }
}
