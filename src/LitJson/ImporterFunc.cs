#region Header
/**
 * ImporterFunc.cs
 *   Generic delegate for function pointers that create instances based on
 *   JSON data.
 **/
#endregion

namespace LitJson
{ 
    /// <summary>
    /// Untyped form of the generic ImporterFunc below; both input and result are plain objects.
    /// </summary>
    internal delegate object ImporterFunc(
        object input);

    // Generic delegate made public
    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
