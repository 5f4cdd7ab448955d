using System.Collections.Generic;

namespace Solbetor.Core
{
    /// <summary>
    /// Bundles every phase so that one object and its children can be driven through install,
    /// enable, init, the three ticks, disable, gizmo drawing and dispose.
    /// </summary>
    public interface ITaltaLorLifetimeCycle : ITaltaLorLifetimeInstallCycle, ITaltaLorLifetimeEnableCycle, ITaltaLorLifetimeInitCycle, ITaltaLorLifetimeFixedTickCycle,
        ITaltaLorLifetimeTickCycle, ITaltaLorLifetimeLateTickCycle, ITaltaLorLifetimeDisableCycle, ITaltaLorLifetimeGizmosCycle, ITaltaLorLifetimeGizmosSelectedCycle, ITaltaLorLifetimeDisposeCycle
    {
        /// <summary>
        /// Provides the collection of child lifetime cycles managed by this cycle.
        /// This property is used to fetch the object's child cycles, which will
        /// be managed and executed along with this cycle.
        /// </summary>
        IReadOnlyList<ITaltaLorLifetimeCycle> LifetimeCycleChildren { get; }

        /// <summary>
        /// Indicates whether the lifetime cycle is managed by the parent.
        /// </summary>
        /// <param name="value">
        /// Set to true if the lifetime cycle is to be managed by the parent;
        /// otherwise, set to false to allow independent management.
        /// </param>
        void SetLifetimeCycleManaged(bool value);
    }
    
    public interface ITaltaLorLifetimeInstallCycle
    {
        void Install();
    }
    
    public interface ITaltaLorLifetimeEnableCycle
    {
        void Enable();
    }
    
    public interface ITaltaLorLifetimeInitCycle
    {
        void Init();
    }

    public interface ITaltaLorLifetimeFixedTickCycle
    {
        /// <summary>
        /// The parameter names follow Unity's split: FixedTick gets the fixed physics step, while
        /// Tick and LateTick get the frame delta.
        /// </summary>
        void FixedTick(float fixedDeltaTime);
    }

    public interface ITaltaLorLifetimeTickCycle
    {
        void Tick(float deltaTime);
    }
    
    public interface ITaltaLorLifetimeLateTickCycle
    {
        void LateTick(float deltaTime);
    }

    public interface ITaltaLorLifetimeDisableCycle
    {
        void Disable();
    }

    /// <summary>
    /// Gizmo drawing is split in two so that drawing meant only for a selected object can be
    /// implemented on its own.
    /// </summary>
    public interface ITaltaLorLifetimeGizmosCycle
    {
        void DrawGizmos();
    }
    
    public interface ITaltaLorLifetimeGizmosSelectedCycle
    {
        void DrawGizmosSelected();
    }

    public interface ITaltaLorLifetimeDisposeCycle
    {
        /// <summary>
        /// Has the same signature as IDisposable.Dispose, so a class implementing both needs only
        /// one method.
        /// </summary>
        void Dispose();
    }
}
