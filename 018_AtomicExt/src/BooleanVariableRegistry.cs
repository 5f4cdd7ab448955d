/*
 * Keeps one boolean variable per type, created lazily.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;

namespace Atomic.Ext {
  public sealed class BooleanVariableRegistry : Dictionary<Type, IVariable<bool>>, IBooleanVariableRegistry {
    public IVariable<bool> GetOrAdd(Type type) {
      // The first request for a type stores a new variable, and later requests reuse it.
      if (!TryGetValue(type, out var variable)) {
        variable = new Variable<bool>();
        Add(type, variable);
      }

      return variable;
    }
  }
}
