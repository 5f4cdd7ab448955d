/*
 * Serializable settings groups for obstacle avoidance, lens, rotation, third-person follow and
 * zoom, with field initializers as their defaults. Rotation and zoom settings have Clone, which
 * builds a new instance, and Apply, which copies another instance's values into this one in place.
 * Holders that keep a long-lived instance, such as YuCaCameraRuntimeView, can therefore refresh
 * values without swapping references.
 */
using System;
using UnityEngine;

namespace Solbetor.ExtCamera
{
    #region 타입 __ YuCaAvoidObstacleSettings

    [Serializable]
    public class YuCaAvoidObstacleSettings
    {
        public bool       enabled                 = true;
        /// <summary>
        /// A mask value of 1 selects only layer 0.
        /// </summary>
        public LayerMask  collisionFilter         = 1;
        public string     ignoreTag               = "Player";
        public float      cameraRadius            = 0.2f;
        public float      dampingIntoCollision    = 0.75f;
        public float      dampingFromCollision    = 0.75f;
    }

    #endregion

    #region 타입 __ YuCaLensSettings

    [Serializable]
    public class YuCaLensSettings
    {
        public float fieldOfView = 60f;
    }

    #endregion
    
    #region 타입 __ YuCaRotationSettings

    [Serializable]
    public class YuCaRotationSettings
    {
        /// <summary>
        /// When disabled, look input is ignored by both the runtime view and the tracking-target
        /// sub.
        /// </summary>
        public bool  enabled            = true;
        public bool  invertYaw;
        public float defaultYawAngle    = 0f;

        public bool  invertPitch;
        /// <summary>
        /// Pitch limits in degrees clamp every pitch the view and sub store; positive pitch looks
        /// down.
        /// </summary>
        public float maxPitchAngle         = 80f;
        /// <summary>
        /// Starting pitch after a config change, clamped into [minPitchAngle, maxPitchAngle].
        /// </summary>
        public float defaultPitchAngle     = 20f;
        public float minPitchAngle         = -80f;

        /// <summary>
        /// Feeds factor = 1 - exp(-sharpness * dt). In the sub's unbind blend, a value of 0 or
        /// below snaps at once.
        /// </summary>
        public float rotationSharpness    = 20f;

        /// <summary>
        /// Copies all eight fields into a new instance; Apply below copies the same eight in place.
        /// </summary>
        public YuCaRotationSettings Clone() => new YuCaRotationSettings
        {
            enabled               = enabled,
            invertYaw             = invertYaw,
            defaultYawAngle       = defaultYawAngle,
            invertPitch           = invertPitch,
            defaultPitchAngle     = defaultPitchAngle,
            minPitchAngle         = minPitchAngle,
            maxPitchAngle         = maxPitchAngle,
            rotationSharpness     = rotationSharpness,
        };

        public void Apply(YuCaRotationSettings from)
        {
            enabled           = from.enabled;
            invertYaw         = from.invertYaw;
            defaultYawAngle   = from.defaultYawAngle;
            invertPitch       = from.invertPitch;
            defaultPitchAngle = from.defaultPitchAngle;
            minPitchAngle     = from.minPitchAngle;
            maxPitchAngle     = from.maxPitchAngle;
            rotationSharpness = from.rotationSharpness;
        }
    }

    #endregion

    #region 타입 __ YuCaThirdPersonFollowSettings

    [Serializable]
    public class YuCaThirdPersonFollowSettings
    {
        public float                   verticalArmLength;
        public YuCaAvoidObstacleSettings avoidObstacles;
        public Vector3                 damping = new Vector3(1, 1, 1);
        public Vector3                 shoulderOffset = new Vector3(0, 0, 0);
        /// <summary>
        /// Range limits inspector input to 0..1, with 0.5 as the midpoint default.
        /// </summary>
        [Range(0, 1)]
        public float                  cameraSide = 0.5f;
    }

    #endregion

    #region 타입 __ YuCaZoomSettings

    [Serializable]
    public class YuCaZoomSettings
    {
        public bool  enabled                      = true;
        /// <summary>
        /// Defaults to true, so positive zoom input shortens the distance in UpdateZoomHandle.
        /// </summary>
        public bool  invertZoom = true;
        public float minDistance                  = 1f;
        /// <summary>
        /// Start distance after a config change, clamped into [minDistance, maxDistance].
        /// </summary>
        public float defaultDistance              = 12f;
        public float maxDistance                  = 20f;
        public float distanceMovementSpeed        = 5f;
        /// <summary>
        /// Easing rate of the current distance toward the target. distanceMovementSpeed is instead
        /// the distance change per unit of zoom input.
        /// </summary>
        public float distanceMovementSharpness    = 10f;

        /// <summary>
        /// Copies all seven fields into a new instance; Apply below copies the same seven in place.
        /// </summary>
        public YuCaZoomSettings Clone() => new YuCaZoomSettings
        {
            enabled                   = enabled,
            invertZoom                = invertZoom,
            defaultDistance           =defaultDistance,
            minDistance               = minDistance,
            maxDistance               = maxDistance,
            distanceMovementSpeed     = distanceMovementSpeed,
            distanceMovementSharpness = distanceMovementSharpness,
        };

        public void Apply(YuCaZoomSettings from)
        {
            enabled                   = from.enabled;
            invertZoom                = from.invertZoom;
            defaultDistance           = from.defaultDistance;
            minDistance               = from.minDistance;
            maxDistance               = from.maxDistance;
            distanceMovementSpeed     = from.distanceMovementSpeed;
            distanceMovementSharpness = from.distanceMovementSharpness;
        }
    }

    #endregion

}
