/*
 * Builds a LetsPlay level in code and steps it frame by frame to check a round from start to end.
 * LetsPlayRound.Build lays out the floor, the lava tile, the collectables, the trigger zones and
 * the panels. It wires the session and room entities through their installers and hooks the room
 * timer's events into Log. The test then adds a player and activates the root. Teleport moves the
 * player's motor and runs the loop so zones and surfaces react, and Play chains that into a full
 * countdown. The tests read states, panel texts, materials and sounding audio events to confirm
 * waiting, joining, playing, cancelling, completing and the music's reaction to game-flow and
 * play-state changes.
 */
using System.Collections.Generic;
using System.Linq;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using AudioEngine;
using Game.LetsPlay;
using Solbetor.Core;
using Solbetor.GameFlow;
using Solbetor.Kinematic.Engine;
using Solbetor.QuickOutline;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What a LetsPlay level holds: a room and a session entity with their installers in order, the join,
    /// cancel and finish trigger zones, the three panels, a floor with a lava tile, two outlined collectables, and a
    /// player with the human motor and an interact zone.
    /// </summary>
    internal sealed class LetsPlayRound
    {
        /// <summary>
        /// The rule config is given this layer to put collectables on. The first test expects the
        /// coins on it during play and back on layer 0 afterwards.
        /// </summary>
        public const int InteractableLayer = 6;

        /// <summary>
        /// Parent of the trigger zones, coins, panels and entities. The floor and lava tiles from
        /// KinematicMotorTests.Box are created without it.
        /// </summary>
        public GameObject Root;
        public PlayRoomSceneContext Room;
        public PlaySessionSceneContext Session;
        public TaltaLorStartPoints StartPoints;
        /// <summary>
        /// Join feeds the room's installers, while Cancel and Finish feed the session's, as Build
        /// wires them.
        /// </summary>
        public TaltaLorTriggerDispatcher Join, Cancel, Finish;
        public PlaySessionInGameView InGame;
        public PlaySessionCancelView CancelView;
        public PlaySessionCompleteView CompleteView;
        /// <summary>
        /// Renderer of the lava tile, which starts on Stone. The tests expect it swapped to
        /// LavaMaterial during play and back afterwards.
        /// </summary>
        public MeshRenderer Lava;
        public Material Stone, LavaMaterial, Outline;
        /// <summary>
        /// Every collectable made by Coin, in creation order, so Coins[0] is the one at x = 3.
        /// </summary>
        public List<CollectZone> Coins = new();
        /// <summary>
        /// Entries added by the room timer's event listeners in the order the events fire; see Hook
        /// in Build.
        /// </summary>
        public readonly List<string> Log = new();

        /// <summary>
        /// The default 1-unit BoxCollider scaled by 2 gives a 2 m trigger cube. A zone centred at
        /// (0, 1, 0) covers y 0 to 2, so a player standing on the floor under its centre is inside
        /// it.
        /// </summary>
        public static TaltaLorTriggerDispatcher Trigger(GameObject root, string name, Vector3 position)
        {
            var go = Engine.Child(root, name, position);
            go.transform.localScale = new Vector3(2f, 2f, 2f);
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go.AddComponent<TaltaLorTriggerDispatcher>();
        }

        /// <summary>
        /// The panel gets an inactive Root child as its rootView, so tests tell whether a panel
        /// shows from rootView.activeSelf.
        /// </summary>
        private static T Panel<T>(GameObject root, string name) where T : BasePlaySessionView
        {
            var panel = Engine.Child(root, name).AddComponent<T>();
            panel.rootView = Engine.Child(panel.gameObject, "Root");
            panel.rootView.SetActive(false);
            return panel;
        }

        /// <summary>A player as its prefab holds it: the motor's capsule and kinematic body on the entity, the human motor, an interact zone.</summary>
        public static SceneGameEntity Player(GameObject root, string name, Vector3 position)
        {
            var go = Engine.Child(root, name, position);
            var humanMotor = ElementsScene.HumanMotor(go);
            var interactZone = new InteractZone();
            // The interact zone reads the capsule that the human motor put on the object, so
            // HumanMotor has to run first.
            Engine.Set(interactZone, "_capsuleCollider", go.GetComponent<CapsuleCollider>());
            return ElementsScene.Entity(go,
                humanMotor,
                ElementsScene.Add<InteractZoneInstaller>(go, ("_interactZone", interactZone)));
        }

        /// <summary>
        /// Adds a collectable with a Stone renderer, a box collider for collecting, and an outline
        /// component holding the Outline material; Outlined looks for that material on the
        /// renderer.
        /// </summary>
        public CollectZone Coin(string name, Vector3 position)
        {
            var go = Engine.Child(Root, name, position);
            go.AddComponent<MeshRenderer>().sharedMaterial = Stone;
            var coin = ElementsScene.Add<CollectZone>(go, ("_collider", go.AddComponent<BoxCollider>()));
            ElementsScene.Add<YuQuOutline>(go, ("_outlineMaterial", Outline));
            Coins.Add(coin);
            return coin;
        }

        /// <summary>The level, built under an inactive root after the game's start; the caller adds players and activates it.</summary>
        public static LetsPlayRound Build(int coins = 2)
        {
            Engine.Boot();
            Engine.Fresh();
            // English is required because the config's title is the key level_label and the first
            // test expects the panel to read Level.
            TaltaLorApplication.Current.Get<ITaltaLorLocalization>().SetLocale("en");
            var r = new LetsPlayRound { Root = Engine.SceneRoot() };
            // Shaderless materials serve only as identities that the tests compare against or
            // match by name.
            r.Stone = new Material((Shader)null) { name = "Stone" };
            r.LavaMaterial = new Material((Shader)null) { name = "LavaGlow" };
            r.Outline = new Material((Shader)null) { name = "Outline" };
            // The floor's top is at y = 0 (centre -0.5, height 1), so a teleport to y = 0 stands
            // on it.
            KinematicMotorTests.Box("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(16f, 1f, 40f), Quaternion.identity);
            // The lava tile spans x 8 to 12 and z -2 to 2, so a teleport to (10, 0, 0) lands on
            // it.
            var lava = KinematicMotorTests.Box("LavaTile", new Vector3(10f, -0.5f, 0f), new Vector3(4f, 1f, 4f), Quaternion.identity);
            r.Lava = lava.AddComponent<MeshRenderer>();
            r.Lava.sharedMaterial = r.Stone;
            ElementsScene.Add<Surface>(lava, ("_type", SurfaceType.Lava));
            // Coins alternate sides and step forward: with two coins, Coin0 sits at (3, 0.5, 4)
            // and Coin1 at (-3, 0.5, 5).
            for (var i = 0; i < coins; i++)
                r.Coin("Coin" + i, new Vector3(i % 2 == 0 ? 3f : -3f, 0.5f, 4f + i));

            // Join is at the origin, Cancel is 5 m to the left and Finish 5 m to the right, each
            // centred 1 m up.
            r.Join = Trigger(r.Root, "JoinZone", new Vector3(0f, 1f, 0f));
            r.Cancel = Trigger(r.Root, "CancelZone", new Vector3(-5f, 1f, 0f));
            r.Finish = Trigger(r.Root, "FinishZone", new Vector3(5f, 1f, 0f));
            // The start points sit 4 m behind the join zone. The first test expects the player
            // moved onto the first one when play begins and again after touching lava.
            r.StartPoints = Engine.Child(r.Root, "StartPoints", new Vector3(0f, 0f, -4f)).AddComponent<TaltaLorStartPoints>();
            r.InGame = Panel<PlaySessionInGameView>(r.Root, "InGamePanel");
            (r.InGame.titleText, r.InGame.taskText) = (Engine.Text(r.InGame.rootView, "Title"), Engine.Text(r.InGame.rootView, "Task"));
            (r.InGame.scoreText, r.InGame.timerText) = (Engine.Text(r.InGame.rootView, "Score"), Engine.Text(r.InGame.rootView, "Timer"));
            r.CancelView = Panel<PlaySessionCancelView>(r.Root, "CancelPanel");
            r.CancelView.scoreText = Engine.Text(r.CancelView.rootView, "Score");
            r.CompleteView = Panel<PlaySessionCompleteView>(r.Root, "CompletePanel");
            (r.CompleteView.timeText, r.CompleteView.lavaHitsText) = (Engine.Text(r.CompleteView.rootView, "Time"), Engine.Text(r.CompleteView.rootView, "LavaHits"));
            r.CompleteView.collectedText = Engine.Text(r.CompleteView.rootView, "Collected");

            // The rule config supplies the session's lava material, interactable layer, title key
            // and task text.
            var config = ScriptableObject.CreateInstance<FloorIsLavaSessionRuleConfig>();
            Engine.Set(config, "_lavaMaterial", r.LavaMaterial);
            Engine.Set(config, "_layerForInteractable", InteractableLayer);
            (config.title, config.task) = ("level_label", "Collect everything");

            var sessionGo = Engine.Child(r.Root, "Session");
            // The session installer holds the config in a reactive variable and owns nested cancel
            // and finish zone objects, whose trigger dispatchers are set by reflection below.
            var sessionInstaller = ElementsScene.Add<PlaySessionContextInstaller>(sessionGo,
                ("_playSessionRuleConfig", new ReactiveVariable<PlaySessionRuleConfig>(config)));
            Engine.Set(Engine.Get(sessionInstaller, "_cancelZone"), "_triggerDispatcher", r.Cancel);
            Engine.Set(Engine.Get(sessionInstaller, "_finishZone"), "_triggerDispatcher", r.Finish);
            // The view installer gets the zone GameObjects to show and hide and the three panels
            // to switch between.
            var sessionView = ElementsScene.Add<PlaySessionContextViewInstaller>(sessionGo,
                ("_cancelZone", r.Cancel.gameObject), ("_finishZone", r.Finish.gameObject), ("_inGameCanvas", r.InGame),
                ("_cancelCanvas", r.CancelView), ("_completeCanvas", r.CompleteView));
            r.Session = sessionGo.AddComponent<PlaySessionSceneContext>();
            // Installers are given in order: the session's logic before its view.
            Engine.Set(r.Session, "_installers", new IEntityInstaller[] { sessionInstaller, sessionView });

            var roomGo = Engine.Child(r.Root, "Room");
            var roomInstaller = ElementsScene.Add<PlayRoomContextInstaller>(roomGo, ("_startPoints", r.StartPoints));
            // The join dispatcher feeds the room's logic, and the room's view installer below
            // toggles the same zone's GameObject.
            Engine.Set(Engine.Get(roomInstaller, "_joinZone"), "_triggerDispatcher", r.Join);
            var timer = Engine.Get(roomInstaller, "_timer");
            // Each timer UnityEvent appends a short tag to Log, so the first test can assert the
            // exact order in which the countdown events fire.
            void Hook(string field, string entry) => ((UnityEvent)Engine.Get(timer, field)).AddListener(() => r.Log.Add(entry));
            Hook("_onTimerStarted", "start");
            Hook("_onTimerSecondTick", "s");
            Hook("_onTimerThreeTick", "3");
            Hook("_onTimerTwoTick", "2");
            Hook("_onTimerOneTick", "1");
            Hook("_onTimerStopped", "stop");
            var roomView = ElementsScene.Add<PlayRoomContextViewInstaller>(roomGo, ("_joinZone", r.Join.gameObject));
            // Links the room to the session context, installed after the room's logic and view.
            // The tests expect both states to move together.
            var link = ElementsScene.Add<SessionForPlayRoomContextInstaller>(roomGo, ("_sessionSceneContext", r.Session));
            r.Room = roomGo.AddComponent<PlayRoomSceneContext>();
            Engine.Set(r.Room, "_installers", new IEntityInstaller[] { roomInstaller, roomView, link });
            return r;
        }

        public static void Teleport(SceneGameEntity player, Vector3 position, float seconds = 0.1f)
        {
            // Moves the motor directly instead of walking, then runs the loop (0.1 s by default)
            // so trigger and surface contacts are processed.
            player.GetHumanMotor().Motor.SetTransformPositionAndRotation(position, Quaternion.identity);
            EngineLoop.RunFor(seconds);
        }

        public PlayRoomState RoomState => Room.GetPlayRoomState().Value;
        public PlaySessionState SessionState => Session.GetPlaySessionState().Value;

        /// <summary>
        /// A coin counts as outlined while the Outline material is among its renderer's shared
        /// materials.
        /// </summary>
        public bool Outlined(CollectZone coin) => coin.GetComponent<MeshRenderer>().sharedMaterials.Contains(Outline);

        /// <summary>A player walks into the join zone and the countdown runs out: the round is being played.</summary>
        public void Play(SceneGameEntity player)
        {
            // One unit below the join zone's centre is the floor at the origin, inside the zone.
            // The teleport's 0.1 s plus 5.2 s exceeds the 5.2 s after which the first test finds
            // the countdown done.
            Teleport(player, Join.transform.position - Vector3.up);
            EngineLoop.RunFor(5.2f);
        }
    }

    public class LetsPlayTests
    {
        [Fact]
        public void ARoundCountsDownPlacesThePlayerSendsItBackFromLavaCountsCollectablesAndFinishesThenTheRoomWaitsAgain()
        {
            var r = LetsPlayRound.Build();
            var player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            var motor = player.GetComponent<YuKiMotor>();
            r.Root.SetActive(true);
            EngineLoop.RunFor(0.1f);
            // Before anyone joins, both states wait and the session's cancel and finish zones are
            // hidden.
            Assert.Equal((PlayRoomState.Waiting, PlaySessionState.Waiting), (r.RoomState, r.SessionState));
            Assert.False(r.Cancel.gameObject.activeSelf || r.Finish.gameObject.activeSelf);

            // The origin is inside the join zone, so the room moves to Joining and the countdown
            // starts.
            LetsPlayRound.Teleport(player, Vector3.zero);
            Assert.Equal(PlayRoomState.Joining, r.RoomState);
            EngineLoop.RunFor(5.1f);

            // Over the countdown the timer fires start, a tick each second, then the 3, 2 and 1
            // ticks after the third, fourth and fifth ticks, and finally stop.
            Assert.Equal(new[] { "start", "s", "s", "s", "3", "s", "2", "s", "1", "stop" }, r.Log);
            Assert.Equal((PlayRoomState.Playing, PlaySessionState.Playing), (r.RoomState, r.SessionState));
            // When play begins the player is placed on the first start point, within 5 cm.
            Assert.True(Vector3.Distance(r.StartPoints.StartPoints[0].position, motor.transform.position) < 0.05f);
            Assert.False(r.Join.gameObject.activeSelf);
            Assert.True(r.InGame.rootView.activeSelf);
            // The title shows the localised key, the score counts 0 of the 2 coins and the timer
            // starts at 00:00.
            Assert.Equal(("Level", "Collect everything", "0 / 2", "00:00"),
                (r.InGame.titleText.text, r.InGame.taskText.text, r.InGame.scoreText.text, r.InGame.timerText.text));
            Assert.Same(r.LavaMaterial, r.Lava.sharedMaterial);
            Assert.All(r.Coins, c => Assert.True(r.Outlined(c) && c.CollectEnabled && c.gameObject.layer == LetsPlayRound.InteractableLayer));
            Assert.True(r.Cancel.gameObject.activeSelf);

            // Standing 0.3 s on the lava tile sends the player back to the start point without
            // ending the session. This is the one lava hit the completion panel shows later.
            LetsPlayRound.Teleport(player, new Vector3(10f, 0f, 0f), 0.3f);
            Assert.True(Vector3.Distance(r.StartPoints.StartPoints[0].position, motor.transform.position) < 0.05f);
            Assert.Equal(PlaySessionState.Playing, r.SessionState);

            // Half a unit below a coin's centre is the floor beneath it, so the player's body
            // overlaps the coin's collider.
            LetsPlayRound.Teleport(player, r.Coins[0].transform.position - new Vector3(0f, 0.5f, 0f), 0.3f);
            Assert.Equal("1 / 2", r.InGame.scoreText.text);
            Assert.False(r.Coins[0].gameObject.activeSelf);
            // Finish stays hidden until every coin is taken. The second coin shows it and hides
            // Cancel.
            Assert.False(r.Finish.gameObject.activeSelf);
            LetsPlayRound.Teleport(player, r.Coins[1].transform.position - new Vector3(0f, 0.5f, 0f), 0.3f);
            Assert.Equal("2 / 2", r.InGame.scoreText.text);
            Assert.True(r.Finish.gameObject.activeSelf);
            Assert.False(r.Cancel.gameObject.activeSelf);
            EngineLoop.RunFor(0.6f);

            LetsPlayRound.Teleport(player, r.Finish.transform.position - Vector3.up);
            Assert.True(r.CompleteView.rootView.activeSelf);
            Assert.False(r.InGame.rootView.activeSelf);
            // About 1.6 s of play has passed (0.3 s on lava, 0.3 s per coin, the 0.6 s wait and
            // the 0.1 s teleport), shown as 00:01, with one lava hit and both coins.
            Assert.Equal(("00:01", "1", "2 / 2"), (r.CompleteView.timeText.text, r.CompleteView.lavaHitsText.text, r.CompleteView.collectedText.text));
            Assert.Equal((PlayRoomState.Waiting, PlaySessionState.Waiting), (r.RoomState, r.SessionState));
            // After play the lava tile is checked by name prefix rather than by identity.
            Assert.StartsWith("Stone", r.Lava.sharedMaterial.name);
            // After completion the coins are active again but not outlined, not collectable and
            // back on layer 0.
            Assert.All(r.Coins, c => Assert.True(c.gameObject.activeSelf && !r.Outlined(c) && !c.CollectEnabled && c.gameObject.layer == 0));
            Assert.False(r.Finish.gameObject.activeSelf);

            // The completion panel is still up 1.8 s after finishing and gone by 2.1 s. By then
            // its texts are cleared and the join zone is back.
            EngineLoop.RunFor(1.7f);
            Assert.True(r.CompleteView.rootView.activeSelf);
            Assert.False(r.Join.gameObject.activeSelf);
            EngineLoop.RunFor(0.3f);
            Assert.False(r.CompleteView.rootView.activeSelf);
            Assert.Equal(("00:00", "0", "0 / 0"), (r.CompleteView.timeText.text, r.CompleteView.lavaHitsText.text, r.CompleteView.collectedText.text));
            Assert.True(r.Join.gameObject.activeSelf);
        }
        [Fact]
        public void ALavaTileThatIsInactiveWhenTheRoundStartsShowsLavaOnceItIsEnabledDuringPlay()
        {
            var r = LetsPlayRound.Build();
            var player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            // This tile is made outside the round root and deactivated before activation, so it is
            // not seen when play starts. Enabling it mid-round must still give it the lava
            // material.
            var tile = KinematicMotorTests.Box("HiddenLavaTile", new Vector3(-10f, -0.5f, 0f), new Vector3(4f, 1f, 4f), Quaternion.identity);
            var tileRenderer = tile.AddComponent<MeshRenderer>();
            tileRenderer.sharedMaterial = r.Stone;
            ElementsScene.Add<Surface>(tile, ("_type", SurfaceType.Lava));
            tile.SetActive(false);
            r.Root.SetActive(true);

            r.Play(player);
            Assert.Equal(PlaySessionState.Playing, r.SessionState);
            tile.SetActive(true);

            Assert.Same(r.LavaMaterial, tileRenderer.sharedMaterial);
        }

        [Fact]
        public void EnteringTheCancelZoneWhilePlayingShowsTheCancelPanelForTwoSecondsAndTheRoomResets()
        {
            var r = LetsPlayRound.Build();
            var player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            r.Root.SetActive(true);
            r.Play(player);
            Assert.Equal(PlaySessionState.Playing, r.SessionState);

            // The cancel zone is centred at (-5, 1, 0); one unit lower is the floor inside it.
            LetsPlayRound.Teleport(player, r.Cancel.transform.position - Vector3.up);

            Assert.True(r.CancelView.rootView.activeSelf);
            Assert.False(r.InGame.rootView.activeSelf);
            // The cancel panel shows the score at the moment of cancelling. The room empties its
            // player list at once and the coins lose their outline.
            Assert.Equal("0 / 2", r.CancelView.scoreText.text);
            Assert.Equal((PlayRoomState.Waiting, PlaySessionState.Waiting), (r.RoomState, r.SessionState));
            Assert.Empty(r.Room.GetPlayersInZone());
            Assert.All(r.Coins, c => Assert.False(r.Outlined(c)));
            // After 2 s the cancel panel hides, its score resets to 0 / 0 and the join zone
            // returns.
            EngineLoop.RunFor(2f);
            Assert.False(r.CancelView.rootView.activeSelf);
            Assert.Equal("0 / 0", r.CancelView.scoreText.text);
            Assert.True(r.Join.gameObject.activeSelf);
        }

        private static bool Sounding(AudioSystem audio, string key) => CommonScene.Sounding(audio.transform, key);

        [Fact]
        public void GameplayMusicStartsTwoSecondsIntoPlayStopsOnCompletionAndTheMiniGameSwitchesTracks()
        {
            Engine.Fresh();
            var audio = CommonScene.Audio("LetsPlay", "Music_GamePlay", "Music_MiniGame");
            var flow = new GameObject("GameFlow").AddComponent<YuGfGameFlow>();
            // The music object is built inactive so that the event key and the event player
            // reference are in place before either component starts.
            var go = Engine.Inactive(new GameObject("Music"));
            var eventPlayer = ElementsScene.Add<AudioEventPlayer>(go,
                ("_eventKey", CommonScene.Key(new AudioEventKey(), LetsPlayBankAPI.MusicGamePlayEvent)));
            var music = ElementsScene.Add<LetsPlayAudioPlayer>(go, ("_audioEventPlayer", eventPlayer));
            go.SetActive(true);

            // Entering Gameplay starts the gameplay track only after a delay of between 1.9 s and
            // 2.1 s.
            flow.GameFlow = YuGfGameFlowState.Gameplay;
            EngineLoop.RunFor(1.9f);
            Assert.False(Sounding(audio, LetsPlayBankAPI.MusicGamePlayEvent));
            EngineLoop.RunFor(0.2f);
            Assert.True(Sounding(audio, LetsPlayBankAPI.MusicGamePlayEvent));

            // The mini-game track replaces the gameplay track within one step, and stopping it
            // brings the gameplay track back.
            music.PlayMiniGame();
            EngineLoop.Step();
            Assert.True(Sounding(audio, LetsPlayBankAPI.MusicMiniGameEvent));
            Assert.False(Sounding(audio, LetsPlayBankAPI.MusicGamePlayEvent));
            music.StopMiniGame();
            EngineLoop.Step();
            Assert.False(Sounding(audio, LetsPlayBankAPI.MusicMiniGameEvent));
            Assert.True(Sounding(audio, LetsPlayBankAPI.MusicGamePlayEvent));

            // A play-state change from Playing to Completed stops the gameplay track at once, with
            // no loop step.
            YuGfGamePlayEventBus.Publish(YuGfGamePlayState.Playing, YuGfGamePlayState.Completed);
            Assert.False(Sounding(audio, LetsPlayBankAPI.MusicGamePlayEvent));
        }
    }
}
