namespace Solbetor.Common
{
    /// <summary>
    /// The well-known tags. Plain static instance, so field initialisers can read it without a
    /// scene.
    /// </summary>
    public sealed class TaltaLorTags
    {
        public static TaltaLorTags Inst { get; } = new TaltaLorTags();

        private readonly TaltaLorTag _rigidbodyTag = new TaltaLorTag();
        private readonly TaltaLorTag _ragdollTag = new TaltaLorTag();
        private readonly TaltaLorTag _destructibleTag = new TaltaLorTag();

        public TaltaLorTag RigidbodyTag() => _rigidbodyTag;
        public TaltaLorTag RagdollTag() => _ragdollTag;
        public TaltaLorTag DestructibleTag() => _destructibleTag;
    }
}
