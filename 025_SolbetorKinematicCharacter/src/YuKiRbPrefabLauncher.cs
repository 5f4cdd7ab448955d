/*
 * Every interval seconds, spawns a copy of a rigidbody prefab at this object's pose, adds
 * launchForce as an instant velocity change along forward, and destroys it destroyTimer seconds
 * later.
 */
using UnityEngine;

namespace Solbetor.Kinematic.Character
{
    public class YuKiRbPrefabLauncher : MonoBehaviour
    {
        public Rigidbody prefabToLaunch;
        //values
        public float launchForce = 10f;
        public float interval = 1f;
        public float destroyTimer = 2f;
        
        private float _timer;

        private void Awake()
        {
            // Starting the countdown at interval delays the first launch by one full interval.
            _timer = interval;
        }

        private void Update()
        {
            _timer -= Time.deltaTime;

            if (_timer <= 0)
            {
                // Resetting rather than adding drops the overshoot, so one long frame gives one
                // launch: interval 1 and a 1.5 s frame spawn once and set the timer back to 1.
                _timer = interval;
                CreatePrefab();
            }
        }

        private void CreatePrefab()
        {
            var objInstance = Instantiate(prefabToLaunch, transform.position, transform.rotation);

            // VelocityChange ignores mass, so every instance gains launchForce units per second
            // along forward.
            objInstance.AddForce(transform.forward * launchForce, ForceMode.VelocityChange);

            Destroy(objInstance.gameObject, destroyTimer);
        }

    }
}
