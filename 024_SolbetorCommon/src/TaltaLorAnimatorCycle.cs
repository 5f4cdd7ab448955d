/*
 * Fans animator root-motion and IK callbacks out to a list of listeners. The composite implements
 * the same interface as its children, so composites can be nested and driven as one object.
 * Children are called in list order, and a listener is held at most once.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Solbetor.Common;

public interface ITaltaLorAnimatorCycle
{
    public void AnimatorMove(Vector3 deltaPos, Quaternion deltaRot);

    public void AnimatorIK(int layer);
}

public class TaltaLorAnimatorCycleComposite : ITaltaLorAnimatorCycle
{
    public IReadOnlyList<ITaltaLorAnimatorCycle> Children => _children;

    private readonly List<ITaltaLorAnimatorCycle> _children = new List<ITaltaLorAnimatorCycle>();

    public void Add(ITaltaLorAnimatorCycle child)
    {
        // A duplicate add is ignored, so a listener registered twice still receives each call
        // once.
        if (_children.Contains(child)) return;

        _children.Add(child);
    }

    /// <summary>
    /// A duplicate is ignored before the index is used, so inserting an existing child never moves
    /// it.
    /// </summary>
    public void Insert(int index, ITaltaLorAnimatorCycle child)
    {
        if (_children.Contains(child)) return;

        _children.Insert(index, child);
    }

    public void Remove(ITaltaLorAnimatorCycle child)
    {
        _children.Remove(child);
    }

    /// <summary>
    /// Loops by index over the live list and re-reads Count, so a child that adds or removes
    /// children during the call changes which children this loop reaches.
    /// </summary>
    public void AnimatorMove(Vector3 deltaPos, Quaternion deltaRot)
    {
        for (int i = 0; i < _children.Count; i++)
            _children[i].AnimatorMove(deltaPos, deltaRot);
    }

    public void AnimatorIK(int layer)
    {
        for (int i = 0; i < _children.Count; i++)
            _children[i].AnimatorIK(layer);
    }
}
