/*
 * A link in a handler chain: SetNext returns a handler, and Handle reports through a bool.
 */
namespace Solbetor.Core
{
    public interface ITaltaLorChainHandler<T>
    {
        ITaltaLorChainHandler<T> SetNext(ITaltaLorChainHandler<T> next);
        
        bool Handle(T context);
    }
}
