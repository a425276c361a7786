namespace ConfigData
{
    /// <summary>
    /// One map camera config row: the camera's distance from its target and its angles in degrees.
    /// </summary>
    public class camera_config
    {
        public int id;
        public float distance;
        public float pitch;
        public float yaw;
    }
}
