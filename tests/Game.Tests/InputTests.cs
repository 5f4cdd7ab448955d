using Solbetor.ExtInput;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Game.Tests
{
    public class InputTests
    {
        private static YuInPlayerInput Player()
        {
            Engine.Boot();
            Engine.Fresh();
            return YuInInput.PlayerDefault;
        }

        [Fact]
        public void JumpFromTheKeyboardIsDownInItsFrameOnlyAndMoveGivesTheMoveVector()
        {
            var input = Player();
            Assert.True(input.HasKeyboard && input.HasMouse);
            Assert.True(input.IsPlayerInputEnabled);

            Keyboard.current.Press("Jump");
            Keyboard.current.Set("Move", new Vector2(0f, 1f));
            EngineLoop.Step();
            var snapshot = input.GetInputSnapshot();
            Assert.True(input.IsJumpDown);
            Assert.True(snapshot.JumpDown && snapshot.JumpHold);
            Assert.Equal(new Vector2(0f, 1f), input.MoveVector);

            EngineLoop.Step();
            snapshot = input.GetInputSnapshot();
            Assert.False(snapshot.JumpDown);
            Assert.True(snapshot.JumpHold);

            Keyboard.current.Release("Jump");
            EngineLoop.Step();
            Assert.False(input.GetInputSnapshot().JumpHold);
        }
    }
}
