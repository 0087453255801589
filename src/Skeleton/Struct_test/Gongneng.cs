// Compile-only declaration of a type still to be written (see shared/PLAN.md: src/Skeleton).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Windows.Shapes;

namespace Struct_test
{
    public enum Gongneng
    {
        AUTO_STANDBY_G, AUTO_STANDBY_Q, AUTO_STANDBY_T, AmpName, Analog_Single_Double, BOOT_STANDBY, CMD_RESET_AMP, CONNECTIONLOCATION, Channel_Delay, DEQParame, Dc_, Device_Name, EQ_Reset, EVK电机控制, FIR_ctrl, FM_HZ, Factory_Reset, Feedback, File, Gain_matching, ID, IP, Input_Mute, Input_signal_routing, Inverted, LDC, Limiter, MONO_MAIN, Mtx_ctrl_mute_gain_data, OutBridge, ROTARY_LOCK, STANDBY, Save_or_Recall_function, SetInputDelay, SetInputGain, SetInputVolume, SourceNames, Source_select, StatusPriority, TRIGGE_ISTANDBY, Uut_bypass, WriteDeviceName, Write_FIR, designer_Cmd, disp_stereo2mono, disp_to_data_serial_number, gainSt, list_Data_DELAY, list_Data_MUTE, list_Data_PHASE, list_Data_VOLUME, modelName, rs485_Brt_change_code, set32Name1, setChOutput, setSync, 修改输入通道名称, 倒相, 写配置信息, 动态动态压缩, 可支持的功能, 后板SW滤波, 噪声发生器开关, 噪声发生器电平量, 增益, 峰值保持时间, 峰值动态门限, 峰值释放时间, 峰值限幅器旁路, 平衡衰减器阻抗, 延时, 有效值释放时间, 有效值限幅旁路, 有效值限幅自动计算开关, 有效值限幅起始时间, 有效值限幅门限, 桥接, 浮点数显, 网络设置, 自动静音开关, 调音量, 这是FIR滤波器部分, 进入二级菜单, 静音
    }
}
