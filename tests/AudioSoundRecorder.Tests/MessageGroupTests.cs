// Tests of the engine's other message groups: each message is posted to the control as the engine does, and its events checked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using AdjMmsEngWrapper;
using Xunit;
using M = AudioSoundRecorder.AudioSoundRecorder.DjMessages;

namespace AudioSoundRecorder.Tests
{
	public class MessageGroupTests : IDisposable
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR, FAILED = (enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE;

		readonly Host host = new Host();
		readonly string strFile = Path.GetTempFileName();
		/// <summary>The args of each of the control's events raised since the last post, by event name.</summary>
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
				ev.AddEventHandler(host.Recorder, Delegate.CreateDelegate(ev.EventHandlerType, new Catcher { strName = ev.Name, got = got }, on));
		}

		public void Dispose()
		{
			host.Dispose();
			File.Delete(strFile);
		}

		static int Words(int nHigh, int nLow) => (nHigh << 16) | (nLow & 0xFFFF);
		static long[] L(params long[] values) => values;
		djWrapper DJ => host.Recorder.DJ;
		/// <summary>The control's player, as the analyzer and the engine's messages name it.</summary>
		short Player => (short)(host.Recorder.m_nRecorderIndex + 1000);
		/// <summary>The engine stand-in's state for the control's recorder.</summary>
		djWrapper.Recorder Rec => DJ.Rec(host.Recorder.m_nRecorderIndex);

		/// <summary>Posts an engine message and pumps until the event has been raised; gives its args.</summary>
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
			AudioSoundRecorder.PostMessage(host.Recorder.Handle, (int)msg, wParam, lParam);
			host.Post((int)M.UM_DEVICECHANGE, 0, 0, () => got.ContainsKey("DeviceChange"));
			return got.ContainsKey(strEvent);
		}

		/// <summary>Creates the analyzer and analyses a loaded sound of 5 s (the stand-in takes its length from the file size).</summary>
		WaveformAnalyzer Analyzer()
		{
			WaveformAnalyzer wa = host.Recorder.DisplayWaveformAnalyzer;
			Assert.Equal(OK, wa.Create(host.Form.Handle, 10, 20, 400, 200));
			File.WriteAllBytes(strFile, new byte[882000]);
			Assert.Equal(OK, host.Recorder.LoadSoundForPlayback(strFile));
			Assert.Equal(OK, wa.AnalyzeFullSound());
			return wa;
		}

		/// <summary>Records a file of 1 s from a zip entry into one output or two (left and right).</summary>
		void RecordFromZip(bool bSplit)
		{
			File.WriteAllBytes(strFile, new byte[176400]);
			string strOut = Path.Combine(Path.GetTempPath(), "split.wav");
			Assert.Equal(OK, bSplit ? host.Recorder.StartSplitFromZipFile(strOut, strOut, strFile, "", "a.wav") : host.Recorder.StartFromZipFile(strOut, strFile, "", "a.wav"));
			Assert.True(Host.PumpUntil(() => got.ContainsKey("RecordingStopped")));
		}

		/// <summary>An analyzer or scroller mouse action, kept by the engine where the message's lParam points.</summary>
		int MouseAction(djWrapper.MouseAction action)
		{
			DJ.m_mouseActions.Add(action);
			return DJ.m_mouseActions.Count - 1;
		}

		[Fact]
		public void CdPlayerStatusCarriesTheDriveAndTheStatus()
		{
			var e = Raise<CdPlayerStatusChangedEventArgs>(M.UM_CD_PLAYER_STATUS_CHANGED, 0, 3, "CdPlayerStatusChanged");
			Assert.Equal(L(0, 3), L(e.nCdDriveIndex, (long)e.nStatus));
		}

		[Fact]
		public void CdRippingReportsItsTrackPercentagesSizeAndEnd()
		{
			var start = Raise<CdRippingEventArgs>(M.UM_CD_RIPPING_START, 0, 2, "CdRippingStarted");
			Assert.Equal(L(0, 2), L(start.nCdDriveIndex, start.nCdTrackIndex));
			// The percentage is the high word, the track the low word.
			var perc = Raise<CdRippingPercEventArgs>(M.UM_CD_RIPPING_PERC, 0, Words(40, 2), "CdRippingPercentage");
			Assert.Same(perc, got["CdRippingPerc"]);
			Assert.Equal(L(0, 2, 40), L(perc.nCdDriveIndex, perc.nCdTrackIndex, perc.nCdRippingPercentage));
			foreach (var stage in new[] { (M.UM_CD_RIPPING_EXTRACTION_PERC, "CdRippingTrackExtractPercentage"), (M.UM_CD_RIPPING_NORMALIZE_PERC, "CdRippingNormalizePercentage"), (M.UM_CD_RIPPING_ENCODE_PERC, "CdRippingEncodePercentage") })
			{
				perc = Raise<CdRippingPercEventArgs>(stage.Item1, 0, Words(60, 1), stage.Item2);
				Assert.Equal(L(1, 60), L(perc.nCdTrackIndex, perc.nCdRippingPercentage));
			}

			// The size message has the drive in the high word of wParam and the track in the low word; the 64-bit size is the
			// engine's recorded size (asked with the drive index, which is also the recorder's here: both are 0).
			RecordFromZip(false);
			var size = Raise<CdRippingSizeEventArgs>(M.UM_CD_RIPPING_SIZE, Words(0, 2), 123456, "CdRippingSize");
			var size64 = (CdRippingSize64EventArgs)got["CdRippingSize64"];
			Assert.Equal(L(0, 2, 123456, 0, 2, Rec.SizeBytes), L(size.nCdDriveIndex, size.nCdTrackIndex, size.nDataSize, size64.nCdDriveIndex, size64.nCdTrackIndex, size64.nDataSize));
			Assert.True(size64.nDataSize > 0);

			// Completed is the high word of the stop, the track the low word.
			var stop = Raise<CdRippingStoppedEventArgs>(M.UM_CD_RIPPING_STOP, 0, Words(1, 2), "CdRippingStopped");
			Assert.True(stop.bCompleted);
			Assert.Equal(2, stop.nCdTrackIndex);
			Assert.False(Raise<CdRippingStoppedEventArgs>(M.UM_CD_RIPPING_STOP, 0, 2, "CdRippingStopped").bCompleted);

			// The automation's percentage and completed flag are the low word.
			Assert.Equal(0, Raise<CdPlayerEventArgs>(M.UM_CD_RIPPING_AUTOMATION_START, 0, 0, "CdRippingAutomationStarted").nCdDriveIndex);
			Assert.Equal(55, Raise<CdRippingAutomationTotalPercEventArgs>(M.UM_CD_RIPPING_AUTOMATION_TOTAL_PERC, 0, Words(9, 55), "CdRippingAutomationTotalPerc").nPercentage);
			Assert.True(Raise<CdRippingAutomationStoppedEventArgs>(M.UM_CD_RIPPING_AUTOMATION_STOP, 0, 1, "CdRippingAutomationStopped").bCompleted);
			Assert.False(Raise<CdRippingAutomationStoppedEventArgs>(M.UM_CD_RIPPING_AUTOMATION_STOP, 0, Words(1, 0), "CdRippingAutomationStopped").bCompleted);
		}

		[Fact]
		public void CddbReportsTheServersCountAndWhetherTheAlbumWasFound()
		{
			Assert.Equal(4, Raise<CddbServersListAvailableEventArgs>(M.UM_CDDB_SERVERS_AVAIL, 0, 4, "CddbServersListAvailable").nServersCount);
			Assert.True(Raise<CddbInfoEventArgs>(M.UM_CDDB_ALBUM_INFO_AVAIL, 0, 1, "CddbAlbumInfoAvailable").bSuccess);
			Assert.False(Raise<CddbInfoEventArgs>(M.UM_CDDB_ALBUM_INFO_AVAIL, 0, 0, "CddbAlbumInfoAvailable").bSuccess);
		}

		[Fact]
		public void CoverFilesAreReportedWithTheirSizeAndResult()
		{
			// A zero lParam raises the plain event too; the Ex event always carries lParam as the result, which becomes the last error.
			Assert.Equal(OK, Raise<CdPlayerExEventArgs>(M.UM_CD_COVER_URLS_AVAIL, 0, 0, "CdCoverURLsAvailableEx").nResult);
			Assert.True(got.ContainsKey("CdCoverURLsAvailable"));
			Assert.Equal(FAILED, Raise<CdPlayerExEventArgs>(M.UM_CD_COVER_URLS_AVAIL, 0, (int)FAILED, "CdCoverURLsAvailableEx").nResult);
			Assert.False(got.ContainsKey("CdCoverURLsAvailable"));
			Assert.Equal(FAILED, host.Recorder.LastError);
			M[] files = { M.UM_CD_COVER_SMALL_FILE_AVAIL, M.UM_CD_COVER_MEDIUM_FILE_AVAIL, M.UM_CD_COVER_LARGE_FILE_AVAIL };
			for (int i = 0; i < files.Length; i++)
			{
				var ex = Raise<CdCoverPictureFileAvailableExEventArgs>(files[i], 0, 0, "CdCoverPictureFileAvailableEx");
				Assert.Equal(L(i, i, 0), L((long)ex.nSize, (long)((CdCoverPictureFileAvailableEventArgs)got["CdCoverPictureFileAvailable"]).nSize, (long)ex.nResult));
			}
			var failed = Raise<CdCoverPictureFileAvailableExEventArgs>(M.UM_CD_COVER_LARGE_FILE_AVAIL, 0, (int)FAILED, "CdCoverPictureFileAvailableEx");
			Assert.Equal(L(2, (long)FAILED), L((long)failed.nSize, (long)failed.nResult));
			Assert.False(got.ContainsKey("CdCoverPictureFileAvailable"));
			Assert.Equal(FAILED, host.Recorder.LastError);
		}

		[Fact]
		public void SoundEditReportsItsCommandAndResult()
		{
			Assert.Equal(4, (int)Raise<SoundEditStartedEventArgs>(M.UM_SOUND_EDIT_STARTED, 4, 0, "SoundEditStarted").nCommand);
			// The done message has the success flag in the high word and the command in the low word.
			var done = Raise<SoundEditDoneEventArgs>(M.UM_SOUND_EDIT_DONE, 0, Words(1, 4), "SoundEditDone");
			Assert.True(done.bResult);
			Assert.Equal(4, (int)done.nCommand);
			Assert.False(Raise<SoundEditDoneEventArgs>(M.UM_SOUND_EDIT_DONE, 0, 4, "SoundEditDone").bResult);
		}

		[Fact]
		public void ExportReportsItsStartPercentageAndResult()
		{
			Raise<EventArgs>(M.UM_SOUND_EXPORT_STARTED, 0, 0, "SoundExportStarted");
			Assert.Equal(60, Raise<SoundExportPercEventArgs>(M.UM_SOUND_EXPORT_PERC, 0, 60, "SoundExportPerc").nPercentage);
			Assert.Equal(FAILED, Raise<SoundExportDoneEventArgs>(M.UM_SOUND_EXPORT_DONE, 0, (int)FAILED, "SoundExportDone").nResult);
		}

		[Fact]
		public void PlaybackMessagesRaiseTheirOwnEvent()
		{
			M[] msgs = { M.UM_SOUNDDONE, M.UM_SOUNDPLAYING, M.UM_SOUNDPAUSED, M.UM_SOUNDSTOP, M.UM_RECORDER_SOUNDCLOSED };
			string[] events = { "SoundPlaybackDone", "SoundPlaybackPlaying", "SoundPlaybackPaused", "SoundPlaybackStopped", "SoundClosed" };
			for (int i = 0; i < msgs.Length; i++)
			{
				Raise<EventArgs>(msgs[i], Player, 0, events[i]);
				Assert.Equal(new[] { events[i] }, events.Where(got.ContainsKey));
			}
		}

		[Fact]
		public void ConnectionAndUploadReportTheirResultAndAFailedConnectionTheLastError()
		{
			Raise<EventArgs>(M.UM_CONNECTION_STARTED, 0, 0, "ConnectionToUrlStarted");
			Assert.Equal(OK, Raise<ConnectionToUrlDoneEventArgs>(M.UM_CONNECTION_DONE, 0, 1, "ConnectionToUrlDone").nResult);
			// The engine sets the last error, which raises nothing; a failed connection then reports it.
			host.Post((int)M.UM_SET_LAST_ERROR, 0, (int)enumErrorCodes.ERR_DOWNLOADER_DATA_TIMEOUT, () => host.Recorder.LastError == enumErrorCodes.ERR_DOWNLOADER_DATA_TIMEOUT);
			Assert.Equal(enumErrorCodes.ERR_DOWNLOADER_DATA_TIMEOUT, Raise<ConnectionToUrlDoneEventArgs>(M.UM_CONNECTION_DONE, 0, 0, "ConnectionToUrlDone").nResult);

			Raise<EventArgs>(M.UM_SOUND_UPLOAD_STARTED, 0, 0, "SoundUploadStarted");
			Assert.Equal(70, Raise<SoundUploadPercEventArgs>(M.UM_SOUND_UPLOAD_PERC, 0, 70, "SoundUploadPerc").nPercentage);
			Assert.Equal(FAILED, Raise<SoundUploadDoneEventArgs>(M.UM_SOUND_UPLOAD_DONE, 0, (int)FAILED, "SoundUploadDone").nResult);
		}

		[Fact]
		public void AnalyzerSelectionRangeAndWidthAreTheEnginesForThePlayer()
		{
			WaveformAnalyzer wa = Analyzer();
			Assert.Equal(OK, wa.SetSelection(true, 1000, 2000));
			Assert.Equal(OK, wa.SetDisplayRange(500, 3000));
			int nWidthMs = 0, nWidthPix = 0;
			Assert.Equal(OK, wa.GetDisplayWidth(ref nWidthMs, ref nWidthPix));

			var sel = Raise<WaveAnalyzerSelectionChangeEventArgs>(M.UM_WAVEANALYZER_SELECTION, Player, 0, "WaveAnalyzerSelectionChange");
			Assert.True(sel.bSelectionAvailable);
			Assert.Equal(L(1000, 2000), L(sel.nBeginPosInMs, sel.nEndPosInMs));
			var range = Raise<WaveAnalyzerDisplayRangeChangeEventArgs>(M.UM_WAVEANALYZER_RANGE, Player, 0, "WaveAnalyzerDisplayRangeChange");
			Assert.Equal(L(500, 3000), L(range.nBeginPosInMs, range.nEndPosInMs));
			var width = Raise<WaveAnalyzerDisplayWidthChangeEventArgs>(M.UM_WAVEANALYZER_WIDTH, Player, 0, "WaveAnalyzerDisplayWidthChange");
			Assert.Equal(L(2500, nWidthPix), L(width.nWidthInMs, width.nWidthInPixels));
			Assert.True(nWidthPix > 0);
			IntPtr hWnd = Raise<WaveAnalyzerPaintDoneEventArgs>(M.UM_WAVEANALYZER_PAINT_DONE, Player, 0x1234, "WaveAnalyzerPaintDone").hWnd;
			Assert.Equal((IntPtr)0x1234, hWnd);

			// For a player the engine does not hold, the queries fail and nothing is raised.
			Assert.False(Raised(M.UM_WAVEANALYZER_SELECTION, Player + 1, 0, "WaveAnalyzerSelectionChange"));
			Assert.False(Raised(M.UM_WAVEANALYZER_RANGE, Player + 1, 0, "WaveAnalyzerDisplayRangeChange"));
			Assert.False(Raised(M.UM_WAVEANALYZER_WIDTH, Player + 1, 0, "WaveAnalyzerDisplayWidthChange"));
		}

		[Fact]
		public void AnalyzerLinesReportTheirIdFlagAndTheEnginesPosition()
		{
			Assert.Equal(OK, Analyzer().VerticalLineAdd(7, 1500, Color.Red, 0, 1));
			// The low word is the line, the high word whether code moved it.
			var moved = Raise<WaveAnalyzerLineMovedEventArgs>(M.UM_WAVEANALYZER_LINE_MOVED, Player, Words(1, 7), "WaveAnalyzerLineMoved");
			var moving = (WaveAnalyzerLineMovingEventArgs)got["WaveAnalyzerLineMoving"];
			Assert.True(moved.bMovedByCode && moving.bMovedByCode);
			Assert.Equal(L(7, 1500, 7, 1500), L(moved.nUniqueID, moved.nPosInMs, moving.nUniqueID, moving.nPosInMs));
			Assert.False(Raise<WaveAnalyzerLineMovedEventArgs>(M.UM_WAVEANALYZER_LINE_MOVED, Player, 7, "WaveAnalyzerLineMoved").bMovedByCode);
			foreach (var m in new[] { (M.UM_WAVEANALYZER_LINE_MOVE_BEGIN, "WaveAnalyzerLineMoveBegin"), (M.UM_WAVEANALYZER_LINE_MOVE_END, "WaveAnalyzerLineMoveEnd"), (M.UM_WAVEANALYZER_LINE_REACHED, "WaveAnalyzerLineReached") })
			{
				var e = Raise<WaveAnalyzerLineEventArgs>(m.Item1, Player, 7, m.Item2);
				Assert.Equal(L(7, 1500), L(e.nUniqueID, e.nPosInMs));
			}
		}

		[Fact]
		public void AnalyzerGraphicItemsReportTheEnginesPositionsAndClicks()
		{
			WaveformAnalyzer wa = Analyzer();
			short h = wa.GraphicItemHorizontalLineAdd("H", 600, 900, Color.Red, 0, 0, 3, 40, 0), r = wa.GraphicItemWaveRangeAdd("R", 3000, 4000, Color.Red, Color.Blue, 0);
			var moving = Raise<WaveAnalyzerHorzLineMovingEventArgs>(M.UM_WAVEANALYZER_HORZLINE_MOVED, Player, Words(1, h), "WaveAnalyzerHorzLineMoving");
			Assert.True(moving.bMovedByCode);
			Assert.Equal(L(h, 600, 900), L(moving.nUniqueID, moving.nStartPosInMs, moving.nEndPosInMs));
			Assert.False(Raise<WaveAnalyzerHorzLineMovingEventArgs>(M.UM_WAVEANALYZER_HORZLINE_MOVED, Player, h, "WaveAnalyzerHorzLineMoving").bMovedByCode);
			foreach (var m in new[] { (M.UM_WAVEANALYZER_HORZLINE_MOVE_BEGIN, "WaveAnalyzerHorzLineMoveBegin"), (M.UM_WAVEANALYZER_HORZLINE_MOVE_END, "WaveAnalyzerHorzLineMoveEnd"), (M.UM_WAVEANALYZER_HORZLINE_REACHED, "WaveAnalyzerHorzLineReached"), (M.UM_WAVEANALYZER_HORZLINE_LEAVED, "WaveAnalyzerHorzLineLeaved") })
			{
				var e = Raise<WaveAnalyzerHorzLineEventArgs>(m.Item1, Player, h, m.Item2);
				Assert.Equal(L(h, 600, 900), L(e.nUniqueID, e.nStartPosInMs, e.nEndPosInMs));
			}
			foreach (var m in new[] { (M.UM_WAVEANALYZER_WAVERANGE_REACHED, "WaveAnalyzerWaveRangeReached"), (M.UM_WAVEANALYZER_WAVERANGE_LEAVED, "WaveAnalyzerWaveRangeLeaved") })
			{
				var e = Raise<WaveAnalyzerWaveRangeEventArgs>(m.Item1, Player, r, m.Item2);
				Assert.Equal(L(r, 3000, 4000), L(e.nUniqueID, e.nStartPosInMs, e.nEndPosInMs));
			}

			// A click's action is the mouse button; the item's type is the engine's.
			int nAction = MouseAction(new djWrapper.MouseAction { nPlayerIndex = Player, nAction = 2, nUniqueIdGraphItem = r, nFlags = 8, xPos = 30, yPos = 40 });
			foreach (var m in new[] { (M.UM_WAVEANALYZER_GRAPHITEM_CLICK, "WaveAnalyzerGraphicItemClick"), (M.UM_WAVEANALYZER_GRAPHITEM_DBLCLICK, "WaveAnalyzerGraphicItemDblClick") })
			{
				var click = Raise<WaveAnalyzerGraphItemClickEventArgs>(m.Item1, Player, nAction, m.Item2);
				Assert.Equal(L(2, r, 4, 8, 30, 40), L((long)click.nButton, click.nUniqueID, (long)click.nGraphicItemType, click.nFlags, click.xPos, click.yPos));
				// An action the engine does not hold for the player raises nothing.
				Assert.False(Raised(m.Item1, Player + 1, nAction, m.Item2));
			}
		}

		[Fact]
		public void AnalyzerMouseActionsCarryTheEnginesDescription()
		{
			Analyzer();
			int nAction = MouseAction(new djWrapper.MouseAction { nPlayerIndex = Player, nAction = 3, nFlags = 4, xPos = 50, yPos = 60, nPressPosInPix = 70, nPressPosInMs = 1750 });
			var action = Raise<WaveAnalyzerMouseActionEventArgs>(M.UM_WAVEANALYZER_MOUSE_ACTION, Player, nAction, "WaveAnalyzerMouseAction");
			var notif = (WaveAnalyzerMouseNotificationEventArgs)got["WaveAnalyzerMouseNotification"];
			Assert.Equal(L(3, 4, 70, 1750), L((long)action.nAction, action.nFlags, action.nPressPosInPix, action.nPressPosInMs));
			Assert.Equal(L(3, 4, 50, 60, 70, 1750), L((long)notif.nAction, notif.nFlags, notif.xPos, notif.yPos, notif.nPressPosInPix, notif.nPressPosInMs));
			Assert.False(Raised(M.UM_WAVEANALYZER_MOUSE_ACTION, Player, nAction + 1, "WaveAnalyzerMouseNotification"));
		}

		[Fact]
		public void CoreAudioDeviceAndSessionChangesCarryTheirDeviceFlowAndState()
		{
			// Low word: the state, the role or the data flow; high word: the data flow or the part.
			var state = Raise<CoreAudioDeviceStateChangeEventArgs>(M.UM_COREAUDIO_DEVICE_STATE_CHANGED, 1, Words(1, 4), "CoreAudioDeviceStateChange");
			Assert.Equal(L(1, 4, 1), L(state.nDeviceIndex, (long)state.nNewState, (long)state.nDataFlow));
			Raise<EventArgs>(M.UM_COREAUDIO_DEVICE_ADDED, 0, 0, "CoreAudioDeviceAdded");
			Raise<EventArgs>(M.UM_COREAUDIO_DEVICE_REMOVED, 0, 0, "CoreAudioDeviceRemoved");
			var role = Raise<CoreAudioDeviceDefaultChangeEventArgs>(M.UM_COREAUDIO_DEVICE_DEFAULT_CHANGE, 1, Words(1, 2), "CoreAudioDeviceDefaultChange");
			Assert.Equal(L(1, 2, 1), L(role.nDeviceIndex, (long)role.nRole, (long)role.nDataFlow));
			foreach (var m in new[] { (M.UM_COREAUDIO_DEVICE_VOLUME_CHANGE, "CoreAudioDeviceVolumeChange"), (M.UM_COREAUDIO_DEVICE_VUMETER_CHANGE, "CoreAudioDeviceVuMeterChange") })
			{
				var e = Raise<CoreAudioDeviceEventArgs>(m.Item1, 1, 1, m.Item2);
				Assert.Equal(L(1, 1), L(e.nDeviceIndex, (long)e.nDataFlow));
			}
			var part = Raise<CoreAudioDevicePartVolumeChangeEventArgs>(M.UM_COREAUDIO_DEVICE_PART_CHANGE, 1, Words(3, 1), "CoreAudioDevicePartVolumeChange");
			Assert.Equal(L(1, 1, 3), L(part.nDeviceIndex, (long)part.nDataFlow, part.nPartIndex));

			// The session's volume and mute are the engine's (no member of the control sets them yet).
			DJ.m_fSessionVolume = 0.25f;
			DJ.m_bSessionMute = true;
			var session = Raise<CoreAudioSessionVolumeChangeEventArgs>(M.UM_COREAUDIO_SESSION_VOLUME_CHANGE, 0, 0, "CoreAudioSessionVolumeChange");
			Assert.Equal(0.25f, session.fVolumeLevel);
			Assert.True(session.bMute);
		}

		[Fact]
		public void OutputFileSwitchCarriesTheFileId()
		{
			Assert.Equal(3, Raise<RecordingOutputFileSwitchEventArgs>(M.UM_REC_OUTPUT_FILE_SWITCH, 0, 3, "RecordingOutputFileSwitch").nFileId);
		}

		[Fact]
		public void WavChunkSavedCarriesTheChunkNumber()
		{
			Assert.Equal(5, Raise<WavChunkSavedEventArgs>(M.UM_WAV_CHUNK_SAVED, 0, 5, "WavChunkSaved").nChunkNumber);
		}

		[Fact]
		public void SplitSizeGivesTheEnginesSizesOfBothFiles()
		{
			RecordFromZip(true);
			var e = (RecordingSizeSplitEventArgs)got["RecordingSizeSplit"];
			Assert.Equal(L(Rec.SizeBytes / 2, Rec.SizeBytes / 2), L(e.nDataSizeLeft, e.nDataSizeRight));
			Assert.True(e.nDataSizeLeft > 0);
		}

		[Fact]
		public void AudioExtractionReportsItsPercentageAndTheResultInTheLowWord()
		{
			Raise<EventArgs>(M.UM_AUDIO_EXTRACT_START, 0, 0, "AudioExtractFromVideoStart");
			Assert.Equal(30, Raise<AudioExtractFromVideoPercEventArgs>(M.UM_AUDIO_EXTRACT_PERC, 0, 30, "AudioExtractFromVideoPerc").nPercentage);
			Assert.Equal(FAILED, Raise<AudioExtractFromVideoDoneEventArgs>(M.UM_AUDIO_EXTRACT_DONE, 0, Words(1, (int)FAILED), "AudioExtractFromVideoDone").nResult);
		}

		[Fact]
		public void ScrollerReportsTheEnginesMouseActionAndThePlayersPosition()
		{
			int nAction = MouseAction(new djWrapper.MouseAction { hWndScroller = (IntPtr)0x4321, nAction = 1, nFlags = 2, xPos = 3, yPos = 4, nPressPosInPix = 5, nPressPosInMs = 600 });
			var e = Raise<WaveScrollerMouseNotificationEventArgs>(M.UM_WAVESCROLLER_MOUSE_ACTION, 0, nAction, "WaveScrollerMouseNotification");
			Assert.Equal(L(0x4321, 1, 2, 3, 4, 5, 600), L((long)e.hWndWaveformScroller, (long)e.nAction, e.nFlags, e.xPos, e.yPos, e.nPressPosInPix, e.nPressPosInMs));
			Assert.False(Raised(M.UM_WAVESCROLLER_MOUSE_ACTION, 0, nAction + 1, "WaveScrollerMouseNotification"));

			// The new position is the player's (playback is not in the build yet: the engine holds it).
			Rec.nPlayPosMs = 2500;
			var scroll = Raise<WaveScrollerMabualScrollEventArgs>(M.UM_WAVESCROLLER_MANUAL_SCROLL, Player, 0x4321, "WaveScrollerManualScroll");
			Assert.Equal(L(0x4321, 2500), L((long)scroll.hWndWaveformScroller, scroll.nNewPosInMs));
		}

		[Fact]
		public void CdReadErrorAndSpeedCarryTheEnginesRippingPosition()
		{
			// The ripping in progress, as the engine holds it (CD ripping is not in the build yet).
			DJ.m_nRipTrack = 2;
			DJ.m_nRipPosMs = 65000;
			var e = Raise<CdDriveReadErrorEventArgs>(M.UM_CD_ERROR, host.Recorder.m_nRecorderIndex, 4096, "CdDriveReadError");
			Assert.Equal(L(4096, 0, 2, 65000), L(e.nPositionInBytes, e.nCdDriveIndex, e.nCdTrackIndex, e.nPositionInMs));
			var speed = Raise<CdDriveSpeedChangeEventArgs>(M.UM_CD_SPEED_CHANGE, host.Recorder.m_nRecorderIndex, 8, "CdDriveSpeedChange");
			Assert.Equal(L(0, 8), L(speed.nCdDriveIndex, speed.nNewSpeed));
		}

		[Fact]
		public void SpectralViewReportsItsPercentageAndResult()
		{
			Raise<EventArgs>(M.UM_WAVEANALYZER_SPECTRAL_START, Player, 0, "WaveAnalyzerSpectralViewStart");
			Assert.Equal(45, Raise<WaveAnalyzerSpectralViewPercEventArgs>(M.UM_WAVEANALYZER_SPECTRAL_PERC, Player, 45, "WaveAnalyzerSpectralViewPerc").nPercentage);
			Assert.Equal(FAILED, Raise<WaveAnalyzerSpectralViewDoneEventArgs>(M.UM_WAVEANALYZER_SPECTRAL_STOP, Player, (int)FAILED, "WaveAnalyzerSpectralViewDone").nResult);
		}

		[Fact]
		public void ZipReportsItsPercentageAndResult()
		{
			Raise<EventArgs>(M.UM_ZIP_OPERATION_START, 0, 0, "ZipOperationStart");
			Assert.Equal(50, Raise<ZipOperationPercEventArgs>(M.UM_ZIP_OPERATION_PERC, 0, 50, "ZipOperationPerc").nPercentage);
			Assert.Equal(FAILED, Raise<ZipOperationDoneEventArgs>(M.UM_ZIP_OPERATION_STOP, 0, (int)FAILED, "ZipOperationDone").nResult);
		}

		[Fact]
		public void DownloaderReportsItsSessionAndEachFailureReason()
		{
			Assert.Equal(9, Raise<DownloaderEventArgs>(M.UM_DOWNLOADER_SESSION_STARTED, 9, 0, "DownloaderSessionStarted").nUniqueId);
			var progress = Raise<DownloaderSessionProgressEventArgs>(M.UM_DOWNLOADER_SESSION_PROGRESS, 9, Words(3, 75), "DownloaderSessionProgress");
			Assert.Equal(L(9, 75), L(progress.nUniqueId, progress.nProgressPerc));
			Assert.Equal(9, Raise<DownloaderEventArgs>(M.UM_DOWNLOADER_SESSION_COMPLETED, 9, 0, "DownloaderSessionCompleted").nUniqueId);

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
				Assert.Contains(nId, DJ.m_stoppedDownloads);
			}
			// A stop from outside is reported as stopped, not failed, and the session is left alone.
			Assert.Equal(30, Raise<DownloaderEventArgs>(M.UM_DOWNLOADER_SESSION_FAILED, 30, unchecked((int)0x80004004), "DownloaderSessionStopped").nUniqueId);
			Assert.False(got.ContainsKey("DownloaderSessionFailed"));
			Assert.DoesNotContain(30, DJ.m_stoppedDownloads);
		}

		[Fact]
		public void MetaTagAndDeviceChangesRaiseTheirEvent()
		{
			Raise<EventArgs>(M.UM_METATAGCHANGED, Player, 0, "MetaTagChanged");
			Raise<EventArgs>(M.UM_DEVICECHANGE, 0, 0, "DeviceChange");
			Assert.False(got.ContainsKey("MetaTagChanged"));
		}
	}
}
