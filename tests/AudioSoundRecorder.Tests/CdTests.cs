// Tests of the CD drive, ripping, CDDB and cover jobs of AudioSoundRecorder.2.cs, through the control on a form.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class CdTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		const enumErrorCodes BadIndex = (enumErrorCodes)djWrapper.ERR_INVALID_INDEX, NotAvailable = (enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE;
		static readonly string RipPath = Path.Combine(Path.GetTempPath(), "rip.wav");

		/// <summary>Checks the text (or number) a call gave and the control's LastError after it.</summary>
		static void Is<T>(AudioSoundRecorder r, T expected, T actual, enumErrorCodes error = OK)
		{
			Assert.Equal(expected, actual);
			Assert.Equal(error, r.LastError);
		}

		[Fact]
		public void CdDriveDiscStatusMonitorAndRippingWork()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(1, r.GetCdDriveCount());
				Is(r, djWrapper.CdDriveName, r.GetCdDriveDesc(0));
				Is(r, "D:", r.GetCdDriveLetter(0));
				Is(r, (short)3, r.GetCdNumTracks(0));
				Is(r, djWrapper.CddbDiscId, r.GetCdIdentification(0, 0));
				Is(r, 242, r.GetCdTrackDuration(0, 2));
				Is(r, 201000, r.GetCdTrackDurationMs(0, 3));
				Is(r, @"D:\Track03.cda", r.GetCdTrackPathname(0, 3));

				// Eject and close: the status follows and each change is an event; with the monitor on,
				// closing the tray on the disc looks its album up.
				var statuses = new List<int>();
				CddbInfoEventArgs info = null;
				r.CdPlayerStatusChanged += (s, e) => statuses.Add((int)e.nStatus);
				r.CddbAlbumInfoAvailable += (s, e) => info = e;
				r.EnableCdMonitor(true);
				Assert.Equal(OK, r.PerformActionOnCd(0, (enumCdActions)djWrapper.CD_ACTION_EJECT));
				Is(r, (enumCdStatus)djWrapper.CD_STATUS_OPEN, r.GetCdStatus(0));
				Assert.Equal(OK, r.PerformActionOnCd(0, (enumCdActions)djWrapper.CD_ACTION_CLOSE));
				Is(r, (enumCdStatus)djWrapper.CD_STATUS_STOPPED, r.GetCdStatus(0));
				Assert.True(Host.PumpUntil(() => info != null && statuses.Count == 2));
				Assert.Equal(new int[] { djWrapper.CD_STATUS_OPEN, djWrapper.CD_STATUS_STOPPED }, statuses);
				Assert.True(info.bSuccess);

				// A track rips to its end with its start, progress, size and completed stop; a second stops when told.
				CdRippingEventArgs started = null;
				CdRippingStoppedEventArgs stopped = null;
				var percs = new List<short>();
				int nSize = 0;
				r.CdRippingStarted += (s, e) => started = e;
				r.CdRippingPerc += (s, e) => percs.Add(e.nCdTrackIndex == 1 ? e.nCdRippingPercentage : (short)-1);
				r.CdRippingSize += (s, e) => nSize = e.nCdTrackIndex == 1 && e.nCdDriveIndex == 0 ? e.nDataSize : -1;
				r.CdRippingStopped += (s, e) => stopped = e;
				Assert.Equal(OK, r.CdRippingStart(0, 1, RipPath));
				Assert.Equal(RipPath, host.Recorder.DJ.m_strRipOutputPath);
				Assert.True(Host.PumpUntil(() => stopped != null));
				Assert.Equal(1, started.nCdTrackIndex);
				Assert.True(stopped.bCompleted);
				Assert.Equal(1, stopped.nCdTrackIndex);
				Assert.Equal(100, percs[percs.Count - 1]);
				Assert.Equal(percs.OrderBy(n => n), percs);
				Assert.True(nSize > 0);

				stopped = null;
				Assert.Equal(OK, r.CdRippingStart(0, 2, RipPath));
				Assert.Equal(OK, r.CdRippingStop());
				Assert.True(Host.PumpUntil(() => stopped != null));
				Assert.False(stopped.bCompleted);
				Assert.Equal(2, stopped.nCdTrackIndex);
			}
		}

		[Fact]
		public void CddbServersAlbumInfoProxyAndCoversWork()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				short nServers = 0;
				CddbInfoEventArgs info = null;
				var covers = new List<string>();
				r.CddbServersListAvailable += (s, e) => nServers = e.nServersCount;
				r.CddbAlbumInfoAvailable += (s, e) => info = e;
				r.CdCoverURLsAvailable += (s, e) => covers.Add("urls " + e.nCdDriveIndex);
				r.CdCoverPictureFileAvailable += (s, e) => covers.Add("file " + e.nSize);
				r.CdCoverPictureFileAvailableEx += (s, e) => covers.Add("file ex " + e.nSize + " " + e.nResult);
				Assert.Equal(OK, r.CddbRequestServersList());
				Assert.True(Host.PumpUntil(() => nServers == 2));
				Is(r, djWrapper.CddbServers[1], r.CddbGetServerName(1));

				Assert.Equal(OK, r.CddbRequestAlbumInfo(0, 1));
				Assert.True(Host.PumpUntil(() => info != null));
				Host.Expect(covers, "urls 0");
				Assert.True(info.bSuccess);
				Assert.Equal(0, info.nCdDriveIndex);
				Assert.Equal(1, host.Recorder.DJ.m_nCddbServer);
				Is(r, "The Stand-in Ensemble", r.CddbGetAlbumInfo(0, (enumCddbAlbumInfo)1));
				Is(r, "Quiet Channel", r.CddbGetTrackTitle(0, 2));

				r.CddbSetProxyDetails("proxy.local", 3128, "user", "secret");
				djWrapper dj = host.Recorder.DJ;
				Assert.Equal(("proxy.local", 3128, "user", "secret"), (dj.m_strCddbProxyHost, dj.m_nCddbProxyPort, dj.m_strCddbProxyUser, dj.m_strCddbProxyPassword));

				Is(r, djWrapper.CdCoverUrl(1), r.GetCdCoverPictureURL(0, enumCdCoverSizes.CD_COVER_SIZE_MEDIUM));
				// The cover file is a blank picture in the folder for temporary files, named from the disc id and the size.
				string strCover = r.GetCdCoverPictureFile(0, enumCdCoverSizes.CD_COVER_SIZE_LARGE);
				Is(r, Path.Combine(Path.GetTempPath(), djWrapper.CddbDiscId + "-large.bmp"), strCover);
				Assert.True(File.Exists(strCover));
				File.Delete(strCover);
				Host.Expect(covers, "file CD_COVER_SIZE_LARGE", "file ex CD_COVER_SIZE_LARGE ERR_NOERROR");
			}
		}

		[Fact]
		public void CdCallsOutsideTheDriveOrWithTheTrayOpenFail()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Is(r, "", r.GetCdDriveDesc(1), BadIndex);
				Is(r, "", r.GetCdDriveLetter(-1), BadIndex);
				Is(r, (short)BadIndex, r.GetCdNumTracks(1), BadIndex);
				Is(r, "", r.GetCdIdentification(1, 0), BadIndex);
				// An error code is given back as it is, not divided into seconds.
				Is(r, (int)BadIndex, r.GetCdTrackDuration(0, 4), BadIndex);
				Is(r, (int)BadIndex, r.GetCdTrackDurationMs(0, 0), BadIndex);
				Is(r, "", r.GetCdTrackPathname(0, 4), BadIndex);
				Is(r, (enumCdStatus)BadIndex, r.GetCdStatus(1), BadIndex);
				Is(r, BadIndex, r.PerformActionOnCd(1, 0), BadIndex);
				Is(r, BadIndex, r.CdRippingStart(0, 4, RipPath), BadIndex);
				Is(r, NotAvailable, r.CdRippingStop(), NotAvailable);
				// CDDB answers only after the list or the album has been received.
				Is(r, "", r.CddbGetServerName(0), NotAvailable);
				Is(r, "", r.CddbGetAlbumInfo(0, 0), NotAvailable);
				Is(r, "", r.CddbGetTrackTitle(0, 1), NotAvailable);
				Is(r, "", r.GetCdCoverPictureURL(0, (enumCdCoverSizes)3), BadIndex);
				Is(r, "", r.GetCdCoverPictureFile(0, (enumCdCoverSizes)3), BadIndex);
				Is(r, "", r.GetCdCoverPictureFile(1, 0), BadIndex);

				// With the tray open the disc is not there.
				Assert.Equal(OK, r.PerformActionOnCd(0, (enumCdActions)djWrapper.CD_ACTION_EJECT));
				Is(r, (short)NotAvailable, r.GetCdNumTracks(0), NotAvailable);
				Is(r, NotAvailable, r.PerformActionOnCd(0, (enumCdActions)djWrapper.CD_ACTION_PLAY), NotAvailable);
				Is(r, NotAvailable, r.CdRippingStart(0, 1, RipPath), NotAvailable);
				Is(r, NotAvailable, r.CddbRequestAlbumInfo(0, 0), NotAvailable);
				Is(r, "", r.GetCdCoverPictureURL(0, 0), NotAvailable);
				Is(r, "", r.GetCdCoverPictureFile(0, 0), NotAvailable);
			}
		}
	}
}
