// Tests of the recording starts of AudioSoundRecorder.MarkersAndOutput.cs and AudioSoundRecorder.SessionsAndRipping.cs, and of the queue, file tools, formatted time, sound activation, BASS access and callbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	/// <summary>
	/// Each test makes its own Host. Split is the joined form of the two outputs, as the engine
	/// receives it for every split start.
	/// </summary>
	public class SourcesTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		static readonly string Temp = Path.GetTempPath(), Output = Path.Combine(Temp, "sources.wav");
		static readonly string Left = Path.Combine(Temp, "left.wav"), Right = Path.Combine(Temp, "right.wav"), Split = Left + "|@#|" + Right;

		[Fact]
		public void StartsRecordFromTheirSourceInTheFormatOfTheirResampleMode()
		{
			string strInput = Host.TempSound(100), strEncrypted = strInput + ".enc";
			// 17640 zero bytes, used as the memory source, the clipboard's audio and the server's
			// reply body.
			byte[] memory = new byte[17640];
			// A server answering once with 100 ms of sound.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			// The server accepts one connection only, the one from StartFromURL with strHttp. It
			// reads the request's lines up to the blank one that ends it, then sends a 200 header
			// and the bytes, and closes.
			Task.Run(() =>
			{
				using (TcpClient client = server.AcceptTcpClient())
				using (NetworkStream stream = client.GetStream())
				{
					StreamReader request = new StreamReader(stream);
					while (request.ReadLine().Length > 0) { }
					byte[] response = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 17640\r\n\r\n").Concat(memory).ToArray();
					stream.Write(response, 0, response.Length);
				}
			});
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				// The input is kept because the last argument is false; the starts below still
				// read it.
				Assert.Equal(OK, r.EncryptFile(strInput, strEncrypted, "key", false));
				r.EncodeFormats.m_nResampleCustomFrequency = 22050;
				// These custom values are the Custom format "22050/1" that starts in resample mode
				// 1 must give.
				r.EncodeFormats.m_nResampleCustomChannels = 1;
				// The clipboard starts record these same bytes.
				Clipboard.SetAudio(memory);
				IntPtr hEditor = host.Form.Handle;
				string strInputDevice = djWrapper.InputDeviceNames[1], strOutputDevice = djWrapper.OutputDeviceNames[0], strMixer = djWrapper.MixerNames[0];
				// strUrl is the input's file URI; strHttp points at the local server above.
				string strUrl = new Uri(strInput).AbsoluteUri, strHttp = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/sound.wav";
				const string Native = "44100/2", Custom = "22050/1";
				// Each start, its output, what it records from (null: the file fetched from the server), and the frequency/channels it
				// gives the recorder (null: none). The starts that follow the resample mode run in the native one (format 0) for Native.
				var starts = new (Func<enumErrorCodes> start, string strOutput, string strSource, string strFormat)[]
				{
					(() => r.StartSplitFromFile(Left, Right, strInput), Split, strInput, Native),
					(() => r.StartSplitFromMemory(Left, Right, memory, memory.Length), Split, "", Custom),
					(() => r.StartSplitFromFileRaw(Left, Right, strInput, (enumRAWEncodeModes)1, false, 44100, 2), Split, strInput, Native),
					(() => r.StartSplitFromMemoryRaw(Left, Right, memory, memory.Length, (enumRAWEncodeModes)1, false, 44100, 2), Split, "", Custom),
					(() => r.StartSplitFromURL(Left, Right, strUrl), Split, strInput, Native),
					(() => r.StartSplitFromYoutube(Left, Right, "video-id"), Split, "video-id", Custom),
					(() => r.StartSplitFromClipboard(Left, Right), Split, "", Native),
					(() => r.StartSplitFromDirectSoundDevice(1, 1, Left, Right), Split, strInputDevice, Custom),
					(() => r.StartSplitFromWasapiCaptureDevice(1, Left, Right), Split, strInputDevice, Custom),
					(() => r.StartSplitFromWasapiLoopbackDevice(0, Left, Right), Split, strOutputDevice, Custom),
					(() => r.StartFromWasapiCaptureDevice(1, Output), Output, strInputDevice, Custom),
					(() => r.StartFromWasapiLoopbackDevice(0, Output), Output, strOutputDevice, Custom),
					(() => r.StartFromWasapiMixer(Output), Output, strMixer, Custom),
					(() => r.StartFromMemory(Output, memory, memory.Length), Output, "", Custom),
					(() => r.StartFromFileRaw(Output, strInput, 0, false, 44100, 1), Output, strInput, Native),
					(() => r.StartFromMemoryRaw(Output, memory, memory.Length, (enumRAWEncodeModes)1, false, 44100, 2), Output, "", Custom),
					(() => r.StartFromClipboard(Output), Output, "", Native),
					(() => r.StartFromURL(Output, strHttp), Output, null, Custom),
					(() => r.StartFromYoutube(Output, "video-id"), Output, "video-id", Native),
					(() => r.StartFromFileEncrypted(Output, strEncrypted, "key"), Output, strEncrypted, Custom),
					(() => r.StartFromAsioDevice(1, 0, 2, Output), Output, strInputDevice, Native),
					(() => r.StartFromEditingSession(hEditor, Output), Output, "Editing session 0x" + hEditor.ToInt32().ToString("X"), null),
					(() => r.StartFromDjStudioMixer(0, Output), Output, strMixer, null),
					// The older starts give their own format, not the custom one.
					(() => r.RecorderStartFromClipboard(11025, 1, 8, Output), Output, "", "11025/1"),
					(() => r.RecorderStartFromClipboard((short)2, Output), Output, "", "48000/2"),
					(() => r.RecorderStartFromURL(8000, 1, 16, Output, strUrl), Output, strInput, "8000/1"),
					(() => r.RecorderStartFromURL((short)2, Output, strUrl), Output, strInput, "48000/2"),
				};
				foreach (var start in starts)
				{
					// Rows expecting Native run in mode 0 and every other row in mode 1, the rows
					// with no expected format included.
					r.EncodeFormats.m_nResampleMode = (enumResampleModes)(start.strFormat == Native ? 0 : 1);
					Assert.Equal(OK, start.start());
					djWrapper.Recorder e = host.Engine;
					string strFormat = e.nFrequency + "/" + e.nChannels;
					// A null in the row takes the engine's own value, so only the other fields are
					// checked for that row.
					Assert.Equal(new[] { start.strOutput, start.strSource ?? e.strSource, start.strFormat ?? strFormat }, new[] { e.strOutputPath, e.strSource, strFormat });
					// The engine cannot fetch the video: that recording has stopped, failed.
					r.Stop();
					// Every start must end with a successful stop except the two YouTube ones,
					// which report "stopped False".
					Host.Expect(events, "started", "stopped " + (start.strSource != "video-id"));
				}
				// The split start from a device first sets the input's channel.
				Assert.Equal(1, r.DJ.GetInputDeviceChannelDefault(1));
				// Raw memory is read in the layout given (8-bit 8 kHz mono: 8 bytes a ms), in either resample mode.
				var raws = new (Func<enumErrorCodes> start, int nMode)[] { (() => r.StartFromMemoryRaw(Output, memory, memory.Length, 0, false, 8000, 1), 0),
					(() => r.StartSplitFromMemoryRaw(Left, Right, memory, memory.Length, 0, false, 8000, 1), 1) };
				foreach (var raw in raws)
				{
					r.EncodeFormats.m_nResampleMode = (enumResampleModes)raw.nMode;
					Assert.Equal(OK, raw.start());
					// 17640 bytes at 8 bytes a ms give a finite length of 2205 ms.
					Assert.Equal(memory.Length / 8L, host.Engine.nFiniteMs);
					r.Stop();
					Host.Expect(events, "started", "stopped True");
				}
			}
			server.Stop();
			File.Delete(strInput);
			File.Delete(strEncrypted);
		}

		[Fact]
		public void QueueRecordsTheDataSentToIt()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				r.EncodeFormats.m_nResampleMode = (enumResampleModes)1;
				// The queue start needs resample mode 1, because in the native mode the control
				// refuses it.
				Assert.Equal(OK, r.StartFromQueueRaw(Output, (enumRAWEncodeModes)1, false, 44100, 2));
				// Only the length given of the buffer is sent.
				Assert.Equal(OK, r.SendDataToQueueRaw(new byte[17640], 8820));
				// 8820 bytes, half the buffer, are all the engine gets.
				Assert.Equal(8820, host.Engine.nQueuedBytes);
				Assert.Equal(OK, r.Stop());
				Host.Expect(events, "started", "stopped True");
			}
		}

		[Fact]
		public void FilesAreEncryptedAndAudioIsExtractedFromVideo()
		{
			string strInput = Host.TempSound(100), strEncrypted = strInput + ".enc";
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				// The encrypted copy is written and the input deleted, as asked.
				Assert.Equal(OK, r.EncryptFile(strInput, strEncrypted, "key", true));
				// The true flag makes the input go and the encrypted copy stay.
				Assert.Equal(new[] { false, true }, new[] { File.Exists(strInput), File.Exists(strEncrypted) });

				Assert.Equal(OK, r.ExtractAudioFromVideoFile(Output, strEncrypted));
				// Progress is reported in steps of 25 before the result 0.
				Host.Expect(events, "extract", "25%", "50%", "75%", "100%", "extracted 0");
				// An abort ends the extraction with the engine's failure.
				Assert.Equal(OK, r.ExtractAudioFromVideoFile(Output, strEncrypted));
				Assert.Equal(OK, r.ExtractAudioAbort());
				// After the abort only the start and a result of -1 are reported.
				Host.Expect(events, "extract", "extracted -1");
			}
			File.Delete(strEncrypted);
		}

		[Fact]
		public void FormattedTimeFollowsTheSeparatorsAndDigitsAsked()
		{
			// 3723456 ms is 1 h 2 min 3.456 s. With "h" as the hour separator, "." before the
			// fraction and 2 digits, that gives "01h02:03.45".
			using (Host host = new Host())
				Host.Is(host.Recorder, "01h02:03.45", host.Recorder.FromMsToFormattedTime(3723456, true, true, "h", ".", 2));
		}

		[Fact]
		public void SoundActivationReachesTheEngine()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(OK, r.SoundActivationSystemSet((enumSoundActivationSystemModes)2, 1200, 3000, "activation.log"));
				Assert.Equal("activation.log", host.Engine.strSoundActivationLogFile);
				enumSoundActivationSystemModes nMode = 0;
				int nThreshold = 0, nMinLength = 0;
				Assert.Equal(OK, r.SoundActivationSystemGet(ref nMode, ref nThreshold, ref nMinLength));
				// Mode, threshold and minimum length are read back as set.
				Assert.Equal(new[] { 2, 1200, 3000 }, new[] { (int)nMode, nThreshold, nMinLength });
			}
		}

		[Fact]
		public void BassStreamIsGivenWhileRecording()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				int hStream = 0;
				Assert.Equal(OK, r.StartFromWasapiMixer(Output));
				Assert.Equal(OK, r.BassStreamGet(true, ref hStream));
				// While recording the handle is non-zero; when idle the same call is refused, as
				// checked further down.
				Assert.NotEqual(0, hStream);
				Assert.Equal(OK, r.Stop());
			}
		}

		[Fact]
		public void CallbacksOfTheEditorAndThePlayerReachTheEngine()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// Every callback setter of the editor and the player, each with a delegate of its own type.
				List<Delegate> set = new List<Delegate>();
				// Only public methods named Callback followed by WaveformAnalyzer,
				// WaveformScroller, VuMeter or SoundPlayback and ending in Set are taken.
				foreach (MethodInfo setter in typeof(AudioSoundRecorder).GetMethods().Where(m => Regex.IsMatch(m.Name, "^Callback(WaveformAnalyzer|WaveformScroller|VuMeter|SoundPlayback).*Set$")))
				{
					Type type = setter.GetParameters()[0].ParameterType;
					// An expression tree builds an empty lambda with the delegate's parameter
					// types and compiles it to that exact delegate type, so reflection can pass it
					// to the setter.
					Delegate callback = Expression.Lambda(type, Expression.Empty(), type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType))).Compile();
					Assert.Equal(OK, setter.Invoke(r, new object[] { callback }));
					set.Add(callback);
				}
				djWrapper.Recorder e = host.Engine;
				// Adding or removing such a setter changes this count.
				Assert.Equal(19, set.Count);
				// Set equality requires every delegate to be held by the engine, in viewCallbacks
				// or as the two sound callbacks, and nothing else to be held there.
				Assert.True(new HashSet<Delegate>(set).SetEquals(e.viewCallbacks.Values.Concat(new[] { e.cbSoundDone, e.cbSoundStatusChanged })));
			}
		}

		[Fact]
		public void MissingFilesDevicesOutsideUnreachableSourcesAndIdleCallsAreRefused()
		{
			string strMissing = Path.Combine(Temp, Guid.NewGuid() + ".wav");
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				int hHandle = 0;
				// Devices, mixers and channels with these indexes are outside the wrapper's
				// tables.
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.StartSplitFromWasapiCaptureDevice(2, Left, Right));
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.StartFromWasapiLoopbackDevice(1, Output));
				Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, r.StartSplitFromFile(Left, Right, strMissing));
				Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, r.StartFromFileEncrypted(Output, strMissing, "key"));
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.StartSplitFromURL(Left, Right, "http://unreachable.invalid/sound.mp3"));
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.StartFromURL(Output, "http://unreachable.invalid/sound.mp3"));
				Clipboard.SetText("no sound");
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.StartSplitFromClipboard(Left, Right));
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.StartFromEditingSession(IntPtr.Zero, Output));
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.StartFromDjStudioMixer(1, Output));
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.StartFromAsioDevice(1, 1, 2, Output));
				// A channel outside stops the split start from a device after the input was changed.
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.StartSplitFromDirectSoundDevice(1, 2, Left, Right));
				// The refused start has still left input device 1 selected.
				Assert.Equal(1, host.Engine.nInputDevice);
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.StartSplitFromDirectSoundDevice(2, 0, Left, Right));
				// The queue has no native-format path: the control refuses it in that mode.
				Host.Refused(r, (int)enumErrorCodes.ERR_INVALID_FORMAT, r.StartFromQueueRaw(Output, (enumRAWEncodeModes)1, false, 44100, 2));
				// No queue was started, so sending to it is refused.
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.SendDataToQueueRaw(new byte[4], 4));
				Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, r.EncryptFile(strMissing, Output, "key", false));
				Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, r.ExtractAudioFromVideoFile(Output, strMissing));
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.ExtractAudioAbort());
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.BassModuleGet(0, ref hHandle));
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.BassStreamGet(true, ref hHandle));
				Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, r.BassPluginStreamCreateFunc(strMissing, "CreateStream", 0));
				// A negative time has no text.
				Host.Refused(r, djWrapper.ERR_GENERIC, r.FromMsToFormattedTime(-1, true, true, ":", ".", 3));
				// None of the refused starts changed the status from 0.
				Assert.Equal(0, (int)r.Status);
				Application.DoEvents();
				Assert.Empty(events);
			}
		}
	}
}
