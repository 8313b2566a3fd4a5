using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AudioSoundRecorder.Tests
{
	/// <summary>Hosts the control on a form as a program does, and pumps its messages.</summary>
	sealed class Host : IDisposable
	{
		public readonly Form Form = new Form();
		public readonly AudioSoundRecorder Recorder = new AudioSoundRecorder();

		/// <summary>The engine's state for the hosted control's recorder.</summary>
		public AdjMmsEngWrapper.djWrapper.Recorder Engine => Recorder.DJ.Rec(Recorder.m_nRecorderIndex);

		public Host(bool bInit = true)
		{
			Form.Controls.Add(Recorder);
			Form.Show();
			if (bInit)
				Assert.Equal(enumErrorCodes.ERR_NOERROR, Recorder.InitRecordingSystem());
		}

		/// <summary>Pumps the form's messages until the condition holds or two seconds pass.</summary>
		public static bool PumpUntil(Func<bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition() && watch.ElapsedMilliseconds < 2000)
				Application.DoEvents();
			return condition();
		}

		/// <summary>Waits for the events expected (a bounded pump), then clears them.</summary>
		public static void Expect(List<string> events, params string[] expected)
		{
			Assert.True(PumpUntil(() => events.Count >= expected.Length), string.Join(", ", events));
			Assert.Equal(expected, events);
			events.Clear();
		}

		/// <summary>A temp sound or zip file of nMs of 16-bit 44.1 kHz stereo, the length the engine reads from its size.</summary>
		public static string TempSound(int nMs)
		{
			string strPath = Path.GetTempFileName();
			File.WriteAllBytes(strPath, new byte[(int)(nMs * 176.4)]);
			return strPath;
		}

		/// <summary>Posts an engine message to the control as the engine does, and pumps until handled.</summary>
		public void Post(int nMsg, int wParam, int lParam, Func<bool> handled)
		{
			AudioSoundRecorder.PostMessage(Recorder.Handle, nMsg, wParam, lParam);
			Assert.True(PumpUntil(handled), "message " + nMsg + " was not handled");
		}

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
		}
	}
}
