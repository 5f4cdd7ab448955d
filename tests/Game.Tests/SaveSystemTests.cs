/*
 * Checks the save system with a test saveable, Chest, which copies its coins and label into a
 * serializable State on capture and back on restore. A Chest is bound to an SsSaveSystem under an
 * id. The system writes it into a JSON save file on Save, reads it back on Load and restores it
 * from a checkpoint. It refuses a second saveable under an id still in use.
 */
using System;
using System.IO;
using Solbetor.SaveSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveSystemTests
    {
        /// <summary>A saveable as game code writes one: a chest whose coins and label are saved.</summary>
        public sealed class Chest : SsSaveableMono<Chest.State>
        {
            [Serializable]
            public sealed class State
            {
                public int coins;
                public string label;
            }

            public int Coins;
            public string Label;

            /// <summary>
            /// Stored as the version of each saved record; the test expects 1.
            /// </summary>
            protected override int SaveVersion => 1;

            public void Bind(SsSaveSystem saveSystem, string id)
            {
                // The id is set before the save system, so the chest has its id when the system
                // receives it. Binding a second chest under an id still in use throws inside this
                // method.
                SetSaveId(id);
                SetSaveSystem(saveSystem);
            }

            /// <summary>
            /// Supplies an empty State for the system to fill when it captures.
            /// </summary>
            protected override State CreateSaveState() => new State();

            protected override void CaptureSaveState(State state)
            {
                state.coins = Coins;
                state.label = Label;
            }

            protected override void RestoreSaveState(State state)
            {
                Coins = state.coins;
                Label = state.label;
            }
        }

        private static Chest NewChest(SsSaveSystem saveSystem, string id)
        {
            var chest = new GameObject("Chest").AddComponent<Chest>();
            chest.Bind(saveSystem, id);
            return chest;
        }

        [Fact]
        public void SaveWritesTheFileLoadBringsTheStateBackAndACheckpointRestoresIt()
        {
            Engine.Fresh();
            var saveSystem = new SsSaveSystem();
            saveSystem.SetLevel("L1");
            var chest = NewChest(saveSystem, "chest-1");
            chest.Coins = 5;
            // The label contains quotes, so the check after Load shows it survives the JSON round
            // trip.
            chest.Label = "gold \"old\"";

            saveSystem.Save();
            // save.json under persistentDataPath holds the current level and one level with one
            // object record, whose data is the Chest State as JSON.
            var saved = JsonUtility.FromJson<SsSaveData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json")));
            Assert.Equal("L1", saved.currentLevelId);
            var state = Assert.Single(Assert.Single(saved.levels).objects);
            // The record's type is the class name, and its version is SaveVersion.
            Assert.Equal(("chest-1", nameof(Chest), 1), (state.id, state.type, state.version));
            Assert.Equal(5, JsonUtility.FromJson<Chest.State>(state.data).coins);

            chest.Coins = 9;
            chest.Label = "";
            // Load overwrites the changed values with the saved ones.
            saveSystem.Load();
            Assert.Equal((5, "gold \"old\""), (chest.Coins, chest.Label));

            chest.Coins = 6;
            // A checkpoint taken at 6 coins brings back 6 after the value changes to 7.
            saveSystem.CreateCheckpoint(false);
            chest.Coins = 7;
            saveSystem.RestoreCheckpoint();
            Assert.Equal(6, chest.Coins);
        }

        [Fact]
        public void ASecondSaveableWithTheSameIdThrowsUntilTheFirstIsDestroyed()
        {
            Engine.Fresh();
            var saveSystem = new SsSaveSystem();
            var first = NewChest(saveSystem, "chest-1");

            // A second chest bound to chest-1 while the first still exists throws
            // InvalidOperationException.
            var error = Assert.Throws<InvalidOperationException>(() => NewChest(saveSystem, "chest-1"));
            Assert.Contains("Duplicate save ID", error.Message);

            UnityEngine.Object.Destroy(first.gameObject);
            // Object.Destroy takes effect at the end of the frame, so a loop step passes before
            // the id is reused.
            EngineLoop.Step();
            NewChest(saveSystem, "chest-1");
        }
    }
}
