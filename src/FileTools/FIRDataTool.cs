/*
 * Designs, applies and converts FIR filters. CalcFIR convolves a sample series with a stored tap
 * list. getEQdotList reads equalizer points from a byte buffer; IIR2FIR and EQ_dot2FIR sample
 * their combined gain and phase, and getFIRCoefficients turns those samples into Hanning-windowed
 * taps through an inverse DFT sum. A second path, used by FIRCoeffsChange, builds a minimum-phase
 * spectrum with the cepstrum method on the power-of-two FFT and turns it back into taps. Taps are
 * saved or loaded as text through file dialogs, and the pole, all-pass phase and unwrapping
 * helpers work on the same phase data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Drawing;
using System.Windows.Media.Animation;
using System.Numerics;
using System.Linq;
using System.Runtime.InteropServices;

namespace 上位机控制程序1.FileTools
{
	class FIRDataTool
	{
		/// <summary>
		/// Added to every product in the autocorrelation of GetAllpassPoles, so r[i] grows by
		/// (n−i)·1e-12 and r[0] stays positive even for all-zero taps.
		/// </summary>
		private const double Epsilon = 1e-12;

		/// <summary>
		/// Taps read in order by CalcFIR, with tap 0 applied to the current sample; must be set
		/// before CalcFIR runs.
		/// </summary>
		public List<double> filterParameters{get; set;}

		public void setFilterFIR(List<double> parameters)
		{
			// Stores the caller's list reference, so later edits to that list change the results
			// of later CalcFIR calls.
			this.filterParameters = parameters;
		}

		/// <summary>
		/// 默认今天输入的引用都不为空
		/// </summary>
		public double[] CalcFIR(double[] dataSerial)
		{
			// Direct convolution that treats samples before the start as zero: while n is below
			// the tap count only terms with i ≤ n are summed. Example: taps [0.5, 0.5] and data
			// [2, 4, 6] give [1, 3, 5].
			int nlen = dataSerial.Length;
			int hlen = this.filterParameters.Count;
			double[] resultSerial = new double[nlen];
			for (int n = 0; n < nlen; n++)
			{
				double num = 0d;
				if (n < hlen)
				{
					for (int i = 0; i <= n; i++)
					{
						num += filterParameters[i] * dataSerial[n - i];
					}
				}
				else
				{
					for (int i = 0; i < hlen; i++)
					{
						num += filterParameters[i] * dataSerial[n - i];
					}
				}
				resultSerial[n] = num;
			}
			return resultSerial;
		}

		/// <summary>
		/// Same zero-history convolution as CalcFIR on arrays; terms where i − j would fall before
		/// the start are skipped, and the taps are visited from the last one down.
		/// </summary>
		private static double[] FIR(double[] b, double[] x)
		{
			int M = b.Length;
			int n = x.Length;
			double[] y = new double[n];
			for (int i = 0; i < n; i++)
			{
				double sum = 0;

				for (int j = M - 1; j >= 0; j--)
				{
					if (i - j >= 0)
					{
						sum += b[j] * x[i - j];
					}
				}
				y[i] = sum;
			}
			return y;
		}


		public static void IFFT(Complex[] x)
		{
			// Computes the inverse transform in place with the forward FFT, using
			// conj(FFT(conj(x))) / n.
			int n = x.Length;
			// conjugate the complex numbers
			for (int i = 0; i < n; i++)
			{
				x[i] = Complex.Conjugate(x[i]);
			}

			// forward fft
			FFT(x);

			// conjugate the complex numbers again
			for (int i = 0; i < n; i++)
			{
				x[i] = Complex.Conjugate(x[i]);
				// scale the numbers
				x[i] = x[i] / n;
			}
		}

		public static void FFT(Complex[] data)
		{
			// Recursive radix-2 transform in place: copies even and odd indexes into halves,
			// transforms each, then combines them with the twiddle e^(−2πik/n); lengths 0 and 1
			// return unchanged.
			int n = data.Length;
			if (n <= 1)
				return;

			Complex[] even = new Complex[n / 2];
			Complex[] odd = new Complex[n / 2];
			for (int i = 0; i < n / 2; i++)
			{
				even[i] = data[2 * i];
				odd[i] = data[2 * i + 1];
			}
			FFT(even);
			FFT(odd);

			for (int i = 0; i < n / 2; i++)
			{
				//注意 旋转因子 W
				Complex t = Complex.Exp(-2 * Math.PI * i / n * Complex.ImaginaryOne) * odd[i];
				// Bins k and k + n/2 share the same twiddle product with opposite sign.
				data[i] = even[i] + t;
				data[i + n / 2] = even[i] - t;
			}
		}

		public static Complex[] getFrequencyResponse(double[] Magnitudes,double[] Phases)
		{
			// Pairs each magnitude with the phase in radians at the same index; Phases must be at
			// least as long as Magnitudes.
			int length = Magnitudes.Length;
			Complex[] frequencyResponse = new Complex[length];

			for (int i=0;i< length; i++)
			{
				frequencyResponse[i] = Complex.FromPolarCoordinates(Magnitudes[i], Phases[i]);
			}
			return frequencyResponse;
		}


		/// <summary>
		/// 将频谱转化为时域数据
		/// </summary>
		public static double[] getFIRCoefficients(Complex[] frequencyResponse, int FIRLength)
		{
			int fftLength = frequencyResponse.Length;
			// Integer division: 10240 bins and 512 taps give 10240/512·2 = 40, so f = i/20480.
			// Whenever fftLength is a multiple of FIRLength, f = i/(2·fftLength), and bin j is
			// weighted as angular frequency j·π/fftLength, spanning 0 to π.
			int upSampling = fftLength / FIRLength * 2;
			double[] FIRs = new double[FIRLength];
			int fftlen = FIRLength >> 1;
			double f;
			Complex sum;

			// Each tap is the real part of the one-sided sum of bins times e^(2πi·f·j), divided by
			// the bin count.
			for (int i = 0; i < FIRLength; i++)
			{
				f = (double)i / (double)FIRLength / (double)upSampling;
				sum = Complex.Zero;
				for (int j = 0; j < fftLength; j++)
				{
					sum += frequencyResponse[j] * Complex.Exp(2d * Math.PI * f * j * Complex.ImaginaryOne);
				}
				// Circular shift by half the length centres the response peak: taps 0..fftlen−1 go
				// to the second half, so with 512 taps tap 0 lands at index 256.
				if (i < fftlen)
				{
					FIRs[fftlen + i] = sum.Real / (double)fftLength;
				}
				else
				{
					FIRs[i - fftlen] = sum.Real / (double)fftLength;
				}
			}

			// The Hanning taper is zero at both ends, so the first and last taps become zero.
			double[] win = Hanning(FIRLength);
			for (int i = 0; i < FIRLength; i++)
			{
				FIRs[i] *= win[i];
			}
			return FIRs;
		}


		public static double[] getFIRCoefficients(double[] Magnitudes, double[] Phases, int FIRLength)
		{
			// Builds the complex spectrum from polar samples, then turns it into FIRLength taps.
			Complex[] frequencyResponse = FIRDataTool.getFrequencyResponse(Magnitudes, Phases);
			double[] FIRs = FIRDataTool.getFIRCoefficients(frequencyResponse, FIRLength);
			return FIRs;
		}

		public static double[] Rectangle(int len)
		{
			double[] win = new double[len];
			for (int i = 0; i < len; i++)
			{
				win[i] = 1;
			}
			return win;
		}

		public static double[] Bartlett(int len)
		{
			// Triangle over len − 1 points: rising for i < len/2 and falling after. With len 5
			// this gives [0, 0.5, 1, 0.5, 0].
			double len1 = len - 1;
			double[] window = new double[len];
			for (int i = 0; i < len; i++)
			{
				if (i < (len / 2))
					window[i] = (2 * i) / (len1);
				else
					window[i] = (2.0 - (2 * i) / (len1));
			}
			return window;
		}

		/// <summary>
		/// Hamming window generator
		/// </summary>
		public static double[] Hamming(int len)
		{
			// Periodic form dividing by len: len 4 gives [0.08, 0.54, 1.0, 0.54].
			double[] win = new double[len];

			for (int n = 0; n < len; n++)
				win[n] = 0.54 - 0.46 * Math.Cos(2 * Math.PI * n / len);

			return win;
		}

		/// <summary>
		/// Hanning window generator
		/// </summary>
		public static double[] Hanning(int len)
		{
			// Symmetric form over len − 1: len 5 gives [0, 0.5, 1, 0.5, 0]; with len 1 the angle
			// is 0/0, so the sample is NaN.
			double[] win = new double[len];

			for (int n = 0; n < len; n++)
				win[n] = 0.5 * (1.0 - Math.Cos((2.0 * Math.PI * n) / (len - 1)));

			return win;
		}

		/// <summary>
		/// Blackman window generator
		/// </summary>
		public static double[] Blackman(int len)
		{
			// Periodic form over len; sample 0 is 0.42 − 0.5 + 0.08 = 0.
			double[] win = new double[len];

			for (int n = 0; n < len; n++)
				win[n] = 0.42 - 0.5 * Math.Cos(2.0 * Math.PI * n / len)
						+ 0.08 * Math.Cos(4.0 * Math.PI * n / len);

			return win;
		}

		/// <summary>
		/// Kaiser window generator
		/// </summary>
		public static double[] Kaiser(int len, double alpha)
		{
			// Each sample is I0(alpha·sqrt(1 − t²)) / I0(alpha), with t running from −1 to 1
			// across the window. This gives 1 at the centre and 1/I0(alpha) at both ends, and the
			// values pass through float precision.
			double[] win = new double[len];
			double beta;

			beta = BesselI0(alpha); /** normalization factor */

			for (int n = 0; n < len; n++)
			{
				win[n] = (float)(BesselI0(alpha * Math.Sqrt(1.0 - Math.Pow(2.0 * n / (len - 1) - 1.0, 2.0))) / beta);
			}

			return win;
		}

		/// <summary>
		/// Besseli0 function
		/// </summary>
		private static double BesselI0(double x)
		{
			// Sums Σ (x²/4)^k / (k!)²: denom multiplies in y² before y increments, so it holds
			// (k!)² at term k. The loop stops once a term is at most 1e-9; for x = 0 the first
			// term is 0 and the result is 1.
			double sum = 1.0;
			double y = 1.0;
			double denom = 1.0;
			double e = 1.0;
			double numer = 1.0;
			double t = 1.0E-9;

			do
			{
				denom *= y * y;
				y += 1;
				numer *= x * x / 4;
				e = numer / denom;
				sum += e;
			} while (e > t);

			return sum;
		}


		public static List<EQ_dot> getEQdotList(byte[] bs)
		{
			//获取滤波器参数
			Struct_test.filter_data[] filter_datas = null;
			// The layout is chosen only by an exact byte length matching one of the two struct
			// sizes; any other length leaves filter_datas null and the method returns null.
			if (bs.Length == Marshal.SizeOf(typeof(Struct_test.input_filter_data)))
			{
				Struct_test.input_filter_data data1 = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(bs, typeof(Struct_test.input_filter_data));

				filter_datas = data1.input;

			}
			else if (bs.Length == Marshal.SizeOf(typeof(Struct_test.filter_data_7)))
			{
				Struct_test.filter_data_7 data = (Struct_test.filter_data_7)UDP_tool.BytesToStuct(bs, typeof(Struct_test.filter_data_7));
				filter_datas = data.filter;
			}

			if (filter_datas == null)
			{
				return null;
			}


			List<EQ_dot> eQ_Dots_List = new List<EQ_dot>();
			for (int i = 0; i < filter_datas.Length; i++)
			{

				// Each point receives its frequency together with its index i.
				EQ_dot dot_ = new EQ_dot((double)filter_datas[i].f_freq.freq_datas, i);

				// The first point gets DotType 1 and the last gets DotType 2; in a one-point list
				// only DotType 1 is set, because the first test wins.
				if (i == 0)
				{
					dot_.DotType = 1;
				}
				else if (i == filter_datas.Length-1)
				{
					dot_.DotType = 2;
				}
				dot_.Q = filter_datas[i].f_Q.Q_datas;
				dot_.Gain = filter_datas[i].f_boost.boost_datas;
				int type = filter_datas[i].f_Type.type_datas;
				// A negative code marks a disabled point and stores the type as −type − 1: −1
				// becomes type 0 and −3 becomes type 2.
				if (type < 0)
				{
					dot_.IsEnabled = false;
					type = -type - 1;
				}
				else
				{
					dot_.IsEnabled = true;
				}
				dot_.Type = type;
				eQ_Dots_List.Add(dot_);
			}
			return eQ_Dots_List;
		}





		public static void IIR2FIR(List<EQ_dot> EQData)
		{

			// 10240 points at 24000 Hz give a spacing of 2.34375 Hz; the 0.0001 offset puts the
			// first sample at about 0.00023 Hz instead of exactly 0.
			int IRLength = 10240;


			double angle = 0;
			double Gain = 0;
			double Fs =24000;
			double f = Fs / IRLength;
			double[] Magnitudes = new double[IRLength];
			double[] Phases = new double[IRLength];

			for (int i = 0; i < IRLength; i++)
			{
				double freq = (i + 0.0001) * f;
				angle = 0;
				Gain = 0;
				// The per-point dB gains and phases are summed, then 10^(dB/20) makes the gain
				// linear; for example, 6 dB becomes about 1.995.
				for (int i1 = 0; i1 < EQData.Count; i1++)
				{
					angle += EQData[i1].getPhase_X(freq);
					Gain += EQData[i1].getdB_X(freq);
				}
				Gain = Math.Pow(10,Gain/20);

				// Samples where either value is NaN keep 0 in both arrays.
				if (!double.IsNaN(Gain)&&!double.IsNaN(angle))
				{
					// The phase goes into the array named Magnitudes and the linear gain into
					// Phases. The call below passes Phases first, so getFIRCoefficients receives
					// the gain as magnitude and the angle as phase.
					Magnitudes[i] = angle;
					Phases[i] = Gain;
				}
			}

			// 512 taps from 10240 bins give upSampling 40, and the taps are handed straight to the
			// save dialog of WriteFIRfile.
			double[] FIRs = FIRDataTool.getFIRCoefficients(Phases,Magnitudes,512);
			WriteFIRfile(FIRs);



		}

		public static double[] EQ_dot2FIR(EQ_dot eqDot)
		{
			// Same sampling for a single point with 1024 bins at a 23.4375 Hz spacing; with 512
			// taps, upSampling is 1024/512·2 = 4.
			int IRLength = 1024;

			double angle = 0;
			double Gain = 0;
			double Fs = 24000;
			double f = Fs / IRLength;
			double[] Magnitudes = new double[IRLength];
			double[] Phases = new double[IRLength];

			for (int i = 0; i < IRLength; i++)
			{
				double freq = (i + 0.0001) * f;
				angle = eqDot.getPhase_X(freq);
					Gain = eqDot.getdB_X(freq);
				Gain = Math.Pow(10, Gain / 20);

				if (!double.IsNaN(Gain) && !double.IsNaN(angle))
				{
					Magnitudes[i] = angle;
					Phases[i] = Gain;
				}
			}
			return FIRDataTool.getFIRCoefficients(Phases, Magnitudes, 512);
		}


		public static void WriteFIRfile(double[] FIRs)
		{
			SaveFileDialog openFileDialog = new SaveFileDialog();
			openFileDialog.Title = "Save FIR Files";
			openFileDialog.DefaultExt = "txt";
			openFileDialog.Filter = "(*.txt)|*.txt";
			openFileDialog.FilterIndex = 1;
			openFileDialog.RestoreDirectory = true;
			// Any exception from the dialog or the write is caught and discarded, so the method
			// returns normally either way.
			try
			{

				// Nothing is written unless the dialog returns true.
				if ((bool)openFileDialog.ShowDialog())
				{


					// OpenOrCreate keeps an existing file, so SetLength(0) truncates it first;
					// without that, a shorter tap list would leave old lines at the end.
					using (FileStream fs = new FileStream(openFileDialog.FileName, FileMode.OpenOrCreate))
					{
						fs.SetLength(0);
					   using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
						{
							foreach (double d in FIRs)
							{
								// Each tap is narrowed to float and written one per line in the
								// current culture's number format.
								float d1 = (float)d;
								sw.WriteLine(d1);
							}
							sw.Close();
						}
					}

				}
			}
			catch
			{

			}
		}

		public static void ReadFIR_file(out double[] FIR_Datas, out string firName)
		{
			// Both outputs are null when the dialog is cancelled or reading throws; on success
			// firName is the file name minus its last extension.
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "(*.xls,*.text,*.csv)|*.xls;*.txt;*.csv";
			if (openFileDialog.ShowDialog() == true)
			{
				try
				{
					using(StreamReader sr = new StreamReader(openFileDialog.FileName, Encoding.Default))
                    {
						string name = openFileDialog.SafeFileName;
						List<float> FIR_s = new List<float>();

						float f = 2;

						string str;
						int index = 0;
						while ((str = sr.ReadLine()) != null)
						{
							// Each line keeps the text after its last space, or otherwise after
							// its first comma: "1 0.25" and "3,0.25" both yield "0.25". Lines that
							// then fail float.TryParse are skipped.
							if (str.LastIndexOf(" ") > -1)
							{
								str = str.Substring(str.LastIndexOf(" ") + 1, str.Length - (str.LastIndexOf(" ") + 1));
							}
							else
							{
								if (str.IndexOf(",") > -1)
								{
									str = str.Substring(str.IndexOf(",") + 1, str.Length - (str.IndexOf(",") + 1));
								}
							}
							if (float.TryParse(str, out f))
							{
								index++;
								FIR_s.Add(f);
							}
						}

						// The parsed floats are copied into a double array of the same count.
						FIR_Datas = new double[FIR_s.Count];
						for (int i = 0; i < FIR_s.Count; i++)
						{
							if (i >= FIR_Datas.Length)
							{
								break;
							}
							FIR_Datas[i] = FIR_s[i];
						}
						// "coef.v2.txt" gives "coef.v2"; a name without a dot makes Remove throw,
						// and the catch turns that into null outputs.
						firName = name.Remove(name.LastIndexOf("."));
						return;

					}
				}
				catch (Exception ex1)
				{
					
				}
			}
			firName = null;
			FIR_Datas = null;
		}

		public static void FIRCoefficients_Extracton(double[] fir)
		{
			// Keeps the even-indexed taps and halves the length: [a, b, c, d, e] gives [a, c],
			// because an unpaired last tap is dropped. The result goes to the save dialog.
			double[] fir2 = new double[fir.Length / 2];
			int index = 0;
			for (int i = 0; i + 1 < fir.Length; i+=2)
			{
				fir2[index] = fir[i];
				index++;
			}
			FIRDataTool.WriteFIRfile(fir2);
		}


		public static void FIRCoefficients_Average(double[] fir)
		{
			// Averages each adjacent pair: [1, 3, 5, 7] gives [2, 6], and an unpaired last tap is
			// dropped.
			double[] fir2 = new double[fir.Length / 2];
			int index = 0;
			for (int i = 0; i + 1 < fir.Length; i += 2)
			{
				fir2[index] = (fir[i] + fir[i + 1]) / 2.0f;
				index++;
			}
			FIRDataTool.WriteFIRfile(fir2);
		}

		/// <summary>
		/// 快速傅里叶
		/// </summary>
		/// <param name="buffer">源复数</param>
		/// <param name="inverse">快速傅里叶逆变换</param>
		public static void FFT(Complex[] buffer, bool inverse)
		{
			//快速确保数组长度为2的幂
			int n = buffer.Length;
			// n & (n − 1) clears the lowest set bit, so the result is zero only for powers of two
			// and for 0, which then transforms nothing.
			if ((n & (n - 1)) != 0)
				throw new ArgumentException("Length must be power of 2");

			//对数组中的值按照要求进行取反
			for (int i = 1, j = 0; i < n; i++)
			{
				// j is a bit-reversed counter, advanced by flipping bits from the top down until
				// one turns on. For n = 8 it takes the values 4, 2, 6 at i = 1, 2, 3, so positions
				// 1↔4 and 3↔6 swap; the i < j test swaps each pair only once.
				for (int bit = n >> 1; ((j ^= bit) & bit) == 0; bit >>= 1) ;

				if (i < j)
				{
					Complex temp = buffer[i];
					buffer[i] = buffer[j];
					buffer[j] = temp;
				}
			}

			//算法结构中的 外嵌循环 加上  分查之外的步骤 的表现方式， 即1/2 -> 1/4 -> 1/8....
			for (int len = 2; len <= n; len <<= 1)
			{
				// Each stage merges blocks of size len; the angle is positive for the inverse and
				// negative for the forward transform.
				double ang = 2 * Math.PI / len * (inverse ? 1 : -1);
				//蝶型操作中需要预先定义的旋转因子, 2表示两点的DFT的旋转因子
				Complex wlen = new Complex(Math.Cos(ang), Math.Sin(ang));

				for (int i = 0; i < n; i += len)
				{
					Complex w = Complex.One;

					// w steps through wlen^j, the twiddle for offset j inside the block.
					for (int j = 0; j < len / 2; j++)
					{
						Complex u = buffer[i + j];
						Complex v = buffer[i + j + len / 2] * w;
						buffer[i + j] = u + v;
						buffer[i + j + len / 2] = u - v;
						w *= wlen;
					}
				}
			}

			//逆变换要 除以 采样长度 插值
			if (inverse)
			{
				// Dividing by n makes a forward pass followed by an inverse pass return the input.
				for (int i = 0; i < n; i++)
				{
					buffer[i] /= n;
				}
			}
		}

		/// <summary>
		/// Array.Resize pads with zeros up to fftSize, or truncates longer input; fftSize must be a
		/// power of two, or FFT throws.
		/// </summary>
		private static Complex[] ComputeFFT(double[] input,int fftSize)
		{
			// 转换为复数数组
			Complex[] fftResult = input.Select(x => new Complex(x, 0)).ToArray();

			// 补零
			Array.Resize(ref fftResult, fftSize);

			// 执行FFT
			FFT(fftResult,false);
			return fftResult;
		}

		/// <summary>
		/// Without padding, the input length itself must be a power of two; only the phase of each
		/// bin is returned.
		/// </summary>
		private static double[] ComputeFFT1(double[] input)
		{
			// 转换为复数数组
			Complex[] fftResult = input.Select(x => new Complex(x, 0)).ToArray();

			// 执行FFT
			FFT(fftResult,false);
			
			return fftResult.Select(x => x.Phase).ToArray();
		}

		public static bool IsLinearPhase(double[] coeffs)
		{
			// Null, empty or even-length input fails at once; otherwise mirror symmetry within
			// 1e-6 is required, so [1, 2, 1] passes and [1, 2, 2, 1] fails on length.
			if (coeffs == null || coeffs.Length == 0) return false;

			// 必须是奇数长度（严格线性相位需要对称中心点）
			if (coeffs.Length % 2 != 1) return false;

			int center = coeffs.Length / 2;
			const double tol = 1e-6; // 根据精度需求调整

			for (int i = 0; i < center; i++)
			{
				if (Math.Abs(coeffs[i] - coeffs[coeffs.Length - 1 - i]) > tol)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Cepstrum method: log magnitude, inverse FFT to the cepstrum, fold the negative-time half
		/// onto the positive half, forward FFT, then exp. The result keeps the magnitude and has
		/// minimum phase.
		/// </summary>
		public static double[] GetMinPhaseResponse(double[] firCoeffs, int fftSize = 1024)
		{
			// 1. 计算FFT
			Complex[] fftResult = ComputeFFT(firCoeffs, fftSize);

			// 2. 计算对数幅度谱
			double[] logMagnitude = fftResult.Select(c =>
											Math.Log(c.Magnitude + double.Epsilon)).ToArray();

			// 3. 执行希尔伯特变换（频域卷积）
			Complex[] analytic = logMagnitude.Select(x => new Complex(x, 0)).ToArray();
			// In the log above, adding double.Epsilon turns a zero magnitude into about −744.4
			// instead of negative infinity and leaves nonzero magnitudes unchanged.
			FFT(analytic,true);

			// 应用希尔伯特变换核
			for (int i = 1; i < analytic.Length / 2; i++)
				analytic[i] *= new Complex(2, 0);
			// Bins 1..n/2−1 were doubled and these upper bins are cleared, while bins 0 and n/2
			// keep their values.
			for (int i = analytic.Length / 2 + 1; i < analytic.Length; i++)
				analytic[i] = Complex.Zero;

			// Atan2 on the exponentiated bins returns phases wrapped to (−π, π]; UnwrapPhase can
			// make them continuous.
			FFT(analytic, false);

			// 4. 复指数运算
			Complex[] resultExp = analytic.Select(c => Complex.Exp(c)).ToArray();

			// 5. 返回相位（弧度值）
			return resultExp.Select(c => Math.Atan2(c.Imaginary, c.Real)).ToArray();
		}

		/// <summary>
		/// Same steps as GetMinPhaseResponse, but returns the complex minimum-phase spectrum of
		/// fftSize bins instead of its phase.
		/// </summary>
		public static Complex[] GetMinPhaseResponse1(double[] firCoeffs, int fftSize = 1024)
		{
			// 1. 计算FFT
			Complex[] fftResult = ComputeFFT(firCoeffs, fftSize);

			// 2. 计算对数幅度谱
			double[] logMagnitude = fftResult.Select(c =>
											Math.Log(c.Magnitude + double.Epsilon)).ToArray();
			// 3. 执行希尔伯特变换（频域卷积）
			Complex[] analytic = logMagnitude.Select(x => new Complex(x, 0)).ToArray();
			FFT(analytic, true);

			// 应用希尔伯特变换核
			for (int i = 1; i < analytic.Length / 2; i++)
				analytic[i] *= new Complex(2, 0);
			for (int i = analytic.Length / 2 + 1; i < analytic.Length; i++)
				analytic[i] = Complex.Zero;

			FFT(analytic, false);

			// 4. 复指数运算
			Complex[] resultExp = analytic.Select(c => Complex.Exp(c)).ToArray();

			return resultExp;
		}
		public static Complex[] GetAllpassPoles(double[] firCoeffs)
		{
			// 1. 计算自相关函数
			double[] r = new double[firCoeffs.Length];
			// r[i] is the sum of x[j]·x[j + i] over the overlap, for lags 0 to n − 1.
			for (int i = 0; i < firCoeffs.Length; i++)
			{
				for (int j = 0; j < firCoeffs.Length - i; j++)
				{
					r[i] += firCoeffs[j] * firCoeffs[j + i] + Epsilon;
				}
			}


			// 2. Levinson-Durbin递归求解预测系数
			int order = firCoeffs.Length - 1;
			// Levinson-Durbin: each step forms the reflection coefficient from the current error,
			// updates a from a copy of the previous coefficients, and scales err by (1 − k²).
			double[] a = new double[order + 1];
			a[0] = 1;
			double err = r[0];
			for (int k = 1; k <= order; k++)
			{
				double[] prev = (double[])a.Clone();
				double sum = 0;
				for (int i = 0; i < k; i++)
				{
					sum -= a[i] * r[k - i];
				}
				// Divides by the prediction error, which is updated after every step.
				sum /= err;
				for (int i = 0; i <= k; i++)
				{
					a[i] += sum * prev[k - i];
				}
				err *= (1 - sum * sum);
			}

			// 3. 求解多项式根
			var temp = FindRoots(a.Reverse().ToArray());
			var temp1 = temp.Where(root => root.Magnitude < 1);
			return temp1.ToArray();

		}

		public static double[] CalcAllpassPhase(Complex[] poles, int resolution)
		{
			double[] rawPhase = new double[resolution];
			double[] a_LastPhase = new double[resolution];
			double CumActualPhase = 0.0;
			// 4. 计算全通相位
			for (int k = 0; k < resolution; k++)
			{
				// !!! 设置 角频率 / 点间距 / -> 数字域 !!!
				double w = Math.PI * k / resolution;
				// With an empty poles array, every point stays 0.
				Complex phase = Complex.Zero;
				foreach (var p in poles)
				{
					Complex exp = Complex.Exp(new Complex(0, w));
					// Each pole contributes (e^(jw) − p) / (1 − p̄·e^(jw)), and the imaginary part
					// of the summed logs adds the principal phase of every factor.
					Complex term = (exp - p) / (1 - Complex.Conjugate(p) * exp);
					phase += Complex.Log(term);
				}

				{
					{
						// 下面的算法大概是将相位解卷绕后去除常数的方法
						if (k>0)
						{
							double CmpReal = phase.Imaginary;
							// The new value moves by multiples of 2π until it lies within π of the
							// previous stored point, and the step is added to a running total.
							double Diff = CmpReal - a_LastPhase[k - 1]; // 计算相邻相位点差分

							// 解卷绕 !!! 模2*pi 差值应该在 +pi/-pi 之间 !!!
							while (Diff > Math.PI)
							{
								CmpReal -= 2 * Math.PI;
								Diff = CmpReal - a_LastPhase[k - 1];
							}
							while (Diff < -Math.PI)
							{
								CmpReal += 2 * Math.PI;
								Diff = CmpReal - a_LastPhase[k - 1];
							}

							// 去除常数
							CumActualPhase += Diff;
							rawPhase[k] = CumActualPhase;
						}
						else
						{
							rawPhase[k] = phase.Imaginary;
						}
						a_LastPhase[k] = rawPhase[k];
					}
				}
			}
			return rawPhase;
		}

		public static double[] GetCascadedPhaseResponse(double[] firCoeffs, int resolution = 4096)
		{
			// resolution becomes the FFT size, so it must be a power of two, or FFT throws
			// ArgumentException.
			if (IsLinearPhase(firCoeffs))
			{
				return GetMinPhaseResponse(firCoeffs, resolution);
			}
			else
			{

				double[] minPhase = GetMinPhaseResponse(firCoeffs, resolution);
				return minPhase;
			}
		}

		/// <summary>
		/// 计算多项式的根（ Durand-Kerner方法 ）
		/// </summary>
		public static Complex[] FindRoots(double[] coefficients,
										double tolerance = 1e-10,
										int maxIterations = 1000)
		{
			// 输入校验
			int n = coefficients.Length - 1;
			// coefficients[i] multiplies x^i, so the degree is Length − 1, and at least two
			// coefficients are required.
			if (n < 1) throw new ArgumentException("多项式次数必须≥1");

			// 标准化多项式（确保首项为1）
			double leadCoeff = coefficients[n];
			// Dividing by the highest-power coefficient makes the polynomial monic, which the
			// Durand-Kerner update relies on.
			double[] normCoeffs = new double[n + 1];
			for (int i = 0; i <= n; i++)
				normCoeffs[i] = coefficients[i] / leadCoeff;

			// 初始化候选根（合理分布在单位圆附近）
			Complex[] roots = new Complex[n];
			double angleStep = 2 * Math.PI / n;
			for (int i = 0; i < n; i++)
			{
				// 生成更精确的初始猜测
				double magnitude = 1.0 + 0.1 * (i % 3 - 1);
				roots[i] = Complex.FromPolarCoordinates(magnitude, angleStep * i);
			}

			// 迭代求根（Durand-Kerner方法）
			for (int iter = 0; iter < maxIterations; iter++)
			{
				// All new estimates are computed from the previous round's roots and replace them
				// together after the loop.
				Complex[] newRoots = new Complex[n];
				bool converged = true;

				for (int i = 0; i < n; i++)
				{
					// 计算当前点处的多项式值
					Complex pValue = EvaluatePolynomial(normCoeffs, roots[i]);

					// 计算分母（与其他点的差的连乘积）
					Complex denominator = Complex.One;
					for (int j = 0; j < n; j++)
					{
						if (i != j)
							denominator *= (roots[i] - roots[j]);
					}

					// 更新根估计
					newRoots[i] = roots[i] - pValue / denominator;

					// 收敛性检查
					if (Complex.Abs(newRoots[i] - roots[i]) > tolerance)
						converged = false;
				}

				// The loop stops early once every root moved by at most tolerance; otherwise the
				// estimates after maxIterations are returned as they stand.
				roots = newRoots;
				if (converged) break;
			}

			return roots;
		}

		// 辅助函数：高效计算多项式（霍纳方法）
		private static Complex EvaluatePolynomial(double[] coefficients, Complex x)
		{
			Complex result = Complex.Zero;
			for (int i = coefficients.Length - 1; i >= 0; i--)
			{
				// Horner's scheme from the highest index: for [c0, c1, c2] it computes (c2·x +
				// c1)·x + c0.
				result = result * x + coefficients[i];
			}
			return result;
		}

		// 相位解卷绕（确保连续性）
		public static double[] UnwrapPhase(double[] wrappedPhase)
		{
			// Each raw sample is compared with the previous raw sample, and the offset shifts by
			// 2π on jumps beyond π: [3.0, −3.0] gives [3.0, about 3.283]. An empty array throws at
			// index 0.
			double[] unwrapped = new double[wrappedPhase.Length];
			double offset = 0.0;
			double prev = wrappedPhase[0];
			unwrapped[0] = prev;

			for (int i = 1; i < wrappedPhase.Length; i++)
			{
				double delta = wrappedPhase[i] - wrappedPhase[i - 1];

				if (delta > Math.PI)
					offset -= 2 * Math.PI;
				else if (delta < -Math.PI)
					offset += 2 * Math.PI;

				unwrapped[i] = wrappedPhase[i] + offset;
			}
			return unwrapped;
		}

		// 归一化相位（确保主值在[-π, π]区间）
		public static double[] NormalizePhase(double[] phase)
		{
			// Shifts each value by whole turns into [−π, π]; for example, 4 becomes 4 − 2π ≈
			// −2.283.
			return phase.Select(p =>
			{
				while (p > Math.PI) p -= 2 * Math.PI;
				while (p < -Math.PI) p += 2 * Math.PI;
				return p;
			}).ToArray();
		}

		public static double[] FIRCoeffsChange(double[] firCoeffs, int cOrder)
		{
			// Keeps the first 2048 of the 4096 minimum-phase bins and turns them into cOrder taps;
			// for cOrder 512, upSampling is 2048/512·2 = 8.
			int FFTResize = 4096;
			var temp = GetMinPhaseResponse1(firCoeffs, FFTResize).Take(FFTResize / 2);
			return getFIRCoefficients(temp.ToArray(), cOrder);
		}
    }
}
