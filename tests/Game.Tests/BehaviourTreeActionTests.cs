/*
 * Checks that BTActionAsset_Composite builds each inner action once at Create time and runs them
 * in order each time the built action is called.
 */
using System;
using System.Collections.Generic;
using Modules;
using Modules.BehaviourTree;
using Xunit;

namespace Game.Tests
{
    public class BehaviourTreeActionTests
    {
        private sealed class Logging : IBTActionAsset
        {
            public string Name;
            public List<string> Log;
            public int Creates;

            /// <summary>
            /// Counts each Create call and returns an action that logs the name followed by the
            /// context, for example "a1" for context 1.
            /// </summary>
            public Action Create(object context)
            {
                Creates++;
                return () => Log.Add(Name + context);
            }
        }

        [Fact]
        public void ACompositeBuildsItsInnerActionsOnceAndRunsThemInOrder()
        {
            var log = new List<string>();
            var a = new Logging { Name = "a", Log = log };
            var b = new Logging { Name = "b", Log = log };
            var composite = new BTActionAsset_Composite();
            Engine.Set(composite, "actions", new IBTActionAsset[] { a, b });

            var action = composite.Create(1);
            action();
            action();

            // Two calls give a then b twice over, while each inner Create ran only once.
            Assert.Equal(new[] { "a1", "b1", "a1", "b1" }, log);
            Assert.Equal(1, a.Creates);
            Assert.Equal(1, b.Creates);
        }
    }
}
