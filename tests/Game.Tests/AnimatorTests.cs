/*
 * Checks state machine behaviours and helpers that react to an Animator. Covered are tag tracking
 * through state infos, parameter setters that act on enter and exit, random setters, a sequencer
 * that plays clips with events and input or motor blocks, and the static transition and state-name
 * registries. Controllers are built in code with AddState and AddParameter and assigned by
 * Animated, which also activates the root. Enter plays a state and then steps one frame, so the
 * enter and exit callbacks have run before the assertions.
 */
using System.Collections.Generic;
using Solbetor.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AnimatorTests
    {
        /// <summary>
        /// Ticks the sequencer once per frame with that frame's delta time. The null check allows
        /// the component to exist before a sequencer is assigned.
        /// </summary>
        public sealed class SequencerDriver : MonoBehaviour
        {
            public TaltaLorAnimSequencer Sequencer;

            private void Update() => Sequencer?.Tick(Time.deltaTime);
        }

        private static Animator Animated(RuntimeAnimatorController controller)
        {
            var root = Engine.SceneRoot();
            var animator = root.AddComponent<Animator>();
            // The controller is written into the private m_Controller field before the root is
            // activated.
            Engine.Set(animator, "m_Controller", controller);
            root.SetActive(true);
            return animator;
        }

        private static T Behaviour<T>(System.Action<T> setup) where T : StateMachineBehaviour
        {
            var behaviour = ScriptableObject.CreateInstance<T>();
            setup(behaviour);
            return behaviour;
        }

        private static TaltaLorAnimatorTag Tag(params string[] tags) => Behaviour<TaltaLorAnimatorTag>(b => b.tags = tags);

        private static TaltaLorAnimatorStateInfos Listen(Animator animator)
        {
            // Init runs before RegisterListener. RemoveListener is called later in one test to
            // stop tag updates.
            var infos = new TaltaLorAnimatorStateInfos(animator);
            infos.Init();
            infos.RegisterListener();
            return infos;
        }

        private static void Enter(Animator animator, string state)
        {
            animator.Play(state);
            EngineLoop.Step();
        }

        [Fact]
        public void StateInfosHaveTheTagsOfTheStateTheAnimatorIsIn()
        {
            Engine.Fresh();
            var animator = Animated(new RuntimeAnimatorController()
                .AddState(0, "Idle")
                .AddState(0, "Attack", behaviours: Tag("Attacking", "Busy")));
            var infos = Listen(animator);

            // Before any Enter, the animator is in its first state, Idle, which has no tags.
            EngineLoop.Step();
            Assert.False(infos.HasTag("Attacking"));

            Enter(animator, "Attack");
            Assert.True(infos.HasTag("Attacking"));
            Assert.True(infos.HasTag("Busy"));

            Enter(animator, "Idle");
            Assert.False(infos.HasTag("Attacking"));
            Assert.False(infos.HasTag("Busy"));
        }

        [Fact]
        public void ATagSharedAcrossACrossFadeStaysAndARemovedListenerHearsNothing()
        {
            Engine.Fresh();
            var animator = Animated(new RuntimeAnimatorController()
                .AddState(0, "Idle")
                .AddState(0, "Roll", length: 1f, behaviours: Tag("Busy"))
                .AddState(0, "Slide", length: 1f, behaviours: Tag("Busy")));
            var infos = Listen(animator);
            Enter(animator, "Roll");

            // Both Roll and Slide carry Busy. After the 0.1 s crossfade has finished within 0.2 s,
            // Busy is still reported, so leaving Roll does not clear a tag that Slide also has.
            animator.CrossFade("Slide", 0.1f);
            EngineLoop.RunFor(0.2f);
            Assert.False(animator.IsInTransition(0));
            Assert.True(infos.HasTag("Busy"));

            Enter(animator, "Idle");
            Assert.False(infos.HasTag("Busy"));

            // Once the listener is removed, entering Roll no longer reports Busy.
            infos.RemoveListener();
            Enter(animator, "Roll");
            Assert.False(infos.HasTag("Busy"));
        }

        [Fact]
        public void SetValueBehavioursSetTheirParameterOnEnterAndOnExitAsFlagged()
        {
            Engine.Fresh();
            var animator = Animated(new RuntimeAnimatorController()
                .AddParameter("Speed", AnimatorControllerParameterType.Float, defaultFloat: 9f)
                .AddParameter("Combo", AnimatorControllerParameterType.Int, defaultInt: 9)
                .AddState(0, "Idle")
                .AddState(0, "Run",
                    behaviours: new StateMachineBehaviour[]
                    {
                        Behaviour<TaltaLorAnimatorSetFloat>(b =>
                        {
                            b.parameterName = "Speed";
                            // With setOnEnter false, Speed keeps its default 9 on enter and gets
                            // 0.5 only on exit. The int setter, with its flags left at their
                            // defaults, writes 3 on enter and leaves Combo at 3 on exit.
                            b.setOnEnter = false;
                            b.enterValue = 1f;
                            b.setOnExit = true;
                            b.exitValue = 0.5f;
                        }),
                        Behaviour<TaltaLorAnimatorSetInt>(b =>
                        {
                            b.parameterName = "Combo";
                            b.enterValue = 3;
                            b.exitValue = 7;
                        })
                    }));
            EngineLoop.Step();

            Enter(animator, "Run");
            Assert.Equal(9f, animator.GetFloat("Speed"));
            Assert.Equal(3, animator.GetInteger("Combo"));

            Enter(animator, "Idle");
            Assert.Equal(0.5f, animator.GetFloat("Speed"));
            Assert.Equal(3, animator.GetInteger("Combo"));
        }

        [Fact]
        public void RandomSettersDrawOnEnterAndKeepTheFixedValueOnExit()
        {
            Engine.Fresh();
            var animator = Animated(new RuntimeAnimatorController()
                .AddState(0, "Idle")
                .AddState(0, "Taunt",
                    behaviours: new StateMachineBehaviour[]
                    {
                        Behaviour<TaltaLorAnimatorSetBoolRandom>(b =>
                        {
                            b.parameterName = "Mirror";
                            b.randomEnter = true;
                            b.setOnExit = true;
                            b.exitValue = true;
                        }),
                        Behaviour<TaltaLorAnimatorSetIntRandom>(b =>
                        {
                            b.parameterName = "Variant";
                            b.randomEnter = true;
                            b.enterValue = 1;
                            b.maxEnterValue = 3;
                        })
                    }));
            // The fixed seed makes the twelve draws repeatable.
            Random.InitState(7);
            EngineLoop.Step();

            var mirrors = new HashSet<bool>();
            var variants = new List<int>();
            for (var i = 0; i < 12; i++)
            {
                Enter(animator, "Taunt");
                mirrors.Add(animator.GetBool("Mirror"));
                variants.Add(animator.GetInteger("Variant"));
                Enter(animator, "Idle");
                // Every exit from Taunt writes the fixed exit value true to Mirror, whatever was
                // drawn on enter.
                Assert.True(animator.GetBool("Mirror"));
            }

            // Over twelve draws, Mirror took both true and false.
            Assert.Equal(2, mirrors.Count);
            // Variant draws come from 1 to 3 with maxEnterValue included. Each group of three
            // consecutive draws contains 1, 2 and 3 exactly once, so no value repeats within a
            // group.
            for (var cycle = 0; cycle < 12; cycle += 3)
                Assert.Equal(new[] { 1, 2, 3 }, new SortedSet<int>(variants.GetRange(cycle, 3)));
        }

        [Fact]
        public void SequencerPlaysClipsInOrderFiresEventsBlocksInputAndEnds()
        {
            Engine.Fresh();
            var animator = Animated(new RuntimeAnimatorController()
                .AddState(0, "Idle")
                .AddState(0, "Swing", length: 1f)
                .AddState(0, "Recover", length: 0.5f));
            var sequencer = new TaltaLorAnimSequencer(animator);
            animator.gameObject.AddComponent<SequencerDriver>().Sequencer = sequencer;
            EngineLoop.Step();
            var log = new List<string>();
            var sequence = new TaltaLorAnimSequence(() => log.Add("end"));
            var swing = new TaltaLorAnimClip(new TaltaLorAnimState("Swing", 0)) { ExternalInputBlocked = true };
            swing.Events.Add(new TaltaLorAnimEvent { NormalizedTime = 0.5f, Callback = () => log.Add("hit") });
            sequence.Add(swing);
            sequence.Add(new TaltaLorAnimClip(new TaltaLorAnimState("Recover", 0)) { Transition = 0.1f });

            sequencer.Play(sequence);
            // Swing lasts 1 s. At 0.4 s the hit event, set at normalized time 0.5, has not fired
            // yet, and input is blocked because Swing is flagged.
            EngineLoop.RunFor(0.4f);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Swing"));
            Assert.True(sequencer.IsInputBlocked());
            Assert.Empty(log);

            // At 0.6 s the event has passed its time and has fired exactly once.
            EngineLoop.RunFor(0.2f);
            Assert.Equal(new[] { "hit" }, log);

            // At 1.2 s Recover is playing. It is not flagged, so input is no longer blocked, while
            // the sequence as a whole is still playing.
            EngineLoop.RunFor(0.6f);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Recover"));
            Assert.True(sequencer.Playing);
            Assert.False(sequencer.IsInputBlocked());

            // At 1.7 s the 0.5 s Recover clip has ended. The sequence's end callback ran after the
            // hit, and the sequencer has stopped.
            EngineLoop.RunFor(0.5f);
            Assert.Equal(new[] { "hit", "end" }, log);
            Assert.False(sequencer.Playing);
        }

        [Fact]
        public void AClipEndsWhenTheAnimatorLeavesItsState()
        {
            Engine.Fresh();
            var animator = Animated(new RuntimeAnimatorController()
                .AddState(0, "Idle")
                .AddState(0, "Climb", length: 2f));
            var sequencer = new TaltaLorAnimSequencer(animator);
            animator.gameObject.AddComponent<SequencerDriver>().Sequencer = sequencer;
            var ended = false;
            var sequence = new TaltaLorAnimSequence(() => ended = true);
            sequence.Add(new TaltaLorAnimClip(new TaltaLorAnimState("Climb", 0)) { ExternalMotorBlocked = true });
            sequencer.Play(sequence);
            EngineLoop.RunFor(0.5f);
            Assert.True(sequencer.IsMotorBlocked());

            // Playing Idle directly takes the animator out of Climb before its 2 s length is up.
            // After one more frame the sequence has ended and the motor block is released.
            Enter(animator, "Idle");
            EngineLoop.Step();

            Assert.True(ended);
            Assert.False(sequencer.IsMotorBlocked());
        }

        [Fact]
        public void ARegisteredTransitionIsUsedForItsPairAndTheDefaultOtherwise()
        {
            var walk = new TaltaLorAnimState("TransitionWalk", 0);
            var jump = new TaltaLorAnimState("TransitionJump", 0);
            // The pair registration covers walk to jump only. The single-state registration is
            // read back by the jump hash. Jump to walk has no entry and is expected to get (0.2,
            // 0). This test and the next skip Engine.Fresh and use state names found nowhere else
            // in these tests.
            TaltaLorAnimTransitionRegister.Register(walk, jump, 0.35f, 0.1f);
            TaltaLorAnimTransitionRegister.Register(jump, 0.05f, 0.2f);

            var registered = TaltaLorAnimTransitionRegister.GetTransitionData(walk, jump);
            var reverse = TaltaLorAnimTransitionRegister.GetTransitionData(jump, walk);
            var self = TaltaLorAnimTransitionRegister.GetTransitionData(jump.Hash);

            Assert.Equal((0.35f, 0.1f), (registered.Transition, registered.TimeOffset));
            Assert.Equal((0.2f, 0f), (reverse.Transition, reverse.TimeOffset));
            Assert.Equal((0.05f, 0.2f), (self.Transition, self.TimeOffset));
        }

        [Fact]
        public void AnAnimStateIsAddressedByTheHashOfItsNameAndTheRegistryNamesItBack()
        {
            var state = new TaltaLorAnimState("HashedVault", 1);

            // The hash equals Animator.StringToHash of the name. The registry returns the name
            // from the hash alone, so constructing the state records its name.
            Assert.Equal(Animator.StringToHash("HashedVault"), state.Hash);
            Assert.Equal("HashedVault", TaltaLorAnimStateRegistry.GetName(state.Hash));
        }
    }
}
