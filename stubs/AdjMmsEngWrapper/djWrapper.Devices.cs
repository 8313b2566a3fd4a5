// Stand-in for the native engine: input and output devices, record formats, the recorder's starts from a device, file or memory, pause and resume, recording modes and utilities.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// The record formats every stand-in input takes: frequency, channels, bits. Format 0 is the
		// control's default native format.
		internal static readonly int[][]	RecordFormats		= { new[] { 44100, 2, 16 }, new[] { 44100, 1, 16 }, new[] { 48000, 2, 16 }, new[] { 22050, 2, 16 }, new[] { 11025, 1, 8 }, new[] { 8000, 1, 16 } };
		// The stand-in has no WMA encoder: its tables of WMA bitrates and VBR qualities are empty, so
		// IsWmaAvailable is false, every format counts 0 of each and every bitrate or quality index
		// is outside (ERR_INVALID_INDEX).
		internal static readonly int[]		WmaBitrates			= { };
		internal static readonly int[]		WmaVbrQualities		= { };
		// The stand-in inputs are DirectSound 9 capture devices; each channel starts at full level (0...100).
		internal const short				DirectSoundVersion	= 9;
		internal const short				InputLevelMax		= 100;
		// A spectrum table holds 1...160 bands.
		internal const int					SpectrumBandsMax	= 160;

		internal partial class Recorder
		{
			// The recording mode and positions: 0 is no insert, mix or overwrite.
			public short					nRecordingMode;
			public int						nInsertionPos, nMixingPos, nOverwritePos;
			// RecorderSetMixingParams.
			public int						nMixStart, nMixEnd, nMixSeek;
			public bool						bMixStopOnCompletion, bMixLoop;
			public float					fMixVolumeOriginal, fMixVolumeNew;
			public short					nMixScaleType;
			// RecorderSetSoundMixingParams.
			public int						nSoundMixStart, nSoundMixEnd;
			public bool						bSoundMixLoop;
			public float					fSoundMixVolume;
			public short					nSoundMixScaleType;
			// SetRecordingRange.
			public int						nRangeStart, nRangeEnd;
		}

		internal readonly short[][]			m_nInputLevels		= InputChannelNames.Select(c => Enumerable.Repeat(InputLevelMax, c.Length).ToArray()).ToArray();
		internal readonly bool[]			m_bInputEnabled		= Enumerable.Repeat(true, InputDeviceNames.Length).ToArray();
		internal readonly bool[]			m_bOutputEnabled	= Enumerable.Repeat(true, OutputDeviceNames.Length).ToArray();

		// Helpers ////////////////////////////////

		/// <summary>
		/// Writes a text result into the caller's buffer of nLength chars: ERR_INVALID_INDEX when the
		/// text is null (an index outside), ERR_GENERIC when it does not fit; as the uint the callers take.
		/// </summary>
		private uint DeviceText(string strText, char[] buffer, uint nLength)
		{
			short nResult = strText == null ? ERR_INVALID_INDEX : buffer == null || strText.Length > Math.Min(nLength, buffer.Length) ? ERR_GENERIC : ERR_NOERROR;
			WriteText(buffer, nResult == ERR_NOERROR ? strText : "");
			return unchecked((uint)Result(nResult));
		}

		private static bool IsInputChannel(int nDevice, int nChannel)
		{
			return nDevice >= 0 && nChannel >= 0 && nChannel < InputChannelNames[nDevice].Length;
		}

		/// <summary>The format at the index for an input device (-2 the default), or null when either is outside.</summary>
		private static int[] RecordFormat(short nInputDevice, short nFormat)
		{
			return InputIndex(nInputDevice) >= 0 && nFormat >= 0 && nFormat < RecordFormats.Length ? RecordFormats[nFormat] : null;
		}

		/// <summary>The input a recorder captures from: with none chosen (-1) or the default (-2), the first.</summary>
		private static short CaptureDevice(Recorder rec)
		{
			return rec.nInputDevice >= 0 ? rec.nInputDevice : (short)0;
		}

		/// <summary>Moves a recorder from one recording status to another, posting the message and calling the callback.</summary>
		private short ChangeRecorderStatus(short nRecorder, short nFrom, short nTo, int nMsg)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (rec.nStatus != nFrom)
				return Result(ERR_NOT_AVAILABLE);
			rec.nElapsedMs = rec.DurationMs;
			rec.dtStarted = DateTime.Now;
			rec.nStatus = nTo;
			Post(rec, nMsg, nRecorder, 0);
			InvokeCallback(rec.cbRecorderEvents, nRecorder, nMsg, 0);
			return Result(ERR_NOERROR);
		}

		// Input devices ////////////////////////////////
		public short GetInputDevicesCount()
		{
			return (short)InputDeviceNames.Length;
		}

		public uint GetInputDeviceDescDotNet(short nInputDevice, char[] buffer, uint nLength)
		{
			int nDevice = InputIndex(nInputDevice);
			return DeviceText(nDevice < 0 ? null : InputDeviceNames[nDevice], buffer, nLength);
		}

		public short GetInputDeviceChannelsCount(short nInputDevice)
		{
			int nDevice = InputIndex(nInputDevice);
			return nDevice < 0 ? Result(ERR_INVALID_INDEX) : (short)InputChannelNames[nDevice].Length;
		}

		public uint GetInputDeviceChannelDescDotNet(short nInputDevice, short nChannel, char[] buffer, uint nLength)
		{
			int nDevice = InputIndex(nInputDevice);
			return DeviceText(IsInputChannel(nDevice, nChannel) ? InputChannelNames[nDevice][nChannel] : null, buffer, nLength);
		}

		public short GetInputDeviceChannelLevel(short nInputDevice, short nChannel)
		{
			int nDevice = InputIndex(nInputDevice);
			return IsInputChannel(nDevice, nChannel) ? m_nInputLevels[nDevice][nChannel] : Result(ERR_INVALID_INDEX);
		}

		/// <summary>A level is 0...100; another gives ERR_GENERIC.</summary>
		public short SetInputDeviceChannelLevel(short nInputDevice, short nChannel, short nLevel)
		{
			int nDevice = InputIndex(nInputDevice);
			if (!IsInputChannel(nDevice, nChannel))
				return Result(ERR_INVALID_INDEX);
			if (nLevel < 0 || nLevel > InputLevelMax)
				return Result(ERR_GENERIC);
			m_nInputLevels[nDevice][nChannel] = nLevel;
			return Result(ERR_NOERROR);
		}

		public short GetInputDevice(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			return rec == null ? Result(ERR_INVALID_INDEX) : CaptureDevice(rec);
		}

		/// <summary>Chooses the recorder's input device (-2 the default, the first).</summary>
		public short RecorderChangeInput(short nRecorder, short nInputDevice)
		{
			int nDevice = InputIndex(nInputDevice);
			if (nDevice < 0)
				return Result(ERR_INVALID_INDEX);
			return WithRec(nRecorder, rec => rec.nInputDevice = (short)nDevice);
		}

		/// <summary>A disabled input device cannot be captured from.</summary>
		public short EnableInputDevice(short nInputDevice, bool bEnable)
		{
			int nDevice = InputIndex(nInputDevice);
			if (nDevice < 0)
				return Result(ERR_INVALID_INDEX);
			m_bInputEnabled[nDevice] = bEnable;
			return Result(ERR_NOERROR);
		}

		public short GetSupportedRecordFormatsCount(short nInputDevice)
		{
			return InputIndex(nInputDevice) < 0 ? Result(ERR_INVALID_INDEX) : (short)RecordFormats.Length;
		}

		/// <summary>For example "PCM 44100 Hz stereo 16 bit".</summary>
		public uint GetSupportedRecordFormatDescDotNet(short nInputDevice, short nFormat, char[] buffer, uint nLength)
		{
			int[] format = RecordFormat(nInputDevice, nFormat);
			return DeviceText(format == null ? null : "PCM " + format[0] + " Hz " + (format[1] == 1 ? "mono " : "stereo ") + format[2] + " bit", buffer, nLength);
		}

		/// <summary>The count of a WMA table for a format, or ERR_INVALID_INDEX when the device or format is outside.</summary>
		private short WmaCount(short nInputDevice, short nFormat, int[] table)
		{
			return RecordFormat(nInputDevice, nFormat) == null ? Result(ERR_INVALID_INDEX) : (short)table.Length;
		}

		/// <summary>The entry of a WMA table for a format, or ERR_INVALID_INDEX when any index is outside.</summary>
		private int WmaEntry(short nInputDevice, short nFormat, short nIndex, int[] table)
		{
			return RecordFormat(nInputDevice, nFormat) == null || nIndex < 0 || nIndex >= table.Length ? Result(ERR_INVALID_INDEX) : table[nIndex];
		}

		public short GetEncodingWmaBitratesCount(short nInputDevice, short nFormat) { return WmaCount(nInputDevice, nFormat, WmaBitrates); }
		public short GetEncodingWmaVBRQualitiesCount(short nInputDevice, short nFormat) { return WmaCount(nInputDevice, nFormat, WmaVbrQualities); }
		public int GetEncodingWmaBitrate(short nInputDevice, short nFormat, short nIndex) { return WmaEntry(nInputDevice, nFormat, nIndex, WmaBitrates); }
		public int GetEncodingWmaVBRQuality(short nInputDevice, short nFormat, short nIndex) { return WmaEntry(nInputDevice, nFormat, nIndex, WmaVbrQualities); }

		public bool IsWmaAvailable()
		{
			return WmaBitrates.Length > 0 || WmaVbrQualities.Length > 0;
		}

		public short GetDirectSoundVersion(short nIndex)
		{
			return Rec(nIndex) == null ? Result(ERR_INVALID_INDEX) : DirectSoundVersion;
		}

		// Live capture: records from the recorder's input device until RecorderStop. An empty output path records to memory. ////////////////////////////////
		private short StartCapture(short nRecorder, int nFrequency, int nChannels, string strOutputPath)
		{
			Recorder rec = Rec(nRecorder);
			short nDevice = rec == null ? (short)0 : CaptureDevice(rec);
			if (rec != null && !m_bInputEnabled[nDevice])
				return Result(ERR_NOT_AVAILABLE);
			return BeginStart(nRecorder, strOutputPath, InputDeviceNames[nDevice], nDevice, nFrequency, nChannels, out rec);
		}

		/// <summary>Runs start with the frequency and channels of a record format (every input takes the same formats).</summary>
		private short StartWithFormat(short nRecorder, short nFormat, Func<int, int, short> start)
		{
			int[] format = RecordFormat(0, nFormat);
			return format == null ? Result(ERR_INVALID_INDEX) : start(format[0], format[1]);
		}

		public short RecorderStart(short nRecorder, short nFormat, string strOutputPath)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) => StartCapture(nRecorder, nFrequency, nChannels, strOutputPath));
		}

		public short RecorderStartParam(short nRecorder, int nFrequency, int nChannels, int nBits, string strOutputPath)
		{
			return StartCapture(nRecorder, nFrequency, nChannels, strOutputPath);
		}

		/// <summary>The codec and its format are kept as SetCodecACM keeps them.</summary>
		public short RecorderStartACM(short nRecorder, short nCodec, short nCodecFormat, string strOutputPath)
		{
			if (nCodec < 0 || nCodecFormat < 0)
				return Result(ERR_INVALID_INDEX);
			short nResult = StartCapture(nRecorder, 0, 0, strOutputPath);
			if (nResult == ERR_NOERROR)
				SetCodecACM(nRecorder, nCodec, nCodecFormat);
			return nResult;
		}

		public short RecorderStartACMWithWavData(short nRecorder, byte[] wavData, int nWavDataSize, string strOutputPath)
		{
			if (wavData == null || nWavDataSize <= 0 || nWavDataSize > wavData.Length)
				return Result(ERR_GENERIC);
			return StartCapture(nRecorder, 0, 0, strOutputPath);
		}

		// Finite sources: the recording runs through the source and stops on its own. ////////////////////////////////
		/// <summary>Records a source of the length given in ms: it starts, runs through that length on the clock and finishes.</summary>
		private short StartFinite(short nRecorder, string strOutputPath, string strSource, long nLengthMs, int nFrequency, int nChannels)
		{
			Recorder rec;
			short nResult = BeginStart(nRecorder, strOutputPath, strSource, -1, nFrequency, nChannels, out rec);
			if (nResult == ERR_NOERROR)
				RunFinite(rec, nLengthMs);
			return nResult;
		}

		public short RecorderStartParamFromFile(short nRecorder, int nFrequency, int nChannels, int nBits, string strOutputPath, string strInputPath)
		{
			if (Rec(nRecorder) == null)
				return Result(ERR_INVALID_INDEX);
			if (!File.Exists(strInputPath))
				return Result(ERR_FILE_NOT_FOUND);
			return StartFinite(nRecorder, strOutputPath, strInputPath, SoundLengthMs(strInputPath), nFrequency, nChannels);
		}

		public short RecorderStartFromFile(short nRecorder, short nFormat, string strOutputPath, string strInputPath)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) => RecorderStartParamFromFile(nRecorder, nFrequency, nChannels, 16, strOutputPath, strInputPath));
		}

		/// <summary>The memory is taken as raw 16-bit 44.1 kHz stereo (176.4 bytes a ms), as SoundLengthMs takes a file.</summary>
		public short RecorderStartParamFromMemory(short nRecorder, int nFrequency, int nChannels, int nBits, string strOutputPath, byte[] buffer, int nBufferLength)
		{
			return RecorderStartParamFromMemoryRawW(nRecorder, nFrequency, nChannels, nBits, strOutputPath, buffer, nBufferLength, 1, false, 44100, 2);
		}

		public short RecorderStartFromMemory(short nRecorder, short nFormat, string strOutputPath, byte[] buffer, int nBufferLength)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) => RecorderStartParamFromMemory(nRecorder, nFrequency, nChannels, 16, strOutputPath, buffer, nBufferLength));
		}

		/// <summary>Pauses a recording (status 1 to 2): its duration stops growing.</summary>
		public short RecorderPause(short nRecorder)
		{
			return ChangeRecorderStatus(nRecorder, 1, 2, UM_RECORDING_PAUSED);
		}

		/// <summary>Resumes a paused recording (status 2 to 1): its duration grows again from where it stopped.</summary>
		public short RecorderResume(short nRecorder)
		{
			return ChangeRecorderStatus(nRecorder, 2, 1, UM_RECORDING_RESUMED);
		}

		// Recording modes: kept on the recorder; positions are not negative, a range does not end before it starts. ////////////////////////////////
		public short SetRecordingMode(short nRecorder, short nMode)
		{
			return nMode < 0 ? Result(ERR_GENERIC) : WithRec(nRecorder, rec => rec.nRecordingMode = nMode);
		}

		public short RecorderSetInsertionPos(short nRecorder, int nPosition)
		{
			return nPosition < 0 ? Result(ERR_GENERIC) : WithRec(nRecorder, rec => rec.nInsertionPos = nPosition);
		}

		public short RecorderSetMixingPos(short nRecorder, int nPosition)
		{
			return nPosition < 0 ? Result(ERR_GENERIC) : WithRec(nRecorder, rec => rec.nMixingPos = nPosition);
		}

		public short RecorderSetOverwritePos(short nRecorder, int nPosition)
		{
			return nPosition < 0 ? Result(ERR_GENERIC) : WithRec(nRecorder, rec => rec.nOverwritePos = nPosition);
		}

		public short SetRecordingRange(short nRecorder, int nStartPosition, int nEndPosition)
		{
			if (nStartPosition < 0 || nEndPosition < nStartPosition)
				return Result(ERR_GENERIC);
			return WithRec(nRecorder, rec =>
			{
				rec.nRangeStart = nStartPosition;
				rec.nRangeEnd = nEndPosition;
			});
		}

		/// <summary>A seek position of -1 is the automatic seek.</summary>
		public short RecorderSetMixingParams(short nRecorder, int nStartPosition, int nEndPosition, int nNewSoundSeekPosition, bool bStopMixOnCompletion, bool bLoop,
			float fVolumeOriginalSound, float fVolumeNewSound, short nScaleType)
		{
			if (nStartPosition < 0 || nEndPosition < 0 || nNewSoundSeekPosition < -1)
				return Result(ERR_GENERIC);
			return WithRec(nRecorder, rec =>
			{
				rec.nMixStart = nStartPosition;
				rec.nMixEnd = nEndPosition;
				rec.nMixSeek = nNewSoundSeekPosition;
				rec.bMixStopOnCompletion = bStopMixOnCompletion;
				rec.bMixLoop = bLoop;
				rec.fMixVolumeOriginal = fVolumeOriginalSound;
				rec.fMixVolumeNew = fVolumeNewSound;
				rec.nMixScaleType = nScaleType;
			});
		}

		public short RecorderSetSoundMixingParams(short nRecorder, int nStartPosition, int nEndPosition, bool bLoop, float fVolume, short nScaleType)
		{
			if (nStartPosition < 0 || nEndPosition < 0)
				return Result(ERR_GENERIC);
			return WithRec(nRecorder, rec =>
			{
				rec.nSoundMixStart = nStartPosition;
				rec.nSoundMixEnd = nEndPosition;
				rec.bSoundMixLoop = bLoop;
				rec.fSoundMixVolume = fVolume;
				rec.nSoundMixScaleType = nScaleType;
			});
		}

		// Output devices and utilities ////////////////////////////////
		public short GetOutputsCount()
		{
			return (short)OutputDeviceNames.Length;
		}

		public uint GetOutputDescDotNet(short nOutput, char[] buffer, uint nLength)
		{
			return DeviceText(nOutput >= 0 && nOutput < OutputDeviceNames.Length ? OutputDeviceNames[nOutput] : null, buffer, nLength);
		}

		public short EnableOutputDevice(short nOutput, bool bEnable)
		{
			if (nOutput < 0 || nOutput >= OutputDeviceNames.Length)
				return Result(ERR_INVALID_INDEX);
			m_bOutputEnabled[nOutput] = bEnable;
			return Result(ERR_NOERROR);
		}

		/// <summary>
		/// A time as text: "hh:mm:ss" with hours, else "mm:ss" (the minutes then count past 59),
		/// followed by the ms separator and nMsDigits digits of the milliseconds when bShowMs.
		/// </summary>
		internal static string FormatTime(double fTimeInMs, bool bShowHour, bool bShowMs, string strHourSeparator, string strMsSeparator, int nMsDigits)
		{
			long nMs = (long)fTimeInMs, nSeconds = nMs / 1000;
			string strTime = bShowHour
				? string.Format(CultureInfo.InvariantCulture, "{0:00}{1}{2:00}:{3:00}", nSeconds / 3600, strHourSeparator, nSeconds / 60 % 60, nSeconds % 60)
				: string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", nSeconds / 60, nSeconds % 60);
			if (bShowMs && nMsDigits > 0)
				strTime += strMsSeparator + (nMs % 1000).ToString("000", CultureInfo.InvariantCulture).Substring(0, Math.Min(nMsDigits, 3));
			return strTime;
		}

		/// <summary>The engine's own format: hh:mm:ss:ms, with ':' as both separators and 3 digits of ms.</summary>
		public uint GetFormattedTime(short nReserved, uint nTimeInMs, char[] buffer, uint nLength, bool bShowHour, bool bShowMs)
		{
			return DeviceText(FormatTime(nTimeInMs, bShowHour, bShowMs, ":", ":", 3), buffer, nLength);
		}

		/// <summary>
		/// Whether the clipboard holds a sound (the wave audio format). Under Mono with an X display
		/// this answers at once; where the clipboard cannot be read (a thread that is not STA on
		/// Windows, a clipboard held by another process) the answer is false.
		/// </summary>
		public bool IsSoundAvailableInClipboard()
		{
			try
			{
				return Clipboard.ContainsAudio();
			}
			catch (Exception e) when (e is ExternalException || e is ThreadStateException)
			{
				return false;
			}
		}

		/// <summary>The spectrum of the silence the stand-in records: nBands bands (1...160), all 0.</summary>
		public short GetSpectrumTable(short nIndex, short[] table, uint nBands)
		{
			if (Rec(nIndex) == null)
				return Result(ERR_INVALID_INDEX);
			if (table == null || nBands < 1 || nBands > SpectrumBandsMax || nBands > table.Length)
				return Result(ERR_GENERIC);
			Array.Clear(table, 0, (int)nBands);
			return Result(ERR_NOERROR);
		}
	}
}
