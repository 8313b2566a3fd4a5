// Tests of the jobs of AudioSoundRecorder.3.cs: position markers, output, playback options, mixers and CD drive settings.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class OutputTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;

		/// <summary>Records ms of 16-bit 44.1 kHz stereo memory into memory (no output file); the start ends by itself.</summary>
		static void RecordToMemory(AudioSoundRecorder r, int nMs)
		{
			byte[] memory = new byte[nMs * 1764 / 10];
			Assert.Equal(OK, r.RecorderStartFromMemory(44100, 2, 16, "", memory, memory.Length));
			Assert.True(Host.PumpUntil(() => r.RecordedSoundGetMemorySize() > 0));
		}

		/// <summary>The markers as the control lists them: "id description position", in order.</summary>
		static string Markers(AudioSoundRecorder r)
		{
			short nCount = -1;
			Assert.Equal(OK, r.PositionMarkerCountGet(ref nCount));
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
			try
			{
				using (Host host = new Host())
				{
					AudioSoundRecorder r = host.Recorder;
					bool bDone = false;
					r.SoundPlaybackDone += (sender, e) => bDone = true;
					// A marker added while recording marks the position reached.
					Assert.Equal(OK, r.StartFromInputDevice(""));
					Thread.Sleep(100);
					Assert.Equal(OK, r.PositionMarkerAdd(1, "live"));
					Assert.Equal(OK, r.Stop());
					int nPos = -1;
					Assert.Equal(OK, r.PositionMarkerPosGet(1, ref nPos));
					Assert.InRange(nPos, 100, 1500);
					Assert.Equal(OK, r.PositionMarkerRemove(1));

					RecordToMemory(r, 3000);
					Assert.Equal(OK, r.PositionMarkerAddOffline(2, "two", 100));
					Assert.Equal(OK, r.PositionMarkerAddOffline(3, "three", 2000));
					Assert.Equal(OK, r.PositionMarkerAddOffline(4, "end", 2800));
					Assert.Equal(OK, r.PositionMarkerPosSet(3, 300));
					const string strAll = "2 two 100, 3 three 300, 4 end 2800";
					Assert.Equal(strAll, Markers(r));
					Assert.Equal(OK, r.PositionMarkerSave(strFile));
					Assert.Equal(OK, r.PositionMarkerRemove(3));
					Assert.Equal("2 two 100, 4 end 2800", Markers(r));
					Assert.Equal(OK, r.PositionMarkerLoad(strFile));
					Assert.Equal(strAll, Markers(r));

					// The 3 s sound ends within the 2 s wait only from the marker at 2.8 s, or at the range's end marker.
					Assert.Equal(OK, r.RecordedSound.Play());
					Assert.Equal(OK, r.PositionMarkerSeekPlayPositionTo(4));
					Assert.True(Host.PumpUntil(() => bDone));
					bDone = false;
					Assert.Equal(OK, r.PositionMarkerPlayRange(2, 3));
					Assert.Equal(1, (int)r.GetPlaybackStatus());
					Assert.True(Host.PumpUntil(() => bDone));
					Assert.Equal(0, (int)r.GetPlaybackStatus());
				}
			}
			finally
			{
				File.Delete(strFile);
			}
		}

		[Fact]
		public void OutputDeviceVolumeAndDisconnectionMonitorReachThePlayer()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(djWrapper.OutputDeviceNames.Length, r.OutputDeviceGetCount());
				Assert.Equal(djWrapper.OutputDeviceNames[0], r.OutputDeviceGetDesc(0));
				Assert.Equal(OK, r.OutputDeviceSet(0));
				Assert.Equal(0, r.OutputDeviceGet());
				// Half the amplitude is 6 dB down, 10% of the 60 dB logarithmic range; and back.
				Assert.Equal(OK, r.OutputVolumeSet(50, (enumVolumeScales)0));
				Assert.Equal(50, r.OutputVolumeGet((enumVolumeScales)0), 3);
				Assert.Equal(89.97, r.OutputVolumeGet((enumVolumeScales)1), 2);
				Assert.Equal(OK, r.OutputVolumeSet(50, (enumVolumeScales)1));
				Assert.Equal(50, r.OutputVolumeGet((enumVolumeScales)1), 3);
				Assert.Equal(3.16, r.OutputVolumeGet((enumVolumeScales)0), 2);
				Assert.Equal(OK, r.OutputDisconnetionMonitorEnable(0, true));
				Assert.True(r.DJ.m_bOutputDisconnectSync[0]);
			}
		}

		[Fact]
		public void PlaybackOptionsAndStatusFollowTheRecordedSound()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				djWrapper.Recorder engine = host.Engine;
				Assert.Equal(OK, r.UseThreadsInSyncMode(true));
				Assert.Equal(OK, r.EnableSoundPreloadForPlayback(true));
				Assert.True(engine.bNoSecondaryThreads && engine.bSoundPreload);

				RecordToMemory(r, 3000);
				Assert.Equal(0, (int)r.GetPlaybackStatus());
				Assert.Equal(OK, r.RecordedSound.Play());
				Assert.Equal(1, (int)r.GetPlaybackStatus());
				Assert.Equal(OK, r.RecordedSound.Pause());
				Assert.Equal(2, (int)r.GetPlaybackStatus());
				Assert.Equal(OK, r.RecordedSound.Stop());
				Assert.Equal(0, (int)r.GetPlaybackStatus());
			}
		}

		[Fact]
		public void MixerVolumeAndMuteAreKeptForEachComponent()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(djWrapper.MixerNames.Length, r.MixerGetCount());
				Assert.Equal(djWrapper.MixerNames[0], r.MixerGetDesc(0));
				int nComponents = djWrapper.MixerComponentNames.Length;
				for (int c = 0; c < nComponents; c++)
				{
					Assert.Equal(OK, r.MixerVolumeSet(0, (enumComponentTypes)c, 10 + c));
					Assert.Equal(OK, r.MixerMuteSet(0, (enumComponentTypes)c, c % 2 == 0));
				}
				for (int c = 0; c < nComponents; c++)
				{
					int nValue = -1;
					bool bMute = c % 2 != 0;
					Assert.Equal(OK, r.MixerVolumeGet(0, (enumComponentTypes)c, ref nValue));
					Assert.Equal(OK, r.MixerMuteGet(0, (enumComponentTypes)c, ref bMute));
					Assert.Equal(10 + c, nValue);
					Assert.Equal(c % 2 == 0, bMute);
				}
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
				Assert.Equal(OK, r.CdDriveReadOffsetSet(0, 30));
				Assert.Equal(new object[] { (short)3, true, 7, 30 }, new object[] { r.DJ.m_nCdReadRetries, r.DJ.m_bCdAutoSpeed, r.DJ.m_nCdReadMaxErrors, r.DJ.m_nCdReadOffset });

				int nMax = -1, nSpeed = -1;
				Assert.Equal(OK, r.CdDriveMaxSpeedGet(0, ref nMax));
				Assert.Equal(djWrapper.CdMaxSpeed, nMax);
				Assert.Equal(OK, r.CdDriveSpeedSet(0, 8));
				Assert.Equal(OK, r.CdDriveSpeedGet(0, ref nSpeed));
				Assert.Equal(8, nSpeed);
				Assert.True(Host.PumpUntil(() => nNewSpeed == 8));
			}
		}

		[Fact]
		public void MissingMarkersFilesComponentsDevicesAndTooHighSpeedsAreRefused()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				int nValue = 0;
				bool bMute = false;
				Assert.Equal(OK, r.PositionMarkerAddOffline(1, "one", 100));
				// A marker id that does not exist.
				Assert.True(r.PositionMarkerPosGet(99, ref nValue) < 0);
				Assert.Equal("", r.PositionMarkerDescGet(99));
				Assert.True(r.LastError < 0);
				Assert.True(r.PositionMarkerRemove(99) < 0);
				Assert.True(r.PositionMarkerSeekPlayPositionTo(99) < 0);
				Assert.True(r.PositionMarkerPlayRange(1, 99) < 0);
				// A marker file that does not exist leaves the markers as they are.
				Assert.Equal((enumErrorCodes)(-4), r.PositionMarkerLoad(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt")));
				Assert.Equal((enumErrorCodes)(-4), r.LastError);
				Assert.Equal("1 one 100", Markers(r));
				// A mixer, mixer component or output device outside.
				Assert.True(r.MixerVolumeSet(0, (enumComponentTypes)djWrapper.MixerComponentNames.Length, 5) < 0);
				Assert.True(r.MixerMuteGet(0, (enumComponentTypes)(-1), ref bMute) < 0);
				Assert.Equal("", r.MixerGetDesc((short)djWrapper.MixerNames.Length));
				Assert.True(r.LastError < 0);
				Assert.True(r.OutputDeviceSet(djWrapper.OutputDeviceNames.Length) < 0);
				Assert.Equal("", r.OutputDeviceGetDesc(djWrapper.OutputDeviceNames.Length));
				Assert.True(r.LastError < 0);
				Assert.True(r.OutputDisconnetionMonitorEnable(-1, true) < 0);
				// A CD speed above the drive's maximum leaves the speed as it was.
				Assert.True(r.CdDriveSpeedSet(0, djWrapper.CdMaxSpeed + 1) < 0);
				Assert.Equal(r.CdDriveSpeedSet(0, djWrapper.CdMaxSpeed + 1), r.LastError);
				Assert.Equal(OK, r.CdDriveSpeedGet(0, ref nValue));
				Assert.Equal(djWrapper.CdMaxSpeed, nValue);
			}
		}

	}
}
