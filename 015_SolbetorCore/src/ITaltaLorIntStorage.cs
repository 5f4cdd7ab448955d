/*
 * Contract for an integer value that can be raised, lowered or set outright, with an IsEnough
 * check and a separate event for each kind of change.
 */
namespace Solbetor.Core
{
    public interface ITaltaLorIntStorage
    {
        event TaltaLorIntChangedDelegate OnIntChanged;
        event TaltaLorIntIncreaseDelegate OnIntIncrease;
        event TaltaLorIntDecreaseDelegate OnIntDecrease;
        
        int Value { get; }
        void Increase(in int amount);
        void Decrease(in int amount);
        void Change(in int money);
        bool IsEnough(in int amount);
    }
}
