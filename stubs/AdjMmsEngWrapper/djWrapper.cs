// Stand-in for the native audio engine and its .NET wrapper (AdjMmsEngWrapper), which cannot be had
// here. It captures, plays, encodes and draws nothing: it keeps what the control sets and gives it
// back, describes the small fixed set of devices below, and reports what takes time in the real
// engine by posting the engine's window messages to the control and calling its callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// The stand-in's devices: two inputs with two channels each, one output, one mixer and one
		// CD drive holding three audio tracks of 3:05, 4:02 and 3:21.
		internal static readonly string[]	InputDeviceNames	= { "Stand-in Line In", "Stand-in Microphone" };
		internal static readonly string[][]	InputChannelNames	= { new[] { "Line", "Stereo Mix" }, new[] { "Microphone", "Front Microphone" } };
		internal static readonly string[]	OutputDeviceNames	= { "Stand-in Speakers" };
		internal static readonly string[]	MixerNames			= { "Stand-in Mixer" };
		internal const string				CdDriveName			= "Stand-in CD Drive";
		internal const char					CdDriveLetter		= 'D';
		internal static readonly int[]		CdTrackLengthsMs	= { 185000, 242000, 201000 };

		// The engine's result codes that the stand-in gives; 0 is success.
		internal const short				ERR_NOERROR			= 0;
		internal const short				ERR_GENERIC			= -1;
		internal const short				ERR_INVALID_INDEX	= -2;
		internal const short				ERR_NOT_AVAILABLE	= -3;
		internal const short				ERR_FILE_NOT_FOUND	= -4;
		internal const short				ERR_INVALID_KEY		= -5;

		// The engine's window messages that the stand-in posts (the numbers the control's WndProc reads).
		internal const int					UM_SOUNDDONE		= 1125;
		internal const int					UM_SOUNDSTOP		= 1128;
		internal const int					UM_SOUNDPLAYING		= 1130;
		internal const int					UM_SOUNDPAUSED		= 1131;
		internal const int					UM_SOUNDLOADED		= 1132;
		internal const int					UM_SOUNDCLOSED		= 1142;
		internal const int					UM_WAVE_ANALYSIS_START	= 1163;
		internal const int					UM_WAVE_ANALYSIS_PERC	= 1164;
		internal const int					UM_WAVE_ANALYSIS_STOP	= 1165;
		internal const int					UM_RECORDING_START	= 1169;
		internal const int					UM_RECORDING_STOP	= 1170;
		internal const int					UM_RECORDING_SIZE	= 1173;
		internal const int					UM_REC_FINALIZATION_STARTED	= 1189;
		internal const int					UM_REC_FINALIZATION_DONE	= 1190;
		internal const int					UM_RECORDING_PAUSED	= 1184;
		internal const int					UM_RECORDING_RESUMED	= 1185;
		internal const int					UM_RECORDING_DURATION	= 1194;
		internal const int					UM_RECORDING_POSITION	= 1202;
		internal const int					UM_INPUT_FORMATS_AVAILABLE	= 1212;
		internal const int					UM_ZIP_OPERATION_START	= 1329;
		internal const int					UM_ZIP_OPERATION_PERC	= 1330;
		internal const int					UM_ZIP_OPERATION_STOP	= 1331;

		/// <summary>
		/// One recorder of the engine, with its own player (index + 1000 in the calls that take a
		/// player). Each area of the stand-in adds the fields it keeps in its own file.
		/// </summary>
		internal partial class Recorder
		{
			public IntPtr					hWnd;
			public short					nInputDevice;
			/// <summary>0 stopped, 1 recording, 2 paused.</summary>
			public short					nStatus;
			public DateTime					dtStarted;
			public long						nElapsedMs;
			public string					strOutputPath	= "";
			/// <summary>The sound loaded for playback or analysis, and its length in ms.</summary>
			public string					strLoadedSound	= "";
			public long						nLoadedDurationMs;

			/// <summary>Duration of the session in ms, from the clock while recording (from the bytes sent, for a queue; the part run through, for a finite source).</summary>
			public long DurationMs
			{
				get { return nElapsedMs + (nStatus == 1 && !FromQueue && !bFinite ? (long)(DateTime.Now - dtStarted).TotalMilliseconds : 0); }
			}
		}

		internal readonly List<Recorder>	m_recorders		= new List<Recorder>();
		internal short						m_nLastError	= ERR_NOERROR;

		/// <summary>
		/// The recorder for an index as the control sends it: the recorder's own index, or that
		/// index + 1000 for its player and displays. Null for an index the engine does not hold.
		/// </summary>
		internal Recorder Rec(int nIndex)
		{
			if (nIndex >= 1000)
				nIndex -= 1000;
			if (nIndex < 0 || nIndex >= m_recorders.Count)
				return null;
			return m_recorders[nIndex];
		}

		/// <summary>Gives back nResult and keeps it as the engine's last error.</summary>
		internal short Result(short nResult)
		{
			m_nLastError = nResult;
			return nResult;
		}

		/// <summary>
		/// Writes a text result into the caller's buffer; the rest of the buffer is filled with
		/// blanks, because every caller trims the whole buffer.
		/// </summary>
		internal static void WriteText(char[] buffer, string strText)
		{
			if (buffer == null)
				return;
			for (int i = 0; i < buffer.Length; i++)
				buffer[i] = i < strText.Length ? strText[i] : ' ';
		}

		// Posting messages ////////////////////////////////
		internal delegate IntPtr MessageSink(IntPtr hWnd, int nMsg, int wParam, int lParam);
		[DllImport("User32.Dll", EntryPoint = "SetMessageSink")]
		private static extern void SetMessageSink(MessageSink sink);
		private static readonly MessageSink	m_sink			= PostToWindow;
		private static MethodInfo			m_xplatPost;
		private static Type					m_xplatMsg;

		static djWrapper()
		{
			// The control's own PostMessage goes through the user32 shim, which hands it to this sink.
			try
			{
				SetMessageSink(m_sink);
			}
			catch (DllNotFoundException)
			{
			}
			catch (EntryPointNotFoundException)
			{
			}
		}

		/// <summary>
		/// Posts a window message into the Windows Forms queue of the window, as the engine does; the
		/// control's WndProc receives it when the queue is pumped.
		/// </summary>
		internal static IntPtr PostToWindow(IntPtr hWnd, int nMsg, int wParam, int lParam)
		{
			if (m_xplatPost == null)
			{
				Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
				m_xplatMsg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
				m_xplatPost = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null,
					new[] { typeof(IntPtr), m_xplatMsg, typeof(IntPtr), typeof(IntPtr) }, null);
			}
			object result = m_xplatPost.Invoke(null, new object[] { hWnd, Enum.ToObject(m_xplatMsg, nMsg), (IntPtr)wParam, (IntPtr)lParam });
			return (bool)result ? (IntPtr)1 : IntPtr.Zero;
		}

		/// <summary>Posts a message to the window of a recorder, when it has one.</summary>
		internal void Post(Recorder rec, int nMsg, int wParam, int lParam)
		{
			if (rec != null && rec.hWnd != IntPtr.Zero)
				PostToWindow(rec.hWnd, nMsg, wParam, lParam);
		}
	}

	/// <summary>The wrapper a 64-bit process loads; it adds nothing to djWrapper.</summary>
	public class DJx64 : djWrapper
	{
	}

	/// <summary>The wrapper a 32-bit process loads; it adds nothing to djWrapper.</summary>
	public class DJx86 : djWrapper
	{
	}
}
