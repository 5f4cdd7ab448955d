using UnityEngine;
using Solbetor.Core;
using Solbetor.ExtInput;

namespace Solbetor.ExtCamera
{
    [RequireComponent(typeof(YuCaCameraManager))]
    public sealed class YuCaCameraManagerInput : TaltaLorMonoBehaviour, IYuInInputControllable
    {
        [SerializeField] bool _isInputEnabled = true;

        YuCaCameraManager _cameraManager;

        public YuInPlayerInput Input => YuInInput.PlayerDefault;
        public bool IsInputEnabled { get => _isInputEnabled; set => _isInputEnabled = value; }

        void Awake()
        {
            _cameraManager = GetComponent<YuCaCameraManager>();
        }

        void Update()
        {
            if (!IsMouseOverGameView()) return;
            if (!_isInputEnabled) return;

            _cameraManager.CameraSwitchViewAimDefault(Input.IsAimCameraHold);
        }

        void LateUpdate()
        {
            if (!IsMouseOverGameView()) return;
            if (!_isInputEnabled) return;

            _cameraManager.LateTick(new YuCaCameraIntent
            {
                LookVector = Input.LookVector,
                ZoomAxis = Input.ZoomAxis,
                IsAimHold = Input.IsAimCameraHold
            }, Time.deltaTime);
        }

        bool IsMouseOverGameView()
        {
#if UNITY_EDITOR
            var gameViews = Resources.FindObjectsOfTypeAll<UnityEditor.EditorWindow>();
            foreach (var gameView in gameViews)
            {
                if (!gameView.GetType().ToString().Equals("UnityEditor.GameView")) continue;

                var mousePosn = gameView.GetType().GetProperty("mousePosition").GetGetMethod(true)
                    .Invoke(gameView, null);
                if (mousePosn is Vector2 vector2 &&
                    gameView.position.Contains(vector2)) return true;
            }

            return false;
#else
            return true;
#endif
        }
    }
}
