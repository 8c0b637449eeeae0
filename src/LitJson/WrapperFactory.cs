#region Header
/**
 * WrapperFactory.cs
 *   Generic delegate for function pointers that create instances of ObjectWrappers
 **/
#endregion

namespace LitJson
{
    /// <summary>
    /// Takes no arguments; each call yields an IJsonWrapper from the factory alone.
    /// </summary>
    public delegate IJsonWrapper WrapperFactory();
}
