// Tests of the jobs of AudioSoundRecorder.3.cs: split recordings, WASAPI, mixer and queue sources, file tools, formatted time, sound activation, BASS access and callbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class SourcesTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		static readonly string Output = Path.Combine(Path.GetTempPath(), "sources.wav");

		/// <summary>The recording and extraction events the control raises, in the order they arrive.</summary>
		static List<string> Events(AudioSoundRecorder r)
		{
			List<string> events = new List<string>();
			r.RecordingStarted += (sender, e) => events.Add("started");
			r.RecordingStopped += (sender, e) => events.Add("stopped " + e.bResult);
			r.AudioExtractFromVideoStart += (sender, e) => events.Add("extract");
			r.AudioExtractFromVideoPerc += (sender, e) => events.Add(e.nPercentage + "%");
			r.AudioExtractFromVideoDone += (sender, e) => events.Add("done " + (int)e.nResult);
			return events;
		}

		[Fact]
		public void SplitRecordingsSendBothOutputPathsToTheEngine()
		{
			string strInput = Host.TempSound(100);
			byte[] memory = new byte[17640];
			string strLeft = Path.Combine(Path.GetTempPath(), "left.wav"), strRight = Path.Combine(Path.GetTempPath(), "right.wav");
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				r.EncodeFormats.m_nResampleCustomFrequency = 22050;
				Clipboard.SetAudio(memory);
				// Each split start, what it records from and whether it records until stopped (a device).
				var starts = new (Func<enumErrorCodes> start, string strSource, bool bLive)[]
				{
					(() => r.StartSplitFromFile(strLeft, strRight, strInput), strInput, false),
					(() => r.StartSplitFromMemory(strLeft, strRight, memory, memory.Length), "", false),
					(() => r.StartSplitFromFileRaw(strLeft, strRight, strInput, (enumRAWEncodeModes)1, false, 44100, 2), strInput, false),
					(() => r.StartSplitFromMemoryRaw(strLeft, strRight, memory, memory.Length, (enumRAWEncodeModes)1, false, 44100, 2), "", false),
					(() => r.StartSplitFromURL(strLeft, strRight, new Uri(strInput).AbsoluteUri), strInput, false),
					(() => r.StartSplitFromYoutube(strLeft, strRight, "video-id"), "video-id", false),
					(() => r.StartSplitFromClipboard(strLeft, strRight), "", false),
					(() => r.StartSplitFromWasapiCaptureDevice(1, strLeft, strRight), djWrapper.InputDeviceNames[1], true),
					(() => r.StartSplitFromWasapiLoopbackDevice(0, strLeft, strRight), djWrapper.OutputDeviceNames[0], true),
				};
				// The native format (format 0 is 44.1 kHz), then the custom frequency; devices always take the custom one.
				foreach (int nMode in new[] { 0, 1 })
				{
					r.EncodeFormats.m_nResampleMode = (enumResampleModes)nMode;
					foreach (var start in starts)
					{
						Assert.Equal(OK, start.start());
						djWrapper.Recorder e = host.Engine;
						Assert.Equal(new object[] { strLeft + "|@#|" + strRight, start.strSource, nMode == 1 || start.bLive ? 22050 : 44100 },
							new object[] { e.strOutputPath, e.strSource, e.nFrequency });
						if (start.bLive)
							Assert.Equal(OK, r.Stop());
						// The engine cannot fetch the video: that recording stops, failed.
						Host.Expect(events, "started", "stopped " + (start.strSource != "video-id"));
					}
				}
			}
			File.Delete(strInput);
		}

		[Fact]
		public void WasapiMixerAndQueueRecordUntilStopped()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				r.EncodeFormats.m_nResampleCustomFrequency = 22050;
				var starts = new (Func<enumErrorCodes> start, string strSource, string strEntry)[]
				{
					(() => r.StartFromWasapiCaptureDevice(1, Output), djWrapper.InputDeviceNames[1], "capture"),
					(() => r.StartFromWasapiLoopbackDevice(0, Output), djWrapper.OutputDeviceNames[0], "loopback"),
					(() => r.StartFromWasapiMixer(Output), djWrapper.MixerNames[0], ""),
				};
				foreach (var start in starts)
				{
					Assert.Equal(OK, start.start());
					Assert.Equal(1, (int)r.Status);
					djWrapper.Recorder e = host.Engine;
					Assert.Equal(new object[] { Output, start.strSource, start.strEntry, 22050 }, new object[] { e.strOutputPath, e.strSource, e.strSourceEntry, e.nFrequency });
					Assert.Equal(OK, r.Stop());
					Host.Expect(events, "started", "stopped True");
				}

				// The queue records what is sent, as 16-bit 44.1 kHz stereo: 17640 bytes are 100 ms.
				int nDuration = -1;
				r.RecordingDuration += (sender, e) => nDuration = e.nDuration;
				r.EncodeFormats.m_nResampleMode = (enumResampleModes)1;
				Assert.Equal(OK, r.StartFromQueueRaw(Output, (enumRAWEncodeModes)1, false, 44100, 2));
				Assert.Equal(OK, r.SendDataToQueueRaw(new byte[17640], 17640));
				Assert.True(Host.PumpUntil(() => nDuration == 100));
				Assert.Equal(OK, r.SendDataToQueueRaw(new byte[17640], 8820));
				Assert.Equal(OK, r.Stop());
				Host.Expect(events, "started", "stopped True");
				Assert.Equal(150, nDuration);
			}
		}

		[Fact]
		public void FilesAreEncryptedAndAudioIsExtractedFromVideo()
		{
			string strInput = Path.GetTempFileName(), strEncrypted = strInput + ".enc", strDecrypted = strInput + ".dec";
			byte[] data = Encoding.ASCII.GetBytes("some sound data");
			File.WriteAllBytes(strInput, data);
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// The engine XORs with the key: encrypting twice with the same key gives the data back.
				Assert.Equal(OK, r.EncryptFile(strInput, strEncrypted, "key", false));
				Assert.Equal(data.Select((b, i) => (byte)(b ^ "key"[i % 3])), File.ReadAllBytes(strEncrypted));
				Assert.Equal(OK, r.EncryptFile(strEncrypted, strDecrypted, "key", true));
				Assert.Equal(data, File.ReadAllBytes(strDecrypted));
				Assert.False(File.Exists(strEncrypted));

				List<string> events = Events(r);
				Assert.Equal(OK, r.ExtractAudioFromVideoFile(Output, strInput));
				Host.Expect(events, "extract", "25%", "50%", "75%", "100%", "done 0");
				// An abort ends the extraction with the engine's failure.
				Assert.Equal(OK, r.ExtractAudioFromVideoFile(Output, strInput));
				Assert.Equal(OK, r.ExtractAudioAbort());
				Host.Expect(events, "extract", "done -1");
			}
			File.Delete(strInput);
			File.Delete(strDecrypted);
		}

		[Fact]
		public void FormattedTimeFollowsTheMillisecondsSeparatorsAndDigits()
		{
			using (Host host = new Host())
			{
				// 1 h 2 min 3.456 s.
				Assert.Equal("01h02:03.45", host.Recorder.FromMsToFormattedTime(3723456, true, true, "h", ".", 2));
				Assert.Equal("62:03,456", host.Recorder.FromMsToFormattedTime(3723456.9, false, true, "h", ",", 3));
			}
		}

		[Fact]
		public void SoundActivationGivesBackWhatWasSet()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(OK, r.SoundActivationSystemSet((enumSoundActivationSystemModes)2, 1200, 3000, "activation.log"));
				enumSoundActivationSystemModes nMode = 0;
				int nThreshold = 0, nMinLength = 0;
				Assert.Equal(OK, r.SoundActivationSystemGet(ref nMode, ref nThreshold, ref nMinLength));
				Assert.Equal(new[] { 2, 1200, 3000 }, new[] { (int)nMode, nThreshold, nMinLength });
				Assert.Equal("activation.log", host.Engine.strSoundActivationLogFile);
			}
		}

		[Fact]
		public void BassModulesStreamsAndPluginsComeFromTheEngine()
		{
			string strPlugin = Path.GetTempFileName();
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// The engine has no BASS module loaded.
				int hModule = 7;
				Assert.Equal((enumErrorCodes)(-3), r.BassModuleGet(0, ref hModule));
				Assert.Equal(0, hModule);
				// The recorder's streams exist while it records.
				int hRecording = 0, hPlayback = 0;
				Assert.Equal(OK, r.StartFromWasapiMixer(Output));
				Assert.Equal(OK, r.BassStreamGet(true, ref hRecording));
				Assert.Equal(OK, r.BassStreamGet(false, ref hPlayback));
				Assert.Equal(new[] { djWrapper.BassStreamBase + 2 * r.m_nRecorderIndex, hRecording + 1 }, new[] { hRecording, hPlayback });
				Assert.Equal(OK, r.Stop());
				Assert.Equal((enumErrorCodes)(-3), r.BassStreamGet(true, ref hRecording));
				Assert.Equal(0, hRecording);
				// A plugin file that exists cannot be loaded into the engine.
				Assert.Equal((enumErrorCodes)(-3), r.BassPluginStreamCreateFunc(strPlugin, "CreateStream", 0));
				Assert.Equal((enumErrorCodes)(-3), r.LastError);
			}
			File.Delete(strPlugin);
		}

		[Fact]
		public void CallbacksAreRegisteredAndPlaybackCallbacksAreCalled()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// Every callback setter of the editor and the player, each with a delegate of its own type.
				List<Delegate> set = new List<Delegate>();
				foreach (MethodInfo setter in typeof(AudioSoundRecorder).GetMethods().Where(m => Regex.IsMatch(m.Name, "^Callback(WaveformAnalyzer|WaveformScroller|VuMeter|SoundPlayback).*Set$")))
				{
					Type type = setter.GetParameters()[0].ParameterType;
					Delegate callback = Expression.Lambda(type, Expression.Empty(), type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType))).Compile();
					Assert.Equal(OK, setter.Invoke(r, new object[] { callback }));
					set.Add(callback);
				}
				djWrapper.Recorder e = host.Engine;
				Assert.Equal(19, set.Count);
				Assert.True(new HashSet<Delegate>(set).SetEquals(e.viewCallbacks.Values.Concat(new[] { e.cbSoundDone, e.cbSoundStatusChanged })));

				// The player calls them when the playback of the sound recorded to memory changes and ends.
				List<string> calls = new List<string>();
				Assert.Equal(OK, r.CallbackSoundPlaybackStatusChangedSet((nPlayer, nStatus) => { lock (calls) calls.Add(nPlayer + " status " + nStatus); }));
				Assert.Equal(OK, r.CallbackSoundPlaybackDoneSet(nPlayer => { lock (calls) calls.Add(nPlayer + " done"); }));
				byte[] memory = new byte[17640];
				Assert.Equal(OK, r.RecorderStartFromMemory(0, "", memory, memory.Length));
				Assert.True(Host.PumpUntil(() => r.RecordedSoundGetMemorySize() > 0));
				Assert.Equal(OK, r.RecordedSoundPlay());
				Assert.True(Host.PumpUntil(() => { lock (calls) return calls.Count == 3; }));
				int nPlayerIndex = r.m_nRecorderIndex + 1000;
				Assert.Equal(new[] { nPlayerIndex + " status 1", nPlayerIndex + " status 0", nPlayerIndex + " done" }, calls);
			}
		}

		/// <summary>A call the engine refuses gives its error code, and LastError says so.</summary>
		static void Refused(AudioSoundRecorder r, int nError, object result)
		{
			Assert.Equal(result is string ? "" : (object)(enumErrorCodes)nError, result);
			Assert.Equal((enumErrorCodes)nError, r.LastError);
		}

		[Fact]
		public void MissingFilesDevicesOutsideUnreachableSourcesAndIdleAbortsAreRefused()
		{
			string strMissing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				Refused(r, -2, r.StartSplitFromWasapiCaptureDevice(2, "l.wav", "r.wav"));
				Refused(r, -2, r.StartFromWasapiLoopbackDevice(1, Output));
				Refused(r, -4, r.StartSplitFromFile("l.wav", "r.wav", strMissing));
				Refused(r, -3, r.StartSplitFromURL("l.wav", "r.wav", "http://unreachable.invalid/sound.mp3"));
				Clipboard.SetText("no sound");
				Refused(r, -3, r.StartSplitFromClipboard("l.wav", "r.wav"));
				Refused(r, -4, r.EncryptFile(strMissing, Output, "key", false));
				Refused(r, -4, r.ExtractAudioFromVideoFile(Output, strMissing));
				Refused(r, -3, r.ExtractAudioAbort());
				Refused(r, -4, r.BassPluginStreamCreateFunc(strMissing, "CreateStream", 0));
				// The queue has no native-format path: the control refuses it in that mode.
				Refused(r, (int)enumErrorCodes.ERR_INVALID_FORMAT, r.StartFromQueueRaw(Output, (enumRAWEncodeModes)1, false, 44100, 2));
				Refused(r, -3, r.SendDataToQueueRaw(new byte[4], 4));
				// A negative time has no text.
				Refused(r, -1, r.FromMsToFormattedTime(-1, true, true, ":", ".", 3));
				Assert.Equal(0, (int)r.Status);
				Application.DoEvents();
				Assert.Empty(events);
			}
		}
	}
}
