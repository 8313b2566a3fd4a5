// Stand-in for the native engine: CD ripping options and automation, album lookup by text, the legacy mixer calls, drivers, quality settings, version and reset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// The driver types the stand-in offers (InitDriverType, by index): every stand-in input is
		// reached through the one chosen, DirectSound until another is.
		internal static readonly string[]	DriverTypeNames		= { "DirectSound", "WASAPI" };
		// The type of each stand-in input channel, laid out as InputChannelNames: 0 line, 1 microphone, 2 stereo mix.
		internal static readonly short[][]	InputChannelTypes	= { new short[] { 0, 2 }, new short[] { 1, 1 } };
		// The scale units of CdRippingSetRange, by index (0 milliseconds, 1 seconds), in ms.
		internal static readonly int[]		RipRangeUnitsMs		= { 1, 1000 };

		internal const int					UM_CD_RIPPING_AUTOMATION_START	= 1254;
		internal const int					UM_CD_RIPPING_AUTOMATION_TOTAL_PERC	= 1255;
		internal const int					UM_CD_RIPPING_AUTOMATION_STOP	= 1256;
		internal const int					UM_CD_RIPPING_NORMALIZE_PERC	= 1263;

		internal partial class Recorder
		{
			// The part of the track the next rip reads, in ms (to -1: the track's end); CdRippingStart uses it up.
			public long						nRipFromMs, nRipToMs	= -1;
			// The rip's resampling (0: as read from the disc: 44100 Hz, 2 channels, 16 bits) and normalization.
			public int						nRipFrequency, nRipChannels;
			public short					nRipBits;
			public bool						bRipNormalize;
			public float					fRipNormTarget, fRipNormBelow, fRipNormAbove;
			// The ACM format description given to CdRippingStartACMWithWavData.
			public byte[]					ripWavFormat;
			// The ripping automation: its drive, single output file, tracks (number and output path), and
			// the position in the list of the track being ripped (-1 when it is not running).
			public short					nAutoDrive;
			public bool						bAutoSingleFile;
			public int						nAutoSilenceMs;
			public string					strAutoSinglePath	= "";
			public List<KeyValuePair<short, string>>	autoTracks;
			public int						nAutoTrack		= -1;
			// The automatic gain controller and the downmix filter.
			public bool						bAgc;
			public short					nAgcTargetLevel, nAgcQuietLevel, nAgcAdjustmentRate, nAgcGain;
			public short					nDownmixQuality;

			/// <summary>Bytes a second of the rip's output, as PCM at its resampling.</summary>
			public long RipBytesPerSecond
			{
				get { return (nRipFrequency > 0 ? nRipFrequency : 44100) * (nRipChannels > 0 ? nRipChannels : 2) * (nRipBits > 0 ? nRipBits : 16) / 8; }
			}
		}

		internal short						m_nDriverType;
		internal bool						m_bFloatingPointQuality;

		/// <summary>Runs f on the recorder of the index (not its player) and keeps its result; ERR_INVALID_INDEX when there is none.</summary>
		private short WithRecNotPlayer(short nRecorder, Func<Recorder, short> f)
		{
			Recorder rec = nRecorder >= 1000 ? null : Rec(nRecorder);
			return Result(rec == null ? ERR_INVALID_INDEX : f(rec));
		}

		private void PostAndCall(Recorder rec, short nRecorder, int nMsg, int wParam, int lParam)
		{
			Post(rec, nMsg, wParam, lParam);
			InvokeCallback(rec.cbRecorderEvents, nRecorder, nMsg, lParam);
		}

		// CD ripping options ////////////////////////////////
		public short CdRippingSetRange(short nRecorder, int nStartPosition, int nEndPosition, short nScaleUnits)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				if (nScaleUnits < 0 || nScaleUnits >= RipRangeUnitsMs.Length)
					return ERR_INVALID_INDEX;
				if (nStartPosition < 0 || (nEndPosition > 0 && nEndPosition <= nStartPosition))
					return ERR_GENERIC;
				rec.nRipFromMs = (long)nStartPosition * RipRangeUnitsMs[nScaleUnits];
				rec.nRipToMs = nEndPosition > 0 ? (long)nEndPosition * RipRangeUnitsMs[nScaleUnits] : -1;
				return ERR_NOERROR;
			});
		}

		public short CdRippingSetResampleParams(short nRecorder, int nFrequency, int nChannels, short nBitsPerSample)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				rec.nRipFrequency = nFrequency;
				rec.nRipChannels = nChannels;
				rec.nRipBits = nBitsPerSample;
				return ERR_NOERROR;
			});
		}

		public short CdRippingNormalizationEnable(short nRecorder, bool bEnable, float fTargetLevelPerc, float fBelowLevelPerc, float fAboveLevelPerc)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				rec.bRipNormalize = bEnable;
				rec.fRipNormTarget = fTargetLevelPerc;
				rec.fRipNormBelow = fBelowLevelPerc;
				rec.fRipNormAbove = fAboveLevelPerc;
				return ERR_NOERROR;
			});
		}

		/// <summary>Rips as CdRippingStart does; the codec and its format are kept as SetCodecACM keeps them.</summary>
		public short CdRippingStartACM(short nRecorder, short nDrive, short nTrack, short nCodec, short nCodecFormat, string strOutputPath)
		{
			if (nCodec < 0 || nCodecFormat < 0)
				return Result(ERR_INVALID_INDEX);
			short nResult = CdRippingStart(nRecorder, nDrive, nTrack, strOutputPath);
			if (nResult == ERR_NOERROR)
				SetCodecACM(nRecorder, nCodec, nCodecFormat);
			return nResult;
		}

		public short CdRippingStartACMWithWavData(short nRecorder, short nDrive, short nTrack, byte[] wavData, int nWavDataSize, string strOutputPath)
		{
			if (wavData == null || nWavDataSize <= 0 || nWavDataSize > wavData.Length)
				return Result(ERR_GENERIC);
			short nResult = CdRippingStart(nRecorder, nDrive, nTrack, strOutputPath);
			if (nResult == ERR_NOERROR)
				Rec(nRecorder).ripWavFormat = wavData.Take(nWavDataSize).ToArray();
			return nResult;
		}

		// CD ripping automation ////////////////////////////////
		public short CdRippingAutomationInit(short nRecorder, short nDrive, bool bSingleOutputFile, int nSingleFileInterTrackSilence, string strSingleFileOutputPath)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				if (nDrive != 0)
					return ERR_INVALID_INDEX;
				if (rec.nAutoTrack >= 0)
					return ERR_NOT_AVAILABLE;
				if (bSingleOutputFile && string.IsNullOrEmpty(strSingleFileOutputPath))
					return ERR_GENERIC;
				rec.nAutoDrive = nDrive;
				rec.bAutoSingleFile = bSingleOutputFile;
				rec.nAutoSilenceMs = nSingleFileInterTrackSilence;
				rec.strAutoSinglePath = strSingleFileOutputPath ?? "";
				rec.autoTracks = new List<KeyValuePair<short, string>>();
				return ERR_NOERROR;
			});
		}

		public short CdRippingAutomationTrackAdd(short nRecorder, short nTrack, string strOutputPath)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				if (rec.autoTracks == null || rec.nAutoTrack >= 0)
					return ERR_NOT_AVAILABLE;
				if (nTrack < 1 || nTrack > CdTrackLengthsMs.Length)
					return ERR_INVALID_INDEX;
				rec.autoTracks.Add(new KeyValuePair<short, string>(nTrack, rec.bAutoSingleFile ? rec.strAutoSinglePath : strOutputPath ?? ""));
				return ERR_NOERROR;
			});
		}

		/// <summary>Rips the tracks added, one after the other, each with its own ripping messages.</summary>
		public short CdRippingAutomationExec(short nRecorder)
		{
			short nError = WithRecNotPlayer(nRecorder, rec => rec.autoTracks == null || rec.autoTracks.Count == 0 || rec.nAutoTrack >= 0
				|| m_ripRec != null || rec.nStatus != 0 ? ERR_NOT_AVAILABLE : CdCheck(rec.nAutoDrive));
			if (nError != ERR_NOERROR)
				return nError;
			Recorder rip = Rec(nRecorder);
			rip.nAutoTrack = 0;
			m_nRipRecorder = nRecorder;
			PostAndCall(rip, nRecorder, UM_CD_RIPPING_AUTOMATION_START, rip.nAutoDrive, 0);
			return RipAutomationNext(rip, true, 0);
		}

		/// <summary>While an automation runs, how far it has got: each track counts for the same share.</summary>
		private void RipAutomationProgress(int nTrackPerc)
		{
			Recorder rec = m_ripRec;
			if (rec.nAutoTrack >= 0)
				Post(rec, UM_CD_RIPPING_AUTOMATION_TOTAL_PERC, rec.nAutoDrive, (rec.nAutoTrack * 100 + nTrackPerc) / rec.autoTracks.Count);
		}

		/// <summary>
		/// Starts the automation's track at nNext of its list (when the previous rip completed); at the
		/// list's end, or when a rip was stopped or cannot start, the automation stops.
		/// </summary>
		private short RipAutomationNext(Recorder rec, bool bCompleted, int nNext)
		{
			if (rec.nAutoTrack < 0)
				return ERR_NOERROR;
			short nRecorder = m_nRipRecorder;
			short nError = ERR_NOERROR;
			rec.nAutoTrack = nNext;
			if (bCompleted && nNext < rec.autoTracks.Count)
			{
				KeyValuePair<short, string> track = rec.autoTracks[nNext];
				nError = CdRippingStart(nRecorder, rec.nAutoDrive, track.Key, track.Value);
				if (nError == ERR_NOERROR)
					return nError;
			}
			bool bDone = bCompleted && nError == ERR_NOERROR;
			rec.nAutoTrack = -1;
			PostAndCall(rec, nRecorder, UM_CD_RIPPING_AUTOMATION_STOP, rec.nAutoDrive, bDone ? 1 : 0);
			return Result(nError);
		}

		// Album lookup by text ////////////////////////////////
		/// <summary>The stand-in's CDDB knows one album: found when artist and album match it (case aside); the window is told either way.</summary>
		public short CdRequestAlbumInfo(IntPtr hWnd, string strArtist, string strAlbum, string strReserved)
		{
			m_bCddbAlbumFound = string.Equals(strArtist, CddbAlbumInfo[1], StringComparison.OrdinalIgnoreCase)
				&& string.Equals(strAlbum, CddbAlbumInfo[0], StringComparison.OrdinalIgnoreCase);
			PostTo(hWnd, UM_CDDB_ALBUM_INFO_AVAIL, 0, m_bCddbAlbumFound ? 1 : 0);
			return Result(ERR_NOERROR);
		}

		// Legacy mixer calls: the mixer lines are the components of the mixer state (0 master, 1 wave, 2 microphone). ////////////////////////////////
		public short SetMixerVolume(short nMixer, short nLine, short nValue)
		{
			return MixerVolumeSet(nMixer, nLine, nValue);
		}

		public short GetMixerVolume(short nMixer, short nLine)
		{
			int nValue = 0;
			short nResult = MixerVolumeGet(nMixer, nLine, ref nValue);
			return nResult != ERR_NOERROR ? nResult : (short)nValue;
		}

		public short SetMixerMute(short nMixer, short nLine, bool bMute)
		{
			return MixerMuteSet(nMixer, nLine, bMute);
		}

		/// <summary>1 muted, 0 not, or a negative error code.</summary>
		public short GetMixerMute(short nMixer, short nLine)
		{
			bool bMute = false;
			short nResult = MixerMuteGet(nMixer, nLine, ref bMute);
			return nResult != ERR_NOERROR ? nResult : (short)(bMute ? 1 : 0);
		}

		// Drivers and quality ////////////////////////////////
		public short InitDriverType(short nDriverType)
		{
			if (nDriverType < 0 || nDriverType >= DriverTypeNames.Length)
				return Result(ERR_INVALID_INDEX);
			m_nDriverType = nDriverType;
			return Result(ERR_NOERROR);
		}

		public short GetInputDeviceDriverType(short nInputDevice)
		{
			return InputIndex(nInputDevice) < 0 ? Result(ERR_INVALID_INDEX) : m_nDriverType;
		}

		public short GetInputDeviceChannelType(short nInputDevice, short nChannel)
		{
			int nDevice = InputIndex(nInputDevice);
			return IsInputChannel(nDevice, nChannel) ? InputChannelTypes[nDevice][nChannel] : Result(ERR_INVALID_INDEX);
		}

		/// <summary>Gives back the flag now in force.</summary>
		public bool EnableFloatingPointQuality(bool bEnable)
		{
			m_bFloatingPointQuality = bEnable;
			return m_bFloatingPointQuality;
		}

		public short EnableAutomaticGainController(short nRecorder, bool bEnable)
		{
			return WithRec(nRecorder, rec => rec.bAgc = bEnable);
		}

		public short SetAutomaticGainControllerSettings(short nRecorder, short nTargetLevel, short nQuietLevel, short nAdjustmentRate, short nGain)
		{
			return WithRec(nRecorder, rec =>
			{
				rec.nAgcTargetLevel = nTargetLevel;
				rec.nAgcQuietLevel = nQuietLevel;
				rec.nAgcAdjustmentRate = nAdjustmentRate;
				rec.nAgcGain = nGain;
			});
		}

		public short GetAutomaticGainControllerSettings(short nRecorder, ref short nTargetLevel, ref short nQuietLevel, ref short nAdjustmentRate, ref short nGain)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			nTargetLevel = rec.nAgcTargetLevel;
			nQuietLevel = rec.nAgcQuietLevel;
			nAdjustmentRate = rec.nAgcAdjustmentRate;
			nGain = rec.nAgcGain;
			return Result(ERR_NOERROR);
		}

		public short RecorderSetDownmixFilterQuality(short nRecorder, short nQuality)
		{
			return WithRec(nRecorder, rec => rec.nDownmixQuality = nQuality);
		}

		// The engine ////////////////////////////////
		/// <summary>The stand-in's own assembly version, as "a, b, c, d".</summary>
		public string GetVersion()
		{
			Version version = typeof(djWrapper).Assembly.GetName().Version;
			return string.Join(", ", version.Major, version.Minor, version.Build, version.Revision);
		}

		/// <summary>Refuses the key it is given; the engine is reset all the same: every recorder (and its rip) goes, and indexes start again at 0.</summary>
		public short ResetEngineDotNet(string strKey)
		{
			m_ripRec = null;
			m_recorders.Clear();
			return Result(ERR_INVALID_KEY);
		}

		/// <summary>The stand-in grants no feature.</summary>
		public short LasciaAndare(short nFeature, int nUser)
		{
			return Result(ERR_INVALID_KEY);
		}
	}
}
