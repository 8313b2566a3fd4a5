// Stand-in for the native engine: starts from files, memory, raw data, the clipboard, URLs, WASAPI devices and the queue, file encryption, audio extraction from video, BASS handles, sound activation and the editor's callbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// Raw data (files, memory and the queue): the encode mode is an index into this table of bytes a
		// sample: 0 PCM 8 bit, 1 PCM 16 bit, 2 PCM 24 bit, 3 PCM 32 bit, 4 float 32 bit.
		internal static readonly int[]		RawSampleBytes		= { 1, 2, 3, 4, 4 };
		// The stand-in has no BASS library: no module is loaded (GetBassModule gives handle 0 and
		// ERR_NOT_AVAILABLE for every module) and no plugin can be loaded into it (ERR_NOT_AVAILABLE
		// for a plugin file that exists). A recorder's streams exist while it records (or is paused):
		// their handles are BassStreamBase + 2 * index, + 1 for the playback stream; 0 otherwise.
		internal const int					BassStreamBase		= 0x10000;
		// WASAPI device types of RecorderStartParamFromWasapiDevice: capture records one of the
		// stand-in's inputs, loopback its output.
		internal const int					WasapiCapture		= 0x01;
		internal const int					WasapiLoopback		= 0x02;
		// The source name BeginStart keeps for a recording fed through RecorderSendDataToQueue.
		internal const string				QueueSource			= "queue:";
		// Audio extraction from video: the percentage grows by ExtractStep every ExtractIntervalMs;
		// an abort ends it with the result ERR_GENERIC.
		internal const int					ExtractStep			= 25;
		internal const int					ExtractIntervalMs	= 50;
		internal const int					UM_AUDIO_EXTRACT_START	= 1259;
		internal const int					UM_AUDIO_EXTRACT_PERC	= 1260;
		internal const int					UM_AUDIO_EXTRACT_DONE	= 1261;

		internal partial class Recorder
		{
			// A recording from the queue: the raw bytes sent so far and how many make a ms.
			public long						nQueuedBytes;
			public double					fQueueBytesPerMs;
			// The audio extraction from video in progress (null when none) and its percentage.
			public Timer					extractTimer;
			public int						nExtractPerc;
			// RecorderDisableSecondaryThreads.
			public bool						bNoSecondaryThreads;
			// SoundActivationSystemSet.
			public short					nSoundActivationMode, nSoundActivationThreshold;
			public int						nSoundActivationMinLength;
			public string					strSoundActivationLogFile	= "";
			// The editor's callbacks (Callback*Set of the waveform analyzer, scroller and VU meter),
			// kept by the name of the member that set them. The analyzer calls its own when what they
			// report changes; those of the mouse and the VU meter are never called (no mouse, no audio).
			public readonly Dictionary<string, Delegate>	viewCallbacks	= new Dictionary<string, Delegate>();

			/// <summary>A recording fed through RecorderSendDataToQueue: its duration follows from the bytes sent, not the clock.</summary>
			public bool FromQueue
			{
				get { return strSource == QueueSource; }
			}
		}

		/// <summary>The bytes a ms of raw data, or 0 when the encode mode, frequency or channels are not valid.</summary>
		private static double RawBytesPerMs(short nEncodeMode, int nFrequency, int nChannels)
		{
			if (nEncodeMode < 0 || nEncodeMode >= RawSampleBytes.Length || nFrequency <= 0 || nChannels <= 0)
				return 0;
			return RawSampleBytes[nEncodeMode] * nFrequency * nChannels / 1000.0;
		}

		// Files and memory: finite sources ////////////////////////////////
		public short RecorderStartFromFileW(short nRecorder, short nFormat, string strOutputPath, string strInputPath)
		{
			return RecorderStartFromFile(nRecorder, nFormat, strOutputPath, strInputPath);
		}

		public short RecorderStartParamFromFileW(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strInputPath)
		{
			return RecorderStartParamFromFile(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, strInputPath);
		}

		public short RecorderStartFromMemoryW(short nRecorder, short nFormat, string strOutputPath, byte[] buffer, int nBufferLength)
		{
			return RecorderStartFromMemory(nRecorder, nFormat, strOutputPath, buffer, nBufferLength);
		}

		public short RecorderStartParamFromMemoryW(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, byte[] buffer, int nBufferLength)
		{
			return RecorderStartParamFromMemory(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, buffer, nBufferLength);
		}

		/// <summary>A raw file lasts its size over the bytes a ms its encode mode, frequency and channels make (the byte order changes nothing).</summary>
		public short RecorderStartParamFromFileRawW(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strInputPath,
			short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			double fBytesPerMs = RawBytesPerMs(nEncodeMode, nRawFrequency, nRawChannels);
			if (Rec(nRecorder) == null)
				return Result(ERR_INVALID_INDEX);
			if (fBytesPerMs == 0)
				return Result(ERR_GENERIC);
			if (!File.Exists(strInputPath))
				return Result(ERR_FILE_NOT_FOUND);
			return StartFinite(nRecorder, strOutputPath, strInputPath, (long)(new FileInfo(strInputPath).Length / fBytesPerMs), nFrequency, nChannels);
		}

		public short RecorderStartFromFileRawW(short nRecorder, short nFormat, string strOutputPath, string strInputPath, short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) =>
				RecorderStartParamFromFileRawW(nRecorder, nFrequency, nChannels, -1, strOutputPath, strInputPath, nEncodeMode, bIsBigEndian, nRawFrequency, nRawChannels));
		}

		/// <summary>Raw memory lasts its length over the bytes a ms its encode mode, frequency and channels make, as a raw file does.</summary>
		public short RecorderStartParamFromMemoryRawW(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, byte[] buffer, int nBufferLength,
			short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			double fBytesPerMs = RawBytesPerMs(nEncodeMode, nRawFrequency, nRawChannels);
			if (fBytesPerMs == 0 || buffer == null || nBufferLength <= 0 || nBufferLength > buffer.Length)
				return Result(ERR_GENERIC);
			return StartFinite(nRecorder, strOutputPath, "", (long)(nBufferLength / fBytesPerMs), nFrequency, nChannels);
		}

		public short RecorderStartFromMemoryRawW(short nRecorder, short nFormat, string strOutputPath, byte[] buffer, int nBufferLength, short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) =>
				RecorderStartParamFromMemoryRawW(nRecorder, nFrequency, nChannels, -1, strOutputPath, buffer, nBufferLength, nEncodeMode, bIsBigEndian, nRawFrequency, nRawChannels));
		}

		// The clipboard: the sound it holds, as memory ////////////////////////////////
		/// <summary>Records the sound in the Windows Forms clipboard (as memory is taken); ERR_NOT_AVAILABLE when it holds none or cannot be read.</summary>
		public short RecorderStartParamFromClipboardW(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath)
		{
			if (Rec(nRecorder) == null)
				return Result(ERR_INVALID_INDEX);
			byte[] sound = null;
			try
			{
				using (Stream stream = Clipboard.GetAudioStream())
				{
					if (stream != null)
					{
						sound = new byte[stream.Length];
						stream.Read(sound, 0, sound.Length);
					}
				}
			}
			catch (Exception e) when (e is ExternalException || e is System.Threading.ThreadStateException)
			{
			}
			if (sound == null || sound.Length == 0)
				return Result(ERR_NOT_AVAILABLE);
			return RecorderStartParamFromMemory(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, sound, sound.Length);
		}

		public short RecorderStartFromClipboardW(short nRecorder, short nFormat, string strOutputPath)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) => RecorderStartParamFromClipboardW(nRecorder, nFrequency, nChannels, -1, strOutputPath));
		}

		// URLs and YouTube ////////////////////////////////
		/// <summary>
		/// A file:// URL is recorded as that local file. An http or https URL is first fetched with
		/// .NET's WebClient (synchronously) into a file in the folder for temporary files
		/// (SetFolderForTempFiles, else the system's), which is recorded as a local file and then
		/// deleted. Any other URL, or one that cannot be fetched, gives ERR_NOT_AVAILABLE.
		/// </summary>
		public short RecorderStartParamFromURLW(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strURL)
		{
			Uri uri;
			if (Rec(nRecorder) == null)
				return Result(ERR_INVALID_INDEX);
			if (!Uri.TryCreate(strURL, UriKind.Absolute, out uri) || !(uri.IsFile || uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
				return Result(ERR_NOT_AVAILABLE);
			if (uri.IsFile)
				return RecorderStartParamFromFile(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, uri.LocalPath);
			string strFetched = Path.Combine(TempFolder, Guid.NewGuid().ToString("N"));
			try
			{
				using (System.Net.WebClient client = new System.Net.WebClient())
					client.DownloadFile(uri, strFetched);
				return RecorderStartParamFromFile(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, strFetched);
			}
			catch (Exception e) when (e is System.Net.WebException || e is IOException || e is UnauthorizedAccessException)
			{
				return Result(ERR_NOT_AVAILABLE);
			}
			finally
			{
				if (File.Exists(strFetched))
					File.Delete(strFetched);
			}
		}

		public short RecorderStartFromURLW(short nRecorder, short nFormat, string strOutputPath, string strURL)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) => RecorderStartParamFromURLW(nRecorder, nFrequency, nChannels, -1, strOutputPath, strURL));
		}

		/// <summary>
		/// Accepted as the engine accepts it (the recorder keeps its output and the video id as its
		/// source), but the video can never be fetched: the recording stops at once, failed
		/// (UM_RECORDING_STOP with 0), having recorded nothing.
		/// </summary>
		public short RecorderStartParamFromYoutubeW(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strVideoId)
		{
			Recorder rec;
			short nResult = BeginStart(nRecorder, strOutputPath, strVideoId, -1, nFrequency, nChannels, out rec);
			if (nResult == ERR_NOERROR)
			{
				rec.nStatus = 0;
				Post(rec, UM_RECORDING_STOP, nRecorder, 0);
				InvokeCallback(rec.cbRecorderEvents, nRecorder, UM_RECORDING_STOP, 0);
			}
			return nResult;
		}

		public short RecorderStartFromYoutubeW(short nRecorder, short nFormat, string strOutputPath, string strVideoId)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) => RecorderStartParamFromYoutubeW(nRecorder, nFrequency, nChannels, -1, strOutputPath, strVideoId));
		}

		// WASAPI: live sources, recording until RecorderStop ////////////////////////////////
		/// <summary>Capture records an input, loopback the output (strSourceEntry says which); a disabled device gives ERR_NOT_AVAILABLE.</summary>
		public short RecorderStartParamFromWasapiDevice(short nRecorder, int nFrequency, int nChannels, int nFormat, int nDeviceType, short nDevice, string strOutputPath)
		{
			string[] names = nDeviceType == WasapiCapture ? InputDeviceNames : nDeviceType == WasapiLoopback ? OutputDeviceNames : null;
			if (names == null)
				return Result(ERR_GENERIC);
			if (nDevice < 0 || nDevice >= names.Length)
				return Result(ERR_INVALID_INDEX);
			if (!(nDeviceType == WasapiCapture ? m_bInputEnabled : m_bOutputEnabled)[nDevice])
				return Result(ERR_NOT_AVAILABLE);
			Recorder rec;
			short nResult = BeginStart(nRecorder, strOutputPath, names[nDevice], nDevice, nFrequency, nChannels, out rec);
			if (nResult == ERR_NOERROR)
				rec.strSourceEntry = nDeviceType == WasapiCapture ? "capture" : "loopback";
			return nResult;
		}

		public short RecorderStartParamFromWasapiDeviceW(short nRecorder, int nFrequency, int nChannels, int nFormat, int nDeviceType, short nDevice, string strOutputPath)
		{
			return RecorderStartParamFromWasapiDevice(nRecorder, nFrequency, nChannels, nFormat, nDeviceType, nDevice, strOutputPath);
		}

		/// <summary>The WASAPI mixer is the stand-in's mixer.</summary>
		public short RecorderStartParamFromWasapiMixer(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath)
		{
			Recorder rec;
			return BeginStart(nRecorder, strOutputPath, MixerNames[0], 0, nFrequency, nChannels, out rec);
		}

		// The queue: a live recording fed with raw data ////////////////////////////////
		/// <summary>Records what RecorderSendDataToQueue sends, taken as the raw format given, until RecorderStop.</summary>
		public short RecorderStartParamFromQueue(short nRecorder, int nFrequency, int nChannels, string strOutputPath, short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			double fBytesPerMs = RawBytesPerMs(nEncodeMode, nRawFrequency, nRawChannels);
			if (Rec(nRecorder) != null && fBytesPerMs == 0)
				return Result(ERR_GENERIC);
			Recorder rec;
			short nResult = BeginStart(nRecorder, strOutputPath, QueueSource, -1, nFrequency, nChannels, out rec);
			if (nResult == ERR_NOERROR)
			{
				rec.nQueuedBytes = 0;
				rec.fQueueBytesPerMs = fBytesPerMs;
			}
			return nResult;
		}

		/// <summary>
		/// Adds the bytes to a running queue recording: its duration becomes the bytes sent so far in
		/// ms of the raw format, and the size, duration and position reached are reported.
		/// </summary>
		public short RecorderSendDataToQueue(short nRecorder, byte[] buffer, int nBufferLength)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (!rec.FromQueue || rec.nStatus != 1)
				return Result(ERR_NOT_AVAILABLE);
			if (buffer == null || nBufferLength < 0 || nBufferLength > buffer.Length)
				return Result(ERR_GENERIC);
			rec.nQueuedBytes += nBufferLength;
			rec.nElapsedMs = (long)(rec.nQueuedBytes / rec.fQueueBytesPerMs);
			rec.dtStarted = DateTime.Now;
			ReportProgress(nRecorder, rec);
			return Result(ERR_NOERROR);
		}

		// File tools ////////////////////////////////
		/// <summary>The destination is the source's bytes XORed with the key's UTF-8 bytes (the same call decrypts it).</summary>
		public short RecorderEncryptFile(string strInputPath, string strOutputPath, string strKey, bool bDeleteInputFile)
		{
			if (!File.Exists(strInputPath))
				return Result(ERR_FILE_NOT_FOUND);
			byte[] key = Encoding.UTF8.GetBytes(strKey ?? "");
			if (key.Length == 0)
				return Result(ERR_GENERIC);
			try
			{
				byte[] data = File.ReadAllBytes(strInputPath);
				for (int i = 0; i < data.Length; i++)
					data[i] ^= key[i % key.Length];
				File.WriteAllBytes(strOutputPath, data);
				if (bDeleteInputFile)
					File.Delete(strInputPath);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				return Result(ERR_GENERIC);
			}
			return Result(ERR_NOERROR);
		}

		/// <summary>Posts an extraction message (wParam the index as sent) and calls the recorder's events callback.</summary>
		private void PostExtract(short nIndex, Recorder rec, int nMsg, int nValue)
		{
			Post(rec, nMsg, nIndex, nValue);
			InvokeCallback(rec.cbRecorderEvents, (short)(nIndex % 1000), nMsg, nValue);
		}

		/// <summary>Ends the extraction in progress: its timer goes and UM_AUDIO_EXTRACT_DONE carries the result.</summary>
		private void EndExtract(short nIndex, Recorder rec, short nResult)
		{
			rec.extractTimer.Dispose();
			rec.extractTimer = null;
			PostExtract(nIndex, rec, UM_AUDIO_EXTRACT_DONE, nResult);
		}

		/// <summary>
		/// Accepted for a video file that exists: UM_AUDIO_EXTRACT_START at once, then a Windows Forms
		/// timer (ticking while the caller's message loop runs) posts UM_AUDIO_EXTRACT_PERC every
		/// ExtractStep percent and UM_AUDIO_EXTRACT_DONE with ERR_NOERROR at 100. No audio is written.
		/// </summary>
		public short ExtractAudioFromVideoFileParamW(short nIndex, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strInputPath)
		{
			Recorder rec = Rec(nIndex);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (!File.Exists(strInputPath))
				return Result(ERR_FILE_NOT_FOUND);
			if (rec.extractTimer != null)
				return Result(ERR_NOT_AVAILABLE);
			rec.nExtractPerc = 0;
			rec.extractTimer = new Timer { Interval = ExtractIntervalMs };
			rec.extractTimer.Tick += (sender, e) =>
			{
				if (rec.extractTimer != sender)
					return;
				rec.nExtractPerc += ExtractStep;
				PostExtract(nIndex, rec, UM_AUDIO_EXTRACT_PERC, rec.nExtractPerc);
				if (rec.nExtractPerc >= 100)
					EndExtract(nIndex, rec, ERR_NOERROR);
			};
			PostExtract(nIndex, rec, UM_AUDIO_EXTRACT_START, 0);
			rec.extractTimer.Start();
			return Result(ERR_NOERROR);
		}

		/// <summary>Aborts the extraction in progress, which ends with ERR_GENERIC; ERR_NOT_AVAILABLE when none runs.</summary>
		public short VideoAudioTrackExtractAbort(short nIndex)
		{
			Recorder rec = Rec(nIndex);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (rec.extractTimer == null)
				return Result(ERR_NOT_AVAILABLE);
			EndExtract(nIndex, rec, ERR_GENERIC);
			return Result(ERR_NOERROR);
		}

		// Misc ////////////////////////////////
		public short RecorderDisableSecondaryThreads(short nRecorder, bool bDisable)
		{
			return WithRec(nRecorder, rec => rec.bNoSecondaryThreads = bDisable);
		}

		/// <summary>A time as FormatTime writes it, with the caller's separators and ms digits; ERR_GENERIC for a negative time or a buffer too small.</summary>
		public short GetFormattedTimeFloat(double fTimeInMs, char[] buffer, int nLength, bool bShowHour, bool bShowMs, string strHourSeparator, string strMsSeparator, short nMsDigits)
		{
			if (fTimeInMs < 0)
			{
				WriteText(buffer, "");
				return Result(ERR_GENERIC);
			}
			string strTime = FormatTime(fTimeInMs, bShowHour, bShowMs, strHourSeparator ?? "", strMsSeparator ?? "", nMsDigits);
			return unchecked((short)DeviceText(strTime, buffer, (uint)Math.Max(0, nLength)));
		}

		/// <summary>The mode and the minimum length are not negative.</summary>
		public short SoundActivationSystemSet(short nRecorder, short nMode, short nSilenceThreshold, int nSilenceMinLength, string strLogFile)
		{
			if (nMode < 0 || nSilenceMinLength < 0)
				return Result(Rec(nRecorder) == null ? ERR_INVALID_INDEX : ERR_GENERIC);
			return WithRec(nRecorder, rec =>
			{
				rec.nSoundActivationMode = nMode;
				rec.nSoundActivationThreshold = nSilenceThreshold;
				rec.nSoundActivationMinLength = nSilenceMinLength;
				rec.strSoundActivationLogFile = strLogFile ?? "";
			});
		}

		public short SoundActivationSystemGet(short nRecorder, ref short nMode, ref short nSilenceThreshold, ref int nSilenceMinLength)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			nMode = rec.nSoundActivationMode;
			nSilenceThreshold = rec.nSoundActivationThreshold;
			nSilenceMinLength = rec.nSoundActivationMinLength;
			return Result(ERR_NOERROR);
		}

		public short GetBassModule(short nModule, ref int hModule)
		{
			hModule = 0;
			return Result(ERR_NOT_AVAILABLE);
		}

		public short GetBassStreamRecorder(short nRecorder, bool bRecordingStream, ref int hStream)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			hStream = rec.nStatus == 0 ? 0 : BassStreamBase + 2 * (nRecorder % 1000) + (bRecordingStream ? 0 : 1);
			return Result(hStream == 0 ? ERR_NOT_AVAILABLE : ERR_NOERROR);
		}

		public short BassPluginStreamCreateFunc(string strPluginPathname, string strFuncName, short nType)
		{
			return Result(File.Exists(strPluginPathname) ? ERR_NOT_AVAILABLE : ERR_FILE_NOT_FOUND);
		}

		// The editor's callbacks: kept per recorder (index as sent, the player's index + 1000 or the recorder's) ////////////////////////////////
		private short KeepCallback(short nIndex, Delegate function, [CallerMemberName] string strMember = "")
		{
			return WithRec(nIndex, rec => rec.viewCallbacks[strMember] = function);
		}

		public short CallbackWaveformAnalyzerSelectionSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerRangeSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerWidthSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerMouseNotifSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerLineMovedSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerLineReachedSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerPaintDoneSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformScrollerMouseNotifSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformScrollerManualScrollSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerHorzLineMovedSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerHorzLineReachedSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerHorzLineLeavedSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerWaveRangeReachedSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerWaveRangeLeavedSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerGraphItemClickSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackWaveformAnalyzerGraphItemDblClickSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
		public short CallbackEditorVuMeterValueChangeSet(short nIndex, Delegate function) { return KeepCallback(nIndex, function); }
	}
}
