// Stand-in for the native engine: the sound just recorded to memory, its playback and saving.
using System;
using System.IO;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		internal partial class Recorder
		{
			/// <summary>The bytes recorded to memory (a recording with no output file); 0 when freed.</summary>
			public long						nMemorySize;
			/// <summary>Playback of the recorded sound: 0 stopped, 1 playing, 2 paused.</summary>
			public short					nPlayStatus;
		}

		/// <summary>The recorder of the index when it holds a sound recorded to memory, or null and why.</summary>
		private Recorder Recorded(short nRecorder, out short nError)
		{
			Recorder rec = Rec(nRecorder);
			nError = rec == null ? ERR_INVALID_INDEX : rec.nMemorySize == 0 || rec.nStatus != 0 ? ERR_NOT_AVAILABLE : ERR_NOERROR;
			return nError == ERR_NOERROR ? rec : null;
		}

		/// <summary>Moves the playback of the recorded sound from one state to another and posts its message.</summary>
		private short RecordedPlayback(short nRecorder, short nFrom, short nTo, int nMsg)
		{
			short nError;
			Recorder rec = Recorded(nRecorder, out nError);
			if (rec == null)
				return Result(nError);
			if (nFrom >= 0 && rec.nPlayStatus != nFrom)
				return Result(ERR_NOT_AVAILABLE);
			rec.nPlayStatus = nTo;
			Post(rec, nMsg, nRecorder + 1000, 0);
			return Result(ERR_NOERROR);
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
				File.WriteAllText(strPathname, "recorded " + rec.nMemorySize + " bytes, " + rec.DurationMs + " ms\n");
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
