// Tests of the jobs of AudioSoundRecorderF4.3.cs: the other sources, resets, output files, session extras and the upload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class LastPieceSourcesTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		static readonly string Temp = Path.GetTempPath(), Output = Path.Combine(Temp, "piece.wav");
		static readonly string Left = Path.Combine(Temp, "left.wav"), Right = Path.Combine(Temp, "right.wav");

		/// <summary>The recording events the control raises, in the order they arrive.</summary>
		static List<string> Events(AudioSoundRecorder r)
		{
			List<string> events = new List<string>();
			r.RecordingStarted += (sender, e) => events.Add("started");
			r.RecordingStopped += (sender, e) => events.Add("stopped " + e.bResult);
			r.WavChunkSaved += (sender, e) => events.Add("chunk " + e.nChunkNumber);
			r.RecordingOutputFileSwitch += (sender, e) => events.Add("switch " + e.nFileId);
			r.SoundUploadStarted += (sender, e) => events.Add("upload");
			r.ConnectionToUrlStarted += (sender, e) => events.Add("connect");
			r.ConnectionToUrlDone += (sender, e) => events.Add("connected " + (int)e.nResult);
			r.SoundUploadDone += (sender, e) => events.Add("uploaded " + (int)e.nResult);
			return events;
		}

		[Fact]
		public void OtherSourcesReachTheRecorderWithTheirArgumentsAndRecord()
		{
			string strInput = Host.TempSound(100), strEncrypted = strInput + ".enc";
			byte[] memory = new byte[17640];
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(OK, r.EncryptFile(strInput, strEncrypted, "key", false));
				List<string> events = Events(r);
				r.EncodeFormats.m_nResampleCustomFrequency = 22050;
				r.EncodeFormats.m_nResampleCustomChannels = 1;
				Clipboard.SetAudio(memory);
				IntPtr hEditor = host.Form.Handle;
				string strUrl = new Uri(strInput).AbsoluteUri, strSplit = Left + "|@#|" + Right;
				// Each start, its output, what it records from, its length in ms (-1: a device, recording until stopped)
				// and the frequency and channels it passes whatever the resample mode (null: as EncodeFormats says; none: it passes no format).
				var starts = new (Func<enumErrorCodes> start, string strOutput, string strSource, int nMs, int[] format)[]
				{
					(() => r.StartFromMemory(Output, memory, memory.Length), Output, "", 100, null),
					// 8-bit 44.1 kHz mono: 17640 bytes are 400 ms.
					(() => r.StartFromFileRaw(Output, strInput, 0, false, 44100, 1), Output, strInput, 400, null),
					(() => r.StartFromMemoryRaw(Output, memory, memory.Length, (enumRAWEncodeModes)1, false, 44100, 2), Output, "", 100, null),
					(() => r.StartFromClipboard(Output), Output, "", 100, null),
					(() => r.RecorderStartFromClipboard(11025, 1, 8, Output), Output, "", 100, new[] { 11025, 1 }),
					(() => r.RecorderStartFromClipboard((short)2, Output), Output, "", 100, new[] { 48000, 2 }),
					(() => r.StartFromURL(Output, strUrl), Output, strInput, 100, null),
					(() => r.RecorderStartFromURL(8000, 1, 16, Output, strUrl), Output, strInput, 100, new[] { 8000, 1 }),
					(() => r.RecorderStartFromURL((short)2, Output, strUrl), Output, strInput, 100, new[] { 48000, 2 }),
					(() => r.StartFromYoutube(Output, "video-id"), Output, "video-id", 0, null),
					(() => r.StartFromFileEncrypted(Output, strEncrypted, "key"), Output, strEncrypted, 100, null),
					(() => r.StartFromEditingSession(hEditor, Output), Output, "Editing session 0x" + hEditor.ToInt32().ToString("X"), -1, new int[0]),
					(() => r.StartFromDjStudioMixer(0, Output), Output, djWrapper.MixerNames[0], -1, new int[0]),
					(() => r.StartFromAsioDevice(1, 0, 2, Output), Output, djWrapper.InputDeviceNames[1], -1, null),
					(() => r.StartSplitFromDirectSoundDevice(1, 1, Left, Right), strSplit, djWrapper.InputDeviceNames[1], -1, null),
				};
				// The native format (format 0 is 44.1 kHz stereo), then the custom frequency and channels.
				foreach (int nMode in new[] { 0, 1 })
				{
					r.EncodeFormats.m_nResampleMode = (enumResampleModes)nMode;
					foreach (var start in starts)
					{
						Assert.Equal(OK, start.start());
						djWrapper.Recorder e = host.Engine;
						int[] format = start.format ?? (nMode == 0 ? new[] { 44100, 2 } : new[] { 22050, 1 });
						Assert.Equal(new[] { start.strOutput, start.strSource }, new[] { e.strOutputPath, e.strSource });
						if (format.Length > 0)
							Assert.Equal(format, new[] { e.nFrequency, e.nChannels });
						if (start.nMs < 0)
							Assert.Equal(OK, r.Stop());
						// The engine cannot fetch the video: that recording stops, failed.
						Host.Expect(events, "started", "stopped " + (start.strSource != "video-id"));
						if (start.nMs >= 0)
							Assert.Equal(start.nMs, e.nElapsedMs);
					}
				}
				Assert.Equal(1, r.DJ.GetInputDeviceChannelDefault(1));

				// An http URL is fetched (from a server here answering once with 100 ms of sound), then recorded.
				TcpListener server = new TcpListener(IPAddress.Loopback, 0);
				server.Start();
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
				Assert.Equal(OK, r.StartFromURL(Output, "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/sound.wav"));
				Host.Expect(events, "started", "stopped True");
				Assert.Equal(100, host.Engine.nElapsedMs);
				server.Stop();
			}
			File.Delete(strInput);
			File.Delete(strEncrypted);
		}

		[Fact]
		public void ResetsLetTheControlBeInitialisedAgain()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// The engine forgets the recorder; the control can then be initialised again.
				r.ResetEngine();
				Assert.True((int)r.Status < 0);
				Assert.Equal(OK, r.InitRecordingSystem());
				Assert.Equal(0, (int)r.Status);
				Assert.Equal(enumErrorCodes.ERR_ALREADY_INITIALIZED, r.InitRecordingSystem());
				// A reset control initialises again, with a recorder of its own.
				Assert.Equal(OK, r.ResetControl());
				Assert.Equal(OK, r.StartFromDjStudioMixer(0, Output));
				Assert.Equal(1, (int)r.Status);
				Assert.Equal(OK, r.Stop());
				Assert.Equal(OK, r.ResetControl(1, 1));
				Assert.Equal(1, host.Engine.nInputDevice);
				Assert.Equal(1, r.DJ.GetInputDeviceChannelDefault(1));
				Assert.Equal(0, (int)r.Status);
			}
		}

		[Fact]
		public void RecordingsAreSavedInWavChunks()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				Assert.Equal(OK, r.SplitWavRecordingEnable(true, 40, Temp, "chunk"));
				Assert.Equal(new[] { Temp, "chunk" }, new[] { host.Engine.strChunkFolder, host.Engine.strChunkPrefix });
				// Each chunk of 40 ms is saved as the recording passes it.
				Assert.Equal(OK, r.StartFromInputDevice(Output));
				Assert.True(Host.PumpUntil(() => events.Contains("chunk 2")));
				Assert.Equal(new[] { "started", "chunk 1", "chunk 2" }, events);
				Assert.Equal(OK, r.Stop());
				Assert.True(Host.PumpUntil(() => events.Contains("stopped True")));
				events.Clear();
				Assert.Equal(OK, r.SplitWavRecordingEnable(false, 0, "", ""));
				Assert.Equal(OK, r.StartFromMemory(Output, new byte[17640], 17640));
				Host.Expect(events, "started", "stopped True");
			}
		}

		[Fact]
		public void OutputFilesAreSwitchedAndTheSwitchedFilesDescribed()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				// The queue records what is sent, as 16-bit 44.1 kHz stereo: 17640 bytes are 100 ms.
				r.EncodeFormats.m_nResampleMode = (enumResampleModes)1;
				Assert.Equal(OK, r.StartFromQueueRaw(Output, (enumRAWEncodeModes)1, false, 44100, 2));
				Assert.Equal(0, r.SwitchedOutputFileGetCount());
				Assert.Equal(OK, r.SendDataToQueueRaw(new byte[17640], 17640));
				Assert.Equal(OK, r.SwitchOutputFile("b.wav"));
				Assert.Equal(OK, r.SendDataToQueueRaw(new byte[17640], 8820));
				// The encoder command line is reset with the parameters set now.
				r.EncodeFormats.m_nForRecording = (enumEncodingFormats)3;
				Assert.Equal(OK, r.SwitchOutputFileEx("c.wav", true));
				Assert.Equal(3, host.Engine.recording.nEncodeFormatForRecording);
				Assert.Equal(OK, r.SwitchOutputFilesOnSplit(Left, Right));
				Assert.Equal(OK, r.SendDataToQueueRaw(new byte[17640], 17640));
				Assert.Equal(OK, r.SwitchOutputFile("d.wav"));
				Host.Expect(events, "started", "switch 0", "switch 1", "switch 2", "switch 3", "switch 4");
				Assert.Equal(5, r.SwitchedOutputFileGetCount());
				Assert.Equal(new[] { Output, "b.wav", "c.wav", Left, Right }, Enumerable.Range(0, 5).Select(r.SwitchedOutputFileGetPathname));
				Assert.Equal(new[] { 17640, 8820, 0, 8820, 8820 }, Enumerable.Range(0, 5).Select(r.SwitchedOutputFileGetSize));
				Assert.Equal(new[] { 100, 50, 0, 100, 100 }, Enumerable.Range(0, 5).Select(r.SwitchedOutputFileGetDuration));
				Assert.Equal(OK, r.LastError);
				Assert.Equal(OK, r.Stop());
				Assert.Equal("d.wav", host.Engine.strOutputPath);
			}
		}

		[Fact]
		public void SessionIsEncryptedAndTaggedForTheNextRecording()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				r.TagInfoAddToRecSession("Author", "Title", "", "2024");
				Assert.Empty(host.Engine.tagsSession);
				Assert.Equal(OK, r.StartFromDjStudioMixer(0, Output));
				djWrapper.Recorder e = host.Engine;
				Assert.Equal(new[] { "Author=Author", "Title=Title", "Year=2024" }, e.tagsSession.Select(tag => tag.Key + "=" + tag.Value));
				Assert.Equal(OK, r.EncryptCurrentSession("secret.wav", "key", true));
				Assert.Equal(new object[] { "secret.wav", "key", true }, new object[] { e.strEncryptPath, e.strEncryptKey, e.bEncryptFreeContents });
				Assert.Equal(OK, r.Stop());
			}
		}

		[Fact]
		public void UploadIsRequestedAndReportsTheUnreachableServer()
		{
			string strInput = Host.TempSound(100);
			// A port on this machine where nothing listens: the connection is refused.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int nPort = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				Assert.Equal(OK, r.RequestUploadFileToFTP(strInput, "127.0.0.1", "user", "pw", nPort, true, "/dir/", "name.wav"));
				Assert.Equal(new object[] { strInput, "ftp://127.0.0.1:" + nPort + "/dir/name.wav", true },
					new object[] { host.Engine.strUploadFile, host.Engine.strUploadTarget, host.Engine.bUploadPassive });
				Host.Expect(events, "upload", "connect", "connected -3", "uploaded -3");
				Assert.Equal((enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE, r.LastError);
			}
			File.Delete(strInput);
		}

		/// <summary>A call the engine refuses gives its error code, and LastError says so.</summary>
		static void Refused(AudioSoundRecorder r, int nError, object result)
		{
			Assert.Equal(result is string ? "" : result is int ? nError : (object)(enumErrorCodes)nError, result);
			Assert.Equal((enumErrorCodes)nError, r.LastError);
		}

		[Fact]
		public void IdleSwitchesFilesOutsideMissingFilesAndUnreachableSourcesAreRefused()
		{
			string strMissing = Path.Combine(Temp, Guid.NewGuid() + ".wav");
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Events(r);
				Refused(r, -3, r.SwitchOutputFile("b.wav"));
				Refused(r, -3, r.SwitchOutputFilesOnSplit(Left, Right));
				Refused(r, -2, r.SwitchedOutputFileGetPathname(0));
				Refused(r, -2, r.SwitchedOutputFileGetSize(-1));
				Refused(r, -2, r.SwitchedOutputFileGetDuration(1));
				Refused(r, -4, r.StartFromFileEncrypted(Output, strMissing, "key"));
				Refused(r, -4, r.RequestUploadFileToFTP(strMissing, "ftp.invalid", "user", "pw", 21, false, "", "name.wav"));
				Refused(r, -4, r.SplitWavRecordingEnable(true, 40, strMissing, "chunk"));
				Refused(r, -3, r.StartFromURL(Output, "http://unreachable.invalid/sound.mp3"));
				Refused(r, -2, r.StartFromEditingSession(IntPtr.Zero, Output));
				Refused(r, -2, r.StartFromDjStudioMixer(1, Output));
				Refused(r, -2, r.StartFromAsioDevice(1, 1, 2, Output));
				// A channel outside stops the split start after the input was changed.
				Refused(r, -2, r.StartSplitFromDirectSoundDevice(1, 2, Left, Right));
				Assert.Equal(1, host.Engine.nInputDevice);
				Refused(r, -2, r.StartSplitFromDirectSoundDevice(2, 0, Left, Right));
				Assert.Equal(0, (int)r.Status);
				Application.DoEvents();
				Assert.Empty(events);
			}
		}
	}
}
