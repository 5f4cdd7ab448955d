using System;
using Atomic.Ext;
using Unity.Mathematics;
using Solbetor.Core;
using Solbetor.Ai;
using UE = UnityEngine;
using Atomic.Elements;

namespace Atomic.Game
{

public readonly struct Ai_EquatableId : IEquatable<Ai_EquatableId>
{
  public readonly int Value;


  public Ai_EquatableId(int value)
  {
    Value = value;
  }

  public static Ai_EquatableId From(int value) => new Ai_EquatableId(value);
 
  #region EQUATABLE
  
  //! In a struct you must override both Equals and GetHashCode.
  //! This lets you use this struct as a key or in other cases where equality is compared.
  public bool Equals(Ai_EquatableId other) => Value == other.Value;

  public override bool Equals(object obj)
  {
    if (!(obj is Ai_EquatableId)) return false;

    var other = (Ai_EquatableId) obj;
    return Equals(other);
  }

  /// <summary>
  /// Equal Values give equal hashes, so ids work as dictionary keys.
  /// </summary>
  public override int GetHashCode() => Value;

  public static bool operator ==(Ai_EquatableId a, Ai_EquatableId b) => a.Value == b.Value;

  public static bool operator !=(Ai_EquatableId a, Ai_EquatableId b) => a.Value != b.Value;

  
  public override string ToString() => $"Ai_Id({Value})";
  
  /// <summary>
  /// Both conversions are implicit, so any int passes as an id.
  /// </summary>
  public static implicit operator Ai_EquatableId(int value)
    => new Ai_EquatableId(value);

  public static implicit operator int(Ai_EquatableId equatableId)
    => equatableId.Value;
  
  /// <summary>
  /// Values with no named member give default(T), which looks the same as a member valued 0.
  /// Enum.IsDefined throws if the underlying type of T is not int.
  /// </summary>
  public T ToEnum<T>() where T: Enum
    => Enum.IsDefined(typeof(T), Value)? (T)Enum.ToObject(typeof(T), Value) : default;
  #endregion EQUATABLE
  
}


}
