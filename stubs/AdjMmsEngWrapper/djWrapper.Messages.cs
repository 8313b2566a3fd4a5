// Stand-in for the native engine: what the control's WndProc asks when a message arrives (sizes,
// durations, positions, peaks, mouse actions, CD ripping and session state), and the stop.
using System;
using System.Collections.Generic;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		internal const int					UM_RECORDING_SIZE_SPLIT	= 1277;

		internal partial class Recorder
		{
			/// <summary>The duration in ms at the last switch of output file.</summary>
			public long						nSwitchedAtMs;
			/// <summary>The playback position of the player, in ms.</summary>
			public long						nPlayPosMs;

			/// <summary>Bytes recorded so far, as 16-bit PCM at the recording's frequency and channels.</summary>
			public long SizeBytes
			{
				get { return DurationMs * (nFrequency > 0 ? nFrequency : 44100) * (nChannels > 0 ? nChannels : 2) * 2 / 1000; }
			}
		}

		/// <summary>
		/// A mouse action on an analyzer or scroller window, kept where WndProc reads it by its position
		/// (the message's lParam). The stand-in has no mouse: only its caller adds them.
		/// </summary>
		internal class MouseAction
		{
			public short					nPlayerIndex;
			public IntPtr					hWndScroller;
			public int						nAction, xPos, yPos, nPressPosInPix, nPressPosInMs;
			public uint						nFlags;
			public short					nUniqueIdGraphItem;
		}

		internal readonly List<MouseAction>	m_mouseActions		= new List<MouseAction>();
		// The CD ripping in progress: its drive, track and position in ms.
		internal int						m_nRipDrive, m_nRipPosMs;
		internal short						m_nRipTrack;
		// The audio session of this process.
		internal float						m_fSessionVolume	= 1.0f;
		internal bool						m_bSessionMute;
		internal readonly HashSet<int>		m_stoppedDownloads	= new HashSet<int>();

		/// <summary>Reports the size, duration and position that the recorder has reached (and the two sizes of a split recording).</summary>
		internal void ReportProgress(short nRecorder, Recorder rec)
		{
			Post(rec, UM_RECORDING_SIZE, nRecorder, (int)rec.SizeBytes);
			Post(rec, UM_RECORDING_DURATION, nRecorder, (int)rec.DurationMs);
			Post(rec, UM_RECORDING_POSITION, nRecorder, (int)rec.DurationMs);
			PostSplitSize(nRecorder, rec);
		}

		/// <summary>A split recording (two output paths) reports that its sizes changed; GetRecordingSplitSize gives them.</summary>
		internal void PostSplitSize(short nRecorder, Recorder rec)
		{
			if (rec.strOutputPath.Contains("|@#|"))
				Post(rec, UM_RECORDING_SIZE_SPLIT, nRecorder, 0);
		}

		public void EnumInputFormats()
		{
			PostToWindow((IntPtr)m_hInputsCtrl, UM_INPUT_FORMATS_AVAILABLE, 0, InputDeviceNames.Length);
		}

		/// <summary>Stops a recording that is running or paused; it is finalized and reported as stopped.</summary>
		public short RecorderStop(short nRecorder, bool bWait)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			if (rec.nStatus == 0)
				return Result(ERR_NOT_AVAILABLE);
			FinishStart(nRecorder, rec);
			return Result(ERR_NOERROR);
		}

		public long RecordedSoundGetSizeRealTime64(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			return rec == null ? ERR_INVALID_INDEX : rec.SizeBytes;
		}

		public long RecordedSoundGetDurationRealTime64(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			return rec == null ? ERR_INVALID_INDEX : rec.DurationMs;
		}

		public long RecordedSoundSwitchGetDurationRealTime64(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			return rec == null ? ERR_INVALID_INDEX : rec.DurationMs - rec.nSwitchedAtMs;
		}

		public long RecordedSoundGetPositionRealTime64(short nRecorder)
		{
			return RecordedSoundGetDurationRealTime64(nRecorder);
		}

		/// <summary>The sizes of the two files of a split recording (the left and right channels), or the whole size and 0.</summary>
		public short GetRecordingSplitSize(short nRecorder, ref long nSizeLeft, ref long nSizeRight)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			bool bSplit = rec.strOutputPath.Contains("|@#|");
			nSizeLeft = bSplit ? rec.SizeBytes / 2 : rec.SizeBytes;
			nSizeRight = bSplit ? rec.SizeBytes / 2 : 0;
			return Result(ERR_NOERROR);
		}

		public int GetSoundDuration(short nPlayer)
		{
			Recorder rec = Rec(nPlayer);
			return rec == null ? ERR_INVALID_INDEX : (int)rec.nLoadedDurationMs;
		}

		/// <summary>The loaded sound is silence: once analysed, its maximum peaks are 0.</summary>
		public short GetSoundWaveformMaxPeaks(short nPlayer, ref int nMaxPeakLeft, ref int nMaxPeakRight)
		{
			short nError;
			WaveAnalyzer an = Wa(nPlayer, out nError);
			if (an == null || an.nPeaks == 0)
				return Result(an == null ? nError : ERR_NOT_AVAILABLE);
			nMaxPeakLeft = nMaxPeakRight = 0;
			return Result(ERR_NOERROR);
		}

		public long GetCurrentPos(short nPlayer)
		{
			Recorder rec = Rec(nPlayer);
			return rec == null ? ERR_INVALID_INDEX : rec.nPlayPosMs;
		}

		/// <summary>Reads the loaded sound's tags again; the stand-in's sounds carry none.</summary>
		public short AnalyzeFile(short nPlayer)
		{
			Recorder rec = Rec(nPlayer);
			return Result(rec == null ? ERR_INVALID_INDEX : rec.strLoadedSound.Length == 0 ? ERR_NOT_AVAILABLE : ERR_NOERROR);
		}

		/// <summary>The track, drive and position in ms of the CD ripping in progress.</summary>
		public short CdRippingInfoGet(short nPlayer, ref short nTrack, ref int nDrive, ref int nPosInMs)
		{
			if (Rec(nPlayer) == null)
				return Result(ERR_INVALID_INDEX);
			nTrack = m_nRipTrack;
			nDrive = m_nRipDrive;
			nPosInMs = m_nRipPosMs;
			return Result(ERR_NOERROR);
		}

		public short DownloaderSessionStop(int nUniqueId)
		{
			m_stoppedDownloads.Add(nUniqueId);
			return Result(ERR_NOERROR);
		}

		public short GetSessionVolume(int nSession, ref float fVolume)
		{
			fVolume = m_fSessionVolume;
			return Result(nSession == 0 ? ERR_NOERROR : ERR_INVALID_INDEX);
		}

		public short GetSessionMute(int nSession, ref bool bMute)
		{
			bMute = m_bSessionMute;
			return Result(nSession == 0 ? ERR_NOERROR : ERR_INVALID_INDEX);
		}

		private MouseAction MouseActionAt(short nPlayer, int nPosition)
		{
			MouseAction action = nPosition >= 0 && nPosition < m_mouseActions.Count ? m_mouseActions[nPosition] : null;
			return action != null && (nPlayer < 0 || action.nPlayerIndex == nPlayer) ? action : null;
		}

		public short WaveformAnalyzerMouseActionGet2(short nPlayer, int nPosition, MOUSE_ACTION_DESC_2 desc)
		{
			MouseAction action = MouseActionAt(nPlayer, nPosition);
			if (action == null)
				return Result(ERR_INVALID_INDEX);
			desc.nAction = action.nAction;
			desc.nFlags = action.nFlags;
			desc.xPos = action.xPos;
			desc.yPos = action.yPos;
			desc.nPressPosInPix = action.nPressPosInPix;
			desc.nPressPosInMs = action.nPressPosInMs;
			return Result(ERR_NOERROR);
		}

		public short WaveformAnalyzerMouseActionGet3(short nPlayer, int nPosition, MOUSE_ACTION_DESC_3 desc)
		{
			MouseAction action = MouseActionAt(nPlayer, nPosition);
			if (action == null)
				return Result(ERR_INVALID_INDEX);
			desc.nAction = action.nAction;
			desc.nUniqueIdGraphItem = action.nUniqueIdGraphItem;
			desc.nFlags = action.nFlags;
			desc.xPos = action.xPos;
			desc.yPos = action.yPos;
			return Result(ERR_NOERROR);
		}

		public short WaveformScrollerMouseActionGet(int nPosition, MOUSE_ACTION_DESC_2 desc, ref IntPtr hWndScroller)
		{
			short nResult = WaveformAnalyzerMouseActionGet2(-1, nPosition, desc);
			if (nResult == ERR_NOERROR)
				hWndScroller = m_mouseActions[nPosition].hWndScroller;
			return nResult;
		}
	}

	/// <summary>A mouse action on an analyzer or scroller window.</summary>
	public class MOUSE_ACTION_DESC_2
	{
		public int							nAction;
		public uint							nFlags;
		public int							xPos;
		public int							yPos;
		public int							nPressPosInPix;
		public int							nPressPosInMs;
	}

	/// <summary>A mouse action on a graphic item of an analyzer.</summary>
	public class MOUSE_ACTION_DESC_3
	{
		public int							nAction;
		public short						nUniqueIdGraphItem;
		public uint							nFlags;
		public int							xPos;
		public int							yPos;
	}
}
