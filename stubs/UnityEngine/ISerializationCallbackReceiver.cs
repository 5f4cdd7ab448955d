// Stand-in for UnityEngine.ISerializationCallbackReceiver: the stand-in serializer calls it around each copy.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
