// Tests of the CD drive, ripping, CDDB and cover jobs of AudioSoundRecorder.DevicesAndRecording.cs, through the control on a form.
using System.Collections.Generic;
using System.IO;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	/// <summary>
	/// Each test builds its own Host in a using block, so tray state, ripping and the CDDB lists
	/// received start afresh and are disposed at the end; only the constants below are shared.
	/// </summary>
	public class CdTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		/// <summary>
		/// The engine's error codes as plain ints, for comparing with what a refused call gives
		/// back in place of its result.
		/// </summary>
		const int BadIndex = djWrapper.ERR_INVALID_INDEX, NotAvailable = djWrapper.ERR_NOT_AVAILABLE;
		/// <summary>
		/// One output path for every rip start here, including the one refused with the tray open.
		/// </summary>
		static readonly string RipPath = Path.Combine(Path.GetTempPath(), "rip.wav");

		[Fact]
		public void CdDriveAndItsDiscAreDescribed()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// A single drive, so drive index 1 (and -1) is out of range in the refusal test
				// below.
				Assert.Equal(1, r.GetCdDriveCount());
				Host.Is(r, djWrapper.CdDriveName, r.GetCdDriveDesc(0));
				Host.Is(r, "D:", r.GetCdDriveLetter(0));
				// The track count is the length of the engine's table of track lengths, while
				// track numbers start at 1: track 2 reads entry [1] below.
				Host.Is(r, (short)djWrapper.CdTrackLengthsMs.Length, r.GetCdNumTracks(0));
				Host.Is(r, djWrapper.CddbDiscId, r.GetCdIdentification(0, 0));
				// The engine gives the track's length in ms; the control gives it in ms or in whole seconds.
				Host.Is(r, djWrapper.CdTrackLengthsMs[1], r.GetCdTrackDurationMs(0, 2));
				// Whole seconds come from integer division: a 185500 ms track would give 185.
				Host.Is(r, djWrapper.CdTrackLengthsMs[1] / 1000, r.GetCdTrackDuration(0, 2));
				// The pathname joins the drive letter with a two-digit track number, so track 3
				// gives Track03.cda.
				Host.Is(r, @"D:\Track03.cda", r.GetCdTrackPathname(0, 3));
			}
		}

		[Fact]
		public void EjectAndCloseChangeTheStatusAndTheMonitorLooksTheDiscUp()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				var events = new List<string>();
				// The status is cast to int so the text matches the CD_STATUS constants it is
				// compared with.
				r.CdPlayerStatusChanged += (s, e) => events.Add("status " + (int)e.nStatus);
				r.CddbAlbumInfoAvailable += (s, e) => events.Add("album " + e.bSuccess);
				// The monitor is on before the tray moves, so each status change is reported; the
				// expected order has the album lookup arrive only after the tray is closed again.
				r.EnableCdMonitor(true);
				Assert.Equal(OK, r.PerformActionOnCd(0, (enumCdActions)djWrapper.CD_ACTION_EJECT));
				Host.Is(r, (enumCdStatus)djWrapper.CD_STATUS_OPEN, r.GetCdStatus(0));
				Assert.Equal(OK, r.PerformActionOnCd(0, (enumCdActions)djWrapper.CD_ACTION_CLOSE));
				Host.Is(r, (enumCdStatus)djWrapper.CD_STATUS_STOPPED, r.GetCdStatus(0));
				Host.Expect(events, "status " + djWrapper.CD_STATUS_OPEN, "status " + djWrapper.CD_STATUS_STOPPED, "album True");
			}
		}

		[Fact]
		public void ATrackRipsToItsEndOrUntilStopped()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				var events = new List<string>();
				string strPerc = "", strSize = "";
				r.CdRippingStarted += (s, e) => events.Add("started " + e.nCdTrackIndex);
				r.CdRippingStopped += (s, e) => events.Add("stopped " + e.nCdTrackIndex + " " + e.bCompleted);
				r.CdRippingPerc += (s, e) => strPerc = "track " + e.nCdTrackIndex + " " + e.nCdRippingPercentage + "%";
				r.CdRippingSize += (s, e) => strSize = "drive " + e.nCdDriveIndex + " track " + e.nCdTrackIndex;
				Assert.Equal(OK, r.CdRippingStart(0, 1, RipPath));
				// The output path reaches the engine as given.
				Assert.Equal(RipPath, r.DJ.m_strRipOutputPath);
				Host.Expect(events, "started 1", "stopped 1 True");
				// The handlers overwrite their strings, so only the last percentage and size
				// reports are checked: 100% for track 1 on drive 0.
				Assert.Equal(("track 1 100%", "drive 0 track 1"), (strPerc, strSize));

				Assert.Equal(OK, r.CdRippingStart(0, 2, RipPath));
				// Stopping right after the start ends the second rip early, so its stop reports
				// bCompleted False.
				Assert.Equal(OK, r.CdRippingStop());
				Host.Expect(events, "started 2", "stopped 2 False");
			}
		}

		[Fact]
		public void CddbListsItsServersAndGivesTheAlbumThenItsCoverUrls()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				var events = new List<string>();
				r.CddbServersListAvailable += (s, e) => events.Add("servers " + e.nServersCount);
				r.CddbAlbumInfoAvailable += (s, e) => events.Add("album " + e.nCdDriveIndex + " " + e.bSuccess);
				r.CdCoverURLsAvailable += (s, e) => events.Add("urls " + e.nCdDriveIndex);
				// The server list has to be received first; CddbGetServerName is refused until
				// then, as the last test shows.
				Assert.Equal(OK, r.CddbRequestServersList());
				Host.Expect(events, "servers " + djWrapper.CddbServers.Length);
				Host.Is(r, djWrapper.CddbServers[1], r.CddbGetServerName(1));

				// The proxy details are copied into the engine's fields unchanged, as the tuple
				// below checks.
				r.CddbSetProxyDetails("proxy.local", 3128, "user", "secret");
				djWrapper dj = r.DJ;
				Assert.Equal(("proxy.local", 3128, "user", "secret"), (dj.m_strCddbProxyHost, dj.m_nCddbProxyPort, dj.m_strCddbProxyUser, dj.m_strCddbProxyPassword));
				Assert.Equal(OK, r.CddbRequestAlbumInfo(0, 1));
				Host.Expect(events, "album 0 True", "urls 0");
				// The second argument of CddbRequestAlbumInfo reaches the engine as the server
				// index.
				Assert.Equal(1, dj.m_nCddbServer);
				Host.Is(r, djWrapper.CddbAlbumInfo[1], r.CddbGetAlbumInfo(0, (enumCddbAlbumInfo)1));
				// Track titles are 1-based too: track 2 is entry [1].
				Host.Is(r, djWrapper.CddbTrackTitles[1], r.CddbGetTrackTitle(0, 2));
			}
		}

		[Fact]
		public void CoverUrlIsGivenAndTheCoverFileIsWrittenAndAnnounced()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				var events = new List<string>();
				// nSize carries the cover size enum, so it prints as the enum's name.
				r.CdCoverPictureFileAvailable += (s, e) => events.Add("file " + e.nSize);
				r.CdCoverPictureFileAvailableEx += (s, e) => events.Add("file ex " + e.nSize + " " + e.nResult);
				Host.Is(r, djWrapper.CdCoverUrl(1), r.GetCdCoverPictureURL(0, enumCdCoverSizes.CD_COVER_SIZE_MEDIUM));
				// The call writes the file and returns its path; LastError is checked on its own
				// because the result is a string.
				string strCover = r.GetCdCoverPictureFile(0, enumCdCoverSizes.CD_COVER_SIZE_LARGE);
				Assert.Equal(OK, r.LastError);
				Assert.True(File.Exists(strCover));
				// The cover is removed so that no later run finds it already there.
				File.Delete(strCover);
				Host.Expect(events, "file CD_COVER_SIZE_LARGE", "file ex CD_COVER_SIZE_LARGE ERR_NOERROR");
			}
		}

		[Fact]
		public void CdCallsOutsideTheDriveOrWithTheTrayOpenFail()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// Index 1 is past the only drive and -1 is below it; both give the index error.
				Host.Refused(r, BadIndex, r.GetCdDriveDesc(1));
				Host.Refused(r, BadIndex, r.GetCdDriveLetter(-1));
				Host.Refused(r, BadIndex, r.GetCdNumTracks(1));
				Host.Refused(r, BadIndex, r.GetCdIdentification(1, 0));
				// An error code is given back as it is, not divided into seconds.
				Host.Refused(r, BadIndex, r.GetCdTrackDuration(0, 4));
				// Track 0 is refused because tracks count from 1.
				Host.Refused(r, BadIndex, r.GetCdTrackDurationMs(0, 0));
				Host.Refused(r, BadIndex, r.GetCdTrackPathname(0, 4));
				// The status call returns the error code cast into enumCdStatus, and LastError
				// holds the same code.
				Host.Is(r, (enumCdStatus)BadIndex, r.GetCdStatus(1), (enumErrorCodes)BadIndex);
				Host.Refused(r, BadIndex, r.GetCdCoverPictureURL(1, 0));
				Host.Refused(r, BadIndex, r.GetCdCoverPictureFile(1, 0));
				// CDDB answers only after the list or the album has been received.
				Host.Refused(r, NotAvailable, r.CddbGetServerName(0));
				Host.Refused(r, NotAvailable, r.CddbGetAlbumInfo(0, 0));
				Host.Refused(r, NotAvailable, r.CddbGetTrackTitle(0, 1));
				// With the tray open the disc is not there.
				Assert.Equal(OK, r.PerformActionOnCd(0, (enumCdActions)djWrapper.CD_ACTION_EJECT));
				// The drive index is valid, so with the tray open the refusal is NotAvailable
				// rather than the index error.
				Host.Refused(r, NotAvailable, r.GetCdNumTracks(0));
				Host.Refused(r, NotAvailable, r.CdRippingStart(0, 1, RipPath));
			}
		}
	}
}
