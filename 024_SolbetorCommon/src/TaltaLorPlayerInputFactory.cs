/*
 * Builds PlayerInput components on new GameObjects parented under the given transform. The simple
 * form assigns the actions asset and switches notifications to C# events. The full form also sets
 * the starting action map and turns off automatic scheme switching, so devices change only through
 * explicit calls such as ExtSwitchDevice.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace Solbetor.Common
{
    public static class TaltaLorPlayerInputFactory
    {
        /// <summary>
        /// 입력할당기 생성,
        /// 입력 동기화는 Enable로 초기화 권장
        /// 입력 디바이스 할당은 SwitchDevice로 초기화 권장
        /// </summary>
        public static PlayerInput SimpleCreatePlayerInput(string name, Transform parent, InputActionAsset actions)
        {
            var playerGO = new GameObject(name);
            playerGO.transform.SetParent(parent);
            var input = playerGO.AddComponent<PlayerInput>();
            input.actions = actions;
            input.notificationBehavior = PlayerNotifications.InvokeCSharpEvents;
            
            return input;
        }

        public static PlayerInput CreatePlayerInput(string name, Transform parent, InputActionAsset actions, string actionMap)
        {
            var input = SimpleCreatePlayerInput(name, parent, actions);
            input.defaultActionMap = actionMap;
            input.neverAutoSwitchControlSchemes = true; //입력 조작 스위칭 방지
            return input;
        }
    }
}
