// Tests of the jobs of AudioSoundRecorder.DevicesAndRecording.cs: input and output devices, recording starts, modes, the recorded sound and utilities.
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
	/// <summary>
	/// Each test builds its own Host; what reached the engine is read back from host.Engine and the
	/// recorder's DJ fields after each call.
	/// </summary>
	public class DeviceRecordingTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		const int BadIndex = djWrapper.ERR_INVALID_INDEX, NotAvailable = djWrapper.ERR_NOT_AVAILABLE;
		static readonly string Output = Path.Combine(Path.GetTempPath(), "device-recording.wav");

		[Fact]
		public void InputDevicesAreDescribedChosenEnabledAndGiveTheirFormats()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// The descriptions read by index from 0 to count - 1 must equal the engine's names
				// in the same order.
				Assert.Equal(djWrapper.InputDeviceNames, Enumerable.Range(0, r.GetInputDevicesCount()).Select(i => r.GetInputDeviceDesc((short)i)));
				Host.Is(r, (short)2, r.GetInputDeviceChannelsCount(1));
				Host.Is(r, "Front Microphone", r.GetInputDeviceChannelDesc(1, 1));
				Assert.Equal(OK, r.SetInputDeviceChannelDefault(1, 1));
				// The default channel is stored per device index, here entry 1.
				Assert.Equal(1, r.DJ.m_nChannelDefault[1]);
				Assert.Equal(OK, r.SetInputDeviceChannelVolume(1, 0, 40));
				// The volume set on device 1, channel 0 is read back from the same pair.
				Host.Is(r, (short)40, r.GetInputDeviceChannelVolume(1, 0));

				Assert.Equal(OK, r.RecorderChangeInputDevice(1));
				Host.Is(r, (short)1, r.GetInputDevice());
				// Verifying a device selects it, as changing to it does.
				Assert.Equal(OK, r.VerifyDirectSoundInputDevice(0));
				// Verifying device 0 after changing to 1 moves the selection back, so the order of
				// these two calls decides what GetInputDevice gives.
				Assert.Equal(0, r.GetInputDevice());
				// A disabled input cannot be recorded from.
				Assert.Equal(OK, r.EnableInputDevice(0, false));
				// Device 0 is the one selected by the verification, so the start is refused and
				// nothing records.
				Host.Refused(r, NotAvailable, r.StartFromInputDevice(Output));

				Host.Is(r, (short)6, r.GetSupportedRecordFormatsCount(1));
				// The format index counts from 0, so index 2 is device 1's third format.
				Host.Is(r, "PCM 48000 Hz stereo 16 bit", r.GetSupportedRecordFormatDesc(1, 2));
				// The engine has no WMA encoder: no bitrates and no qualities, which is no error.
				Assert.False(r.IsWmaAvailable());
				// A count of 0 with no error set, unlike the refused queries in the next test.
				Host.Is(r, (short)0, r.GetWmaEncodingBitratesCount(1, 2));
				Host.Is(r, (short)0, r.GetWmaEncodingVBRQualitiesCount(1, 2));
				Assert.Equal(djWrapper.DirectSoundVersion, r.GetDirectSoundVersion());
			}
		}

		[Fact]
		public void QueriesOutsideTheEnginesDevicesAndFormatsGiveTheErrorCodeOrNoText()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// Only devices 0 and 1 exist, so device index 2 is refused.
				Host.Refused(r, BadIndex, r.GetInputDeviceDesc(2));
				Host.Refused(r, BadIndex, r.GetInputDeviceChannelsCount(2));
				Host.Refused(r, BadIndex, r.GetInputDeviceChannelDesc(0, 2));
				Host.Refused(r, BadIndex, r.GetInputDeviceChannelDefault(2));
				Host.Refused(r, BadIndex, r.GetInputDeviceChannelVolume(0, 2));
				Host.Refused(r, BadIndex, r.GetSupportedRecordFormatsCount(2));
				Host.Refused(r, BadIndex, r.GetSupportedRecordFormatDesc(0, 6));
				Host.Refused(r, BadIndex, r.GetWmaEncodingBitrate(0, 0, 0));
				Host.Refused(r, BadIndex, r.GetWmaEncodingVBRQuality(0, 0, 0));
				Host.Refused(r, BadIndex, r.GetOutputDeviceDesc(1));
				// The DirectSound start stops at a device outside, and at a channel outside after it changed the input.
				Host.Refused(r, BadIndex, r.StartFromDirectSoundDevice(2, 0, Output));
				Assert.Equal(0, r.GetInputDevice());
				// Device 1 exists, so the input changes to it before channel 2 is refused; the
				// device-2 start above fails before any change, leaving device 0.
				Host.Refused(r, BadIndex, r.StartFromDirectSoundDevice(1, 2, Output));
				Assert.Equal(1, r.GetInputDevice());
				// Status 0: no recording was started by either refused call.
				Assert.Equal(0, (int)r.Status);
			}
		}

		[Fact]
		public void EachStartRecordsFromTheInputUntilPausedResumedAndStopped()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				long nSize = 0;
				// The handler keeps only the latest 64-bit size.
				r.RecordingSize64 += (sender, e) => nSize = e.nDataSize;
				Assert.Equal(OK, r.StartFromInputDevice(Output));
				// The size arrives while recording.
				Assert.True(Host.PumpUntil(() => nSize > 0));
				// A start from the input device reaches the engine as source 0, with the output
				// path unchanged.
				Assert.Equal((Output, 0), (host.Engine.strOutputPath, host.Engine.nSource));
				Assert.Equal(OK, r.Pause());
				Assert.Equal(2, (int)r.Status);
				Assert.Equal(OK, r.Resume());
				Assert.Equal(OK, r.Stop());
				Host.Expect(events, "started", "paused", "resumed", "stopped True");

				// Each other start, and what reaches the engine: its input, format, frequency or codec.
				Assert.Equal(OK, r.StartFromDirectSoundDevice(1, 1, Output));
				// The DirectSound start sets source 1 and makes channel 1 the default for device
				// 1.
				Assert.Equal((1, (short)1), (host.Engine.nSource, r.GetInputDeviceChannelDefault(1)));
				Assert.Equal(OK, r.RecorderStop());
				// Device 1 is still the input after the previous start; its format 2 is the one
				// described as PCM 48000 Hz stereo 16 bit, and 48000 reaches the engine.
				Assert.Equal(OK, r.RecorderStart(2, Output));
				Assert.Equal(48000, host.Engine.nFrequency);
				Assert.Equal(OK, r.RecorderStop());
				// The explicit frequency, channels and bits are passed on as given: 22050 Hz here.
				Assert.Equal(OK, r.RecorderStart(22050, 1, 16, Output));
				Assert.Equal(22050, host.Engine.nFrequency);
				Assert.Equal(OK, r.RecorderStop());
				// The codec and codec-format indices reach the engine unchanged.
				Assert.Equal(OK, r.RecorderStartUsingCodec(3, 4, Output));
				Assert.Equal((3, 4), (host.Engine.nAcmCodec, host.Engine.nAcmCodecFormat));
				Assert.Equal(OK, r.RecorderStop());
				// A raw wave format header and its length; status 1 shows that recording started.
				Assert.Equal(OK, r.RecorderStartUsingCodecWavFormat(new byte[44], 44, Output));
				Assert.Equal(1, (int)r.Status);
				Assert.Equal(OK, r.RecorderStop());
			}
		}

		[Fact]
		public void RecordingModesAndPositionsReachTheEnginesRecorder()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				djWrapper.Recorder e = host.Engine;
				Assert.Equal(OK, r.SetRecordingMode((enumRecordingModes)1));
				Assert.Equal(1, e.nRecordingMode);
				r.RecorderSetMode((enumRecordingModes)2);
				r.SetInsertPos(1000);
				r.SetMixingPos(2000);
				r.SetOverwritePos(3000);
				r.SetRecordingRange(4000, 5000);
				r.SetMixingParams(100, 200, -1, true, false, 0.5f, 0.25f, (enumVolumeScales)1);
				Assert.Equal(OK, r.RecorderSetSoundMixingParams(300, 400, true, 0.75f, (enumVolumeScales)2));
				Assert.Equal(((short)2, 1000, 2000, 3000, 4000, 5000), (e.nRecordingMode, e.nInsertionPos, e.nMixingPos, e.nOverwritePos, e.nRangeStart, e.nRangeEnd));
				Assert.Equal((100, 200, -1, true, false, 0.5f, 0.25f, (short)1), (e.nMixStart, e.nMixEnd, e.nMixSeek, e.bMixStopOnCompletion, e.bMixLoop, e.fMixVolumeOriginal, e.fMixVolumeNew, e.nMixScaleType));
				Assert.Equal((300, 400, true, 0.75f, (short)2), (e.nSoundMixStart, e.nSoundMixEnd, e.bSoundMixLoop, e.fSoundMixVolume, e.nSoundMixScaleType));
			}
		}

		[Fact]
		public void FileAndMemoryConversionsRunThroughTheirSourceAndStopByThemselves()
		{
			string strInput = Host.TempSound(100);
			byte[] memory = new byte[17640];
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				// Percentages go into the same list as the start and stop events, so their order
				// against them is checked too.
				r.RecordingPerc += (sender, e) => events.Add(e.nPercentage + "%");
				Assert.Equal(OK, r.StartFromFile(Output, strInput));
				// The file conversion runs through to its end by itself, reporting each quarter
				// and then a completed stop.
				Host.Expect(events, "started", "25%", "50%", "75%", "100%", "stopped True");
				Assert.Equal(strInput, host.Engine.strSource);

				// Each other conversion, and the source and frequency that reach the engine.
				var starts = new (Func<enumErrorCodes> start, string strSource, int nFrequency)[]
				{
					(() => r.RecorderStartFromFile(2, Output, strInput), strInput, 48000),
					(() => r.RecorderStartFromFile(22050, 1, 16, Output, strInput), strInput, 22050),
					(() => r.RecorderStartFromMemory(2, Output, memory, memory.Length), "", 48000),
					(() => r.RecorderStartFromMemory(22050, 1, 16, Output, memory, memory.Length), "", 22050),
				};
				// Each start is stopped before the next, so only one session runs at a time;
				// memory starts give an empty source.
				foreach (var start in starts)
				{
					Assert.Equal(OK, start.start());
					Assert.Equal((start.strSource, start.nFrequency), (host.Engine.strSource, host.Engine.nFrequency));
					Assert.Equal(OK, r.Stop());
				}
			}
			// The input file is deleted only after the Host is disposed.
			File.Delete(strInput);
		}

		[Fact]
		public void ANewSessionClearsTheSoundInMemoryWhichPlaysIsSavedAndFreed()
		{
			string strSaved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				// No output file: the sound is recorded to memory, and cleared when the next session starts.
				Assert.Equal(OK, r.StartFromInputDevice(""));
				// The wait lets some audio be captured, so the memory size after Stop is above 0.
				Thread.Sleep(50);
				Assert.Equal(OK, r.Stop());
				Assert.True(r.RecordedSoundGetMemorySize() > 0);
				Assert.Equal(OK, r.StartFromInputDevice(""));
				// The size is 0 right after the next start, which shows that starting clears the
				// previous sound.
				Assert.Equal(0, r.RecordedSoundGetMemorySize());
				Thread.Sleep(50);
				Assert.Equal(OK, r.Stop());
				Host.Expect(events, "started", "stopped True", "started", "stopped True");
				// The engine holds no audio buffer to point at.
				Assert.Equal(0, r.RecordedSoundGetMemoryPtr());

				Assert.Equal(OK, r.RecordedSoundPlay());
				Assert.Equal(OK, r.RecordedSoundPause());
				Assert.Equal(OK, r.RecordedSoundResume());
				Assert.Equal(OK, r.RecordedSoundStop());
				// After a stop, playing again runs to the end, giving "done" rather than another
				// stop event.
				Assert.Equal(OK, r.RecordedSoundPlay());
				Host.Expect(events, "playing", "play paused", "playing", "play stopped", "playing", "done");
				Assert.Equal(OK, r.RecordedSoundSaveToDisk(strSaved));
				Assert.True(File.Exists(strSaved));
				// Freeing brings the memory size back to 0; the file saved before is kept until
				// the end of the test.
				Assert.Equal(OK, r.RecordedSoundFreeMemory());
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
				// The enabled flag is stored per output index.
				Assert.False(r.DJ.m_bOutputEnabled[0]);
				// The hours are shown, the milliseconds not.
				Host.Is(r, "01:02:03", r.GetFormattedTime(3723456, true, false));

				Clipboard.SetAudio(new byte[44]);
				Assert.True(r.IsSoundAvailableInClipboard());
				// Setting text replaces the audio on the clipboard, so no sound is reported
				// afterwards.
				Clipboard.SetText("no sound");
				Assert.False(r.IsSoundAvailableInClipboard());

				// The recorder's spectrum fills the bands asked for, and no more.
				short[] table = Enumerable.Repeat((short)7, 20).ToArray();
				// The value 7 marks the untouched entries: 16 of the 20 are requested, so only the
				// last 4 may still hold it.
				Assert.Equal(OK, r.GetSpectrumTable(table, 16));
				Assert.DoesNotContain((short)7, table.Take(16));
				Assert.Equal(Enumerable.Repeat((short)7, 4), table.Skip(16));
			}
		}
	}
}
