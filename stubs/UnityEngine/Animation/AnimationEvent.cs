// Stand-in for UnityEngine.AnimationEvent: a named call at a time of a clip; the Animator sends it to the
// MonoBehaviours of its GameObject as the playing state passes that time.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public AnimationEvent() { }

        public float time { get; set; }
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }

        internal AnimationEvent CopyFor() => new AnimationEvent
        {
            time = time,
            functionName = functionName,
            stringParameter = stringParameter,
            floatParameter = floatParameter,
            intParameter = intParameter,
            objectReferenceParameter = objectReferenceParameter
        };
    }
}
