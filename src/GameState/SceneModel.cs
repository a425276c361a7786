using System.Collections.Generic;

namespace GameState
{
    /// <summary>
    /// Scene data held for the map, such as camera configs by camera id.
    /// </summary>
    public class SceneModel
    {
        public class CameraConfigTable
        {
            public Dictionary<int, ConfigData.camera_config> Data = new Dictionary<int, ConfigData.camera_config>();
        }

        public CameraConfigTable cameraConfig = new CameraConfigTable();
    }
}
