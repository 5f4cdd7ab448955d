// Replacement for Atomic.Attributes: the namespace is imported (outside the editor) but none of its inspector attributes is used.
namespace Atomic.Attributes
{
    internal static class AtomicAttributes
    {
    }
}
