// Tests of the jobs of AudioSoundRecorder.2.cs: input and output devices, recording starts, modes, the recorded sound and utilities.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class DeviceRecordingTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		static readonly string Output = Path.Combine(Path.GetTempPath(), "device-recording.wav");


		/// <summary>The recording and playback events the control raises, by name, in the order they arrive.</summary>
		static List<string> Events(AudioSoundRecorder r)
		{
			List<string> events = new List<string>();
			r.RecordingStarted += (sender, e) => events.Add("started");
			r.RecordingPaused += (sender, e) => events.Add("paused");
			r.RecordingResumed += (sender, e) => events.Add("resumed");
			r.RecordingStopped += (sender, e) => events.Add("stopped " + e.bResult);
			r.RecordingPerc += (sender, e) => events.Add("perc " + e.nPercentage);
			r.SoundPlaybackPlaying += (sender, e) => events.Add("playing");
			r.SoundPlaybackPaused += (sender, e) => events.Add("play paused");
			r.SoundPlaybackStopped += (sender, e) => events.Add("play stopped");
			r.SoundPlaybackDone += (sender, e) => events.Add("done");
			return events;
		}

		/// <summary>A call on a device, format or table entry the engine does not have: "" or ERR_INVALID_INDEX, and LastError says so.</summary>
		static void Outside(AudioSoundRecorder r, Func<object> call)
		{
			// A call that succeeds clears LastError first.
			r.GetInputDeviceChannelsCount(0);
			object result = call();
			if (result is string)
				Assert.Equal("", result);
			else
				Assert.Equal(-2, Convert.ToInt32(result));
			Assert.Equal((enumErrorCodes)(-2), r.LastError);
		}

		[Fact]
		public void InputDevicesAreDescribedChosenSetAndGiveTheirFormats()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(djWrapper.InputDeviceNames, Enumerable.Range(0, r.GetInputDevicesCount()).Select(i => r.GetInputDeviceDesc((short)i)));
				Assert.Equal(2, r.GetInputDeviceChannelsCount(1));
				Assert.Equal("Front Microphone", r.GetInputDeviceChannelDesc(1, 1));
				Assert.Equal(OK, r.SetInputDeviceChannelDefault(1, 1));
				Assert.Equal(1, r.GetInputDeviceChannelDefault(1));
				Assert.Equal(0, r.GetInputDeviceChannelDefault(0));
				Assert.Equal(OK, r.SetInputDeviceChannelVolume(1, 0, 40));
				Assert.Equal(40, r.GetInputDeviceChannelVolume(1, 0));
				Assert.Equal(100, r.GetInputDeviceChannelVolume(1, 1));

				Assert.Equal(OK, r.ChangeInputDevice(1));
				Assert.Equal(1, r.GetInputDevice());
				Assert.Equal(OK, r.RecorderChangeInputDevice(0));
				Assert.Equal(0, r.GetInputDevice());
				// Verifying a device selects it, as changing to it does.
				Assert.Equal(OK, r.VerifyDirectSoundInputDevice(1));
				Assert.Equal(1, r.GetInputDevice());
				// A disabled input cannot be recorded from.
				Assert.Equal(OK, r.EnableInputDevice(1, false));
				Assert.True(r.StartFromInputDevice(Output) < 0);
				Assert.Equal(0, (int)r.Status);
				Assert.Equal(OK, r.EnableInputDevice(1, true));
				Assert.Equal(OK, r.StartFromInputDevice(Output));
				Assert.Equal(OK, r.Stop());

				Assert.Equal(6, r.GetSupportedRecordFormatsCount(1));
				Assert.Equal("PCM 48000 Hz stereo 16 bit", r.GetSupportedRecordFormatDesc(1, 2));
				// The engine has no WMA encoder: no bitrates and no qualities, which is no error.
				Assert.False(r.IsWmaAvailable());
				Assert.Equal(0, r.GetWmaEncodingBitratesCount(1, 2));
				Assert.Equal(0, r.GetWmaEncodingVBRQualitiesCount(1, 2));
				Assert.Equal(OK, r.LastError);
				Assert.Equal(djWrapper.DirectSoundVersion, r.GetDirectSoundVersion());
			}
		}

		[Fact]
		public void DevicesFormatsAndEntriesOutsideTheEnginesGiveAnErrorCodeAndLastErrorSaysSo()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Outside(r, () => r.GetInputDeviceDesc(2));
				Outside(r, () => r.GetInputDeviceChannelsCount(2));
				Outside(r, () => r.GetInputDeviceChannelDesc(0, 2));
				Outside(r, () => r.GetInputDeviceChannelDefault(2));
				Outside(r, () => r.SetInputDeviceChannelDefault(0, 2));
				Outside(r, () => r.GetInputDeviceChannelVolume(0, 2));
				Outside(r, () => r.SetInputDeviceChannelVolume(2, 0, 50));
				Outside(r, () => r.EnableInputDevice(2, true));
				Outside(r, () => r.GetSupportedRecordFormatsCount(2));
				Outside(r, () => r.GetSupportedRecordFormatDesc(0, 6));
				Outside(r, () => r.GetWmaEncodingBitrate(0, 0, 0));
				Outside(r, () => r.GetWmaEncodingVBRQuality(0, 0, 0));
				Outside(r, () => r.GetOutputDeviceDesc(1));
				Outside(r, () => r.EnableOutputDevice(1, true));
				// A start on a device or format outside does not start, and leaves the input as it was.
				Assert.Equal(OK, r.ChangeInputDevice(1));
				Outside(r, () => r.ChangeInputDevice(2));
				Outside(r, () => r.StartFromDirectSoundDevice(2, 0, Output));
				Outside(r, () => r.RecorderStart(6, Output));
				Assert.Equal(1, r.GetInputDevice());
				Assert.Equal(0, (int)r.Status);
			}
		}

		[Fact]
		public void EachStartRecordsFromTheInputUntilPausedResumedAndStopped()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				long nSize = 0;
				r.RecordingSize64 += (sender, e) => nSize = e.nDataSize;
				// Each start, the input it records from and the frequency it asks for (0: the codec's).
				var starts = new (Func<enumErrorCodes> start, int nDevice, int nFrequency)[]
				{
					(() => r.StartFromInputDevice(Output), 0, 44100),
					(() => r.StartFromDirectSoundDevice(1, 1, Output), 1, 44100),
					(() => r.RecorderStart(2, Output), 1, 48000),
					(() => r.RecorderStart(22050, 1, 16, Output), 1, 22050),
					(() => r.RecorderStartUsingCodec(3, 4, Output), 1, 0),
					(() => r.RecorderStartUsingCodecWavFormat(new byte[44], 44, Output), 1, 0),
				};
				for (int i = 0; i < starts.Length; i++)
				{
					events.Clear();
					nSize = 0;
					Assert.Equal(OK, starts[i].start());
					// The size grows while recording.
					Assert.True(Host.PumpUntil(() => nSize > 0));
					Assert.Equal(1, (int)r.Status);
					djWrapper.Recorder e = host.Engine;
					Assert.Equal(new object[] { Output, starts[i].nDevice, starts[i].nFrequency }, new object[] { e.strOutputPath, e.nSource, e.nFrequency });
					// The short forms and the Recorder* forms in turn.
					bool bShort = i % 2 == 0;
					Assert.Equal(OK, bShort ? r.Pause() : r.RecorderPause());
					Assert.Equal(2, (int)r.Status);
					Assert.Equal(OK, bShort ? r.Resume() : r.RecorderResume());
					Assert.Equal(1, (int)r.Status);
					Assert.Equal(OK, bShort ? r.Stop() : r.RecorderStop());
					Assert.Equal(0, (int)r.Status);
					Assert.True(Host.PumpUntil(() => events.Count == 4), string.Join(", ", events));
					Assert.Equal(new[] { "started", "paused", "resumed", "stopped True" }, events);
				}
				// The DirectSound start chose the channel; the codec start its codec and format.
				Assert.Equal(1, r.GetInputDeviceChannelDefault(1));
				Assert.Equal(new[] { 3, 4 }, new[] { host.Engine.nAcmCodec, host.Engine.nAcmCodecFormat });
				// Nothing is recording now: pause, resume and stop are refused.
				Assert.True(r.Pause() < 0);
				Assert.True(r.Resume() < 0);
				Assert.True(r.Stop() < 0);
				Assert.Equal(r.Stop(), r.LastError);
			}
		}

		[Fact]
		public void RecordingModesAndPositionsReachTheEnginesRecorder()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(OK, r.SetRecordingMode((enumRecordingModes)1));
				Assert.Equal(1, host.Engine.nRecordingMode);
				Assert.Equal(OK, r.RecorderSetMode((enumRecordingModes)2));
				Assert.Equal(OK, r.SetInsertPos(1000));
				Assert.Equal(OK, r.SetMixingPos(2000));
				Assert.Equal(OK, r.SetOverwritePos(3000));
				Assert.Equal(OK, r.SetRecordingRange(4000, 5000));
				Assert.Equal(OK, r.SetMixingParams(100, 200, -1, true, false, 0.5f, 0.25f, (enumVolumeScales)1));
				Assert.Equal(OK, r.RecorderSetSoundMixingParams(300, 400, true, 0.75f, (enumVolumeScales)2));
				djWrapper.Recorder e = host.Engine;
				Assert.Equal(new object[] { (short)2, 1000, 2000, 3000, 4000, 5000 },
					new object[] { e.nRecordingMode, e.nInsertionPos, e.nMixingPos, e.nOverwritePos, e.nRangeStart, e.nRangeEnd });
				Assert.Equal(new object[] { 100, 200, -1, true, false, 0.5f, 0.25f, (short)1 },
					new object[] { e.nMixStart, e.nMixEnd, e.nMixSeek, e.bMixStopOnCompletion, e.bMixLoop, e.fMixVolumeOriginal, e.fMixVolumeNew, e.nMixScaleType });
				Assert.Equal(new object[] { 300, 400, true, 0.75f, (short)2 },
					new object[] { e.nSoundMixStart, e.nSoundMixEnd, e.bSoundMixLoop, e.fSoundMixVolume, e.nSoundMixScaleType });
				// The engine refuses a range that ends before it starts, and the control reports it.
				Assert.True(r.SetRecordingRange(5000, 4000) < 0);
				Assert.Equal(r.SetRecordingRange(5000, 4000), r.LastError);
				Assert.Equal(4000, e.nRangeStart);
			}
		}

		[Fact]
		public void FileAndMemoryConversionsStartAndStopByThemselves()
		{
			// 100 ms of a file and 200 ms of memory, as 16-bit 44.1 kHz stereo.
			string strInput = Path.GetTempFileName();
			File.WriteAllBytes(strInput, new byte[17640]);
			byte[] memory = new byte[35280];
			try
			{
				using (Host host = new Host())
				{
					AudioSoundRecorder r = host.Recorder;
					List<string> events = Events(r);
					int nDuration = -1;
					r.RecordingDuration += (sender, e) => nDuration = e.nDuration;
					var starts = new (Func<enumErrorCodes> start, string strSource, int nDuration, int nFrequency)[]
					{
						(() => r.StartFromFile(Output, strInput), strInput, 100, 44100),
						(() => r.RecorderStartFromFile(2, Output, strInput), strInput, 100, 48000),
						(() => r.RecorderStartFromFile(22050, 1, 16, Output, strInput), strInput, 100, 22050),
						(() => r.RecorderStartFromMemory(2, Output, memory, memory.Length), "", 200, 48000),
						(() => r.RecorderStartFromMemory(22050, 1, 16, Output, memory, memory.Length), "", 200, 22050),
					};
					foreach (var start in starts)
					{
						events.Clear();
						nDuration = -1;
						Assert.Equal(OK, start.start());
						Assert.True(Host.PumpUntil(() => events.Count == 6 && nDuration >= 0), string.Join(", ", events));
						Assert.Equal(new[] { "started", "perc 25", "perc 50", "perc 75", "perc 100", "stopped True" }, events);
						Assert.Equal(start.nDuration, nDuration);
						Assert.Equal(0, (int)r.Status);
						Assert.Equal(new object[] { start.strSource, start.nFrequency }, new object[] { host.Engine.strSource, host.Engine.nFrequency });
					}
					// A file that is not there is not converted.
					Assert.Equal((enumErrorCodes)(-4), r.StartFromFile(Output, strInput + ".missing"));
					Assert.Equal((enumErrorCodes)(-4), r.LastError);
				}
			}
			finally
			{
				File.Delete(strInput);
			}
		}

		[Fact]
		public void SoundRecordedToMemoryPlaysIsSavedAndFreed()
		{
			string strSaved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				// No output file: the sound is recorded to memory.
				Assert.Equal(OK, r.StartFromInputDevice(""));
				Thread.Sleep(100);
				Assert.Equal(OK, r.Stop());
				Assert.True(Host.PumpUntil(() => events.Contains("stopped True")));
				int nSize = r.RecordedSoundGetMemorySize();
				Assert.True(nSize > 0);
				// The engine holds no audio buffer to point at.
				Assert.Equal(0, r.RecordedSoundGetMemoryPtr());

				events.Clear();
				Assert.Equal(OK, r.RecordedSoundPlay());
				Assert.Equal(OK, r.RecordedSoundPause());
				Assert.Equal(OK, r.RecordedSoundResume());
				Assert.Equal(OK, r.RecordedSoundStop());
				Assert.Equal(OK, r.RecordedSoundPlay());
				Assert.True(Host.PumpUntil(() => events.Contains("done")), string.Join(", ", events));
				Assert.Equal(new[] { "playing", "play paused", "playing", "play stopped", "playing", "done" }, events);

				Assert.Equal(OK, r.RecordedSoundSaveToDisk(strSaved));
				Assert.Contains(nSize + " bytes", File.ReadAllText(strSaved));
				Assert.Equal(OK, r.RecordedSoundFreeMemory());
				Assert.Equal(0, r.RecordedSoundGetMemorySize());
				// Once freed there is nothing to play or save.
				Assert.True(r.RecordedSoundPlay() < 0);
				Assert.Equal(r.RecordedSoundSaveToDisk(strSaved), r.LastError);
				Assert.True(r.LastError < 0);
				// A new session replaces the sound in memory.
				Assert.Equal(OK, r.StartFromInputDevice(""));
				Thread.Sleep(20);
				Assert.Equal(OK, r.Stop());
				Assert.True(r.RecordedSoundGetMemorySize() > 0);
				Assert.Equal(OK, r.StartFromInputDevice(Output));
				Assert.Equal(0, r.RecordedSoundGetMemorySize());
			}
			File.Delete(strSaved);
		}

		[Fact]
		public void OutputDevicesFormattedTimeClipboardAndSpectrum()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(djWrapper.OutputDeviceNames, Enumerable.Range(0, r.GetOutputDevicesCount()).Select(i => r.GetOutputDeviceDesc((short)i)));
				Assert.Equal(OK, r.EnableOutputDevice(0, false));
				Assert.False(r.DJ.m_bOutputEnabled[0]);

				// 1 h 2 min 3.456 s.
				Assert.Equal("01:02:03:456", r.GetFormattedTime(3723456, true, true));
				Assert.Equal("62:03", r.GetFormattedTime(3723456, false, false));
				Assert.Equal("00:00:07", r.GetFormattedTime(7999, true, false));

				Clipboard.SetAudio(new byte[44]);
				Assert.True(r.IsSoundAvailableInClipboard());
				Clipboard.SetText("no sound");
				Assert.False(r.IsSoundAvailableInClipboard());

				// The recorder's spectrum fills the bands asked for (the stand-in records silence).
				short[] table = Enumerable.Repeat((short)7, 20).ToArray();
				Assert.Equal(OK, r.GetSpectrumTable(table, 16));
				Assert.Equal(Enumerable.Repeat((short)0, 16).Concat(Enumerable.Repeat((short)7, 4)), table);
				Assert.True(r.GetSpectrumTable(table, 0) < 0);
				Assert.Equal(r.GetSpectrumTable(table, 0), r.LastError);
			}
		}
	}
}
