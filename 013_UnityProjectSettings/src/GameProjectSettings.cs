using System.Collections.Generic;

namespace Unity.ProjectSettings
{
    public static class GameLayers
    {
        /// <summary>
        /// Each name must match a layer defined in the editor exactly, including case, or
        /// NameToLayer returns -1.
        /// </summary>
        public const string CameraIgnore       = "CameraIgnore";
        public const string CameraObstacles    = "CameraObstacles";
        public const string Unit               = "Unit";
        public const string BodyPart           = "BodyPart";
        public const string Interactable       = "Interactable";
        public const string Selectable         = "Selectable";

        /// <summary>
        /// Code decorator to make sure models from other projects that refer to these layers are not broken
        /// but the actual settings can be modified in Unity Editor
        /// </summary>
        public static readonly List<string> LayersToRegister = new()
        {
            CameraIgnore,
            CameraObstacles,
            Unit,
            BodyPart,
            Interactable,
            Selectable
        };
        
        /// <summary>
        /// Returns the layer index for this layer name
        /// </summary>
        public static int GetCameraIgnoreLayer() => UnityEngine.LayerMask.NameToLayer(CameraIgnore);
        /// <summary>
        /// Returns the layer index for this layer name
        /// </summary>
        public static int GetBodyPartLayer()     => UnityEngine.LayerMask.NameToLayer(BodyPart);
        /// <summary>
        /// Returns the layer index for this layer name
        /// </summary>
        public static int GetInteractableLayer() => UnityEngine.LayerMask.NameToLayer(Interactable);
        /// <summary>
        /// Returns the layer index for this layer name
        /// </summary>
        public static int GetSelectableLayer()   => UnityEngine.LayerMask.NameToLayer(Selectable);
    }

    /// <summary>
    /// Returns the same list instances each time, so anything that casts back to List and edits
    /// them changes what every later caller registers.
    /// </summary>
    public sealed class GameProjectSettingsProvider : Solbetor.Core.ITaltaLorGameLayerProvider, Solbetor.Core.ITaltaLorGameTagProvider
    {
        /// <summary>
        /// The framework receives the live static list, not a copy.
        /// </summary>
        public IEnumerable<string> GetLayerNames() => GameLayers.LayersToRegister;
        public IEnumerable<string> GetTagNames()   => GameTags  .TagsToRegister;
    }
    
    /// <summary>
    /// Several names repeat those in GameLayers, but tags and layers are separate editor settings,
    /// so each list must be kept in step with its own setting.
    /// </summary>
    public static class GameTags
    {
        /// <summary>
        /// A tag that is not defined in the editor makes tag comparisons throw at runtime, so each
        /// name here needs registering.
        /// </summary>
        public const string CameraIgnore  = "CameraIgnore";
        public const string Unit          = "Unit";
        public const string Entity        = "Entity";
        public const string BodyPart      = "BodyPart";
        public const string Interactable  = "Interactable";
        public const string Selectable    = "Selectable";

        /// <summary>
        /// Code decorator to make sure models from other projects that refer to these tags are not broken
        /// but the actual settings can be modified in Unity Editor
        /// </summary>
        public static readonly List<string> TagsToRegister = new()
        {
            CameraIgnore,
            Unit,
            Entity,
            BodyPart,
            Interactable,
            Selectable
        };
    }
}
