// Stand-in for the native engine: position markers, the player's output and volume, the mixer, CD drive settings and playback callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// The stand-in mixer's components (enumComponentTypes, by index); its volumes go from 0 to MixerVolumeMax.
		internal static readonly string[]	MixerComponentNames	= { "master", "wave", "microphone" };
		internal const int					MixerVolumeMax		= 100;
		// Player volumes go from 0 to PlayerVolumeMax on both scales (enumVolumeScales): 0 linear (amplitude),
		// 1 logarithmic, which spreads the PlayerVolumeRangeDb below full volume evenly over 0..PlayerVolumeMax.
		internal const short				VOLUME_SCALE_LINEAR	= 0;
		internal const short				VOLUME_SCALE_LOG	= 1;
		internal const double				PlayerVolumeMax		= 100;
		internal const double				PlayerVolumeRangeDb	= 60;
		// The stand-in CD drive's fixed maximum read speed (times the audio's speed).
		internal const int					CdMaxSpeed			= 48;
		internal const int					UM_CD_SPEED_CHANGE	= 1322;

		internal partial class Recorder
		{
			public readonly List<PositionMarker>	markers	= new List<PositionMarker>();
			public short					nOutputDevice;
			/// <summary>The player's volume as last set, in the scale it was set in.</summary>
			public float					fPlayerVolume	= (float)PlayerVolumeMax;
			public short					nPlayerVolumeScale	= VOLUME_SCALE_LINEAR;
			public bool						bSoundPreload;
			public Delegate					cbSoundDone, cbSoundStatusChanged;
			/// <summary>Where PositionMarkerPlayFromTo's playback ends, in ms; 0 when it plays to the sound's end.</summary>
			public long						nPlayEndMs;
		}

		internal class PositionMarker
		{
			public int						nUniqueId, nPosMs;
			public string					strDesc;
		}

		internal readonly bool[]			m_bOutputDisconnectSync	= new bool[OutputDeviceNames.Length];
		internal readonly int[][]			m_nMixerVolume	= MixerNames.Select(s => MixerComponentNames.Select(c => MixerVolumeMax).ToArray()).ToArray();
		internal readonly bool[][]			m_bMixerMute	= MixerNames.Select(s => new bool[MixerComponentNames.Length]).ToArray();
		// The CD drive's settings: its speed and read offset, and for every drive the retries, errors allowed and auto speed.
		internal int						m_nCdSpeed		= CdMaxSpeed, m_nCdReadOffset, m_nCdReadMaxErrors;
		internal short						m_nCdReadRetries;
		internal bool						m_bCdAutoSpeed;

		// Position markers ////////////////////////////////
		private static PositionMarker FindMarker(Recorder rec, int nUniqueId)
		{
			return rec == null ? null : rec.markers.Find(m => m.nUniqueId == nUniqueId);
		}

		/// <summary>Adds a marker to the recorder; its id must be new and its position not negative.</summary>
		private short AddMarker(Recorder rec, int nUniqueId, string strDesc, long nPosMs)
		{
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (nPosMs < 0 || FindMarker(rec, nUniqueId) != null)
				return Result(ERR_GENERIC);
			rec.markers.Add(new PositionMarker { nUniqueId = nUniqueId, nPosMs = (int)nPosMs, strDesc = strDesc ?? "" });
			return Result(ERR_NOERROR);
		}

		/// <summary>Marks the position the recording in progress has reached.</summary>
		public short PositionMarkerAdd(short nRecorder, int nUniqueId, string strDescription)
		{
			Recorder rec = Rec(nRecorder);
			if (rec != null && rec.nStatus == 0)
				return Result(ERR_NOT_AVAILABLE);
			return AddMarker(rec, nUniqueId, strDescription, rec == null ? 0 : rec.DurationMs);
		}

		public short PositionMarkerAddOffline(short nRecorder, int nUniqueId, string strDescription, int nPositionMs)
		{
			return AddMarker(Rec(nRecorder), nUniqueId, strDescription, nPositionMs);
		}

		public short PositionMarkerCountGet(short nRecorder, ref short nCount)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			nCount = (short)rec.markers.Count;
			return Result(ERR_NOERROR);
		}

		public short PositionMarkerUniqueIdGet(short nRecorder, short nIndex, ref int nUniqueId)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null || nIndex < 0 || nIndex >= rec.markers.Count)
				return Result(ERR_INVALID_INDEX);
			nUniqueId = rec.markers[nIndex].nUniqueId;
			return Result(ERR_NOERROR);
		}

		/// <summary>The description into the buffer; nBufferLength becomes its length (an error when it does not fit).</summary>
		public short PositionMarkerDescGet(short nRecorder, int nUniqueId, char[] buffer, ref int nBufferLength)
		{
			PositionMarker marker = FindMarker(Rec(nRecorder), nUniqueId);
			if (marker == null)
				return Result(ERR_INVALID_INDEX);
			bool bFits = buffer != null && marker.strDesc.Length <= Math.Min(nBufferLength, buffer.Length);
			WriteText(buffer, bFits ? marker.strDesc : "");
			nBufferLength = marker.strDesc.Length;
			return Result(bFits ? ERR_NOERROR : ERR_GENERIC);
		}

		public short PositionMarkerPosGet(short nRecorder, int nUniqueId, ref int nPositionInMs)
		{
			PositionMarker marker = FindMarker(Rec(nRecorder), nUniqueId);
			if (marker == null)
				return Result(ERR_INVALID_INDEX);
			nPositionInMs = marker.nPosMs;
			return Result(ERR_NOERROR);
		}

		public short PositionMarkerPosSet(short nRecorder, int nUniqueId, int nNewPositionInMs)
		{
			PositionMarker marker = FindMarker(Rec(nRecorder), nUniqueId);
			if (marker == null)
				return Result(ERR_INVALID_INDEX);
			if (nNewPositionInMs < 0)
				return Result(ERR_GENERIC);
			marker.nPosMs = nNewPositionInMs;
			return Result(ERR_NOERROR);
		}

		public short PositionMarkerRemove(short nRecorder, int nUniqueId)
		{
			Recorder rec = Rec(nRecorder);
			PositionMarker marker = FindMarker(rec, nUniqueId);
			if (marker == null)
				return Result(ERR_INVALID_INDEX);
			rec.markers.Remove(marker);
			return Result(ERR_NOERROR);
		}

		private static bool IsFileError(Exception e)
		{
			return e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException;
		}

		/// <summary>Writes the recorder's markers, one a line: id, position in ms and description (\, CR and LF escaped), tab-separated.</summary>
		public short PositionMarkerSave(short nRecorder, string strPathname)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			try
			{
				File.WriteAllLines(strPathname, rec.markers.Select(m => string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}",
					m.nUniqueId, m.nPosMs, m.strDesc.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n"))));
			}
			catch (Exception e) when (IsFileError(e))
			{
				return Result(ERR_FILE_NOT_FOUND);
			}
			return Result(ERR_NOERROR);
		}

		/// <summary>Replaces the recorder's markers with those of a file PositionMarkerSave wrote; a malformed file changes nothing.</summary>
		public short PositionMarkerLoad(short nRecorder, string strPathname)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			string[] lines;
			try
			{
				lines = File.ReadAllLines(strPathname);
			}
			catch (Exception e) when (IsFileError(e))
			{
				return Result(ERR_FILE_NOT_FOUND);
			}
			List<PositionMarker> loaded = new List<PositionMarker>();
			foreach (string strLine in lines.Where(s => s.Length > 0))
			{
				string[] parts = strLine.Split(new[] { '\t' }, 3);
				if (parts.Length < 3 || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int nId)
					|| !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int nPos) || nPos < 0
					|| loaded.Exists(m => m.nUniqueId == nId))
					return Result(ERR_GENERIC);
				string strDesc = Regex.Replace(parts[2], @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
				loaded.Add(new PositionMarker { nUniqueId = nId, nPosMs = nPos, strDesc = strDesc });
			}
			rec.markers.Clear();
			rec.markers.AddRange(loaded);
			return Result(ERR_NOERROR);
		}

		/// <summary>Moves the player to the marker; a playback of the recorded sound in progress goes on from there.</summary>
		public short PositionMarkerSeekTo(short nRecorder, int nUniqueId)
		{
			Recorder rec = Rec(nRecorder);
			PositionMarker marker = FindMarker(rec, nUniqueId);
			if (marker == null)
				return Result(ERR_INVALID_INDEX);
			SeekPlayback(rec, marker.nPosMs);
			return Result(ERR_NOERROR);
		}

		/// <summary>Plays the recorded sound from the start marker's position to the end marker's (or the sound's end, when sooner).</summary>
		public short PositionMarkerPlayFromTo(short nRecorder, int nUniqueIdStart, int nUniqueIdEnd)
		{
			Recorder rec = Rec(nRecorder);
			PositionMarker start = FindMarker(rec, nUniqueIdStart), end = FindMarker(rec, nUniqueIdEnd);
			if (start == null || end == null)
				return Result(ERR_INVALID_INDEX);
			if (start.nPosMs >= end.nPosMs)
				return Result(ERR_GENERIC);
			if (rec.nPlayStatus != 0)
				RecordedSoundStop(nRecorder);
			short nResult = RecordedSoundPlay(nRecorder);
			if (nResult != ERR_NOERROR)
				return nResult;
			rec.nPlayEndMs = end.nPosMs;
			SeekPlayback(rec, start.nPosMs);
			return Result(ERR_NOERROR);
		}

		/// <summary>Where the playback of the recorded sound ends: PositionMarkerPlayFromTo's end marker, else the sound's end.</summary>
		internal long PlaybackEndMs(Recorder rec)
		{
			return rec.nPlayEndMs > 0 ? Math.Min(rec.nPlayEndMs, rec.nMemoryDurationMs) : rec.nMemoryDurationMs;
		}

		/// <summary>Moves the player's position; a playback playing or paused goes on from there, and ends at PlaybackEndMs.</summary>
		private void SeekPlayback(Recorder rec, long nPosMs)
		{
			lock (rec)
			{
				rec.nPlayPosMs = nPosMs;
				if (rec.nPlayStatus == 0)
					return;
				rec.nPlayedMs = nPosMs;
				rec.dtPlayStarted = DateTime.Now;
				if (rec.playTimer != null)
					rec.playTimer.Change(Math.Max(0, PlaybackEndMs(rec) - nPosMs), Timeout.Infinite);
			}
		}

		// Playback state and callbacks ////////////////////////////////
		public short RecorderGetPlaybackStatus(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			return rec == null ? Result(ERR_INVALID_INDEX) : rec.nPlayStatus;
		}

		public short RecorderEnableSoundPreloadForPlayback(short nRecorder, bool bEnable)
		{
			return WithRec(nRecorder, rec => rec.bSoundPreload = bEnable);
		}

		public short CallbackSoundDoneSet(short nPlayer, Delegate callback)
		{
			return WithRec(nPlayer, rec => rec.cbSoundDone = callback);
		}

		public short CallbackSoundStatusChangedSet(short nPlayer, Delegate callback)
		{
			return WithRec(nPlayer, rec => rec.cbSoundStatusChanged = callback);
		}

		private static short PlayerIndex(short nIndex)
		{
			return (short)(nIndex < 1000 ? nIndex + 1000 : nIndex);
		}

		/// <summary>After each change of the recorded sound's playback state: tells the analyzer (WaPlayback), and calls the status-changed callback with the new status.</summary>
		internal void PlaybackChanged(short nRecorder, Recorder rec)
		{
			WaPlayback(nRecorder, rec);
			if (rec.nPlayStatus == 0)
				rec.nPlayEndMs = 0;
			InvokeCallback(rec.cbSoundStatusChanged, PlayerIndex(nRecorder), (int)rec.nPlayStatus);
		}

		/// <summary>When the playback of the recorded sound has reached its end: calls the playback-done callback.</summary>
		internal void PlaybackDone(short nRecorder, Recorder rec)
		{
			InvokeCallback(rec.cbSoundDone, PlayerIndex(nRecorder));
		}

		// The player's output ////////////////////////////////
		public short GetOutputDevice(short nPlayer)
		{
			Recorder rec = Rec(nPlayer);
			return rec == null ? Result(ERR_INVALID_INDEX) : rec.nOutputDevice;
		}

		public short ChangeOutputDevice(short nPlayer, short nOutput)
		{
			if (nOutput < 0 || nOutput >= OutputDeviceNames.Length)
				return Result(ERR_INVALID_INDEX);
			return WithRec(nPlayer, rec => rec.nOutputDevice = nOutput);
		}

		public short OutputDisconnectSyncEnable(short nOutput, bool bEnable)
		{
			if (nOutput < 0 || nOutput >= OutputDeviceNames.Length)
				return Result(ERR_INVALID_INDEX);
			m_bOutputDisconnectSync[nOutput] = bEnable;
			return Result(ERR_NOERROR);
		}

		/// <summary>A player volume from one scale into the other; below the logarithmic scale's range is its 0.</summary>
		private static double ConvertVolume(double fValue, short nFrom, short nTo)
		{
			if (nFrom == nTo || fValue <= 0)
				return fValue;
			if (nTo == VOLUME_SCALE_LOG)
				return Math.Max(0, PlayerVolumeMax * (1 + 20 * Math.Log10(fValue / PlayerVolumeMax) / PlayerVolumeRangeDb));
			return PlayerVolumeMax * Math.Pow(10, (fValue / PlayerVolumeMax - 1) * PlayerVolumeRangeDb / 20);
		}

		private static bool IsVolumeScale(short nScaleType)
		{
			return nScaleType == VOLUME_SCALE_LINEAR || nScaleType == VOLUME_SCALE_LOG;
		}

		public float GetPlayerVolume(short nPlayer, short nScaleType)
		{
			Recorder rec = Rec(nPlayer);
			if (rec == null || !IsVolumeScale(nScaleType))
				return Result(ERR_INVALID_INDEX);
			Result(ERR_NOERROR);
			return (float)ConvertVolume(rec.fPlayerVolume, rec.nPlayerVolumeScale, nScaleType);
		}

		public short SetPlayerVolume(short nPlayer, float fValue, short nScaleType)
		{
			if (Rec(nPlayer) == null || !IsVolumeScale(nScaleType))
				return Result(ERR_INVALID_INDEX);
			if (!(fValue >= 0 && fValue <= PlayerVolumeMax))
				return Result(ERR_GENERIC);
			return WithRec(nPlayer, rec =>
			{
				rec.fPlayerVolume = fValue;
				rec.nPlayerVolumeScale = nScaleType;
			});
		}

		// The mixer ////////////////////////////////
		public short GetMixersCount()
		{
			Result(ERR_NOERROR);
			return (short)MixerNames.Length;
		}

		public uint GetMixerDescDotNet(short nMixer, char[] buffer, uint nBufferLength)
		{
			return DeviceText(nMixer >= 0 && nMixer < MixerNames.Length ? MixerNames[nMixer] : null, buffer, nBufferLength);
		}

		private static bool IsMixerComponent(short nMixer, short nComponent)
		{
			return nMixer >= 0 && nMixer < MixerNames.Length && nComponent >= 0 && nComponent < MixerComponentNames.Length;
		}

		public short MixerVolumeSet(short nMixer, short nComponent, int nValue)
		{
			if (!IsMixerComponent(nMixer, nComponent))
				return Result(ERR_INVALID_INDEX);
			if (nValue < 0 || nValue > MixerVolumeMax)
				return Result(ERR_GENERIC);
			m_nMixerVolume[nMixer][nComponent] = nValue;
			return Result(ERR_NOERROR);
		}

		public short MixerVolumeGet(short nMixer, short nComponent, ref int nValue)
		{
			if (!IsMixerComponent(nMixer, nComponent))
				return Result(ERR_INVALID_INDEX);
			nValue = m_nMixerVolume[nMixer][nComponent];
			return Result(ERR_NOERROR);
		}

		public short MixerMuteSet(short nMixer, short nComponent, bool bMute)
		{
			if (!IsMixerComponent(nMixer, nComponent))
				return Result(ERR_INVALID_INDEX);
			m_bMixerMute[nMixer][nComponent] = bMute;
			return Result(ERR_NOERROR);
		}

		public short MixerMuteGet(short nMixer, short nComponent, ref bool bMute)
		{
			if (!IsMixerComponent(nMixer, nComponent))
				return Result(ERR_INVALID_INDEX);
			bMute = m_bMixerMute[nMixer][nComponent];
			return Result(ERR_NOERROR);
		}

		// CD drive settings ////////////////////////////////
		public void CdReadRetryNumberSet(short nRetries)
		{
			m_nCdReadRetries = nRetries;
		}

		public void CdAutoSpeedSet(bool bAutoSpeed)
		{
			m_bCdAutoSpeed = bAutoSpeed;
		}

		public void CdReadMaxAllowedErrors(int nMaxErrors)
		{
			m_nCdReadMaxErrors = nMaxErrors;
		}

		/// <summary>Sets the drive's speed, from 1 to CdMaxSpeed; every recorder's window is told the new speed.</summary>
		public short CdSpeedSet(short nDrive, int nSpeed)
		{
			if (nDrive != 0)
				return Result(ERR_INVALID_INDEX);
			if (nSpeed < 1 || nSpeed > CdMaxSpeed)
				return Result(ERR_GENERIC);
			m_nCdSpeed = nSpeed;
			for (int i = 0; i < m_recorders.Count; i++)
				Post(m_recorders[i], UM_CD_SPEED_CHANGE, i, nSpeed);
			return Result(ERR_NOERROR);
		}

		public short CdSpeedGet(short nDrive, ref int nSpeed)
		{
			if (nDrive != 0)
				return Result(ERR_INVALID_INDEX);
			nSpeed = m_nCdSpeed;
			return Result(ERR_NOERROR);
		}

		public short CdMaxSpeedGet(short nDrive, ref int nMaxSpeed)
		{
			if (nDrive != 0)
				return Result(ERR_INVALID_INDEX);
			nMaxSpeed = CdMaxSpeed;
			return Result(ERR_NOERROR);
		}

		public short CdReadOffsetSet(short nDrive, int nOffset)
		{
			if (nDrive != 0)
				return Result(ERR_INVALID_INDEX);
			m_nCdReadOffset = nOffset;
			return Result(ERR_NOERROR);
		}
	}
}
