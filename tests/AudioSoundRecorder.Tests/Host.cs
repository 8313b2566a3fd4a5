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

		/// <summary>
		/// The recording, playback, upload and extraction events the control raises, in the order they
		/// arrive (the percentages of finite recordings, which tests that want them add, are not among them).
		/// </summary>
		public static List<string> Events(AudioSoundRecorder r)
		{
			List<string> events = new List<string>();
			r.RecordingStarted += (sender, e) => events.Add("started");
			r.RecordingPaused += (sender, e) => events.Add("paused");
			r.RecordingResumed += (sender, e) => events.Add("resumed");
			r.RecordingStopped += (sender, e) => events.Add("stopped " + e.bResult);
			r.WavChunkSaved += (sender, e) => events.Add("chunk " + e.nChunkNumber);
			r.RecordingOutputFileSwitch += (sender, e) => events.Add("switch " + e.nFileId);
			r.SoundPlaybackPlaying += (sender, e) => events.Add("playing");
			r.SoundPlaybackPaused += (sender, e) => events.Add("play paused");
			r.SoundPlaybackStopped += (sender, e) => events.Add("play stopped");
			r.SoundPlaybackDone += (sender, e) => events.Add("done");
			r.SoundUploadStarted += (sender, e) => events.Add("upload");
			r.ConnectionToUrlStarted += (sender, e) => events.Add("connect");
			r.ConnectionToUrlDone += (sender, e) => events.Add("connected " + (int)e.nResult);
			r.SoundUploadDone += (sender, e) => events.Add("uploaded " + (int)e.nResult);
			r.AudioExtractFromVideoStart += (sender, e) => events.Add("extract");
			r.AudioExtractFromVideoPerc += (sender, e) => events.Add(e.nPercentage + "%");
			r.AudioExtractFromVideoDone += (sender, e) => events.Add("extracted " + (int)e.nResult);
			return events;
		}

		/// <summary>Checks what a call gave and the control's LastError after it.</summary>
		public static void Is<T>(AudioSoundRecorder r, T expected, T actual, enumErrorCodes error = enumErrorCodes.ERR_NOERROR)
		{
			Assert.Equal(expected, actual);
			Assert.Equal(error, r.LastError);
		}

		/// <summary>A call the engine refuses: it gives the error code (no text, for a text), and LastError says so.</summary>
		public static void Refused(AudioSoundRecorder r, int nError, object result)
		{
			Is(r, result is string ? "" : result is Enum ? Enum.ToObject(result.GetType(), nError) : Convert.ChangeType(nError, result.GetType()), result, (enumErrorCodes)nError);
		}

		/// <summary>Loads a sound of nMs for playback and analyses it with the control's waveform analyzer, which the caller has created.</summary>
		public WaveformAnalyzer LoadAndAnalyze(int nMs)
		{
			Assert.Equal(enumErrorCodes.ERR_NOERROR, Recorder.LoadSoundForPlayback(TempSound(nMs)));
			Assert.Equal(enumErrorCodes.ERR_NOERROR, Recorder.DisplayWaveformAnalyzer.AnalyzeFullSound());
			return Recorder.DisplayWaveformAnalyzer;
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
