// Tests of the jobs of AudioSoundRecorder.MarkersAndOutput.cs: position markers, output, playback options, mixers and CD drive settings.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	/// <summary>
	/// Each test makes its own Host and works on its Recorder, and the Host is disposed when the
	/// using block ends; the engine's state is read through host.Engine and r.DJ.
	/// </summary>
	public class OutputTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		/// <summary>
		/// The wrapper's invalid-index code, given to Host.Refused as the error expected from a
		/// query past the end of a list.
		/// </summary>
		const int BadIndex = djWrapper.ERR_INVALID_INDEX;

		/// <summary>The markers as the control lists them: "id description position", in order.</summary>
		static string Markers(AudioSoundRecorder r)
		{
			// Starts at -1 so that a count left unset would make Enumerable.Range throw rather
			// than give an empty list.
			short nCount = -1;
			Assert.Equal(OK, r.PositionMarkerCountGet(ref nCount));
			// Each position i gives a marker's unique ID, and the position and description are
			// then asked for by that ID, so the text reads for example "1 live 105, 2 two 20".
			return string.Join(", ", Enumerable.Range(0, nCount).Select(i =>
			{
				int nId = -1, nPos = -1;
				Assert.Equal(OK, r.PositionMarkerUniqueIdGet(i, ref nId));
				Assert.Equal(OK, r.PositionMarkerPosGet(nId, ref nPos));
				return nId + " " + r.PositionMarkerDescGet(nId) + " " + nPos;
			}));
		}

		[Fact]
		public void PositionMarkersAreAddedListedSavedLoadedAndPlayed()
		{
			string strFile = Path.GetTempFileName();
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				// A marker added while recording (to memory) marks the position reached.
				Assert.Equal(OK, r.StartFromInputDevice(""));
				// The 100 ms wait before the marker is why its position is checked to be at least
				// 100 below.
				Thread.Sleep(100);
				Assert.Equal(OK, r.PositionMarkerAdd(1, "live"));
				Assert.Equal(OK, r.Stop());
				int nPos = -1;
				Assert.Equal(OK, r.PositionMarkerPosGet(1, ref nPos));
				Assert.True(nPos >= 100, nPos.ToString());

				// The offline marker goes in at 10 ms and is moved to 20, so the expected list
				// shows 20.
				Assert.Equal(OK, r.PositionMarkerAddOffline(2, "two", 10));
				Assert.Equal(OK, r.PositionMarkerPosSet(2, 20));
				string strAll = "1 live " + nPos + ", 2 two 20";
				Assert.Equal(strAll, Markers(r));
				Assert.Equal(OK, r.PositionMarkerSave(strFile));
				Assert.Equal(OK, r.PositionMarkerRemove(1));
				Assert.Equal("2 two 20", Markers(r));
				// Loading the saved file brings back marker 1, removed after the save, so the list
				// matches the saved one again.
				Assert.Equal(OK, r.PositionMarkerLoad(strFile));
				Assert.Equal(strAll, Markers(r));
				// ID 99 was never added.
				Host.Refused(r, BadIndex, r.PositionMarkerDescGet(99));

				// The recorded sound's player goes to a marker, and plays from one marker to another.
				Assert.Equal(OK, r.RecordedSound.Play());
				Assert.Equal(OK, r.PositionMarkerSeekPlayPositionTo(2));
				Assert.Equal(20, host.Engine.nPlayPosMs);
				Assert.Equal(OK, r.RecordedSound.Pause());
				Assert.Equal(2, (int)r.GetPlaybackStatus());
				// The range runs from the first marker's position to the second's: here from 20 ms
				// to nPos, which is at least 100.
				Assert.Equal(OK, r.PositionMarkerPlayRange(2, 1));
				Assert.Equal((20L, (long)nPos), (host.Engine.nPlayPosMs, host.Engine.nPlayEndMs));
				// Status reads 2 after Pause, 1 while the range plays and 0 once the done event
				// has come.
				Assert.Equal(1, (int)r.GetPlaybackStatus());
				Assert.True(Host.PumpUntil(() => events.Contains("done")), string.Join(", ", events));
				Assert.Equal(0, (int)r.GetPlaybackStatus());
			}
			// The marker file is deleted only after the Host is disposed.
			File.Delete(strFile);
		}

		[Fact]
		public void OutputDeviceVolumeMonitorAndPlaybackOptionsReachThePlayer()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// The count and the first name must match the wrapper's own device table.
				Assert.Equal(djWrapper.OutputDeviceNames.Length, r.OutputDeviceGetCount());
				Host.Is(r, djWrapper.OutputDeviceNames[0], r.OutputDeviceGetDesc(0));
				Assert.Equal(OK, r.OutputDeviceSet(0));
				Host.Is(r, (short)0, r.OutputDeviceGet());
				Assert.Equal(OK, r.OutputVolumeSet(50, (enumVolumeScales)0));
				// The volume is compared to 3 decimal places.
				Assert.Equal(50, r.OutputVolumeGet((enumVolumeScales)0), 3);
				// A failed query gives its error code, as a volume, and no text.
				Host.Refused(r, BadIndex, r.OutputVolumeGet((enumVolumeScales)9));
				// An index equal to the table's length is one past the last device.
				Host.Refused(r, BadIndex, r.OutputDeviceGetDesc(djWrapper.OutputDeviceNames.Length));
				Assert.Equal(OK, r.OutputDisconnetionMonitorEnable(0, true));
				Assert.True(r.DJ.m_bOutputDisconnectSync[0]);
				Assert.Equal(OK, r.UseThreadsInSyncMode(true));
				Assert.Equal(OK, r.EnableSoundPreloadForPlayback(true));
				Assert.True(host.Engine.bNoSecondaryThreads && host.Engine.bSoundPreload);
			}
		}

		[Fact]
		public void MixerVolumeAndMuteAreKeptForAComponent()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// The count and name come from the wrapper's mixer table, and the length itself is
				// one past the last mixer.
				Assert.Equal(djWrapper.MixerNames.Length, r.MixerGetCount());
				Host.Is(r, djWrapper.MixerNames[0], r.MixerGetDesc(0));
				Host.Refused(r, BadIndex, r.MixerGetDesc((short)djWrapper.MixerNames.Length));
				Assert.Equal(OK, r.MixerVolumeSet(0, (enumComponentTypes)1, 10));
				Assert.Equal(OK, r.MixerMuteSet(0, (enumComponentTypes)1, true));
				int nValue = -1;
				bool bMute = false;
				Assert.Equal(OK, r.MixerVolumeGet(0, (enumComponentTypes)1, ref nValue));
				Assert.Equal(OK, r.MixerMuteGet(0, (enumComponentTypes)1, ref bMute));
				// Setting mute after the volume leaves the volume at 10, and both are read back
				// for the same mixer and component.
				Assert.Equal((10, true), (nValue, bMute));
			}
		}

		[Fact]
		public void CdDriveSettingsReachTheDriveAndTheSpeedChangeIsReported()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				int nNewSpeed = -1;
				r.CdDriveSpeedChange += (sender, e) => nNewSpeed = e.nNewSpeed;
				r.CdDriveReadRetriesNumberSet(3);
				r.CdDriveAutoSpeedSet(true);
				r.CdDriveReadMaxAllowedErrors(7);
				r.CdDriveReadOffsetSet(0, 30);
				// All four CD settings are checked at once in the engine's fields.
				Assert.Equal(((short)3, true, 7, 30), (r.DJ.m_nCdReadRetries, r.DJ.m_bCdAutoSpeed, r.DJ.m_nCdReadMaxErrors, r.DJ.m_nCdReadOffset));
				int nMax = -1, nSpeed = -1;
				Assert.Equal(OK, r.CdDriveMaxSpeedGet(0, ref nMax));
				Assert.Equal(OK, r.CdDriveSpeedSet(0, 8));
				// The speed change arrives as an event, so messages are pumped until it reports 8.
				Assert.True(Host.PumpUntil(() => nNewSpeed == 8));
				Assert.Equal(OK, r.CdDriveSpeedGet(0, ref nSpeed));
				// The maximum speed is the wrapper's fixed value, and the speed read back is the
				// one set.
				Assert.Equal((djWrapper.CdMaxSpeed, 8), (nMax, nSpeed));
			}
		}
	}
}
