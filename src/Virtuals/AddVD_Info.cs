namespace 上位机控制程序1.Virtuals {
    class AddVD_Info {
        /// <summary>
        /// 型号
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// 流量
        /// </summary>
        public string Flow { get; set; }
        /// <summary>
        /// 最大增益
        /// </summary>
        public int MaxGain { get; set; }
        /// <summary>
        /// 输入线长
        /// </summary>
        public int InTD { get; set; }
        /// <summary>
        /// 输出线长
        /// </summary>
        public int OutTD { get; set; }
        /// <summary>
        /// 传输模式
        /// </summary>
        public int LineMode { get; set; }
        /// <summary>
        /// 虚拟设备添加信息
        /// </summary>
        /// <param name="model">型号</param>
        /// <param name="flow">流量</param>
        /// <param name="maxGain">最大增益</param>
        /// <param name="td">线长</param>
        public AddVD_Info(string model, string flow, int maxGain, int td, int linmode) {
            // The single line-length value is used for both input and output, so InTD always
            // equals OutTD for objects built this way.
            setAddVD_Info(model, flow, maxGain, td, td, linmode);
        }

        /// <summary>
        /// Use this overload when input and output line lengths differ.
        /// </summary>
        public AddVD_Info(string model, string flow, int maxGain, int inTd, int outTd, int linmode) {
            setAddVD_Info(model, flow, maxGain, inTd, outTd, linmode);
        }

        /// <summary>
        /// Both constructors route through here so every property is set in one place and neither
        /// overload can leave one unassigned.
        /// </summary>
        private void setAddVD_Info(string model, string flow, int maxGain, int inTd, int outTd, int linmode) {
            Model = model;
            Flow = flow;
            MaxGain = maxGain;
            InTD = inTd;
            OutTD = outTd;
            LineMode = linmode;
        }
    }
}
