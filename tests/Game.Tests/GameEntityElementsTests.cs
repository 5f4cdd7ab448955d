/*
 * Builds scenes of game entity elements through the ElementsScene helpers and checks them end to
 * end: switch interactions, player selection and intents, control handover, health events, the
 * human motor with stun and dust, aim intents and interact zones. ElementsScene adds components
 * and writes their private fields by name with Engine.Set. It then lists installers on a
 * SceneGameEntity in the order given. The tests activate the root and advance EngineLoop by steps
 * or seconds before asserting. Sound checks count playing one-shot children of the audio system.
 */
using System.Collections.Generic;
using System.Linq;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using AudioEngine;
using AudioEngine.Composite;
using Solbetor.Core;
using Solbetor.ExtInput;
using Solbetor.GameFlow;
using Solbetor.Kinematic.Engine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>What a scene holding 006's elements would build: scene game entities and their installer components.</summary>
    internal static class ElementsScene
    {
        /// <summary>
        /// Each (field, value) pair is written in the order given, right after the component is
        /// added.
        /// </summary>
        public static T Add<T>(GameObject go, params (string Field, object Value)[] fields) where T : Component
        {
            var component = go.AddComponent<T>();
            foreach (var (field, value) in fields)
                Engine.Set(component, field, value);
            return component;
        }

        /// <summary>A scene game entity listing its installers in order, as the inspector does.</summary>
        public static SceneGameEntity Entity(GameObject go, params MonoBehaviour[] installers)
        {
            var entity = go.AddComponent<SceneGameEntity>();
            // Cast throws InvalidCastException if a given component is not an IEntityInstaller;
            // otherwise the order given becomes the install order.
            Engine.Set(entity, "_installers", installers.Cast<IEntityInstaller>().ToArray());
            return entity;
        }

        /// <summary>The human motor as a character holds it: the motor, its controller and the animator behaviour, installed.</summary>
        public static HumanMotorInstaller HumanMotor(GameObject go)
        {
            // The motor goes on first, then the human motor behaviour, which the animator
            // behaviour refers to; the installer in turn refers to the animator behaviour.
            go.AddComponent<YuKiMotor>();
            var human = go.AddComponent<YuKiHumanMotorBehaviour>();
            var humanAnimator = Add<YuKiHumanAnimatorBehaviour>(go, ("_humanMotorBehaviour", human), ("_animator", go.AddComponent<Animator>()));
            return Add<HumanMotorInstaller>(go, ("_humanAnimatorBehaviour", humanAnimator));
        }

        public static Interactable Interactable(float cooldown)
        {
            var interactable = new Interactable();
            Engine.Set(interactable, "_cooldown", cooldown);
            return interactable;
        }

        /// <summary>A prop that other props reach: an entity with an interactable that counts its interactions.</summary>
        public static SceneGameEntity Target(GameObject root, string name)
        {
            var go = Engine.Child(root, name);
            // Zero cooldown, so every interaction that reaches a target is counted.
            return Entity(go, Add<InteractableInstaller>(go, ("_interactable", Interactable(0f))));
        }

        public static AudioEventComposite Sound(string key)
        {
            var sound = new AudioEventComposite();
            Engine.Set(sound, "_event", CommonScene.Key(new AudioEventKey(), key));
            return sound;
        }

        /// <summary>How many one-shot sounds of the event the audio system plays now.</summary>
        public static int Sounds(AudioSystem audio, string key) =>
            Enumerable.Range(0, audio.transform.childCount).Select(audio.transform.GetChild)
                .Count(t => t.name == key && t.GetComponent<AudioSource>().isPlaying);

        /// <summary>
        /// Only InteractDown is set; every other input in the snapshot keeps the builder's default.
        /// </summary>
        public static PlayerIntent Intent(bool interactDown) =>
            new PlayerIntent { Input = new YuInInputSnapshotBuilder { InteractDown = interactDown }.Build() };

        /// <summary>A prop the player can look at: a collider and a selectable entity.</summary>
        public static SceneGameEntity SelectableProp(GameObject root, Vector3 position)
        {
            // The box collider gives the prop a shape at the given position.
            var go = Engine.Child(root, "Prop", position);
            go.AddComponent<BoxCollider>();
            return Entity(go, Add<SelectableInstaller>(go));
        }

        /// <summary>A player as its prefab holds it: transform, control, player, selection, intent resolver and interact-selected.</summary>
        public static SceneGameEntity Player(GameObject root, Vector3 position, ControlSource control = ControlSource.Player)
        {
            var go = Engine.Child(root, "Player", position);
            // Control is acquired for the requested source before the entity is built, so the
            // control installer starts with that source.
            var controlValue = new Control();
            controlValue.AcquireControl(control);
            return Entity(go,
                Add<TransformInstaller>(go, ("_transform", go.transform)),
                Add<ControlInstaller>(go, ("_control", controlValue)),
                Add<PlayerInstaller>(go),
                Add<SelectInstaller>(go),
                Add<PlayerIntentResolverInstaller>(go),
                Add<InteractSelectedInstaller>(go));
        }
    }

    public class GameEntityElementsTests
    {
        /// <summary>
        /// Adds a counter on each target's interactable; the test calls it after the first step,
        /// once the targets have installed. The foreach variable is new on every pass, so each
        /// handler counts its own target.
        /// </summary>
        private static Dictionary<SceneGameEntity, int> CountHits(IEnumerable<SceneGameEntity> targets)
        {
            var hits = new Dictionary<SceneGameEntity, int>();
            foreach (var target in targets)
            {
                hits[target] = 0;
                target.GetInteractable().OnInteracted += _ => hits[target]++;
            }

            return hits;
        }

        [Fact]
        public void OneInteractionWithASwitchLightsEasesSoundsAndReachesItsTargetsAndARepeatWithinTheCooldownDoesNothing()
        {
            Engine.Fresh();
            var audio = CommonScene.Audio("Props", "Lamp", "Click", "Delay");
            var root = Engine.SceneRoot();
            var proxied = new[] { ElementsScene.Target(root, "P1"), ElementsScene.Target(root, "P2") };
            var cycled = new[] { ElementsScene.Target(root, "C1"), ElementsScene.Target(root, "C2") };
            var random = new[] { ElementsScene.Target(root, "R1"), ElementsScene.Target(root, "R2") };
            var delayed = new[] { ElementsScene.Target(root, "D1"), ElementsScene.Target(root, "D2") };
            var sw = Engine.Child(root, "Switch");
            var lamp = Engine.Child(sw, "Lamp");
            var bulb = Engine.Child(lamp, "Bulb");
            var lever = Engine.Child(sw, "Lever");
            var particles = Engine.Child(sw, "Sparks").AddComponent<ParticleSystem>();
            var sparks = ElementsScene.Add<TaltaLorParticleSystemSource>(sw, ("_particle", new TaltaLorParticleSourceComposite { source = particles.transform }));
            // One switch entity carries an interactable with a 1 s cooldown and every reaction to
            // it: toggles for the bulb, the lever rotation and a sound; clicks for a sound and the
            // sparks; and forwarding to proxy, cycle, random and delayed-cycle targets.
            ElementsScene.Entity(sw,
                ElementsScene.Add<InteractableInstaller>(sw, ("_interactable", ElementsScene.Interactable(1f))),
                ElementsScene.Add<ToggleInteractableInstaller>(sw, ("_toggleables", new Toggleable[]
                {
                    ElementsScene.Add<VisibleToggleable>(lamp, ("_gameObjects", new[] { bulb })),
                    ElementsScene.Add<TransformRotateTweenToggleable>(lever, ("_toggleTransform", lever.transform), ("_trueRotation", new Vector3(0f, 0f, 60f))),
                    ElementsScene.Add<AudioToggleable>(sw, ("_audio", ElementsScene.Sound("Props.Lamp")))
                })),
                ElementsScene.Add<ClickInteractableInstaller>(sw, ("_clickables", new Clickable[]
                {
                    ElementsScene.Add<AudioClickable>(sw, ("_audio", ElementsScene.Sound("Props.Click"))),
                    ElementsScene.Add<ParticleClickable>(sw, ("_particle", sparks))
                })),
                ElementsScene.Add<ProxyInteractableInstaller>(sw, ("_proxyTargets", proxied)),
                ElementsScene.Add<CycleInteractableInstaller>(sw, ("_targets", cycled)),
                ElementsScene.Add<RandomInteractableInstaller>(sw, ("_targets", random)),
                ElementsScene.Add<CycleDelayInteractableInstaller>(sw, ("_targets", delayed), ("_executeAfterInteract", ElementsScene.Sound("Props.Delay"))));
            var player = ElementsScene.Player(root, Vector3.zero);
            root.SetActive(true);
            EngineLoop.Step();
            var hits = CountHits(proxied.Concat(cycled).Concat(random).Concat(delayed));
            // The bulb is hidden before any interaction.
            Assert.False(bulb.activeSelf);

            sw.GetComponent<SceneGameEntity>().GetInteractable().Interact(player);

            Assert.True(bulb.activeSelf);
            Assert.Equal(1, ElementsScene.Sounds(audio, "Props.Lamp"));
            Assert.Equal(1, ElementsScene.Sounds(audio, "Props.Click"));
            Assert.True(particles.isPlaying);
            Assert.All(proxied, p => Assert.Equal(1, hits[p]));
            // The cycle's first interaction reaches its second target, giving (0, 1). Exactly one
            // of the two random targets is hit.
            Assert.Equal((0, 1), (hits[cycled[0]], hits[cycled[1]]));
            Assert.Equal(1, random.Sum(r => hits[r]));
            // At 0.15 s the lever tween is part way, between 10° and 30°, and the delayed cycle
            // has not fired yet.
            EngineLoop.RunFor(0.15f);
            Assert.InRange(lever.transform.localEulerAngles.z, 10f, 30f);
            Assert.Equal(0, delayed.Sum(d => hits[d]));
            // By 0.65 s the lever is at 60° to three decimals, and the delayed cycle has hit its
            // second target and played its sound once.
            EngineLoop.RunFor(0.5f);
            Assert.Equal(60f, lever.transform.localEulerAngles.z, 3);
            Assert.Equal((0, 1), (hits[delayed[0]], hits[delayed[1]]));
            Assert.Equal(1, ElementsScene.Sounds(audio, "Props.Delay"));

            // This second interaction comes 0.65 s after the first, inside the 1 s cooldown, so
            // the bulb does not toggle back and no target is hit again.
            sw.GetComponent<SceneGameEntity>().GetInteractable().Interact(player);

            Assert.True(bulb.activeSelf);
            Assert.All(proxied, p => Assert.Equal(1, hits[p]));
        }

        [Fact]
        public void APlayerSelectsThePropInFrontUnselectsItWhenTurningAwayAndItsInteractIntentTogglesIt()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var player = ElementsScene.Player(root, Vector3.zero);
            var selects = new Dictionary<string, int>();
            // Each prop has a collider, a selectable with a view event counted in selects by name,
            // a zero-cooldown interactable and a toggle of the given bulb.
            GameObject Prop(string name, Vector3 position, GameObject bulb)
            {
                var go = Engine.Child(root, name, position);
                go.AddComponent<BoxCollider>();
                var onSelect = new UnityEvent();
                selects[name] = 0;
                onSelect.AddListener(() => selects[name]++);
                ElementsScene.Entity(go,
                    ElementsScene.Add<SelectableInstaller>(go),
                    ElementsScene.Add<SelectableViewInstaller>(go, ("_onSelect", onSelect)),
                    ElementsScene.Add<InteractableInstaller>(go, ("_interactable", ElementsScene.Interactable(0f))),
                    ElementsScene.Add<ToggleInteractableInstaller>(go, ("_toggleables", new Toggleable[] { ElementsScene.Add<VisibleToggleable>(go, ("_gameObjects", new[] { bulb })) })));
                return go;
            }

            var bulb = Engine.Child(root, "Bulb");
            var front = Prop("Front", new Vector3(0f, 0f, 2f), bulb).GetComponent<SceneGameEntity>();
            // Placed behind the player at z -2, this prop must not be selected while the player
            // faces forward.
            var behind = Prop("Behind", new Vector3(0f, 0f, -2f), Engine.Child(root, "OtherBulb")).GetComponent<SceneGameEntity>();
            root.SetActive(true);

            EngineLoop.RunFor(0.2f);
            Assert.True(front.GetSelectableSelected().Value);
            Assert.False(behind.GetSelectableSelected().Value);
            Assert.Equal((1, 0), (selects["Front"], selects["Behind"]));

            // A 90° yaw turns the player away; 0.25 s later the front prop is unselected and the
            // player's select holds nothing.
            player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            EngineLoop.RunFor(0.25f);
            Assert.False(front.GetSelectableSelected().Value);
            Assert.False(player.GetSelect().HasSelected);

            player.transform.rotation = Quaternion.identity;
            EngineLoop.RunFor(0.25f);
            Assert.False(bulb.activeSelf);
            // Facing front again, an interact-down intent reaches the selected prop and toggles
            // its bulb on.
            player.GetPlayerIntentCommand().Invoke(ElementsScene.Intent(true));
            Assert.True(bulb.activeSelf);
        }
        [Fact]
        public void APropWhoseSelectableConditionFailsForAFrameShowsSelectedAgainOnceTheConditionHolds()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            ElementsScene.Player(root, Vector3.zero);
            var prop = ElementsScene.SelectableProp(root, new Vector3(0f, 0f, 2f));
            root.SetActive(true);
            EngineLoop.RunFor(0.2f);
            Assert.True(prop.GetSelectableSelected().Value);

            var locked = true;
            // The added condition fails while locked is true, so one step unselects the prop. Once
            // the condition holds again, the prop is selected again within 0.25 s.
            prop.GetSelectable().Condition.Add(() => !locked);
            EngineLoop.Step();
            Assert.False(prop.GetSelectableSelected().Value);
            locked = false;
            EngineLoop.RunFor(0.25f);

            Assert.True(prop.GetSelectableSelected().Value);
        }

        [Fact]
        public void APlayerInControlFromTheStartSelectsThePropInFrontThoughItsSelectIsSwitchedOffUntilItReleasesControl()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var player = ElementsScene.Player(root, Vector3.zero);
            // Switches off _canSelect inside the select instance that SelectInstaller holds,
            // before activation.
            Engine.Set(Engine.Get(player.GetComponent<SelectInstaller>(), "_select"), "_canSelect", false);
            var prop = ElementsScene.SelectableProp(root, new Vector3(0f, 0f, 2f));
            root.SetActive(true);
            EngineLoop.RunFor(0.2f);

            // Player control alone is enough for the front prop to be selected. Releasing control
            // unselects it on the next step.
            Assert.True(player.GetPlayerControllable().Value);
            Assert.True(prop.GetSelectableSelected().Value);
            Assert.Same(prop, player.GetSelect().Selected);
            player.GetControl().ReleaseControl();
            EngineLoop.Step();
            Assert.False(prop.GetSelectableSelected().Value);
        }

        /// <summary>Stands for another intent candidate of the player's (an attack, a vehicle seat): takes interact presses.</summary>
        private sealed class Candidate : IPlayerIntentCandidate
        {
            public int Priority;
            public bool Accepts = true;
            public int Executed;

            public int ActionPriority => Priority;
            /// <summary>
            /// Accepts only intents with InteractDown, so an intent without it finds no taker among
            /// these candidates.
            /// </summary>
            public bool CanActionHandle(in PlayerIntent intent) => Accepts && intent.Input.InteractDown;
            public void ActionExecute(in PlayerIntent intent) => Executed++;
        }

        [Fact]
        public void AControlHandoverIsMirroredIntoPlayerControllableAndTheIntentGoesToTheHighestCandidateThatAcceptsIt()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var player = ElementsScene.Player(root, Vector3.zero, ControlSource.AI);
            root.SetActive(true);
            EngineLoop.Step();
            var control = player.GetControl();
            var log = new List<string>();
            // Handing control from AI to Player logs the release of AI before the acquire of
            // Player, and PlayerControllable follows each change.
            control.OnReleasedControl += s => log.Add("release " + s);
            control.OnAcquiredControl += s => log.Add("acquire " + s);
            Assert.False(player.GetPlayerControllable().Value);

            control.AcquireControl(ControlSource.Player);
            Assert.Equal(new[] { "release AI", "acquire Player" }, log);
            Assert.True(player.GetPlayerControllable().Value);
            control.ReleaseControl();
            Assert.False(player.GetPlayerControllable().Value);

            // First intent: high refuses, so low takes it. Second: high accepts and wins on
            // priority 5 over 1. Third has no interact press, so neither takes it. This gives (1,
            // 1).
            var low = new Candidate { Priority = 1 };
            var high = new Candidate { Priority = 5, Accepts = false };
            player.GetPlayerIntentResolver().Add(low);
            player.GetPlayerIntentResolver().Add(high);
            player.GetPlayerIntentCommand().Invoke(ElementsScene.Intent(true));
            high.Accepts = true;
            player.GetPlayerIntentCommand().Invoke(ElementsScene.Intent(true));
            player.GetPlayerIntentCommand().Invoke(ElementsScene.Intent(false));
            Assert.Equal((1, 1), (low.Executed, high.Executed));
        }

        [Fact]
        public void HealthRaisesDamageDeathAndAliveEvents()
        {
            Engine.Fresh();
            var go = Engine.Child(Engine.SceneRoot(), "Crate");
            ElementsScene.Entity(go, ElementsScene.Add<HealthInstaller>(go));
            go.transform.parent.gameObject.SetActive(true);
            var health = go.GetComponent<SceneGameEntity>().GetHealth();
            var log = new List<string>();
            health.OnHealthChanged += (from, to) => log.Add(from + ">" + to);
            health.OnDamageTaken += () => log.Add("hurt");
            health.OnDeath += () => log.Add("dead");
            health.OnAlive += () => log.Add("alive");

            // 5 to 3 raises the change, then hurt. Damage of 4 stops at 0 and adds death.
            // Restoring 3 from 0 raises the change, then alive.
            health.TakeDamage(2);
            health.TakeDamage(4);
            health.Restore(3);

            Assert.Equal(new[] { "5>3", "hurt", "3>0", "dead", "0>3", "alive" }, log);
            Assert.Equal(3, health.Current);
        }

        /// <summary>A player with the human motor (its controller, animator behaviour and dust views) and a stun, over a floor.</summary>
        private static (SceneGameEntity Player, YuKiHumanMotorBehaviour Motor, ParticleSystem Running, ParticleSystem Landed) MotorPlayer()
        {
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var root = Engine.SceneRoot();
            // The player starts at y 1 above the floor; the landed dust is expected to play within
            // the first 0.5 s.
            var go = Engine.Child(root, "Player", new Vector3(0f, 1f, 0f));
            go.AddComponent<YuKiMotor>();
            var motor = go.AddComponent<YuKiHumanMotorBehaviour>();
            var animator = go.AddComponent<Animator>();
            var running = Engine.Child(go, "Running").AddComponent<ParticleSystem>();
            var landed = Engine.Child(go, "Landed").AddComponent<ParticleSystem>();
            var humanAnimator = ElementsScene.Add<YuKiHumanAnimatorBehaviour>(go, ("_humanMotorBehaviour", motor), ("_animator", animator));
            var player = ElementsScene.Entity(go,
                ElementsScene.Add<HumanMotorInstaller>(go, ("_humanAnimatorBehaviour", humanAnimator)),
                ElementsScene.Add<StunInstaller>(go),
                ElementsScene.Add<HumanMotorPoofViewInstaller>(go, ("_running", running), ("_landed", landed)));
            root.SetActive(true);
            return (player, motor, running, landed);
        }

        private static void Move(YuKiHumanMotorBehaviour motor, Vector3 direction, float seconds)
        {
            // Re-sends the intent before every frame until the summed frame time reaches seconds,
            // so a move lasts about seconds divided by FrameTime frames.
            for (var t = 0f; t < seconds; t += EngineLoop.FrameTime)
            {
                motor.UpdateMovementIntent(new YuKiHumanMotorBehaviourIntent { MoveDirection = direction });
                EngineLoop.Step();
            }
        }

        [Fact]
        public void AStunnedPlayerIgnoresMoveIntentsAndTheDustFollowsLandingAndRunning()
        {
            var (player, motor, running, landed) = MotorPlayer();
            Assert.Same(motor, player.GetHumanMotor());

            EngineLoop.RunFor(0.5f);
            Assert.True(landed.isPlaying);
            Assert.False(running.isPlaying);

            // While stunned, half a second of forward intent must leave z at 0 to three decimals
            // and start no running dust.
            player.GetStun().SetStun(true);
            Move(motor, Vector3.forward, 0.5f);
            Assert.Equal(0f, motor.transform.position.z, 3);
            Assert.False(running.isPlaying);

            // Once the stun is lifted, the same move carries the player past z 1 and starts the
            // running dust; moving with a zero direction then stops it.
            player.GetStun().SetStun(false);
            Move(motor, Vector3.forward, 0.5f);
            Assert.True(motor.transform.position.z > 1f);
            Assert.True(running.isPlaying);
            Move(motor, Vector3.zero, 0.5f);
            Assert.False(running.isPlaying);
        }

        [Fact]
        public void AnAimIntentIsAppliedWholeBeforeOnAimChanged()
        {
            Engine.Fresh();
            var go = Engine.Child(Engine.SceneRoot(), "Player");
            ElementsScene.Entity(go, ElementsScene.Add<AimInstaller>(go));
            go.transform.parent.gameObject.SetActive(true);
            var aim = go.GetComponent<SceneGameEntity>().GetAim();
            var seen = new List<(bool, Vector3, Vector3)>();
            aim.OnAimChanged += () => seen.Add((aim.IsAiming, aim.TargetPoint, aim.TargetDirection));

            // A single event carrying all three new values shows that the whole intent is applied
            // before OnAimChanged is raised once.
            aim.ApplyIntent(new AimIntent { IsAiming = true, TargetPoint = new Vector3(1f, 2f, 3f), TargetDirection = Vector3.right });

            Assert.Equal(new[] { (true, new Vector3(1f, 2f, 3f), Vector3.right) }, seen);
        }
        /// <summary>
        /// Append puts _collider after the given fields, so it is written last; trigger decides
        /// whether the box is a trigger.
        /// </summary>
        private static T Zone<T>(GameObject root, string name, Vector3 position, bool trigger, params (string, object)[] fields) where T : BaseInteractableZone
        {
            var go = Engine.Child(root, name, position);
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = trigger;
            return ElementsScene.Add<T>(go, fields.Append(("_collider", (object)box)).ToArray());
        }

        /// <summary>A prefab asset as the editor holds it: outside every scene, never awake.</summary>
        private static GameObject PrefabAsset(string name)
        {
            var assets = Engine.Inactive(new GameObject("Assets"));
            Engine.Set(assets, "_scene", default(Scene));
            return Engine.Child(assets, name);
        }

        /// <summary>Where the rented puff effects stand now.</summary>
        private static Vector3[] Puffs() => Object.FindObjectsByType<ParticleSystem>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
            .Where(p => p.name.StartsWith("Puff")).Select(p => p.transform.position).ToArray();

        [Fact]
        public void APlayersInteractZoneCollectsOnceAndReachesCooldownZonesOncePerCooldownThroughAProxyToo()
        {
            Engine.Fresh();
            var audio = CommonScene.Audio("Zone", "Pick");
            var root = Engine.SceneRoot();
            var player = Engine.Child(root, "Player");
            var capsule = player.AddComponent<CapsuleCollider>();
            // The player's capsule at the origin is the interact zone's shape. Each zone sits 0.8
            // away on its own side, except the spikes at x 10, which only the proxy plate brings
            // into reach.
            var interactZone = new InteractZone();
            Engine.Set(interactZone, "_capsuleCollider", capsule);
            ElementsScene.Entity(player, ElementsScene.Add<InteractZoneInstaller>(player, ("_interactZone", interactZone)));
            var collect = Zone<CollectZone>(root, "Coin", new Vector3(0.8f, 0f, 0f), true);
            Engine.Child(root, "Pool").AddComponent<YuGfPrefabPool>();
            // The puff prefab sits outside every scene and never wakes; the coin's particle source
            // plays copies of it that carry a 0.5 s destroy timer.
            var puff = PrefabAsset("Puff");
            puff.AddComponent<ParticleSystem>();
            var puffSource = ElementsScene.Add<TaltaLorParticleSystemSource>(collect.gameObject,
                ("_particle", new TaltaLorParticleSourceComposite { source = puff.transform, destroyTimer = 0.5f }));
            ElementsScene.Add<ParticleInteractibleZoneView>(collect.gameObject, ("_particle", puffSource));
            // The ball's zone is not a trigger and uses the Rigidbody found on its own object.
            var rigid = Zone<CollectRigidbodyZone>(root, "Ball", new Vector3(-0.8f, 0f, 0f), false);
            var body = rigid.gameObject.GetComponent<Rigidbody>();
            Engine.Set(rigid, "_rigidbody", body);
            ElementsScene.Add<AudioInteractableZoneView>(rigid.gameObject, ("_audio", ElementsScene.Sound("Zone.Pick")));
            var healing = Zone<HealingZone>(root, "Spring", new Vector3(0f, 0f, 0.8f), true);
            var visual = Engine.Child(healing.gameObject, "Glow");
            var sparkle = Engine.Child(healing.gameObject, "Sparkle").AddComponent<ParticleSystem>();
            ElementsScene.Add<VisualizerInteractableZoneView>(healing.gameObject, ("_interactable", healing), ("_visual", visual), ("_vfx", sparkle));
            // The spikes interact only once; the trigger plate at z -0.8 forwards touches to them.
            var damage = Zone<TakeDamageZone>(root, "Spikes", new Vector3(10f, 0f, 0f), true, ("_onceInteract", true));
            var proxy = Engine.Child(root, "SpikesPlate", new Vector3(0f, 0f, -0.8f));
            proxy.AddComponent<BoxCollider>().isTrigger = true;
            ElementsScene.Add<InteractableZoneProxy>(proxy, ("_interactableZone", damage));
            // Switching collecting on is expected to make the ball's body kinematic at once.
            rigid.CollectEnabled = true;
            Assert.True(body.isKinematic);
            var hits = new Dictionary<IInteractable, int>();
            foreach (var zone in new IInteractable[] { collect, rigid, healing, damage, proxy.GetComponent<InteractableZoneProxy>() })
            {
                hits[zone] = 0;
                zone.OnInteracted += _ => hits[zone]++;
            }

            root.SetActive(true);
            EngineLoop.Step();
            // After one step, the ball's pick sound plays once, one puff stands at the coin, the
            // sparkle plays and the glow is hidden.
            Assert.Equal(1, ElementsScene.Sounds(audio, "Zone.Pick"));
            Assert.Equal(new[] { collect.transform.position }, Puffs());
            Assert.True(sparkle.isPlaying);
            Assert.False(visual.activeSelf);
            // By 0.9 s each zone and the proxy have exactly one hit. The coin, ball and spikes are
            // deactivated, and the puffs are gone after their 0.5 s timer.
            EngineLoop.RunFor(0.9f);
            Assert.Equal((1, 1, 1, 1), (hits[collect], hits[rigid], hits[healing], hits[damage]));
            Assert.Equal(1, hits[proxy.GetComponent<InteractableZoneProxy>()]);
            Assert.False(collect.gameObject.activeSelf);
            Assert.False(rigid.gameObject.activeSelf);
            Assert.False(damage.gameObject.activeSelf);
            Assert.Empty(Puffs());

            // By 1.5 s only the healing zone, which stays active, has been reached a second time.
            EngineLoop.RunFor(0.6f);
            Assert.Equal((1, 1, 2, 1), (hits[collect], hits[rigid], hits[healing], hits[damage]));
        }
    }
}
