// Stand-in for the native engine: the sound just recorded to memory, its playback and saving.
using System;
using System.IO;
using System.Threading;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		internal partial class Recorder
		{
			/// <summary>The bytes recorded to memory (a recording with no output file), 0 when freed, and their duration in ms.</summary>
			public long						nMemorySize, nMemoryDurationMs;
			/// <summary>Playback of the recorded sound: 0 stopped, 1 playing, 2 paused.</summary>
			public short					nPlayStatus;
			/// <summary>The ms of the recorded sound played before the current stretch of playing, which began at dtPlayStarted.</summary>
			public long						nPlayedMs;
			public DateTime					dtPlayStarted;
			/// <summary>While playing: posts UM_SOUNDDONE when the playback reaches the end of the recorded sound.</summary>
			public Timer					playTimer;
		}

		/// <summary>The recorder of the index when it holds a sound recorded to memory, or null and why.</summary>
		private Recorder Recorded(short nRecorder, out short nError)
		{
			Recorder rec = Rec(nRecorder);
			nError = rec == null ? ERR_INVALID_INDEX : rec.nMemorySize == 0 || rec.nStatus != 0 ? ERR_NOT_AVAILABLE : ERR_NOERROR;
			return nError == ERR_NOERROR ? rec : null;
		}

		/// <summary>
		/// Moves the playback of the recorded sound from one state to another and posts its message.
		/// While it plays, a timer posts UM_SOUNDDONE when the rest of the sound (nMemoryDurationMs) has played.
		/// </summary>
		private short RecordedPlayback(short nRecorder, short nFrom, short nTo, int nMsg)
		{
			short nError;
			Recorder rec = Recorded(nRecorder, out nError);
			if (rec == null)
				return Result(nError);
			lock (rec)
			{
				if (nFrom >= 0 && rec.nPlayStatus != nFrom)
					return Result(ERR_NOT_AVAILABLE);
				if (rec.playTimer != null)
					rec.playTimer.Dispose();
				rec.playTimer = null;
				rec.nPlayedMs = nTo == 0 ? 0 : rec.nPlayedMs + (rec.nPlayStatus == 1 ? (long)(DateTime.Now - rec.dtPlayStarted).TotalMilliseconds : 0);
				rec.dtPlayStarted = DateTime.Now;
				rec.nPlayStatus = nTo;
				if (nTo == 1)
				{
					Timer timer = null;
					timer = new Timer(state => RecordedPlaybackDone(nRecorder, rec, timer));
					rec.playTimer = timer;
					timer.Change(Math.Max(0, PlaybackEndMs(rec) - rec.nPlayedMs), Timeout.Infinite);
				}
			}
			Post(rec, nMsg, nRecorder + 1000, 0);
			PlaybackChanged(nRecorder, rec);
			return Result(ERR_NOERROR);
		}

		/// <summary>The playback reached the end (unless it was paused or stopped meanwhile): it stops and UM_SOUNDDONE is posted.</summary>
		private void RecordedPlaybackDone(short nRecorder, Recorder rec, Timer timer)
		{
			lock (rec)
			{
				if (rec.playTimer != timer)
					return;
				timer.Dispose();
				rec.playTimer = null;
				rec.nPlayStatus = 0;
				rec.nPlayedMs = 0;
			}
			Post(rec, UM_SOUNDDONE, nRecorder + 1000, 0);
			PlaybackChanged(nRecorder, rec);
			PlaybackDone(nRecorder, rec);
		}

		public short RecordedSoundPlay(short nRecorder)
		{
			return RecordedPlayback(nRecorder, 0, 1, UM_SOUNDPLAYING);
		}

		public short RecordedSoundPause(short nRecorder)
		{
			return RecordedPlayback(nRecorder, 1, 2, UM_SOUNDPAUSED);
		}

		public short RecordedSoundResume(short nRecorder)
		{
			return RecordedPlayback(nRecorder, 2, 1, UM_SOUNDPLAYING);
		}

		public short RecordedSoundStop(short nRecorder)
		{
			return RecordedPlayback(nRecorder, -1, 0, UM_SOUNDSTOP);
		}

		/// <summary>Writes the recorded sound's description (the stand-in holds no audio) to the file.</summary>
		public short RecordedSoundSaveToDisk(short nRecorder, string strPathname)
		{
			short nError;
			Recorder rec = Recorded(nRecorder, out nError);
			if (rec == null)
				return Result(nError);
			try
			{
				File.WriteAllText(strPathname, "recorded " + rec.nMemorySize + " bytes, " + rec.nMemoryDurationMs + " ms\n");
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
			{
				return Result(ERR_FILE_NOT_FOUND);
			}
			return Result(ERR_NOERROR);
		}

		public short RecordedSoundFreeMemory(short nRecorder)
		{
			short nError;
			Recorder rec = Recorded(nRecorder, out nError);
			if (rec != null)
				rec.nMemorySize = 0;
			return Result(nError);
		}

		/// <summary>The stand-in keeps no audio in memory, so there is no buffer to point at.</summary>
		public IntPtr RecordedSoundGetMemoryPtr(short nRecorder)
		{
			return IntPtr.Zero;
		}

		public long RecordedSoundGetMemorySize(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			return rec == null ? ERR_INVALID_INDEX : rec.nMemorySize;
		}
	}
}
