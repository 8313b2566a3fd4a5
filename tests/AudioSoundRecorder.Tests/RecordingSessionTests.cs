// Tests of the jobs of AudioSoundRecorder.SessionsAndRipping.cs around a recording: resets, WAV chunks, output files, session extras and the upload (its starts are in SourcesTests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	/// <summary>
	/// Each test makes its own Host; the session output and the two split outputs are fixed names
	/// in the temp folder.
	/// </summary>
	public class RecordingSessionTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		static readonly string Temp = Path.GetTempPath(), Output = Path.Combine(Temp, "session.wav");
		static readonly string Left = Path.Combine(Temp, "left.wav"), Right = Path.Combine(Temp, "right.wav");

		[Fact]
		public void ResetsLetTheControlBeInitialisedAgain()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// The engine forgets the recorder; the control can then be initialised again.
				r.ResetEngine();
				// A negative status shows the recorder is gone, and initialising again brings it
				// back to 0.
				Assert.True((int)r.Status < 0);
				Assert.Equal(OK, r.InitRecordingSystem());
				Assert.Equal(0, (int)r.Status);
				// A reset control initialises again, with a recorder that records.
				Assert.Equal(OK, r.ResetControl());
				Assert.Equal(OK, r.StartFromDjStudioMixer(0, Output));
				// Status 1 after the start shows the control recorded again after its reset.
				Assert.Equal(1, (int)r.Status);
				Assert.Equal(OK, r.Stop());
			}
		}

		[Fact]
		public void RecordingsAreSavedInWavChunks()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				// Chunks of 40 ms go into the temp folder under the name "chunk".
				Assert.Equal(OK, r.SplitWavRecordingEnable(true, 40, Temp, "chunk"));
				// Each chunk of 40 ms is saved as the recording passes it.
				Assert.Equal(OK, r.StartFromInputDevice(Output));
				Assert.True(Host.PumpUntil(() => events.Contains("chunk 2")));
				// Only the first three events are compared, because chunks can go on arriving
				// until Stop.
				Assert.Equal(new[] { "started", "chunk 1", "chunk 2" }, events.Take(3));
				Assert.Equal(OK, r.Stop());
			}
		}

		[Fact]
		public void OutputFilesAreSwitchedAndTheSwitchedFilesDescribed()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				Assert.Equal(OK, r.StartFromDjStudioMixer(0, Output));
				// No switch yet, so no switched file is counted.
				Assert.Equal(0, r.SwitchedOutputFileGetCount());
				Assert.Equal(OK, r.SwitchOutputFile("b.wav"));
				// The encoder command line is reset with the parameters set now.
				r.EncodeFormats.m_nForRecording = (enumEncodingFormats)3;
				Assert.Equal(OK, r.SwitchOutputFileEx("c.wav", true));
				// The format set on EncodeFormats just before the switch is the one the engine now
				// has.
				Assert.Equal(3, host.Engine.recording.nEncodeFormatForRecording);
				Assert.Equal(OK, r.SwitchOutputFilesOnSplit(Left, Right));
				Assert.Equal(Left + "|@#|" + Right, host.Engine.strOutputPath);
				// Three switches give the events "switch 0", "switch 1" and "switch 2", the split
				// switch included.
				Host.Expect(events, "started", "switch 0", "switch 1", "switch 2");
				Assert.Equal(3, r.SwitchedOutputFileGetCount());
				// The three switched files are the first output, then b.wav and c.wav.
				Assert.Equal(new[] { Output, "b.wav", "c.wav" }, Enumerable.Range(0, 3).Select(r.SwitchedOutputFileGetPathname));
				// The sizes and durations are the engine's.
				List<djWrapper.SwitchedFile> files = host.Engine.switchedFiles;
				// The engine's sizes and durations are cast to int, as the control returns them.
				Assert.Equal(files.Select(file => (int)file.nSize), Enumerable.Range(0, 3).Select(r.SwitchedOutputFileGetSize));
				Assert.Equal(files.Select(file => (int)file.nDurationMs), Enumerable.Range(0, 3).Select(r.SwitchedOutputFileGetDuration));
				// None of the reads above set an error.
				Assert.Equal(OK, r.LastError);
				Assert.Equal(OK, r.Stop());
			}
		}

		[Fact]
		public void SessionIsEncryptedAndTaggedForTheNextRecording()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				r.TagInfoAddToRecSession("Author", "Title", "Album", "2024");
				Assert.Equal(OK, r.StartFromDjStudioMixer(0, Output));
				djWrapper.Recorder e = host.Engine;
				// The four tag values are given to the engine in that order, each under its own
				// key.
				Assert.Equal(new[] { "Author=Author", "Title=Title", "Album=Album", "Year=2024" }, e.tagsSession.Select(tag => tag.Key + "=" + tag.Value));
				Assert.Equal(OK, r.EncryptCurrentSession("secret.wav", "key", true));
				// The path, key and flag of the encryption reach the engine as given.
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
			// Binding port 0 lets the system pick a free port; stopping the listener leaves that
			// port with nothing listening.
			closed.Start();
			int nPort = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				Assert.Equal(OK, r.RequestUploadFileToFTP(strInput, "127.0.0.1", "user", "pw", nPort, true, "/dir/", "name.wav"));
				// The unreachable server shows in the connect and upload events, each with -3.
				Host.Expect(events, "upload", "connect", "connected -3", "uploaded -3");
				Assert.Equal((enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE, r.LastError);
			}
			File.Delete(strInput);
		}

		[Fact]
		public void IdleSwitchesFilesOutsideAndMissingFilesAreRefused()
		{
			// A new GUID as the file name gives a path that does not exist.
			string strMissing = Path.Combine(Temp, Guid.NewGuid() + ".wav");
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.SwitchOutputFile("b.wav"));
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.SwitchOutputFilesOnSplit(Left, Right));
				// With no switch made there is no switched file, so indexes 0, -1 and 1 are all
				// refused.
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.SwitchedOutputFileGetPathname(0));
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.SwitchedOutputFileGetSize(-1));
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.SwitchedOutputFileGetDuration(1));
				Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, r.RequestUploadFileToFTP(strMissing, "ftp.invalid", "user", "pw", 21, false, "", "name.wav"));
				Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, r.SplitWavRecordingEnable(true, 40, strMissing, "chunk"));
				// Pumping the messages lets any event posted by the refused calls arrive before
				// the list is checked to be empty.
				Application.DoEvents();
				Assert.Empty(events);
			}
		}
	}
}
