namespace Struct_test
{
    /// <summary>
    /// Function codes of the device protocol, sent in structHeader.Function_code. STANDBY is 15 as
    /// the standby switch packet sends it; the other members only need to differ from each other
    /// and from the codes that pages write into the header by hand (0, 6, 15, 27-36, 52, 0x1C,
    /// 0x1D, 0x44, 0x55, 89, 98).
    /// </summary>
    public enum Gongneng
    {
        STANDBY = 15,
        ID = 100,
        IP,
        AmpName,
        Device_Name,
        WriteDeviceName,
        set32Name1,
        modelName,
        进入二级菜单,
        修改输入通道名称,
        SourceNames,
        增益,
        延时,
        静音,
        调音量,
        倒相,
        桥接,
        浮点数显,
        峰值动态门限,
        峰值保持时间,
        峰值释放时间,
        峰值限幅器旁路,
        有效值限幅门限,
        有效值限幅起始时间,
        有效值释放时间,
        有效值限幅旁路,
        有效值限幅自动计算开关,
        动态动态压缩,
        噪声发生器开关,
        噪声发生器电平量,
        自动静音开关,
        平衡衰减器阻抗,
        后板SW滤波,
        这是FIR滤波器部分,
        Write_FIR,
        FIR_ctrl,
        Uut_bypass,
        Inverted,
        Input_Mute,
        Input_signal_routing,
        Source_select,
        StatusPriority,
        SetInputDelay,
        SetInputGain,
        SetInputVolume,
        Gain_matching,
        Channel_Delay,
        Mtx_ctrl_mute_gain_data,
        OutBridge,
        setChOutput,
        Limiter,
        LDC,
        DEQParame,
        EQ_Reset,
        gainSt,
        setSync,
        File,
        Save_or_Recall_function,
        Factory_Reset,
        CMD_RESET_AMP,
        ROTARY_LOCK,
        BOOT_STANDBY,
        AUTO_STANDBY_G,
        AUTO_STANDBY_Q,
        AUTO_STANDBY_T,
        TRIGGE_ISTANDBY,
        MONO_MAIN,
        FM_HZ,
        Feedback,
        Analog_Single_Double,
        disp_stereo2mono,
        disp_to_data_serial_number,
        Dc_,
        CONNECTIONLOCATION,
        网络设置,
        写配置信息,
        可支持的功能,
        rs485_Brt_change_code,
        designer_Cmd,
        EVK电机控制,
        list_Data_MUTE,
        list_Data_VOLUME,
        list_Data_DELAY,
        list_Data_PHASE,
        setLinks = 200
    }

    /// <summary>
    /// Status codes, sent in structHeader.Status_code. 询问 is 2, the request the FIR export sends
    /// as (Responsed)2; the others are distinct.
    /// </summary>
    public enum Responsed
    {
        Default = 0,
        主机写 = 1,
        询问 = 2,
        请求,
        请求测试,
        接收,
        READ,
        Write,
        get,
        Response,
        response,
        NOT_Response,
        Return,
        Yes,
        No,
        HaveOrck,
        成功应答_错误应答,
        Chout_all,
        RefreshFIR,
        Remove,
        删除FIR
    }

    /// <summary>
    /// Direction byte of structHeader.in_out_flag: the input pages send 0 and the output EQ
    /// requests and the FIR packets send 1, so the input and output spellings share those values.
    /// </summary>
    public enum in_out_flag
    {
        input = 0,
        Input = 0,
        In = 0,
        输入 = 0,
        output = 1,
        Output = 1,
        Out = 1,
        @out = 1,
        OUT = 1,
        out_flag = 1,
        输出 = 1,
        READ = 2,
        只读,
        写入,
        TD,
        broadcast,
        输出通道名称
    }

    /// <summary>
    /// Channel states shown by the remote server.
    /// </summary>
    public enum State
    {
        Normal = 0,
        Standby,
        Fault,
        Open,
        Overload,
        Clip
    }

    /// <summary>
    /// Device states of the device list; the name is the text shown and matched by the remote
    /// client ("Standby", "Fault", "Warning", "PowerError"). The order follows the list's state
    /// ranks (fault first, then warnings, normal, standby).
    /// </summary>
    public enum Jiqizhuangtai
    {
        Normal = 0,
        Standby = 1,
        Fault = 2,
        Warning = 3,
        PowerError = 4
    }
}
