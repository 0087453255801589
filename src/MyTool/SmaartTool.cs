/*
 * Connects to a measurement server over TCP on a background thread, collects the measurement names
 * it reports into SmaartListBoxs, and draws the checked ones as two polylines on a WPF canvas.
 * ConnectSmaart parses the chosen "host:port", ends any earlier session and starts run on a new
 * thread. run picks the protocol from SmaartAPI_versions. V8 reads binary packets with readV8; any
 * other value sends JSON requests, polls every 200 ms through requestTimer and reads the JSON
 * stream with readSuite. Both readers post each result to the canvas dispatcher, so getItem and
 * drawTrace run on the UI thread. DisconnectSmaart closes the shared client, which ends the
 * reader's blocking read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Newtonsoft.Json;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// Client of the measurement program Smaart. It connects over TCP to the address the user
    /// picks ("host:port"), lists the measurements it reports in SmaartListBoxs, and draws the
    /// trace of the checked ones on the EQ canvas: magnitude as polyline, phase as
    /// polyline_phase. "Smaart Suite" speaks the JSON requests and responses of
    /// SmaartJsonRequestClass/SmaartJsonReceiveClass; "SmaartV8" sends the packets laid out as
    /// SmaartClass, with SmaartJsonAllStringClass as their parameters.
    /// </summary>
    public class SmaartTool
    {
        /// <summary>
        /// Version value that selects the binary packet protocol in run; any other value of
        /// SmaartAPI_versions uses the JSON requests.
        /// </summary>
        public const string V8 = "SmaartV8";

        /// <summary>
        /// Items offered in the address box; SearchIPList only appends addresses that are not
        /// already in it.
        /// </summary>
        public ObservableCollection<string> newremoteIPs = new ObservableCollection<string>();
        /// <summary>
        /// Bound list of measurements, filled by getItem; each entry's Magnidude and Phase flags
        /// decide what requestData asks for and what drawTrace plots.
        /// </summary>
        public ObservableCollection<SmaartListBoxClass> SmaartListBoxs = new ObservableCollection<SmaartListBoxClass>();
        public Polyline polyline = new Polyline();
        public Polyline polyline_phase = new Polyline();
        /// <summary>
        /// Read once by ConnectSmaart, so changing it while connected takes effect only at the next
        /// ConnectSmaart.
        /// </summary>
        public string SmaartAPI_versions = "";

        // Addresses connected to before, offered again in every window.
        static List<string> usedAddresses = new List<string>();

        Canvas canvas;
        /// <summary>
        /// Socket of the current session, shared by the UI thread (DisconnectSmaart), the timer
        /// (send) and the reader thread; run compares it to its own TcpClient to tell a deliberate
        /// close from a failure.
        /// </summary>
        TcpClient client;
        Thread readThread;
        /// <summary>
        /// Fires requestData every 200 ms on a thread-pool thread in JSON mode; it is never created
        /// in V8 mode.
        /// </summary>
        Timer requestTimer;
        /// <summary>
        /// Incremented atomically by send, so each JSON request carries a new number starting at 1.
        /// </summary>
        int sequenceNumber;

        /// <summary>
        /// Only styles the two traces; addPloylines puts them on the canvas later, when they are
        /// first needed.
        /// </summary>
        public SmaartTool(Canvas canvas)
        {
            this.canvas = canvas;
            polyline.StrokeThickness = 1.5;
            polyline_phase.StrokeThickness = 1;
            polyline.Stroke = Brushes.LimeGreen;
            polyline_phase.Stroke = Brushes.OrangeRed;
            // The traces take no mouse input, so clicks on them reach the canvas instead.
            polyline.IsHitTestVisible = false;
            polyline_phase.IsHitTestVisible = false;
        }

        #region 画布
        /// <summary>
        /// The traces move to another canvas (the EQ page of another channel).
        /// </summary>
        public void SetCanvas(Canvas canvas)
        {
            this.canvas = canvas;
            // The Parent checks in addPloylines skip a trace that is still attached elsewhere, so
            // the caller must first detach the traces from the old canvas with remove_ploylines,
            // or they stay where they were.
            addPloylines();
        }

        public void remove_ploylines(Canvas canvas)
        {
            canvas.Children.Remove(polyline);
            canvas.Children.Remove(polyline_phase);
        }

        void addPloylines()
        {
            if (canvas == null)
                return;
            // Inserting at index 0 keeps both traces behind the canvas's other children; phase
            // goes in first, so afterwards magnitude is child 0 and the phase trace, drawn after
            // it, lies on top.
            if (polyline_phase.Parent == null)
                canvas.Children.Insert(0, polyline_phase);
            if (polyline.Parent == null)
                canvas.Children.Insert(0, polyline);
        }

        /// <summary>
        /// Scale of the EQ graph: 20 Hz to 20 kHz over three decades of the width, ±24 dB and
        /// ±180° over the height.
        /// </summary>
        void drawTrace(float[] freqs, float[] mags, float[] phases, SmaartListBoxClass item)
        {
            addPloylines();
            // Uses the laid-out size, so a canvas that has not been measured yet gives 0 and every
            // point collapses to (0,0).
            double w = canvas.ActualWidth;
            double h = canvas.ActualHeight;
            PointCollection pm = new PointCollection();
            PointCollection pp = new PointCollection();
            for (int i = 0; i < freqs.Length; i++)
            {
                // Skipped points still advance i, so mags[i] and phases[i] stay paired with
                // freqs[i].
                if (freqs[i] < 20 || freqs[i] > 20000)
                    continue;
                // One decade takes a third of the width: 20 Hz gives x = 0, 200 Hz gives w/3, 20
                // kHz gives w.
                double x = (Math.Log10(freqs[i]) - Math.Log10(20)) * w / 3;
                // 0 dB sits at mid-height with h/48 per dB, so ±24 dB reach the edges; with h =
                // 480, +6 dB gives y = 240 - 60 = 180, and values beyond ±24 dB fall off the
                // canvas.
                if (item.Magnidude && mags != null && i < mags.Length)
                    pm.Add(new Point(x, h / 2 - mags[i] * h / 48));
                if (item.Phase && phases != null && i < phases.Length)
                {
                    double phase = phases[i];
                    if (item.Inverted)
                        phase = phase > 0 ? phase - 180 : phase + 180;
                    // h/360 per degree, with +180° at the top edge and -180° at the bottom.
                    pp.Add(new Point(x, h / 2 - phase * h / 360));
                }
            }
            // Both point sets are replaced on each call. The plot therefore shows only the
            // measurement drawn last, and a trace whose flag is cleared comes out empty.
            polyline.Points = pm;
            polyline_phase.Points = pp;
        }
        #endregion

        #region 地址与连接
        /// <summary>
        /// Fills the address list: the address typed into the box ("host:port") and the ones
        /// connected to before.
        /// </summary>
        public void SearchIPList(ComboBox cb)
        {
            // Editable so a new host:port can be typed; the typed text is remembered only when
            // parseAddress accepts it.
            cb.IsEditable = true;
            string typed = cb.Text.Trim();
            if (parseAddress(typed, out string host, out int port) && !usedAddresses.Contains(typed))
                usedAddresses.Add(typed);
            // usedAddresses is static, so an address typed for one tool is offered in every other
            // tool's list too.
            foreach (string address in usedAddresses)
            {
                if (!newremoteIPs.Contains(address))
                    newremoteIPs.Add(address);
            }
        }

        static bool parseAddress(string address, out string host, out int port)
        {
            host = null;
            port = 0;
            // Splits at the last colon, and i < 1 rejects both a missing colon and an empty host.
            // Example: "a:4000" gives host "a" and port 4000, while ":4000" and "a:0" fail.
            int i = address.LastIndexOf(':');
            if (i < 1)
                return false;
            host = address.Substring(0, i);
            // Only ports 1 to 65535 are accepted.
            return int.TryParse(address.Substring(i + 1), out port) && port > 0 && port < 65536;
        }

        public void ConnectSmaart(ComboBox cb)
        {
            // Closing the earlier socket first makes the earlier reader thread end when its read
            // fails.
            DisconnectSmaart();
            // The selected list item wins over the typed text; an address that does not parse
            // makes the call do nothing, with no message.
            string address = (cb.SelectedItem ?? cb.Text).ToString();
            if (!parseAddress(address, out string host, out int port))
                return;
            // Copied into a local so the thread keeps the version chosen at connect time.
            string version = SmaartAPI_versions;
            readThread = new Thread(() => run(host, port, version));
            // A background thread, so an open connection does not keep the process alive at exit.
            readThread.IsBackground = true;
            readThread.Start();
        }

        public void DisconnectSmaart()
        {
            // The timer goes first so polling stops; send reads client into a local and returns
            // when it is null.
            if (requestTimer != null)
            {
                requestTimer.Dispose();
                requestTimer = null;
            }
            if (client != null)
            {
                // Closing ends the reader thread's blocking read with an exception; once client no
                // longer equals that thread's socket, run treats the exception as a deliberate
                // close and shows nothing.
                client.Close();
                client = null;
            }
            readThread = null;
        }

        public void ClearSmaartListBoxs()
        {
            SmaartListBoxs.Clear();
            // Empty point sets clear both traces, but the polylines stay on the canvas.
            polyline.Points = new PointCollection();
            polyline_phase.Points = new PointCollection();
        }

        void run(string host, int port, string version)
        {
            TcpClient tcp = new TcpClient();
            try
            {
                // Published before Connect so DisconnectSmaart can close it at any stage.
                client = tcp;
                tcp.Connect(host, port);
                if (version == V8)
                {
                    readV8(tcp.GetStream());
                }
                else
                {
                    // JSON mode asks once for the measurement list, then starts polling for data
                    // after 200 ms; requestTimer is set only after that first request has been
                    // written.
                    send(new SmaartJsonRequestClass { action = "get", target = "measurements" });
                    requestTimer = new Timer(o => requestData(), null, 200, 200);
                    readSuite(tcp.GetStream());
                }
            }
            catch (Exception ex)
            {
                // A close by DisconnectSmaart ends the read with an exception too; only a
                // failure of the open connection is shown.
                if (client == tcp)
                {
                    // The reader thread may not touch the UI, so the message is posted to the
                    // application dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => MainWindow.TipMessage(1, "Smaart: " + ex.Message)));
                }
            }
            finally
            {
                // Also closes the socket when the read ends normally, for example when the server
                // closes the stream and readSuite returns.
                tcp.Close();
            }
        }
        #endregion

        #region Smaart Suite
        void send(SmaartJsonRequestClass request)
        {
            // Reads the shared field once, so a concurrent DisconnectSmaart cannot null it between
            // the check and the write.
            TcpClient tcp = client;
            if (tcp == null)
                return;
            request.sequenceNumber = Interlocked.Increment(ref sequenceNumber);
            byte[] bs = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));
            // The lock keeps requests from the connecting thread and from timer ticks from
            // interleaving; each request is one serialized JSON object with no separator after it.
            lock (this)
            {
                tcp.GetStream().Write(bs, 0, bs.Length);
            }
        }

        /// <summary>
        /// Asks for the data of the measurements whose magnitude or phase is shown.
        /// </summary>
        void requestData()
        {
            List<string> names = new List<string>();
            // Invoke blocks the timer thread until the UI thread has copied the names, because
            // SmaartListBoxs is a UI-bound collection.
            canvas.Dispatcher.Invoke(() =>
            {
                names = SmaartListBoxs.Where(item => item.Magnidude || item.Phase).Select(item => item.Name).ToList();
            });
            try
            {
                foreach (string name in names)
                {
                    // One request per shown measurement on each tick; with nothing checked,
                    // nothing is sent.
                    send(new SmaartJsonRequestClass { action = "get", target = name });
                }
            }
            catch (Exception)
            {
                // A failed write ends the session the same way a user disconnect does, so the
                // reader also stops without a message.
                DisconnectSmaart();
            }
        }

        void readSuite(Stream stream)
        {
            JsonTextReader reader = new JsonTextReader(new StreamReader(stream, Encoding.UTF8));
            // Lets one reader consume back-to-back JSON objects from the stream.
            reader.SupportMultipleContent = true;
            JsonSerializer serializer = new JsonSerializer();
            // Read returns false at end of stream, which lets run finish normally.
            while (reader.Read())
            {
                SmaartJsonReceiveClass receive = serializer.Deserialize<SmaartJsonReceiveClass>(reader);
                if (receive == null || receive.response == null)
                    continue;
                // Posted without waiting, so the reader goes straight back to the socket.
                canvas.Dispatcher.BeginInvoke(new Action(() => showResponse(receive.response)));
            }
        }

        void showResponse(SmaartJsonResponsesClass response)
        {
            // List responses only add new names; a data response also carries measurementName and
            // data.
            addMeasurements(response.spectrumMeasurements);
            addMeasurements(response.transferFunctionMeasurements);
            if (response.measurementName == null || response.data == null)
                return;
            SmaartListBoxClass item = getItem(response.measurementName);
            // Each point is frequency, magnitude, then phase when the measurement has one.
            float[] freqs = response.data.Select(p => p.Count > 0 ? p[0] : 0).ToArray();
            // A missing column becomes 0, so a measurement without phase draws a flat 0° line when
            // its Phase flag is checked.
            float[] mags = response.data.Select(p => p.Count > 1 ? p[1] : 0).ToArray();
            float[] phases = response.data.Select(p => p.Count > 2 ? p[2] : 0).ToArray();
            drawTrace(freqs, mags, phases, item);
        }

        void addMeasurements(List<Dictionary<string, object>> measurements)
        {
            if (measurements == null)
                return;
            foreach (Dictionary<string, object> m in measurements)
            {
                object name;
                // Entries without a name are skipped; getItem is called here only to add names
                // that are new.
                if (m.TryGetValue("measurementName", out name) && name != null)
                    getItem(name.ToString());
            }
        }
        #endregion

        #region SmaartV8
        /// <summary>
        /// Reads the packets of SmaartClass: a header of eight numbers, the JSON parameters, then
        /// the frequency, magnitude, phase and coherence buffers (type, size in bytes, floats).
        /// </summary>
        void readV8(Stream stream)
        {
            // BinaryReader reads little-endian values and blocks until their bytes arrive; a
            // closed stream makes it throw, which is the only way this endless loop ends.
            BinaryReader reader = new BinaryReader(stream);
            while (true)
            {
                SmaartClass packet = new SmaartClass();
                packet.Signature = reader.ReadUInt32();
                packet.Packet_Size = reader.ReadUInt32();
                packet.Message_Hdr_Version = reader.ReadInt32();
                packet.API_Version = reader.ReadInt32();
                packet.Message_ID = reader.ReadInt32();
                packet.Command_ID = reader.ReadInt32();
                packet.Error_Code = reader.ReadInt32();
                packet.Params_Size = reader.ReadUInt32();
                // Params_Size bytes of UTF-8 text, with trailing NUL characters removed.
                packet.Params = Encoding.UTF8.GetString(reader.ReadBytes((int)packet.Params_Size)).TrimEnd('\0');
                packet.Num_Data_Buffers = reader.ReadUInt32();
                List<float[]> buffers = new List<float[]>();
                for (int i = 0; i < packet.Num_Data_Buffers; i++)
                {
                    // The buffer type is read and discarded; buffers are assigned by their
                    // position.
                    reader.ReadInt32();
                    uint size = reader.ReadUInt32();
                    // The size is in bytes at four per float, so 4096 bytes give 1024 values.
                    float[] data = new float[size / 4];
                    for (int j = 0; j < data.Length; j++)
                    {
                        data[j] = reader.ReadSingle();
                    }
                    buffers.Add(data);
                }
                if (buffers.Count > 0) packet.DataFreqs = buffers[0];
                if (buffers.Count > 1) packet.DataMags = buffers[1];
                if (buffers.Count > 2) packet.DataPhases = buffers[2];
                if (buffers.Count > 3) packet.DataCoherences = buffers[3];
                // Packets with an error or no parameters are skipped only after all their buffers
                // have been read, so the next read starts at the next header.
                if (packet.Error_Code != 0 || packet.Params == "")
                    continue;
                SmaartJsonAllStringClass param = JsonConvert.DeserializeObject<SmaartJsonAllStringClass>(packet.Params);
                if (param == null || param.Meas == null)
                    continue;
                // packet and param are new on each loop pass, so the posted closure draws this
                // packet's data.
                canvas.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SmaartListBoxClass item = getItem(param.Meas);
                    if (packet.DataFreqs != null)
                        drawTrace(packet.DataFreqs, packet.DataMags, packet.DataPhases, item);
                }));
            }
        }
        #endregion

        /// <summary>
        /// The list entry of a measurement; a new name adds one, and the first one shows its
        /// magnitude.
        /// </summary>
        SmaartListBoxClass getItem(string name)
        {
            // Names are compared exactly, including case.
            SmaartListBoxClass item = SmaartListBoxs.FirstOrDefault(i => i.Name == name);
            if (item == null)
            {
                // Only the first entry starts with its magnitude shown; later entries start
                // hidden.
                item = new SmaartListBoxClass { Name = name, Magnidude = SmaartListBoxs.Count == 0 };
                // Colors come from the trace brushes so the list matches the plot.
                item.Magnidude_Color = polyline.Stroke;
                item.Phase_Color = polyline_phase.Stroke;
                SmaartListBoxs.Add(item);
            }
            return item;
        }
    }
}
