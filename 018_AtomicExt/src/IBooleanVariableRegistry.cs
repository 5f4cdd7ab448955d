/*
 * Contract for a type-keyed dictionary of boolean variables with lazy creation.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;

namespace Atomic.Ext {
  public interface IBooleanVariableRegistry : IDictionary<Type, IVariable<bool>> {
    IVariable<bool> GetOrAdd(Type type);
  }
}
