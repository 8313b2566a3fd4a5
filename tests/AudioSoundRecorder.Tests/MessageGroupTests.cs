// Tests of the engine's other message groups that WndProc turns into events: driven through the control's members where
// one makes the engine send them, else (mouse actions, and the packings only the real engine sends) posted as it does.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using AdjMmsEngWrapper;
using Xunit;
using M = AudioSoundRecorder.AudioSoundRecorder.DjMessages;

namespace AudioSoundRecorder.Tests
{
	public class MessageGroupTests : IDisposable
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR, FAILED = (enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE;

		readonly Host host = new Host();
		/// <summary>The args of each of the control's events raised since the last clear, by event name.</summary>
		readonly Dictionary<string, EventArgs> got = new Dictionary<string, EventArgs>();

		sealed class Catcher
		{
			public string strName;
			public Dictionary<string, EventArgs> got;
			public void On(object sender, EventArgs e) => got[strName] = e;
		}

		public MessageGroupTests()
		{
			MethodInfo on = typeof(Catcher).GetMethod("On");
			foreach (EventInfo ev in typeof(AudioSoundRecorder).GetEvents(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				ev.AddEventHandler(R, Delegate.CreateDelegate(ev.EventHandlerType, new Catcher { strName = ev.Name, got = got }, on));
		}

		public void Dispose() => host.Dispose();

		AudioSoundRecorder R => host.Recorder;
		/// <summary>The control's player, as the analyzer and the engine's messages name it.</summary>
		short Player => (short)(R.m_nRecorderIndex + 1000);
		static int Words(int nHigh, int nLow) => (nHigh << 16) | (nLow & 0xFFFF);
		static long[] L(params long[] values) => values;

		/// <summary>Waits for the event (a bounded pump) and gives its args.</summary>
		T Got<T>(string strEvent) where T : EventArgs
		{
			Assert.True(Host.PumpUntil(() => got.ContainsKey(strEvent)), strEvent + " did not come");
			return (T)got[strEvent];
		}

		/// <summary>Posts an engine message and gives the args of the event it raised.</summary>
		T Raise<T>(M msg, int wParam, int lParam, string strEvent) where T : EventArgs
		{
			got.Clear();
			host.Post((int)msg, wParam, lParam, () => got.ContainsKey(strEvent));
			return (T)got[strEvent];
		}

		/// <summary>Posts an engine message, then a device change behind it; tells whether the first raised the event.</summary>
		bool Raised(M msg, int wParam, int lParam, string strEvent)
		{
			got.Clear();
			AudioSoundRecorder.PostMessage(R.Handle, (int)msg, wParam, lParam);
			host.Post((int)M.UM_DEVICECHANGE, 0, 0, () => got.ContainsKey("DeviceChange"));
			return got.ContainsKey(strEvent);
		}

		/// <summary>The control's waveform analyzer, created on the form.</summary>
		WaveformAnalyzer Analyzer()
		{
			Assert.Equal(OK, R.DisplayWaveformAnalyzer.Create(host.Form.Handle, 10, 20, 400, 200));
			return R.DisplayWaveformAnalyzer;
		}

		[Fact]
		public void CdRippingClosesTheLoadedSoundAndReportsEachStageItsSizesAndReadErrors()
		{
			string strSound = Host.TempSound(100), strRip = Path.Combine(Path.GetTempPath(), "rip.wav");
			Assert.Equal(OK, R.LoadSoundForPlayback(strSound));
			Assert.Equal(OK, R.CdRippingStart(0, 1, strRip));
			Assert.True(Got<CdRippingStoppedEventArgs>("CdRippingStopped").bCompleted);
			Assert.True(got.ContainsKey("SoundClosed"));
			// CdRippingPerc and CdRippingPercentage share their args; each stage has the percentage in the high word, the track in the low.
			Assert.Same(got["CdRippingPerc"], got["CdRippingPercentage"]);
			foreach (string strStage in new[] { "CdRippingPerc", "CdRippingTrackExtractPercentage", "CdRippingEncodePercentage" })
			{
				var perc = (CdRippingPercEventArgs)got[strStage];
				Assert.Equal(L(0, 1, 100), L(perc.nCdDriveIndex, perc.nCdTrackIndex, perc.nCdRippingPercentage));
			}
			// The size has the drive in wParam's high word and the track in its low word; the 32-bit size is lParam,
			// the 64-bit one the engine's recorded size for the drive's index (where nothing was recorded).
			var size = (CdRippingSizeEventArgs)got["CdRippingSize"];
			var size64 = (CdRippingSize64EventArgs)got["CdRippingSize64"];
			Assert.Equal(L(0, 1, 0, 1, R.DJ.RecordedSoundGetSizeRealTime64(0)), L(size.nCdDriveIndex, size.nCdTrackIndex, size64.nCdDriveIndex, size64.nCdTrackIndex, size64.nDataSize));
			Assert.True(size.nDataSize > size64.nDataSize);
			// A read error (the stand-in's drive has none) carries lParam's position in bytes and the engine's rip position.
			var error = Raise<CdDriveReadErrorEventArgs>(M.UM_CD_ERROR, R.m_nRecorderIndex, 4096, "CdDriveReadError");
			Assert.Equal(L(4096, 0, 1, R.DJ.m_nRipPosMs), L(error.nPositionInBytes, error.nCdDriveIndex, error.nCdTrackIndex, error.nPositionInMs));

			// An automation stopped with its rip is not completed (its flag is lParam's low word).
			Assert.Equal(OK, R.CdRippingAutomationInit(0, false, 0, ""));
			Assert.Equal(OK, R.CdRippingAutomationTrackAdd(1, strRip));
			Assert.Equal(OK, R.CdRippingAutomationExec());
			got.Clear();
			Assert.Equal(OK, R.CdRippingStop());
			Assert.False(Got<CdRippingAutomationStoppedEventArgs>("CdRippingAutomationStopped").bCompleted);
			File.Delete(strSound);
		}

		[Fact]
		public void CoverFilesAndUrlsAreReportedWithTheirSizeAndAFailureBecomesTheLastError()
		{
			Assert.Equal(OK, R.CddbRequestAlbumInfo(0, 0));
			Assert.Equal(OK, Got<CdPlayerExEventArgs>("CdCoverURLsAvailableEx").nResult);
			Assert.True(got.ContainsKey("CdCoverURLsAvailable"));
			foreach (enumCdCoverSizes nSize in Enum.GetValues(typeof(enumCdCoverSizes)))
			{
				got.Clear();
				File.Delete(R.GetCdCoverPictureFile(0, nSize));
				var ex = Got<CdCoverPictureFileAvailableExEventArgs>("CdCoverPictureFileAvailableEx");
				Assert.Equal(new object[] { nSize, nSize, OK }, new object[] { ex.nSize, ((CdCoverPictureFileAvailableEventArgs)got["CdCoverPictureFileAvailable"]).nSize, ex.nResult });
			}
			// A result other than 0 (the stand-in's are all 0) raises only the Ex event, and becomes the last error.
			foreach (var m in new[] { (M.UM_CD_COVER_URLS_AVAIL, "CdCoverURLsAvailable"), (M.UM_CD_COVER_SMALL_FILE_AVAIL, "CdCoverPictureFileAvailable"),
				(M.UM_CD_COVER_MEDIUM_FILE_AVAIL, "CdCoverPictureFileAvailable"), (M.UM_CD_COVER_LARGE_FILE_AVAIL, "CdCoverPictureFileAvailable") })
			{
				R.GetCdNumTracks(0);
				Raise<EventArgs>(m.Item1, 0, (int)FAILED, m.Item2 + "Ex");
				Assert.False(got.ContainsKey(m.Item2));
				Assert.Equal(FAILED, R.LastError);
			}
		}

		[Fact]
		public void SplitRecordingReportsTheEnginesSizesOfBothFiles()
		{
			string strSound = Host.TempSound(100), strOut = Path.Combine(Path.GetTempPath(), "split.wav");
			Assert.Equal(OK, R.StartSplitFromFile(strOut, strOut, strSound));
			Got<RecordingStoppedEventArgs>("RecordingStopped");
			var split = Got<RecordingSizeSplitEventArgs>("RecordingSizeSplit");
			long nLeft = 0, nRight = 0;
			R.DJ.GetRecordingSplitSize(R.m_nRecorderIndex, ref nLeft, ref nRight);
			Assert.Equal(L(nLeft, nRight), L(split.nDataSizeLeft, split.nDataSizeRight));
			Assert.True(nLeft > 0);
			File.Delete(strSound);
		}

		[Fact]
		public void UploadToAServerReportsItsConnectionPercentageAndSuccess()
		{
			string strSound = Host.TempSound(100);
			// An FTP server on this machine that takes one passive upload and says yes to everything else.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0), data = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			data.Start();
			int nData = ((IPEndPoint)data.LocalEndpoint).Port;
			Task.Run(() =>
			{
				using (TcpClient client = server.AcceptTcpClient())
				{
					StreamReader reader = new StreamReader(client.GetStream());
					StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
					writer.WriteLine("220 ready");
					for (string strLine; (strLine = reader.ReadLine()) != null; )
					{
						string strVerb = strLine.Split(' ')[0].ToUpperInvariant();
						if (strVerb == "STOR")
						{
							writer.WriteLine("150 send");
							using (TcpClient upload = data.AcceptTcpClient())
								upload.GetStream().CopyTo(Stream.Null);
						}
						writer.WriteLine(strVerb == "USER" ? "331 password" : strVerb == "PWD" ? "257 \"/\"" : strVerb == "STOR" ? "226 stored"
							: strVerb == "PASV" ? "227 passive (127,0,0,1," + nData / 256 + "," + nData % 256 + ")" : "230 ok");
					}
				}
			});
			List<string> events = Host.Events(R);
			Assert.Equal(OK, R.RequestUploadFileToFTP(strSound, "127.0.0.1", "user", "pw", ((IPEndPoint)server.LocalEndpoint).Port, true, "", "name.wav"));
			Host.Expect(events, "upload", "connect", "connected 0", "uploaded 0");
			Assert.Equal(100, ((SoundUploadPercEventArgs)got["SoundUploadPerc"]).nPercentage);
			server.Stop();
			data.Stop();
			File.Delete(strSound);
		}

		[Fact]
		public void AnalyzerRangeWidthAndPaintAreTheEnginesAndAPlayerItDoesNotHoldRaisesNothing()
		{
			WaveformAnalyzer wa = Analyzer();
			host.LoadAndAnalyze(5000);
			Assert.Equal(OK, wa.SetDisplayRange(500, 3000));
			var range = Got<WaveAnalyzerDisplayRangeChangeEventArgs>("WaveAnalyzerDisplayRangeChange");
			var width = Got<WaveAnalyzerDisplayWidthChangeEventArgs>("WaveAnalyzerDisplayWidthChange");
			int nWidthMs = 0, nWidthPix = 0;
			Assert.Equal(OK, wa.GetDisplayWidth(ref nWidthMs, ref nWidthPix));
			Assert.Equal(L(500, 3000, nWidthMs, nWidthPix), L(range.nBeginPosInMs, range.nEndPosInMs, width.nWidthInMs, width.nWidthInPixels));
			Assert.Equal(OK, wa.Refresh());
			Assert.Equal(host.Form.Handle, Got<WaveAnalyzerPaintDoneEventArgs>("WaveAnalyzerPaintDone").hWnd);
			// The queries fail for a player the engine does not hold: nothing is raised.
			Assert.False(Raised(M.UM_WAVEANALYZER_SELECTION, Player + 1, 0, "WaveAnalyzerSelectionChange"));
			Assert.False(Raised(M.UM_WAVEANALYZER_RANGE, Player + 1, 0, "WaveAnalyzerDisplayRangeChange"));
			Assert.False(Raised(M.UM_WAVEANALYZER_WIDTH, Player + 1, 0, "WaveAnalyzerDisplayWidthChange"));
		}

		[Fact]
		public void AnalyzerLinesReportTheirMovesDragsAndThePlaybackPassingThem()
		{
			WaveformAnalyzer wa = Analyzer();
			Assert.Equal(OK, wa.VerticalLineAdd(7, 1500, Color.Red, 0, 1));
			short h = wa.GraphicItemHorizontalLineAdd("H", 50, 100, Color.Red, 0, 0, 3, 40, 0), w = wa.GraphicItemWaveRangeAdd("R", 150, 250, Color.Red, Color.Blue, 0);
			// Moved by code: LineMoving follows LineMoved with the same args, the positions the engine's.
			Assert.Equal(OK, wa.VerticalLineSetPosition(7, 20));
			var moving = Got<WaveAnalyzerLineMovingEventArgs>("WaveAnalyzerLineMoving");
			Assert.True(moving.bMovedByCode);
			Assert.Equal(L(7, 20), L(moving.nUniqueID, moving.nPosInMs));
			Assert.Equal(OK, wa.GraphicItemHorzPositionSet(h, 60, 100));
			var horz = Got<WaveAnalyzerHorzLineMovingEventArgs>("WaveAnalyzerHorzLineMoving");
			Assert.True(horz.bMovedByCode);
			Assert.Equal(L(h, 60, 100), L(horz.nUniqueID, horz.nStartPosInMs, horz.nEndPosInMs));
			// The flag is the high word as an Int16: from 0x8000 up it is negative, not moved by code.
			Assert.False(Raise<WaveAnalyzerLineMovedEventArgs>(M.UM_WAVEANALYZER_LINE_MOVED, Player, Words(0x8000, 7), "WaveAnalyzerLineMoved").bMovedByCode);
			Assert.False(Raise<WaveAnalyzerHorzLineMovingEventArgs>(M.UM_WAVEANALYZER_HORZLINE_MOVED, Player, Words(0x8000, h), "WaveAnalyzerHorzLineMoving").bMovedByCode);
			// Drags (the mouse's only) begin and end where the engine holds the line.
			Assert.Equal(20, Raise<WaveAnalyzerLineEventArgs>(M.UM_WAVEANALYZER_LINE_MOVE_BEGIN, Player, 7, "WaveAnalyzerLineMoveBegin").nPosInMs);
			Assert.Equal(20, Raise<WaveAnalyzerLineEventArgs>(M.UM_WAVEANALYZER_LINE_MOVE_END, Player, 7, "WaveAnalyzerLineMoveEnd").nPosInMs);
			Assert.Equal(60, Raise<WaveAnalyzerHorzLineEventArgs>(M.UM_WAVEANALYZER_HORZLINE_MOVE_BEGIN, Player, h, "WaveAnalyzerHorzLineMoveBegin").nStartPosInMs);
			Assert.Equal(60, Raise<WaveAnalyzerHorzLineEventArgs>(M.UM_WAVEANALYZER_HORZLINE_MOVE_END, Player, h, "WaveAnalyzerHorzLineMoveEnd").nStartPosInMs);

			// The playback of 300 ms recorded to memory reaches and leaves the horizontal line and the wave range.
			byte[] memory = new byte[52920];
			Assert.Equal(OK, R.RecorderStartFromMemory(44100, 2, 16, "", memory, memory.Length));
			Assert.True(Host.PumpUntil(() => R.RecordedSoundGetMemorySize() > 0));
			got.Clear();
			Assert.Equal(OK, R.RecordedSoundPlay());
			foreach (string strEvent in new[] { "WaveAnalyzerHorzLineReached", "WaveAnalyzerHorzLineLeaved" })
			{
				var e = Got<WaveAnalyzerHorzLineEventArgs>(strEvent);
				Assert.Equal(L(h, 60, 100), L(e.nUniqueID, e.nStartPosInMs, e.nEndPosInMs));
			}
			foreach (string strEvent in new[] { "WaveAnalyzerWaveRangeReached", "WaveAnalyzerWaveRangeLeaved" })
			{
				var e = Got<WaveAnalyzerWaveRangeEventArgs>(strEvent);
				Assert.Equal(L(w, 150, 250), L(e.nUniqueID, e.nStartPosInMs, e.nEndPosInMs));
			}
		}

		[Fact]
		public void MouseActionsAndScrollsCarryTheEnginesDescriptionAndPosition()
		{
			short nRange = Analyzer().GraphicItemWaveRangeAdd("R", 3000, 4000, Color.Red, Color.Blue, 0);
			// No member makes a mouse action: the test adds them where the engine keeps them (lParam says where).
			var actions = R.DJ.m_mouseActions;
			actions.Add(new djWrapper.MouseAction { nPlayerIndex = Player, nAction = 2, nUniqueIdGraphItem = nRange, nFlags = 8, xPos = 30, yPos = 40, nPressPosInPix = 70, nPressPosInMs = 1750 });
			actions.Add(new djWrapper.MouseAction { hWndScroller = (IntPtr)0x4321, nAction = 1, nFlags = 2, xPos = 3, yPos = 4, nPressPosInPix = 5, nPressPosInMs = 600 });
			int nAnalyzer = actions.Count - 2, nScroller = actions.Count - 1;
			// On a graphic item the action is the mouse button; the item's type is the engine's.
			foreach (var m in new[] { (M.UM_WAVEANALYZER_GRAPHITEM_CLICK, "WaveAnalyzerGraphicItemClick"), (M.UM_WAVEANALYZER_GRAPHITEM_DBLCLICK, "WaveAnalyzerGraphicItemDblClick") })
			{
				var click = Raise<WaveAnalyzerGraphItemClickEventArgs>(m.Item1, Player, nAnalyzer, m.Item2);
				Assert.Equal(L(2, nRange, djWrapper.GRAPHIC_ITEM_WAVE_RANGE, 8, 30, 40), L((long)click.nButton, click.nUniqueID, (long)click.nGraphicItemType, click.nFlags, click.xPos, click.yPos));
				Assert.False(Raised(m.Item1, Player + 1, nAnalyzer, m.Item2));
			}
			var action = Raise<WaveAnalyzerMouseActionEventArgs>(M.UM_WAVEANALYZER_MOUSE_ACTION, Player, nAnalyzer, "WaveAnalyzerMouseAction");
			var notif = (WaveAnalyzerMouseNotificationEventArgs)got["WaveAnalyzerMouseNotification"];
			Assert.Equal(L(2, 8, 70, 1750, 2, 8, 30, 40, 70, 1750), L((long)action.nAction, action.nFlags, action.nPressPosInPix, action.nPressPosInMs,
				(long)notif.nAction, notif.nFlags, notif.xPos, notif.yPos, notif.nPressPosInPix, notif.nPressPosInMs));
			var scroller = Raise<WaveScrollerMouseNotificationEventArgs>(M.UM_WAVESCROLLER_MOUSE_ACTION, 0, nScroller, "WaveScrollerMouseNotification");
			Assert.Equal(L(0x4321, 1, 2, 3, 4, 5, 600), L((long)scroller.hWndWaveformScroller, (long)scroller.nAction, scroller.nFlags, scroller.xPos, scroller.yPos, scroller.nPressPosInPix, scroller.nPressPosInMs));
			// An action the engine does not hold raises nothing.
			Assert.False(Raised(M.UM_WAVEANALYZER_MOUSE_ACTION, Player, nScroller + 1, "WaveAnalyzerMouseAction"));
			Assert.False(Raised(M.UM_WAVESCROLLER_MOUSE_ACTION, 0, nScroller + 1, "WaveScrollerMouseNotification"));

			// A manual scroll reports the player's position at that time, here where a marker moved it.
			Assert.Equal(OK, R.PositionMarkerAddOffline(1, "", 2500));
			Assert.Equal(OK, R.PositionMarkerSeekPlayPositionTo(1));
			var scroll = Raise<WaveScrollerMabualScrollEventArgs>(M.UM_WAVESCROLLER_MANUAL_SCROLL, Player, 0x4321, "WaveScrollerManualScroll");
			Assert.Equal(L(0x4321, 2500), L((long)scroll.hWndWaveformScroller, scroll.nNewPosInMs));
		}

		[Fact]
		public void EditExtractionAndCoreAudioMessagesAreReadFromTheirWordsAndTheEngine()
		{
			// The stand-in sends none of these packings (it has no editor or audio devices; its extraction results have no high word).
			// An edit's success is the high word (any but 0), its command the low word.
			var done = Raise<SoundEditDoneEventArgs>(M.UM_SOUND_EDIT_DONE, 0, Words(1, 4), "SoundEditDone");
			Assert.Equal(L(1, 4), L(done.bResult ? 1 : 0, (long)done.nCommand));
			Assert.False(Raise<SoundEditDoneEventArgs>(M.UM_SOUND_EDIT_DONE, 0, 4, "SoundEditDone").bResult);
			// An extraction's result is lParam's low word as an Int16.
			Assert.Equal(FAILED, Raise<AudioExtractFromVideoDoneEventArgs>(M.UM_AUDIO_EXTRACT_DONE, 0, Words(1, (int)FAILED), "AudioExtractFromVideoDone").nResult);
			// Low word: the state, the role or the data flow; high word: the data flow or the part.
			var state = Raise<CoreAudioDeviceStateChangeEventArgs>(M.UM_COREAUDIO_DEVICE_STATE_CHANGED, 1, Words(1, 4), "CoreAudioDeviceStateChange");
			Assert.Equal(L(1, 4, 1), L(state.nDeviceIndex, (long)state.nNewState, (long)state.nDataFlow));
			var role = Raise<CoreAudioDeviceDefaultChangeEventArgs>(M.UM_COREAUDIO_DEVICE_DEFAULT_CHANGE, 1, Words(1, 2), "CoreAudioDeviceDefaultChange");
			Assert.Equal(L(1, 2, 1), L(role.nDeviceIndex, (long)role.nRole, (long)role.nDataFlow));
			var part = Raise<CoreAudioDevicePartVolumeChangeEventArgs>(M.UM_COREAUDIO_DEVICE_PART_CHANGE, 1, Words(3, 1), "CoreAudioDevicePartVolumeChange");
			Assert.Equal(L(1, 1, 3), L(part.nDeviceIndex, (long)part.nDataFlow, part.nPartIndex));
			// The session's volume and mute are the engine's.
			float fVolume = 0;
			bool bMute = true;
			R.DJ.GetSessionVolume(0, ref fVolume);
			R.DJ.GetSessionMute(0, ref bMute);
			var session = Raise<CoreAudioSessionVolumeChangeEventArgs>(M.UM_COREAUDIO_SESSION_VOLUME_CHANGE, 0, 0, "CoreAudioSessionVolumeChange");
			Assert.Equal(new object[] { fVolume, bMute }, new object[] { session.fVolumeLevel, session.bMute });
		}

		[Fact]
		public void DownloaderReportsItsProgressAndEachFailureReason()
		{
			// The progress is lParam's low word.
			var progress = Raise<DownloaderSessionProgressEventArgs>(M.UM_DOWNLOADER_SESSION_PROGRESS, 9, Words(3, 75), "DownloaderSessionProgress");
			Assert.Equal(L(9, 75), L(progress.nUniqueId, progress.nProgressPerc));
			// The engine's own reasons are the low word (a file failure has its cause in the high word); any other lParam is a
			// Windows error, two of which become the engine's not-found codes. The control then stops the session.
			var failures = new[]
			{
				(Words(5, -22), -22, 5, 0), (Words(7, -23), -23, 7, 0), (Words(3, -24), -24, 0, 0), (Words(3, -25), -25, 0, 0),
				(unchecked((int)0x800C0005), -20, 0, unchecked((int)0x800C0005)), (unchecked((int)0x800C0006), -21, 0, unchecked((int)0x800C0006)),
				(unchecked((int)0x80070002), 2, 0, unchecked((int)0x80070002)),
			};
			int nId = 10;
			foreach (var f in failures)
			{
				var e = Raise<DownloaderSessionFailedEventArgs>(M.UM_DOWNLOADER_SESSION_FAILED, ++nId, f.Item1, "DownloaderSessionFailed");
				Assert.Equal(L(nId, f.Item2, f.Item3, f.Item4), L(e.nUniqueId, (long)e.nDjErrorCode, e.nExceptionCause, e.nWinSdkErrorCode));
				Assert.Contains(nId, R.DJ.m_stoppedDownloads);
			}
			// A stop from outside is reported as stopped, not failed, and the session is left alone.
			Assert.Equal(30, Raise<DownloaderEventArgs>(M.UM_DOWNLOADER_SESSION_FAILED, 30, unchecked((int)0x80004004), "DownloaderSessionStopped").nUniqueId);
			Assert.False(got.ContainsKey("DownloaderSessionFailed"));
			Assert.DoesNotContain(30, R.DJ.m_stoppedDownloads);
		}
	}
}
