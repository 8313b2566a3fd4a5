// Stand-in for the native engine: the recorder, its player and feedbacks, filters, equalizer, starts and callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// The first stand-in input is a line input (type 2), the second a microphone (type 4);
		// neither is a loopback. -2 (the system's default input) is the first of them.
		internal static readonly int[]		InputDeviceTypes	= { 2, 4 };
		internal static readonly bool[]		InputDeviceLoopback	= { false, false };
		// The bands LoadPresets sets; their gains follow from the preset number.
		internal static readonly float[]	PresetFrequencies	= { 31, 62, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };
		internal const int					UM_RECORDER_SOUNDCLOSED	= 1311;
		internal const int					UM_RECORDING_PERC	= 1210;
		// The session clock ticks every ClockIntervalMs while a recording runs; a finite source
		// advances FinitePercStep percent of its length a tick.
		internal const int					ClockIntervalMs		= 100;
		internal const int					FinitePercStep		= 25;

		internal partial class Recorder
		{
			public short					nPlayerIndex	= -1;
			public short					nLinkedPlayer	= -1;
			public bool						bDiscardSilence;
			public short					nSilenceThreshold;
			public int						nSilenceMinLength;
			public string					strDiscardSilenceLogFile	= "";
			public RECORDING_DESC			recording;
			public RECORDING_AAC_DESC		recordingAac;
			public RECORDING_MP2_DESC		recordingMp2;
			public RECORDING_OPUS_DESC		recordingOpus;
			public RECORDING_AACP_DESC		recordingAacPlus;
			public ENCODING_MODES_DESC		encodingModes;
			public short					nRawBigEndian;
			public int						nAcmCodec, nAcmCodecFormat;
			public readonly Dictionary<Type, object>			configs		= new Dictionary<Type, object>();
			public readonly Dictionary<short, FeedbackWindow>	feedbacks	= new Dictionary<short, FeedbackWindow>();
			// Callbacks registered for this recorder (System.Delegate, called with DynamicInvoke).
			public Delegate					cbRecorderEvents, cbWaveformValueChange, cbSpectralViewStart, cbSpectralViewDone, cbZipPerc;
			// The filter: bFilter false when none is applied.
			public bool						bFilter;
			public short					nFilterName, nFilterType;
			public float					fFilterFreq1, fFilterFreq2, fFilterGain, fFilterTransition;
			public readonly List<EqualizerBand>	eqBands		= new List<EqualizerBand>();
			public bool						bEqEnabled;
			// What the last start records from: a file or device name, a zip entry, a device index or player handle.
			public string					strSource		= "";
			public string					strSourceEntry	= "";
			public int						nSource			= -1;
			public int						nFrequency, nChannels;
			// The session clock while recording, and a finite source's length and percentage reached.
			public System.Windows.Forms.Timer	clock;
			public bool						bFinite;
			public long						nFiniteMs;
			public int						nPerc;
		}

		internal class FeedbackWindow
		{
			public IntPtr					hWnd;
			public bool						bShow;
			public int						nLeft, nTop, nWidth, nHeight;
			public string					strBackPicture	= "";
			public int						hBackPicture;
		}

		internal class EqualizerBand
		{
			public float					fFrequency, fBandwidth, fGain;
		}

		// Engine-wide state.
		internal int						m_nInitInfo;
		internal string						m_strInitInfo		= "";
		internal bool						m_bInternalEncoders;
		internal int						m_hOutputsParent, m_hOutputsCtrl, m_nOutputsTimeout, m_hInputsCtrl;
		internal bool						m_bWaveformSettings2;
		internal bool						m_bRealTimeClockStopped;
		internal IntPtr						m_hCallbackManager;
		internal bool						m_bFeedbacksWithDspFx;
		internal string						m_strTempFolder		= "";
		/// <summary>The folder for temporary files: SetFolderForTempFiles's, else the system's.</summary>
		internal string TempFolder
		{
			get { return m_strTempFolder.Length > 0 ? m_strTempFolder : Path.GetTempPath(); }
		}
		internal readonly short[]			m_nChannelDefault	= new short[InputDeviceNames.Length];
		internal Delegate					m_cbCoreAudio, m_cbDeviceChange, m_cbDownloader;
		internal IntPtr						m_hDownloaderWnd;

		// Helpers ////////////////////////////////

		/// <summary>Calls a registered callback, when there is one, with exactly these arguments.</summary>
		internal static void InvokeCallback(Delegate callback, params object[] args)
		{
			if (callback != null)
				callback.DynamicInvoke(args);
		}

		/// <summary>Runs set on the recorder of the index; ERR_INVALID_INDEX when there is none.</summary>
		private short WithRec(int nIndex, Action<Recorder> set)
		{
			Recorder rec = Rec(nIndex);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			set(rec);
			return Result(ERR_NOERROR);
		}

		/// <summary>An input device as the engine takes it (-2 is the default, the first input), or -1 when outside.</summary>
		private static int InputIndex(int nDevice)
		{
			if (nDevice == -2)
				nDevice = 0;
			return nDevice >= 0 && nDevice < InputDeviceNames.Length ? nDevice : -1;
		}

		private static void CopyFields(object from, object to)
		{
			foreach (FieldInfo field in from.GetType().GetFields())
				field.SetValue(to, field.GetValue(from));
		}

		private short SetConfig(short nIndex, object config)
		{
			if (config == null)
				return Result(ERR_GENERIC);
			object kept = Activator.CreateInstance(config.GetType());
			CopyFields(config, kept);
			return WithRec(nIndex, rec => rec.configs[config.GetType()] = kept);
		}

		private short GetConfig(short nIndex, object config)
		{
			if (config == null)
				return Result(ERR_GENERIC);
			return WithRec(nIndex, rec =>
			{
				object kept;
				if (rec.configs.TryGetValue(config.GetType(), out kept))
					CopyFields(kept, config);
			});
		}

		private short WithFeedback(short nIndex, short nType, Action<FeedbackWindow> set)
		{
			return WithRec(nIndex, rec =>
			{
				FeedbackWindow fb;
				if (!rec.feedbacks.TryGetValue(nType, out fb))
					rec.feedbacks[nType] = fb = new FeedbackWindow();
				set(fb);
			});
		}

		/// <summary>
		/// Begins a start: the recorder keeps its output path(s) (two joined by "|@#|" stay as
		/// given) and source, records from now, and reports UM_RECORDING_START.
		/// </summary>
		internal short BeginStart(short nRecorder, string strOutputPath, string strSource, int nSource, int nFrequency, int nChannels, out Recorder rec)
		{
			rec = Rec(nRecorder);
			if (rec == null || nRecorder >= 1000)
				return Result(ERR_INVALID_INDEX);
			if (rec.nStatus != 0)
				return Result(ERR_NOT_AVAILABLE);
			rec.strOutputPath = strOutputPath ?? "";
			rec.strSource = strSource ?? "";
			rec.strSourceEntry = "";
			rec.nSource = nSource;
			rec.nFrequency = nFrequency;
			rec.nChannels = nChannels;
			rec.nElapsedMs = rec.nMemorySize = 0;
			rec.bFinite = false;
			rec.dtStarted = DateTime.Now;
			rec.nStatus = 1;
			SessionBegins(rec);
			Recorder recRunning = rec;
			StopClock(rec);
			// The stub captures no audio from the source. A Windows Forms timer, which ticks only
			// while a message loop runs on the thread that started it, stands in for the capture
			// that the engine performs.
			rec.clock = new System.Windows.Forms.Timer { Interval = ClockIntervalMs };
			rec.clock.Tick += (sender, e) => ClockTick(nRecorder, recRunning);
			rec.clock.Start();
			Post(rec, UM_RECORDING_START, nRecorder, 0);
			InvokeCallback(rec.cbRecorderEvents, nRecorder, UM_RECORDING_START, 0);
			return Result(ERR_NOERROR);
		}

		/// <summary>
		/// A finite source: the recording runs through nLengthMs on the clock, FinitePercStep percent
		/// a tick, and finishes on its own at 100.
		/// </summary>
		internal static void RunFinite(Recorder rec, long nLengthMs)
		{
			rec.bFinite = true;
			rec.nFiniteMs = nLengthMs;
			rec.nPerc = 0;
		}

		/// <summary>
		/// A tick of the session clock while recording: a live session reports its size, duration and
		/// position, a finite source its percentage; a split session its two sizes; the WAV chunks
		/// whose length has passed are reported saved.
		/// </summary>
		private void ClockTick(short nRecorder, Recorder rec)
		{
			if (rec.nStatus == 0)
				StopClock(rec);
			if (rec.nStatus != 1)
				return;
			if (rec.bFinite)
			{
				// A finite source reaches 100 percent after four ticks (4 × 25), about 400 ms at
				// ClockIntervalMs, however long nFiniteMs is. nFiniteMs only scales the reported
				// nElapsedMs, so the stub's timing does not follow the time the engine takes to
				// record the source.
				rec.nPerc = Math.Min(100, rec.nPerc + FinitePercStep);
				rec.nElapsedMs = rec.nFiniteMs * rec.nPerc / 100;
				Post(rec, UM_RECORDING_PERC, nRecorder, rec.nPerc);
				PostSplitSize(nRecorder, rec);
			}
			else
				ReportProgress(nRecorder, rec);
			ReportChunks(nRecorder, rec, false);
			if (rec.bFinite && rec.nPerc >= 100)
				FinishStart(nRecorder, rec);
		}

		internal static void StopClock(Recorder rec)
		{
			if (rec.clock != null)
				rec.clock.Dispose();
			rec.clock = null;
		}

		/// <summary>
		/// Finishes a recording: it reports the size, duration and position reached, the output is
		/// finalized and the recording stops with success.
		/// </summary>
		internal void FinishStart(short nRecorder, Recorder rec)
		{
			rec.nElapsedMs = rec.DurationMs;
			rec.nStatus = 0;
			StopClock(rec);
			// A recording with no output file is kept in memory.
			if (rec.strOutputPath.Length == 0)
			{
				rec.nMemorySize = rec.SizeBytes;
				rec.nMemoryDurationMs = rec.DurationMs;
			}
			ReportProgress(nRecorder, rec);
			ReportChunks(nRecorder, rec, true);
			Post(rec, UM_REC_FINALIZATION_STARTED, nRecorder, 0);
			Post(rec, UM_REC_FINALIZATION_DONE, nRecorder, ERR_NOERROR);
			Post(rec, UM_RECORDING_STOP, nRecorder, 1);
			InvokeCallback(rec.cbRecorderEvents, nRecorder, UM_RECORDING_STOP, 1);
		}

		// Start and teardown ////////////////////////////////
		public short GetInitInfo(int nInfo, string strInfo)
		{
			m_nInitInfo = nInfo;
			m_strInitInfo = strInfo ?? "";
			return Result(ERR_NOERROR);
		}

		public short RecorderDotNetInit(string strKey)
		{
			return Result(ERR_INVALID_KEY);
		}

		public void EnableInternalEncoders(bool bEnable)
		{
			m_bInternalEncoders = bEnable;
		}

		public short InitOutputsEx(int hWndParent, int hWndCtrl, int nTimeout)
		{
			m_hOutputsParent = hWndParent;
			m_hOutputsCtrl = hWndCtrl;
			m_nOutputsTimeout = nTimeout;
			return Result(ERR_NOERROR);
		}

		public short InitInputsEx(int hWndCtrl)
		{
			m_hInputsCtrl = hWndCtrl;
			return Result(ERR_NOERROR);
		}

		public bool CheckInput(short nInputDevice)
		{
			return nInputDevice >= 0 && nInputDevice < InputDeviceNames.Length;
		}

		public short WaveformAnalyzerEnableSettings2()
		{
			m_bWaveformSettings2 = true;
			return Result(ERR_NOERROR);
		}

		public short AddRecorder(IntPtr hWnd, short nInputDevice)
		{
			if (nInputDevice != -1 && InputIndex(nInputDevice) < 0)
				return Result(ERR_INVALID_INDEX);
			m_recorders.Add(new Recorder { hWnd = hWnd, nInputDevice = nInputDevice });
			Result(ERR_NOERROR);
			return (short)(m_recorders.Count - 1);
		}

		public short GetInputDeviceChannelDefault(short nInputDevice)
		{
			int nDevice = InputIndex(nInputDevice);
			return nDevice < 0 ? Result(ERR_INVALID_INDEX) : m_nChannelDefault[nDevice];
		}

		public short SetInputDeviceChannelDefault(short nInputDevice, short nChannel)
		{
			int nDevice = InputIndex(nInputDevice);
			if (nDevice < 0 || nChannel < 0 || nChannel >= InputChannelNames[nDevice].Length)
				return Result(ERR_INVALID_INDEX);
			m_nChannelDefault[nDevice] = nChannel;
			return Result(ERR_NOERROR);
		}

		/// <summary>The recorder's player answers to the recorder's index + 1000.</summary>
		public short AddPlayerForRecorder(IntPtr hWnd, short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null || nRecorder >= 1000)
				return Result(ERR_INVALID_INDEX);
			rec.nPlayerIndex = (short)(nRecorder + 1000);
			Result(ERR_NOERROR);
			return rec.nPlayerIndex;
		}

		public short LinkRecorderToPlayer(short nRecorder, short nPlayer)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null || rec.nPlayerIndex < 0 || rec.nPlayerIndex != nPlayer)
				return Result(ERR_INVALID_INDEX);
			rec.nLinkedPlayer = nPlayer;
			return Result(ERR_NOERROR);
		}

		public short CallbackManagerCreate(IntPtr hWnd)
		{
			m_hCallbackManager = hWnd;
			return Result(ERR_NOERROR);
		}

		public short StopRealTimeClock()
		{
			m_bRealTimeClockStopped = true;
			return Result(ERR_NOERROR);
		}

		/// <summary>The stand-in creates no graphic bars, so there are none to destroy.</summary>
		public short GraphicBarsDestroyFromCtrl(IntPtr hWndCtrl)
		{
			return Result(ERR_NOERROR);
		}

		public short RemoveAllocatedPlayers(short nFirstPlayer, short nCount)
		{
			for (int i = 0; i < nCount; i++)
			{
				Recorder rec = Rec(nFirstPlayer + i);
				if (rec == null || rec.nPlayerIndex != nFirstPlayer + i)
					return Result(ERR_INVALID_INDEX);
				rec.nPlayerIndex = rec.nLinkedPlayer = -1;
				rec.strLoadedSound = "";
				rec.nLoadedDurationMs = 0;
			}
			return Result(ERR_NOERROR);
		}

		/// <summary>The slot stays (indexes do not shift) but holds nothing: later calls with the index get ERR_INVALID_INDEX.</summary>
		public short RemoveRecorder(short nRecorder)
		{
			if (Rec(nRecorder) == null || nRecorder >= 1000)
				return Result(ERR_INVALID_INDEX);
			m_recorders[nRecorder] = null;
			return Result(ERR_NOERROR);
		}

		public short DotNetExit()
		{
			m_hOutputsParent = m_hOutputsCtrl = m_hInputsCtrl = 0;
			m_hCallbackManager = IntPtr.Zero;
			return Result(ERR_NOERROR);
		}

		// Feedbacks ////////////////////////////////
		public short CreateFeedback(short nIndex, short nType, IntPtr hWnd)
		{
			return WithFeedback(nIndex, nType, fb => fb.hWnd = hWnd);
		}

		public short CreateFeedbackEx(short nIndex, short nType, int hWndParent, int nLeft, int nTop, int nWidth, int nHeight)
		{
			return WithFeedback(nIndex, nType, fb =>
			{
				fb.hWnd = (IntPtr)hWndParent;
				fb.nLeft = nLeft;
				fb.nTop = nTop;
				fb.nWidth = nWidth;
				fb.nHeight = nHeight;
			});
		}

		public short ShowFeedback(short nIndex, short nType, bool bShow)
		{
			return WithFeedback(nIndex, nType, fb => fb.bShow = bShow);
		}

		public short SetFeedbackHwnd(short nIndex, short nType, IntPtr hWnd)
		{
			return WithFeedback(nIndex, nType, fb => fb.hWnd = hWnd);
		}

		public short ResizeFeedback(short nIndex, short nType, uint nWidth, uint nHeight)
		{
			return WithFeedback(nIndex, nType, fb =>
			{
				fb.nWidth = (int)nWidth;
				fb.nHeight = (int)nHeight;
			});
		}

		public short SetFeedbackBackPictureFromFile(short nIndex, short nType, string strPathname)
		{
			if (!File.Exists(strPathname))
				return Result(Rec(nIndex) == null ? ERR_INVALID_INDEX : ERR_FILE_NOT_FOUND);
			return WithFeedback(nIndex, nType, fb => fb.strBackPicture = strPathname);
		}

		public short SetFeedbackBackPictureFromHandle(short nIndex, short nType, int hBitmap)
		{
			return WithFeedback(nIndex, nType, fb => fb.hBackPicture = hBitmap);
		}

		public short GetConfigVuMeter(short nIndex, VU_PARAMS_DESC config) { return GetConfig(nIndex, config); }
		public short GetConfigSpectrum(short nIndex, SPECTR_PARAMS_DESC config) { return GetConfig(nIndex, config); }
		public short GetConfigOscilloscope(short nIndex, OSCILL_PARAMS_DESC config) { return GetConfig(nIndex, config); }
		public short GetConfigWaveform(short nIndex, WAVEFORM_DISPLAY_DESC config) { return GetConfig(nIndex, config); }
		public short SetConfigVuMeter(short nIndex, VU_PARAMS_DESC config) { return SetConfig(nIndex, config); }
		public short SetConfigSpectrum(short nIndex, SPECTR_PARAMS_DESC config) { return SetConfig(nIndex, config); }
		public short SetConfigOscilloscope(short nIndex, OSCILL_PARAMS_DESC config) { return SetConfig(nIndex, config); }
		public short SetConfigWaveform(short nIndex, WAVEFORM_DISPLAY_DESC config) { return SetConfig(nIndex, config); }

		// Recorder settings ////////////////////////////////
		public short GetRecorderStatus(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			return rec == null ? Result(ERR_INVALID_INDEX) : rec.nStatus;
		}

		public short SetRecorderDiscardSilence(short nRecorder, bool bDiscard) { return WithRec(nRecorder, rec => rec.bDiscardSilence = bDiscard); }
		public short SetRecorderDiscardSilenceLogFile(short nRecorder, string strPathname) { return WithRec(nRecorder, rec => rec.strDiscardSilenceLogFile = strPathname ?? ""); }
		public short SetRecorderSilenceThreshold(short nRecorder, short nThreshold) { return WithRec(nRecorder, rec => rec.nSilenceThreshold = nThreshold); }
		public short SetRecorderSilenceMinLength(short nRecorder, int nMinLength) { return WithRec(nRecorder, rec => rec.nSilenceMinLength = nMinLength); }
		public short SetRecordingParameters(short nRecorder, RECORDING_DESC desc) { return WithRec(nRecorder, rec => rec.recording = desc); }
		public short SetRecordingParametersAac(short nRecorder, RECORDING_AAC_DESC desc) { return WithRec(nRecorder, rec => rec.recordingAac = desc); }
		public short SetRecordingParametersMp2(short nRecorder, RECORDING_MP2_DESC desc) { return WithRec(nRecorder, rec => rec.recordingMp2 = desc); }
		public short SetRecordingParametersOpus(short nRecorder, RECORDING_OPUS_DESC desc) { return WithRec(nRecorder, rec => rec.recordingOpus = desc); }
		public short SetRecordingParametersAacPlus(short nRecorder, RECORDING_AACP_DESC desc) { return WithRec(nRecorder, rec => rec.recordingAacPlus = desc); }
		public short SetMiscEncodingModes(short nIndex, ENCODING_MODES_DESC desc) { return WithRec(nIndex, rec => rec.encodingModes = desc); }
		public short SetRawEndianness(short nIndex, short nMustConvert) { return WithRec(nIndex, rec => rec.nRawBigEndian = nMustConvert); }

		public short SetCodecACM(short nIndex, int nCodec, int nFormat)
		{
			return WithRec(nIndex, rec =>
			{
				rec.nAcmCodec = nCodec;
				rec.nAcmCodecFormat = nFormat;
			});
		}

		// Callbacks ////////////////////////////////
		public short CallbackWaveformValueChangeSet(short nIndex, Delegate function) { return WithRec(nIndex, rec => rec.cbWaveformValueChange = function); }
		public short CallbackForRecorderEventsSet(short nRecorder, Delegate function) { return WithRec(nRecorder, rec => rec.cbRecorderEvents = function); }
		public short CallbackForWAnalyzerSpectralViewStartEventsSet(short nIndex, Delegate function) { return WithRec(nIndex, rec => rec.cbSpectralViewStart = function); }
		public short CallbackForWAnalyzerSpectralViewStopEventsSet(short nIndex, Delegate function) { return WithRec(nIndex, rec => rec.cbSpectralViewDone = function); }
		public short CallbackForZipOperationPercSet(short nIndex, Delegate function) { return WithRec(nIndex, rec => rec.cbZipPerc = function); }

		public short CallbackForCoreAudioEventsSet(Delegate function)
		{
			m_cbCoreAudio = function;
			return Result(ERR_NOERROR);
		}

		public short CallbackDeviceChangeSet(Delegate function)
		{
			m_cbDeviceChange = function;
			return Result(ERR_NOERROR);
		}

		public short CallbackForDownloaderEventsParamSet(IntPtr hWnd, Delegate function)
		{
			m_hDownloaderWnd = hWnd;
			m_cbDownloader = function;
			return Result(ERR_NOERROR);
		}

		// Filter ////////////////////////////////
		public short FilterApplyRecorder(short nRecorder, short nFilterName, short nFilterType, float fFrequency1, float fFrequency2, float fGain, float fTransitionTime)
		{
			return WithRec(nRecorder, rec =>
			{
				rec.bFilter = true;
				rec.nFilterName = nFilterName;
				rec.nFilterType = nFilterType;
				rec.fFilterFreq1 = fFrequency1;
				rec.fFilterFreq2 = fFrequency2;
				rec.fFilterGain = fGain;
				rec.fFilterTransition = fTransitionTime;
			});
		}

		public short FilterSetParametersRecorder(short nRecorder, float fFrequency1, float fFrequency2, float fGain, float fTransitionTime)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null || !rec.bFilter)
				return Result(rec == null ? ERR_INVALID_INDEX : ERR_NOT_AVAILABLE);
			return FilterApplyRecorder(nRecorder, rec.nFilterName, rec.nFilterType, fFrequency1, fFrequency2, fGain, fTransitionTime);
		}

		public short FilterGetParametersRecorder(short nRecorder, ref int nFilterName, ref int nFilterType, ref float fFrequency1, ref float fFrequency2, ref float fGain, ref float fTransitionTime)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null || !rec.bFilter)
				return Result(rec == null ? ERR_INVALID_INDEX : ERR_NOT_AVAILABLE);
			nFilterName = rec.nFilterName;
			nFilterType = rec.nFilterType;
			fFrequency1 = rec.fFilterFreq1;
			fFrequency2 = rec.fFilterFreq2;
			fGain = rec.fFilterGain;
			fTransitionTime = rec.fFilterTransition;
			return Result(ERR_NOERROR);
		}

		public short FilterResetRecorder(short nRecorder) { return WithRec(nRecorder, rec => rec.bFilter = false); }

		// Equalizer ////////////////////////////////
		/// <summary>Runs use on the recorder's band at the frequency; an error when either is missing.</summary>
		private short WithBand(short nRecorder, float fFrequency, Action<Recorder, EqualizerBand> use)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			EqualizerBand band = rec.eqBands.Find(b => b.fFrequency == fFrequency);
			if (band == null)
				return Result(ERR_NOT_AVAILABLE);
			use(rec, band);
			return Result(ERR_NOERROR);
		}

		public short RecorderEqualizerBandAdd(short nRecorder, float fFrequency, float fBandwidth, float fGain)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (fFrequency <= 0 || rec.eqBands.Exists(b => b.fFrequency == fFrequency))
				return Result(ERR_GENERIC);
			rec.eqBands.Add(new EqualizerBand { fFrequency = fFrequency, fBandwidth = fBandwidth, fGain = fGain });
			return Result(ERR_NOERROR);
		}

		public short RecorderEqualizerBandRemove(short nRecorder, float fFrequency) { return WithBand(nRecorder, fFrequency, (rec, band) => rec.eqBands.Remove(band)); }
		public short RecorderEqualizerBandSetGain(short nRecorder, float fFrequency, float fGain) { return WithBand(nRecorder, fFrequency, (rec, band) => band.fGain = fGain); }

		public short RecorderEqualizerBandSetParams(short nRecorder, float fFrequency, float fBandwidth, float fGain)
		{
			return WithBand(nRecorder, fFrequency, (rec, band) =>
			{
				band.fBandwidth = fBandwidth;
				band.fGain = fGain;
			});
		}

		public short RecorderEqualizerBandGetParams(short nRecorder, float fFrequency, ref float fBandwidth, ref float fGain)
		{
			float fBw = fBandwidth, fG = fGain;
			short nResult = WithBand(nRecorder, fFrequency, (rec, band) =>
			{
				fBw = band.fBandwidth;
				fG = band.fGain;
			});
			fBandwidth = fBw;
			fGain = fG;
			return nResult;
		}

		/// <summary>The frequency of the band at the index, or a negative error code.</summary>
		public float RecorderEqualizerBandGetFrequency(short nRecorder, int nIndex)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null || nIndex < 0 || nIndex >= rec.eqBands.Count)
				return Result(ERR_INVALID_INDEX);
			Result(ERR_NOERROR);
			return rec.eqBands[nIndex].fFrequency;
		}

		public int RecorderEqualizerBandGetCount(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			return rec == null ? Result(ERR_INVALID_INDEX) : rec.eqBands.Count;
		}

		public short RecorderEqualizerEnable(short nRecorder, bool bEnable) { return WithRec(nRecorder, rec => rec.bEqEnabled = bEnable); }

		public short RecorderEqualizerIsEnabled(short nRecorder, ref bool bEnabled)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			bEnabled = rec.bEqEnabled;
			return Result(ERR_NOERROR);
		}

		/// <summary>Preset 0 is flat; any other preset shapes the ten bands with gains from -6 to +6 dB derived from its number.</summary>
		public short RecorderEqualizerLoadPresets(short nRecorder, short nPreset)
		{
			if (nPreset < 0)
				return Result(ERR_INVALID_INDEX);
			return WithRec(nRecorder, rec =>
			{
				rec.eqBands.Clear();
				for (int i = 0; i < PresetFrequencies.Length; i++)
					rec.eqBands.Add(new EqualizerBand { fFrequency = PresetFrequencies[i], fBandwidth = 12, fGain = nPreset == 0 ? 0 : ((nPreset * 3 + i) % 7 - 3) * 2 });
			});
		}

		public short RecorderEqualizerReset(short nRecorder) { return WithRec(nRecorder, rec => rec.eqBands.Clear()); }

		/// <summary>The equalizer as plain text: "enabled 0|1", then "band frequency bandwidth gain" a line.</summary>
		private static string EqualizerText(Recorder rec)
		{
			StringBuilder text = new StringBuilder("enabled " + (rec.bEqEnabled ? 1 : 0) + "\n");
			foreach (EqualizerBand band in rec.eqBands)
				text.Append(string.Format(CultureInfo.InvariantCulture, "band {0} {1} {2}\n", band.fFrequency, band.fBandwidth, band.fGain));
			return text.ToString();
		}

		private short EqualizerParse(short nRecorder, string strText)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			bool bEnabled = false;
			List<EqualizerBand> bands = new List<EqualizerBand>();
			foreach (string strLine in strText.Trim('\0').Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = strLine.Trim().Split(' ');
				float[] values = new float[3];
				if (parts[0] == "enabled" && parts.Length == 2)
					bEnabled = parts[1] == "1";
				else if (parts[0] == "band" && parts.Length == 4
					&& float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out values[0])
					&& float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out values[1])
					&& float.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out values[2]))
					bands.Add(new EqualizerBand { fFrequency = values[0], fBandwidth = values[1], fGain = values[2] });
				else if (parts[0].Length > 0)
					return Result(ERR_GENERIC);
			}
			rec.bEqEnabled = bEnabled;
			rec.eqBands.Clear();
			rec.eqBands.AddRange(bands);
			return Result(ERR_NOERROR);
		}

		public short RecorderEqualizerSave(short nRecorder, string strPathname)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			try
			{
				File.WriteAllText(strPathname, EqualizerText(rec));
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				return Result(ERR_GENERIC);
			}
			return Result(ERR_NOERROR);
		}

		public short RecorderEqualizerLoad(short nRecorder, string strPathname)
		{
			if (Rec(nRecorder) == null)
				return Result(ERR_INVALID_INDEX);
			if (!File.Exists(strPathname))
				return Result(ERR_FILE_NOT_FOUND);
			return EqualizerParse(nRecorder, File.ReadAllText(strPathname));
		}

		public short RecorderEqualizerSaveToBufferGetLength(short nRecorder, ref int nLength)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			nLength = Encoding.UTF8.GetByteCount(EqualizerText(rec));
			return Result(ERR_NOERROR);
		}

		public short RecorderEqualizerSaveToBuffer(short nRecorder, byte[] buffer, int nBufferLength)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			byte[] text = Encoding.UTF8.GetBytes(EqualizerText(rec));
			if (buffer == null || nBufferLength < text.Length || buffer.Length < text.Length)
				return Result(ERR_GENERIC);
			Array.Copy(text, buffer, text.Length);
			return Result(ERR_NOERROR);
		}

		public short RecorderEqualizerLoadFromBuffer(short nRecorder, byte[] buffer, int nBufferLength)
		{
			if (buffer == null || nBufferLength < 0 || nBufferLength > buffer.Length)
				return Result(ERR_GENERIC);
			return EqualizerParse(nRecorder, Encoding.UTF8.GetString(buffer, 0, nBufferLength));
		}

		// Starts ////////////////////////////////
		/// <summary>A zip entry is extracted at once, then recorded as a finite source.</summary>
		public short RecorderStartParamFromZipW(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strZipPathname, string strPassword, string strEntryName)
		{
			if (Rec(nRecorder) != null && !File.Exists(strZipPathname))
				return Result(ERR_FILE_NOT_FOUND);
			Recorder rec;
			short nResult = BeginStart(nRecorder, strOutputPath, strZipPathname, -1, nFrequency, nChannels, out rec);
			if (nResult != ERR_NOERROR)
				return nResult;
			rec.strSourceEntry = strEntryName ?? "";
			// The stub opens no archive. strPassword and nFormat are ignored, the entry name is
			// only kept, and the length is taken from the size of the whole zip file. This is
			// unlike the engine, which extracts the named entry and records its content.
			RunFinite(rec, SoundLengthMs(strZipPathname));
			Post(rec, UM_ZIP_OPERATION_START, nRecorder, 0);
			foreach (short nPerc in new short[] { 50, 100 })
			{
				InvokeCallback(rec.cbZipPerc, (short)(nRecorder + 1000), nPerc);
				Post(rec, UM_ZIP_OPERATION_PERC, nRecorder, nPerc);
			}
			Post(rec, UM_ZIP_OPERATION_STOP, nRecorder, ERR_NOERROR);
			return Result(ERR_NOERROR);
		}

		/// <summary>The stand-in's inputs are also its ASIO devices; the channels asked for must be on the device.</summary>
		private short StartAsio(short nRecorder, int nFrequency, int nChannels, short nDevice, short nFirstChannel, short nDeviceChannels, string strOutputPath)
		{
			if (nDevice < 0 || nDevice >= InputDeviceNames.Length || nFirstChannel < 0 || nDeviceChannels < 1
				|| nFirstChannel + nDeviceChannels > InputChannelNames[nDevice].Length)
				return Result(ERR_INVALID_INDEX);
			Recorder rec;
			short nResult = BeginStart(nRecorder, strOutputPath, InputDeviceNames[nDevice], nDevice, nFrequency, nChannels, out rec);
			if (nResult == ERR_NOERROR)
				rec.strSourceEntry = nFirstChannel + "+" + nDeviceChannels;
			return nResult;
		}

		/// <summary>The native format is a record format index, whose frequency and channels the recorder keeps (as the file starts).</summary>
		public short RecorderStartFromAsioDeviceW(short nRecorder, int nNativeFormat, short nDevice, short nFirstChannel, short nDeviceChannels, string strOutputPath)
		{
			return StartWithFormat(nRecorder, (short)nNativeFormat, (nFrequency, nChannels) =>
				StartAsio(nRecorder, nFrequency, nChannels, nDevice, nFirstChannel, nDeviceChannels, strOutputPath));
		}

		public short RecorderStartParamFromAsioDeviceW(short nRecorder, int nFrequency, int nChannels, int nFormat, short nDevice, short nFirstChannel, short nDeviceChannels, string strOutputPath)
		{
			return StartAsio(nRecorder, nFrequency, nChannels, nDevice, nFirstChannel, nDeviceChannels, strOutputPath);
		}

		public short RecorderStartFromPlayerW(short nRecorder, int nPlayerHandle, bool bApplyBeforeEffects, int nNativeFormat, string strOutputPath)
		{
			return StartWithFormat(nRecorder, (short)nNativeFormat, (nFrequency, nChannels) =>
				RecorderStartParamFromPlayerW(nRecorder, nPlayerHandle, bApplyBeforeEffects, nFrequency, nChannels, -1, strOutputPath));
		}

		public short RecorderStartParamFromPlayerW(short nRecorder, int nPlayerHandle, bool bApplyBeforeEffects, int nFrequency, int nChannels, int nFormat, string strOutputPath)
		{
			if (nPlayerHandle < 0)
				return Result(ERR_INVALID_INDEX);
			Recorder rec;
			short nResult = BeginStart(nRecorder, strOutputPath, "", nPlayerHandle, nFrequency, nChannels, out rec);
			if (nResult == ERR_NOERROR)
				rec.strSourceEntry = bApplyBeforeEffects ? "before effects" : "after effects";
			return nResult;
		}

		// The loaded sound ////////////////////////////////
		/// <summary>The length of a sound file: it follows from the file's size, as 16-bit 44.1 kHz stereo (176.4 bytes a ms).</summary>
		internal static long SoundLengthMs(string strPathname)
		{
			// The stub reads no header or audio, so the length comes from the byte count alone.
			// For example, a 1 764 000-byte file gives 10 000 ms even if it is compressed or mono,
			// whereas the engine decodes the file to get its real duration.
			return (long)(new FileInfo(strPathname).Length / 176.4);
		}

		public short LoadSoundFast(short nPlayer, string strPathname)
		{
			Recorder rec = Rec(nPlayer);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (!File.Exists(strPathname))
				return Result(ERR_FILE_NOT_FOUND);
			rec.strLoadedSound = strPathname;
			rec.nLoadedDurationMs = SoundLengthMs(strPathname);
			Post(rec, UM_SOUNDLOADED, nPlayer, 0);
			return Result(ERR_NOERROR);
		}

		/// <summary>Closing a loaded sound posts UM_RECORDER_SOUNDCLOSED, which the control's WndProc turns into SoundClosed.</summary>
		public short CloseSound(short nPlayer)
		{
			Recorder rec = Rec(nPlayer);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (rec.strLoadedSound.Length > 0)
			{
				rec.strLoadedSound = "";
				rec.nLoadedDurationMs = 0;
				Post(rec, UM_RECORDER_SOUNDCLOSED, nPlayer, 0);
			}
			return Result(ERR_NOERROR);
		}

		/// <summary>
		/// One peak a nLengthInMs of the loaded sound (two when stereo). The stand-in reads no audio,
		/// so the sound is silence: each peak is the floor, 0 on the linear scale (0) and the 16-bit
		/// floor in dB on any other scale.
		/// </summary>
		public short StreamPeakLevelsGet(short nPlayer, IntPtr pBuffer, int nLengthInMs, bool bRms, bool bStereo, short nScaleType)
		{
			Recorder rec = Rec(nPlayer);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (rec.strLoadedSound.Length == 0)
				return Result(ERR_NOT_AVAILABLE);
			if (nLengthInMs <= 0 || pBuffer == IntPtr.Zero)
				return Result(ERR_GENERIC);
			float[] peaks = new float[(int)((rec.nLoadedDurationMs + nLengthInMs - 1) / nLengthInMs) * (bStereo ? 2 : 1)];
			float fFloor = nScaleType == 0 ? 0 : (float)(20 * Math.Log10(1.0 / 32768));
			for (int i = 0; i < peaks.Length; i++)
				peaks[i] = fFloor;
			Marshal.Copy(peaks, 0, pBuffer, peaks.Length);
			return Result(ERR_NOERROR);
		}

		/// <summary>The stand-in reads no audio, so a loaded sound has no tags: 0 for every tag type.</summary>
		public short IsTagAvailable(short nPlayer, short nTagType)
		{
			Recorder rec = Rec(nPlayer);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			return Result(rec.strLoadedSound.Length == 0 ? ERR_NOT_AVAILABLE : (short)0);
		}

		public uint GetTagStringDotNet(short nPlayer, short nTagType, short nStringIndex, char[] buffer, uint nBufferLength)
		{
			// The stub fills the buffer with an empty string and ignores nTagType, nStringIndex
			// and nBufferLength. It answers ERR_NOT_AVAILABLE even for a loaded sound, while the
			// engine returns the tag text when the loaded file carries that tag.
			WriteText(buffer, "");
			short nResult = IsTagAvailable(nPlayer, nTagType);
			return unchecked((uint)(nResult < 0 ? nResult : Result(ERR_NOT_AVAILABLE)));
		}

		// Misc ////////////////////////////////
		public short SetFolderForTempFiles(string strPath)
		{
			if (!Directory.Exists(strPath))
				return Result(ERR_FILE_NOT_FOUND);
			m_strTempFolder = strPath;
			return Result(ERR_NOERROR);
		}

		public void RecFeedbacksWithDspFx(bool bEnable)
		{
			m_bFeedbacksWithDspFx = bEnable;
		}

		public short GetInputDeviceType(short nInputDevice, ref int nDeviceType, ref bool bIsLoopback)
		{
			int nDevice = InputIndex(nInputDevice);
			if (nDevice < 0)
				return Result(ERR_INVALID_INDEX);
			nDeviceType = InputDeviceTypes[nDevice];
			bIsLoopback = InputDeviceLoopback[nDevice];
			return Result(ERR_NOERROR);
		}
	}
}
