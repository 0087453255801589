namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The functions of the all-device control table. The values are the class ids of
    /// UniversalControlPage's radio buttons (0 mute, 1 delay, 2 volume).
    /// </summary>
    public class Universal_Item
    {
        public enum FunctionClass
        {
            静音 = 0,
            延时 = 1,
            音量 = 2
        }
    }
}
