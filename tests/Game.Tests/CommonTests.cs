/*
 * Builds the scene pieces that common gameplay tests need, then tests weapons, hit effects,
 * ragdolls, target sensors, footstep decals and debug panels. CommonScene assembles a humanoid
 * from its bone table, an audio system with one bank, crates that take damage, weapon hit
 * arguments and ragdoll characters. TestWeaponEffect, TestRagdollController and TestTarget
 * implement the effect, ragdoll-controller and target types, so the tests can see what the
 * components call. Each test starts with Engine.Fresh, builds under an inactive root, activates
 * it, then drives time through EngineLoop and checks the outcome.
 */
using System.Collections.Generic;
using System.Linq;
using AudioEngine;
using Solbetor.Common;
using Solbetor.Common.Module;
using Solbetor.Common.StepSpawner;
using Solbetor.Core;
using Solbetor.Core.Module;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

namespace Game.Tests
{
    /// <summary>What a scene holds for common gameplay: humanoid models, weapons, crates, sounds.</summary>
    internal static class CommonScene
    {
        /// <summary>
        /// Each entry names a bone, its parent and its local offset. An entry must come after its
        /// parent, because Humanoid looks the parent up among the bones already made; Hips is
        /// parented to the model itself. Summing offsets puts Head at (0,1.7,0.1) above the model
        /// and LeftLowerLeg at (−0.1,0.55,0).
        /// </summary>
        private static readonly (HumanBodyBones Bone, HumanBodyBones Parent, float X, float Y, float Z)[] Bones =
        {
            (HumanBodyBones.Hips, HumanBodyBones.Hips, 0f, 1f, 0f),
            (HumanBodyBones.Spine, HumanBodyBones.Hips, 0f, 0.1f, 0f),
            (HumanBodyBones.Chest, HumanBodyBones.Spine, 0f, 0.2f, 0f),
            (HumanBodyBones.Head, HumanBodyBones.Chest, 0f, 0.4f, 0.1f),
            (HumanBodyBones.LeftUpperArm, HumanBodyBones.Chest, -0.2f, 0.3f, 0f),
            (HumanBodyBones.LeftLowerArm, HumanBodyBones.LeftUpperArm, -0.3f, 0f, 0f),
            (HumanBodyBones.RightShoulder, HumanBodyBones.Chest, 0.1f, 0.3f, 0f),
            (HumanBodyBones.RightUpperArm, HumanBodyBones.RightShoulder, 0.1f, 0f, 0f),
            (HumanBodyBones.RightLowerArm, HumanBodyBones.RightUpperArm, 0.3f, 0f, 0f),
            (HumanBodyBones.LeftUpperLeg, HumanBodyBones.Hips, -0.1f, 0f, 0f),
            (HumanBodyBones.LeftLowerLeg, HumanBodyBones.LeftUpperLeg, 0f, -0.45f, 0f),
            (HumanBodyBones.LeftFoot, HumanBodyBones.LeftLowerLeg, 0f, -0.45f, 0f),
            (HumanBodyBones.LeftToes, HumanBodyBones.LeftFoot, 0f, -0.1f, 0.05f),
            (HumanBodyBones.RightUpperLeg, HumanBodyBones.Hips, 0.1f, 0f, 0f),
            (HumanBodyBones.RightLowerLeg, HumanBodyBones.RightUpperLeg, 0f, -0.45f, 0f),
            (HumanBodyBones.RightFoot, HumanBodyBones.RightLowerLeg, 0f, -0.45f, 0f),
            (HumanBodyBones.RightToes, HumanBodyBones.RightFoot, 0f, -0.1f, 0.05f),
        };

        /// <summary>A humanoid model under parent: bones named after HumanBodyBones and an Animator with their avatar.</summary>
        public static Animator Humanoid(GameObject parent, RuntimeAnimatorController controller = null)
        {
            var model = Engine.Child(parent, "Model", parent.transform.position);
            var bones = new Dictionary<HumanBodyBones, Transform>();
            foreach (var (bone, parentBone, x, y, z) in Bones)
            {
                var go = new GameObject(bone.ToString());
                // Passing false keeps the offset local rather than world. The dictionary lookup
                // throws if the table lists a bone before its parent.
                go.transform.SetParent(bone == HumanBodyBones.Hips ? model.transform : bones[parentBone], false);
                go.transform.localPosition = new Vector3(x, y, z);
                bones[bone] = go.transform;
            }

            // Bone name and human name are the same because each GameObject is named after its
            // HumanBodyBones value.
            var human = Bones.Select(b => new HumanBone { humanName = b.Bone.ToString(), boneName = b.Bone.ToString() }).ToArray();
            var animator = model.AddComponent<Animator>();
            animator.avatar = AvatarBuilder.BuildHumanAvatar(model, new HumanDescription { human = human });
            // Writes the controller field directly; with no controller given, the animator is left
            // with none.
            Engine.Set(animator, "m_Controller", controller);
            return animator;
        }

        /// <summary>
        /// Searches inactive children too, matching by name. First throws when no bone has that
        /// name.
        /// </summary>
        public static Transform Bone(Animator animator, HumanBodyBones bone) => animator.transform.GetComponentsInChildren<Transform>(true).First(t => t.name == bone.ToString());

        /// <summary>The scene's audio system with one bank, loaded as the game context's installer does.</summary>
        public static AudioSystem Audio(string bank, params string[] events)
        {
            var audioBank = ScriptableObject.CreateInstance<AudioBank>();
            audioBank.name = bank;
            // Each event gets a one-second mono clip: 44100 samples at 44100 Hz.
            Engine.Set(audioBank, "_events", events.Select(e => new AudioBank.AudioBankEvent
            {
                name = e,
                clip = AudioClip.Create(e, 44100, 1, 44100, false)
            }).ToList());
            var system = new GameObject("AudioSystem").AddComponent<AudioSystem>();
            system.Initialize();
            system.LoadBanks(new[] { audioBank });
            return system;
        }

        public static AudioEventKey Key(AudioEventKey key, string name)
        {
            // Writes the name into the key and returns the same object. Gun and the melee test
            // call it on a config's key and ignore the result.
            Engine.Set(key, "_name", name);
            return key;
        }

        public static bool Sounding(Transform source, string key)
        {
            // Looks for a child of source named after the key. Returns false when there is none or
            // when its AudioSource is not playing.
            var emitter = source.Find(key);
            return emitter && emitter.GetComponent<AudioSource>().isPlaying;
        }

        public static BoxCollider Box(string name, Vector3 position, Vector3 size)
        {
            var box = new GameObject(name).AddComponent<BoxCollider>();
            box.transform.position = position;
            box.size = size;
            return box;
        }

        /// <summary>A crate that takes hits: body, collider, health and the forcible component.</summary>
        public static TaltaLorForcibleRigidbody Crate(Vector3 position, int health, bool kinematic = false)
        {
            // The crate is built inactive and activated last, so health and damageable are set
            // before its components wake. With gravity off, a pushed crate moves only from the
            // hit.
            var go = Engine.Inactive(new GameObject("Crate"));
            go.transform.position = position;
            go.AddComponent<BoxCollider>();
            var body = go.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.isKinematic = kinematic;
            var healthable = go.AddComponent<TaltaLorHealthable>();
            Engine.Set(healthable, "_maxHealth", health);
            var forcible = go.AddComponent<TaltaLorForcibleRigidbody>();
            Engine.Set(forcible, "_damageable", healthable);
            go.SetActive(true);
            return forcible;
        }

        public static TaltaLorWeaponEventArgs Hit(Vector3 point, Collider collider, int damage, float force)
        {
            var args = new TaltaLorWeaponEventArgs { HitPoint = point, HitColliders = new[] { collider } };
            args.WeaponConfigArgs.damage = damage;
            args.WeaponConfigArgs.force = force;
            // VelocityChange turns force into a velocity: force 2 along +z gives the crate the
            // (0,0,2) the hit-effect test expects.
            args.WeaponConfigArgs.forceMode = ForceMode.VelocityChange;
            return args;
        }

        /// <summary>A ragdoll character as its prefab holds it: bodies on a few bones, get-up states, maybe a controller.</summary>
        public static TaltaLorRagdoll Ragdoll(GameObject scene, bool withController, out Animator animator)
        {
            // The controller holds Idle, Null and two half-second, non-looping stand-up states.
            // The get-up test expects StandUpForward or StandUpBack depending on how the hips lie.
            animator = Humanoid(scene, new RuntimeAnimatorController()
                .AddState(0, "Idle").AddState(0, "Null")
                .AddState(0, "StandUpForward", length: 0.5f, loop: false)
                .AddState(0, "StandUpBack", length: 0.5f, loop: false));
            // Only Hips, Chest and Head get a collider and a body.
            foreach (var bone in new[] { HumanBodyBones.Hips, HumanBodyBones.Chest, HumanBodyBones.Head })
            {
                Bone(animator, bone).gameObject.AddComponent<BoxCollider>();
                Bone(animator, bone).gameObject.AddComponent<Rigidbody>();
            }

            // Without a controller the ragdoll must work alone, as the on-awake rule test checks.
            if (withController) animator.gameObject.AddComponent<TestRagdollController>();
            return animator.gameObject.AddComponent<TaltaLorRagdoll>();
        }
    }

    /// <summary>A hit effect as 025 writes them: logs itself, may push what it hit, may end the chain.</summary>
    public sealed class TestWeaponEffect : TaltaLorWeaponEffectBaseSo
    {
        /// <summary>
        /// order sets the run position, push makes the effect push what it hit, next is what it
        /// reports for continuing the chain, and log collects names in run order.
        /// </summary>
        public int order;
        public bool push;
        public bool next = true;
        public List<string> log;

        public static TestWeaponEffect Make(List<string> log, string name, int order, bool push = false, bool next = true)
        {
            var effect = CreateInstance<TestWeaponEffect>();
            (effect.name, effect.order, effect.push, effect.next, effect.log) = (name, order, push, next, log);
            return effect;
        }

        protected override int GetOrder() => order;

        public override void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect)
        {
            // nextEffect is set first, so a non-pushing effect still reports its choice before
            // returning.
            nextEffect = next;
            log.Add(name);
            if (!push) return;
            foreach (var hit in args.HitColliders)
            {
                // Only colliders whose attached body carries a forcible with the rigidbody tag are
                // pushed. A collider with no body is skipped.
                if (hit.attachedRigidbody && hit.attachedRigidbody.TryGetComponent(out ITaltaLorWeaponForcible forcible) &&
                    forcible.HasTag(TaltaLorTags.Inst.RigidbodyTag()))
                    forcible.AddForcibleForce(args.HitPoint, args);
            }
        }
    }

    /// <summary>What 026's motor does for a ragdoll: hears its phases and lends it the root.</summary>
    public sealed class TestRagdollController : MonoBehaviour, ITaltaLorRagdollController
    {
        /// <summary>
        /// Records Start, Disable and Finished in call order; the get-up test expects exactly that
        /// sequence.
        /// </summary>
        public readonly List<string> Phases = new();

        public bool IsRagdolled { get; private set; }
        public Vector3 LastVelocity => Vector3.zero;

        /// <summary>
        /// Root position and rotation read and write the controller's own transform.
        /// </summary>
        public Vector3 RootPosition
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion RootRotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void RagdollStart()
        {
            IsRagdolled = true;
            Phases.Add("Start");
        }

        public void RagdollDisable()
        {
            IsRagdolled = false;
            Phases.Add("Disable");
        }

        public void RagdollFinished() => Phases.Add("Finished");
    }

    public sealed class TestTarget : TaltaLorBaseTarget
    {
        public bool alive = true;

        /// <summary>
        /// alive is returned as is, so a test can make the target dead by clearing it.
        /// </summary>
        protected override bool GetIsAlive() => alive;
        protected override object GetTargetType() => "Test";
    }

    public class CommonTests
    {
        internal static TaltaLorShootWeapon Gun(TaltaLorShootSwitcher switcher, string name, string sound)
        {
            var go = Engine.Child(switcher.gameObject, name);
            var weapon = go.AddComponent<TaltaLorShootWeapon>();
            // Each named slot gets its own empty child and is written to the weapon field of the
            // same name.
            foreach (var view in new[] { "modelView", "nozzleView", "leftHandTarget", "rightHandTarget", "leftElbowTarget", "rightElbowTarget" })
                Engine.Set(weapon, view, Engine.Child(go, view).transform);
            weapon.rayCaster = Engine.Child(go, "Ray").AddComponent<TaltaLorRayCaster>();
            var config = ScriptableObject.CreateInstance<TaltaLorShootConfigSo>();
            // The shoot prefab is an inactive empty object named after the gun.
            config.shootPrefab = Engine.Inactive(new GameObject(name + " model")).transform;
            CommonScene.Key(config.sfxKey, sound);
            config.weaponConfigArgs.damage = 10;
            Engine.Set(weapon, "configSo", config);
            return weapon;
        }

        internal static TaltaLorShootSwitcher Guns(out Animator model)
        {
            var scene = Engine.SceneRoot();
            // model's parent is the scene root, which the shoot tests activate through
            // model.transform.parent.
            model = CommonScene.Humanoid(scene);
            model.gameObject.AddComponent<TaltaLorAnimatorDispatcherCommon>();
            var body = Engine.Child(model.gameObject, "ShootBody").AddComponent<TaltaLorShootBody>();
            body.aimTarget = Engine.Child(body.gameObject, "AimTarget").AddComponent<TaltaLorShootAimTarget>();
            // Keeps the aim target's mesh visible when it wakes.
            body.aimTarget.isHideMeshOnWakeUp = false;
            // The hierarchy runs scene root → Model → ShootBody → Guns, and the returned switcher
            // sits on Guns.
            return Engine.Child(body.gameObject, "Guns").AddComponent<TaltaLorShootSwitcher>();
        }

        [Fact]
        public void NextShowShowsTheFirstGunWhoseShotSoundsAtTheNozzleAndReachesTheCrate()
        {
            Engine.Fresh();
            CommonScene.Audio("GameAudio", "Shoot_Gun");
            var switcher = Guns(out var model);
            var pistol = Gun(switcher, "Pistol", GameAudioBankAPI.ShootGunEvent);
            var rifle = Gun(switcher, "Rifle", GameAudioBankAPI.ShootGunEvent);
            // The crate is 4×4×1, centred at (0,1.6,6), ahead of the character along +z.
            var crate = CommonScene.Box("Crate", new Vector3(0f, 1.6f, 6f), new Vector3(4f, 4f, 1f));
            var hits = new List<TaltaLorWeaponEventArgs>();
            switcher.OnAttackRayCastHandler += hits.Add;
            model.transform.parent.gameObject.SetActive(true);

            // NextShow shows the first gun; two steps let it settle before the checks.
            switcher.NextShow();
            EngineLoop.Step();
            EngineLoop.Step();
            Assert.True(pistol.gameObject.activeSelf);
            Assert.False(rifle.gameObject.activeSelf);

            switcher.AttackPrimary();
            // Sounding searches under nozzleView, so the shot's sound must play from the nozzle.
            Assert.True(CommonScene.Sounding(pistol.transform.Find("nozzleView"), GameAudioBankAPI.ShootGunEvent));
            var hit = Assert.Single(hits);
            Assert.Same(crate, Assert.Single(hit.HitColliders));
            Assert.True(hit.IsRayCast());
            // The damage comes from the pistol's config value of 10.
            Assert.Equal(10, hit.WeaponConfigArgs.damage);
        }

        [Fact]
        public void AMeleeSwingSoundsReportsWhatItsCapsuleHoldsAfterTheCastDelayAndLocksForTheClip()
        {
            Engine.Fresh();
            CommonScene.Audio("GameAudio", "Melee_Sword");
            var scene = Engine.SceneRoot();
            var model = CommonScene.Humanoid(scene);
            model.gameObject.AddComponent<TaltaLorAnimatorDispatcherCommon>();
            var switcher = Engine.Child(model.gameObject, "Melee").AddComponent<TaltaLorMeleeSwitcher>();
            var sword = Engine.Child(switcher.gameObject, "Sword");
            var weapon = sword.AddComponent<TaltaLorMeleeWeapon>();
            foreach (var use in new[] { "Primary", "Secondary" })
            {
                // Primary and Secondary each get a capsule with Start and End children; only the
                // primary is used below.
                var capsule = Engine.Child(sword, use).AddComponent<TaltaLorOverlapCapsule>();
                capsule.capsuleStart = Engine.Child(capsule.gameObject, "Start").transform;
                capsule.capsuleEnd = Engine.Child(capsule.gameObject, "End").transform;
                if (use == "Primary") weapon.overlapCapsulePrimary = capsule;
                else weapon.overlapCapsuleSecondary = capsule;
            }

            var config = ScriptableObject.CreateInstance<TaltaLorMeleeConfigSo>();
            config.attackPrimary.animClip = new AnimationClip { length = 1f };
            // The capsule runs from z 0.5 to 1.5 at height 1, so the 0.5 cube at (0,1,1) lies
            // inside it.
            config.attackPrimary.overlapCapsuleStartPos = new Vector3(0f, 1f, 0.5f);
            config.attackPrimary.overlapCapsuleEndPos = new Vector3(0f, 1f, 1.5f);
            // The hit is reported 0.3 s after the swing: there is none at 0.2 s and one by 0.4 s.
            config.attackPrimary.overlapCapsuleCastDelay = 0.3f;
            config.attackSecondary.animClip = new AnimationClip { length = 1f };
            CommonScene.Key(config.sfxPrimaryKey, GameAudioBankAPI.MeleeSwordEvent);
            Engine.Set(weapon, "configSo", config);
            var crate = CommonScene.Box("Crate", new Vector3(0f, 1f, 1f), new Vector3(0.5f, 0.5f, 0.5f));
            var hits = new List<TaltaLorWeaponEventArgs>();
            switcher.OnAttackOverlapHandler += hits.Add;
            var swings = 0;
            scene.SetActive(true);
            switcher.NextShow();
            EngineLoop.Step();

            switcher.AttackPrimary(_ => swings++);
            Assert.True(CommonScene.Sounding(sword.transform, GameAudioBankAPI.MeleeSwordEvent));
            EngineLoop.RunFor(0.2f);
            Assert.Empty(hits);
            EngineLoop.RunFor(0.2f);
            Assert.Same(crate, Assert.Single(Assert.Single(hits).HitColliders));
            Assert.True(hits[0].IsOverlaps());

            // At 0.4 s into the 1 s clip, a second swing is refused and weapon change is locked.
            // 0.7 s later, at 1.1 s, both are free again.
            switcher.AttackPrimary(_ => swings++);
            Assert.Equal(1, swings);
            Assert.False(switcher.CanChangeWeapon());
            EngineLoop.RunFor(0.7f);
            Assert.True(switcher.CanChangeWeapon());
            switcher.AttackPrimary(_ => swings++);
            Assert.Equal(2, swings);
        }

        [Fact]
        public void HitEffectsRunByOrderAndTheCrateLosesHealthIsPushedAndHiddenAtZero()
        {
            Engine.Fresh();
            var log = new List<string>();

            var manager = new TaltaLorWeaponEffectManager();
            // Push (2) is registered before Decal (1), yet the log expects Decal first.
            manager.Register(new TaltaLorWeaponEffectBaseSo[] { TestWeaponEffect.Make(log, "Push", 2, push: true), TestWeaponEffect.Make(log, "Decal", 1) });
            var crate = CommonScene.Crate(new Vector3(0f, 0f, 5f), 30);
            var body = crate.GetComponent<Rigidbody>();
            var hit = CommonScene.Hit(new Vector3(0f, 0f, 4f), crate.GetComponent<Collider>(), 10, 2f);

            manager.InvokeHit(hit);
            Assert.Equal(new[] { "Decal", "Push" }, log);
            // The hit at z 4 toward the crate at z 5, with force 2 as a velocity change, gives
            // (0,0,2).
            Assert.Equal(new Vector3(0f, 0f, 2f), body.linearVelocity);
            var farCrate = CommonScene.Crate(new Vector3(3f, 0f, 5f), 30);
            manager.InvokeHit(CommonScene.Hit(new Vector3(3f, 0f, 3f), farCrate.GetComponent<Collider>(), 10, 2f));
            // The far crate, hit from (3,0,3) at (3,0,5), is pushed the same way by its own hit.
            Assert.Equal(new Vector3(0f, 0f, 2f), farCrate.GetComponent<Rigidbody>().linearVelocity);
            Assert.False(crate.GetComponent<TaltaLorHealthable>().GetHealth().IsEmpty());

            manager.InvokeHit(hit);
            // With 30 health and 10 per hit, three hits in all empty the crate, and at zero it is
            // deactivated.
            manager.InvokeHit(hit);
            Assert.True(crate.GetComponent<TaltaLorHealthable>().GetHealth().IsEmpty());
            Assert.False(crate.gameObject.activeSelf);
        }

        [Fact]
        public void ARagdollGoesLimpUnderTheContainersAndGetsUpForwardOrBackOnceAtRest()
        {
            // Runs once face down and once face up, each from a fresh scene.
            foreach (var faceUp in new[] { false, true })
            {
                Engine.Fresh();
                Physics.gravity = Vector3.zero;
                var containers = new GameObject("Ragdolls").AddComponent<TaltaLorRagdollContainers>();
                var scene = Engine.SceneRoot();
                var ragdoll = CommonScene.Ragdoll(scene, true, out var animator);
                var controller = animator.GetComponent<TestRagdollController>();
                scene.SetActive(true);
                var hips = CommonScene.Bone(animator, HumanBodyBones.Hips);

                ragdoll.RagdollActivateWithResetKeep(3f);
                Assert.False(animator.enabled);
                // While limp, the hips move under the containers' transform and their body stops
                // being kinematic.
                Assert.Same(containers.transform, hips.parent);
                Assert.False(hips.GetComponent<Rigidbody>().isKinematic);
                // Turning the hips −90° about X lays the body face up, which must choose
                // StandUpBack.
                if (faceUp) hips.rotation = Quaternion.Euler(-90f, 0f, 0f);

                // With a 3 s reset, the ragdoll is still active at 2.9 s and back under the
                // animator by 3.1 s.
                EngineLoop.RunFor(2.9f);
                Assert.True(ragdoll.IsRagdollActive);
                EngineLoop.RunFor(0.2f);
                Assert.True(animator.enabled);
                Assert.Same(animator.transform, hips.parent);
                Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName(faceUp ? "StandUpBack" : "StandUpForward"));
                // 1.5 s more lets the half-second stand-up finish before the phases are checked.
                EngineLoop.RunFor(1.5f);
                Assert.Equal(new[] { "Start", "Disable", "Finished" }, controller.Phases);
            }
        }

        [Fact]
        public void AStickManRagdollGivesItsBonesBodiesGoesLimpForAWhileAndAHitPushesTheNearestBone()
        {
            Engine.Fresh();
            Physics.gravity = Vector3.zero;
            var scene = Engine.SceneRoot();
            scene.AddComponent<CapsuleCollider>();
            var root = scene.AddComponent<TaltaLorRootRagdoll>();
            var animator = CommonScene.Humanoid(scene);
            var dispatcher = animator.gameObject.AddComponent<TaltaLorAnimatorDispatcherCommon>();
            // Building on awake gives the table's bones their bodies as soon as the scene
            // activates.
            Engine.Set(dispatcher, "isRagdollHumanBuildOnAwake", true);
            scene.SetActive(true);

            var bodies = animator.GetComponentsInChildren<Rigidbody>();
            Assert.Equal(11, bodies.Length);
            // The 11 bodies' masses add up to 20, and there are 10 joints, one fewer than bodies.
            Assert.Equal(20f, bodies.Sum(b => b.mass), 3);
            Assert.Equal(10, animator.GetComponentsInChildren<CharacterJoint>().Length);
            Assert.True(root.RagdollBuildSuccess);
            Assert.All(bodies, b => Assert.True(b.isKinematic));

            // A 2 s ragdoll turns the animator and root collider off and every body dynamic. At
            // 2.1 s all bodies are kinematic again and the animator is back.
            dispatcher.GetRagdoll().RagdollEnable(2f);
            Assert.False(animator.enabled);
            Assert.False(root.RootCollider.enabled);
            Assert.All(bodies, b => Assert.False(b.isKinematic));
            EngineLoop.RunFor(1.9f);
            Assert.False(animator.enabled);
            EngineLoop.RunFor(0.2f);
            Assert.True(animator.enabled);
            Assert.All(bodies, b => Assert.True(b.isKinematic));

            var foot = CommonScene.Bone(animator, HumanBodyBones.LeftLowerLeg);
            // The hit point is 0.2 behind the left lower leg and carries no collider, so the root
            // must pick the nearest bone from the point alone.
            var hit = CommonScene.Hit(foot.position + Vector3.back * 0.2f, null, 0, 1f);
            root.RagdollForceRequested(hit.HitPoint, hit.WeaponConfigArgs);
            Assert.False(animator.enabled);
            Assert.True(foot.GetComponent<Rigidbody>().linearVelocity.z > 0f);
            // Only that one body moves, pushed along +z.
            Assert.Equal(1, bodies.Count(b => b.linearVelocity != Vector3.zero));
        }

        [Fact]
        public void AnEnabledSensorReportsTheNearestTargetInItsConeAndNullBehindAWallAndSlotsRingTheTarget()
        {
            Engine.Fresh();
            var scene = Engine.SceneRoot();
            // Each target is a sphere collider plus a TestTarget at the given point under the
            // scene root.
            TestTarget Target(string name, Vector3 at)
            {
                var go = Engine.Child(scene, name, at);
                go.AddComponent<SphereCollider>();
                return go.AddComponent<TestTarget>();
            }

            // The detector sits at the origin. Near at z 4 is the closest target ahead, Far at
            // (0.5,0,7) is further, and Behind at z −2 is expected outside the cone.
            var near = Target("Near", new Vector3(0f, 0f, 4f));
            Target("Far", new Vector3(0.5f, 0f, 7f));
            Target("Behind", new Vector3(0f, 0f, -2f));
            var slots = near.gameObject.AddComponent<TaltaLorTargetSlots>();
            Engine.Set(slots, "_baseTarget", near);
            Engine.Child(scene, "Targets").AddComponent<TaltaLorTargetSystem>();
            var detector = Engine.Child(scene, "Detector").AddComponent<TaltaLorTargetDetector>();
            var seen = new List<ITaltaLorTarget>();
            detector.OnTarget += seen.Add;
            scene.SetActive(true);

            // Before SensorEnable nothing is reported, even after 0.3 s.
            EngineLoop.RunFor(0.3f);
            Assert.Empty(seen);
            detector.SensorEnable();
            EngineLoop.RunFor(0.15f);
            Assert.Same(near, seen.Last());

            // A 6×3 wall at z 2 blocks the line to Near, so the next report is null.
            CommonScene.Box("Wall", new Vector3(0f, 1f, 2f), new Vector3(6f, 3f, 0.2f));
            EngineLoop.RunFor(0.15f);
            Assert.Null(seen.Last());

            var ring = (TaltaLorTargetRing)Engine.Get(slots, "_meleeRing");
            // The melee ring is expected to hold 18 slots, each 12 units from Near.
            Assert.Equal(18, ring.Slots.Count);
            Assert.All(ring.Slots, s => Assert.Equal(12f, Vector3.Distance(s.Position, near.transform.position), 3));
        }

        [Fact]
        public void ADetectorThatDisablesItselfOnItsTargetLeavesTheOtherEnabledSensorsReportingInThatTick()
        {
            Engine.Fresh();
            var scene = Engine.SceneRoot();
            var targetGo = Engine.Child(scene, "Near", new Vector3(0f, 0f, 4f));
            targetGo.AddComponent<SphereCollider>();
            var target = targetGo.AddComponent<TestTarget>();
            Engine.Child(scene, "Targets").AddComponent<TaltaLorTargetSystem>();
            var first = Engine.Child(scene, "First").AddComponent<TaltaLorTargetDetector>();
            var second = Engine.Child(scene, "Second").AddComponent<TaltaLorTargetDetector>();
            var firstSeen = new List<ITaltaLorTarget>();
            var secondSeen = new List<ITaltaLorTarget>();
            // The first handler disables its own detector. The second detector must still report
            // in the same tick, and no error may be logged.
            first.OnTarget += t => { firstSeen.Add(t); first.enabled = false; };
            second.OnTarget += secondSeen.Add;
            first.SensorEnable();
            second.SensorEnable();
            scene.SetActive(true);

            var errors = Engine.Errors(() => EngineLoop.RunFor(0.15f));

            Assert.Equal("", errors);
            Assert.Equal(new ITaltaLorTarget[] { target }, firstSeen);
            // Within 0.15 s the second detector reports twice, while the first stops after one
            // report.
            Assert.Equal(new ITaltaLorTarget[] { target, target }, secondSeen);
        }

        [Fact]
        public void ALeftFootClipEventPutsADecalOnTheGroundForThreeSeconds()
        {
            Engine.Fresh();
            new GameObject("Pool").AddComponent<TaltaLorTransformPool>();
            // The ground's top face is at y 0 (centre −0.5, height 1), which is where the step
            // must land.
            CommonScene.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(10f, 1f, 10f));
            var prefab = Engine.Inactive(new GameObject("Step"));
            prefab.AddComponent<DecalProjector>().material = new Material((Shader)null);
            prefab.AddComponent<TaltaLorDecalStep>();
            var clip = new AnimationClip { length = 1f };
            // The LeftFoot event fires 0.5 s into a one-second, non-looping Walk clip.
            clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "AnimEvent", stringParameter = "LeftFoot" });
            var scene = Engine.SceneRoot();
            var animator = CommonScene.Humanoid(scene, new RuntimeAnimatorController().AddState(0, "Walk", clip: clip, loop: false));
            animator.gameObject.AddComponent<TaltaLorAnimatorEventDispatcher>();
            var spawner = animator.gameObject.AddComponent<TaltaLorAnimatorStepSpawner>();
            Engine.Set(spawner, "_config", ScriptableObject.CreateInstance<TaltaLorAnimatorStepSpawnerConfig>());
            Engine.Set(spawner, "_leftStepPrefab", prefab.transform);
            var steps = new List<Vector3>();
            spawner.OnLeftFoot += (pos, _) => steps.Add(pos);
            scene.SetActive(true);

            // 0.6 s covers the event, so exactly one left step and one active decal exist.
            EngineLoop.RunFor(0.6f);
            var step = Assert.Single(steps);
            Assert.Equal(0f, step.y, 3);
            var decal = Assert.Single(Object.FindObjectsByType<TaltaLorDecalStep>(FindObjectsInactive.Exclude, FindObjectsSortMode.None));
            Assert.Equal(step, decal.transform.position);
            // The decal appeared at 0.5 s. It is still shown at 3.4 s and hidden by 3.7 s, a life
            // of three seconds.
            EngineLoop.RunFor(2.8f);
            Assert.True(decal.gameObject.activeSelf);
            EngineLoop.RunFor(0.3f);
            Assert.False(decal.gameObject.activeSelf);
        }

        [Fact]
        public void DebugPanelRowsShowTheirGettersAfterUpdateItemsAtThePanelsAnchor()
        {
            Engine.Fresh();
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var scene = Engine.SceneRoot();
            var panels = scene.AddComponent<TaltaLorDynamicPanels>();
            // Each field name pairs with the anchor at the same index, and Engine.Set hands each
            // panel to the field of that name.
            var names = new[] { "leftTop", "centerTop", "rightTop", "leftMiddle", "centerMiddle", "rightMiddle", "leftBottom", "centerBottom", "rightBottom" };
            var anchors = new[]
            {
                TaltaLorAnchorEnum.upLeft, TaltaLorAnchorEnum.upCenter, TaltaLorAnchorEnum.upRight,
                TaltaLorAnchorEnum.middleLeft, TaltaLorAnchorEnum.middleCenter, TaltaLorAnchorEnum.middleRight,
                TaltaLorAnchorEnum.downLeft, TaltaLorAnchorEnum.downCenter, TaltaLorAnchorEnum.downRight
            };
            for (var i = 0; i < names.Length; i++)
            {
                var panel = Engine.Child(scene, names[i]).AddComponent<TaltaLorDynamicPanelUi>();
                panel.canvas = canvas;
                panel.panelAnchoring = anchors[i];
                Engine.Set(panels, names[i], panel);
            }

            scene.SetActive(true);
            var speed = 1.5f;
            var row = panels.rightBottom.AddItemCallback("Speed", () => speed.ToString("0.0"));
            // A new row stays empty until UpdateItems calls its getter, so the value set just
            // before the update is the one shown.
            Assert.Equal("", row.text.text);
            speed = 4.2f;
            panels.UpdateItems();
            Assert.Equal("4.2", row.text.text);
            var panelRect = (RectTransform)Engine.Get(panels.rightBottom, "_panelRect");
            // The downRight anchor puts the panel rect's minimum anchor at the bottom-right
            // corner, (1,0), and the panel is parented to the canvas.
            Assert.Equal(new Vector2(1f, 0f), panelRect.anchorMin);
            Assert.Same(canvas.transform, panelRect.parent);
            Assert.True(row.text.transform.IsChildOf(panelRect));
        }
    }
}
