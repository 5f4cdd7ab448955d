// Stand-in engine internals: assets (materials, textures, sprites) that Object.Instantiate copies as a whole.
namespace UnityEngine
{
    /// <summary>
    /// An asset that is neither a GameObject, a Component nor a ScriptableObject; Instantiate asks it for its copy
    /// (named "name(Clone)" like Unity's).
    /// </summary>
    internal interface IInstantiableAsset
    {
        Object InstantiateCopy();
    }
}
