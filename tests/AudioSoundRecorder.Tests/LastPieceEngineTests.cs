// Tests of the jobs of AudioSoundRecorderF4.3.cs that reach the engine's options: CD ripping options and automation, legacy mixer, gain controller, drivers, quality and versions.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class LastPieceEngineTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR, Generic = (enumErrorCodes)djWrapper.ERR_GENERIC;
		const enumErrorCodes BadIndex = (enumErrorCodes)djWrapper.ERR_INVALID_INDEX, NotAvailable = (enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE;
		const enumScaleUnits Seconds = (enumScaleUnits)1;
		static readonly string RipPath = Path.Combine(Path.GetTempPath(), "rip.wav");

		[Fact]
		public void CdRippingRangeResampleNormalizationAndCodecShapeTheRip()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				var rec = host.Engine;
				CdRippingStoppedEventArgs stopped = null;
				int nSize = 0;
				short nNormalized = -1;
				r.CdRippingStopped += (s, e) => stopped = e;
				r.CdRippingSize += (s, e) => nSize = e.nDataSize;
				r.CdRippingNormalizePercentage += (s, e) => nNormalized = e.nCdRippingPercentage;

				// Ten seconds of track 1 at 8 kHz mono 8 bits: 80000 bytes.
				Assert.Equal(OK, r.CdRippingSetRange(2, 12, Seconds));
				Assert.Equal(OK, r.CdRippingSetResampleParams(8000, 1, 8));
				Assert.Equal(OK, r.CdRippingNormalizationEnable(true, 90f, 10f, 95f));
				Assert.Equal((true, 90f, 10f, 95f), (rec.bRipNormalize, rec.fRipNormTarget, rec.fRipNormBelow, rec.fRipNormAbove));
				Assert.Equal(OK, r.CdRippingStartUsingCodec(0, 1, 2, 3, RipPath));
				Assert.Equal((2, 3), (rec.nAcmCodec, rec.nAcmCodecFormat));
				Assert.True(Host.PumpUntil(() => stopped != null));
				Assert.True(stopped.bCompleted);
				Assert.Equal(80000, nSize);
				Assert.Equal(100, nNormalized);
				Assert.Equal((2000, 12000), (r.DJ.m_nRipFromMs, r.DJ.m_nRipToMs));

				// The ACM format description given with the rip reaches the engine, as long as the size says.
				stopped = null;
				Assert.Equal(OK, r.CdRippingStartUsingCodecWavFormat(0, 2, new byte[] { 1, 0, 2, 0, 9, 9 }, 4, RipPath));
				Assert.Equal(new byte[] { 1, 0, 2, 0 }, rec.ripWavFormat);
				Assert.Equal(OK, r.CdRippingStop());
				Assert.True(Host.PumpUntil(() => stopped != null));
				Assert.Equal(2, stopped.nCdTrackIndex);
			}
		}

		[Fact]
		public void CdRippingAutomationRipsTheAddedTracksInTurnAndAlbumsAreFoundByName()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				string strOther = Path.Combine(Path.GetTempPath(), "rip3.wav");
				var started = new List<short>();
				short nTotal = -1;
				bool bAutoStarted = false;
				CdRippingAutomationStoppedEventArgs stopped = null;
				r.CdRippingAutomationStarted += (s, e) => bAutoStarted = e.nCdDriveIndex == 0;
				r.CdRippingStarted += (s, e) => started.Add(e.nCdTrackIndex);
				r.CdRippingAutomationTotalPerc += (s, e) => nTotal = e.nPercentage;
				r.CdRippingAutomationStopped += (s, e) => stopped = e;

				Assert.Equal(OK, r.CdRippingAutomationInit(0, false, 0, ""));
				Assert.Equal(OK, r.CdRippingAutomationTrackAdd(1, RipPath));
				Assert.Equal(OK, r.CdRippingAutomationTrackAdd(3, strOther));
				// The first track rips only its first ten seconds, so both fit in the wait.
				Assert.Equal(OK, r.CdRippingSetRange(0, 10, Seconds));
				Assert.Equal(OK, r.CdRippingAutomationExec());
				Assert.True(Host.PumpUntil(() => stopped != null));
				Assert.True(bAutoStarted);
				Assert.Equal(new short[] { 1, 3 }, started);
				Assert.Equal(100, nTotal);
				Assert.True(stopped.bCompleted);
				Assert.Equal(strOther, r.DJ.m_strRipOutputPath);

				CddbInfoEventArgs info = null;
				r.CddbAlbumInfoAvailable += (s, e) => info = e;
				Assert.Equal(OK, r.CdRequestAlbumInfo("Nobody", "Stand-in Sessions", ""));
				Assert.True(Host.PumpUntil(() => info != null));
				Assert.False(info.bSuccess);
				info = null;
				Assert.Equal(OK, r.CdRequestAlbumInfo("the stand-in ensemble", "Stand-in Sessions", ""));
				Assert.True(Host.PumpUntil(() => info != null));
				Assert.True(info.bSuccess);
				Assert.Equal("2024", r.CddbGetAlbumInfo(0, (enumCddbAlbumInfo)2));
			}
		}

		[Fact]
		public void LegacyMixerLinesKeepTheirOwnVolumeAndMute()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(1, r.GetMixersCount());
				Assert.Equal(djWrapper.MixerNames[0], r.GetMixerDesc(0));
				Assert.Equal(0, r.SetMixerMasterVolume(0, 40));
				Assert.Equal(0, r.SetMixerWaveVolume(0, 50));
				Assert.Equal(0, r.SetMixerMicrophoneVolume(0, 60));
				Assert.Equal(0, r.SetMixerMasterMute(0, true));
				Assert.Equal(0, r.SetMixerWaveMute(0, false));
				Assert.Equal(0, r.SetMixerMicrophoneMute(0, true));
				Assert.Equal((40, 50, 60), (r.GetMixerMasterVolume(0), r.GetMixerWaveVolume(0), r.GetMixerMicrophoneVolume(0)));
				Assert.Equal((true, false, true), (r.GetMixerMasterMute(0), r.GetMixerWaveMute(0), r.GetMixerMicrophoneMute(0)));
				// Master, wave and microphone are the mixer's components 0, 1 and 2.
				Assert.Equal(new[] { 40, 50, 60 }, r.DJ.m_nMixerVolume[0]);
				Assert.Equal(OK, r.LastError);
			}
		}

		[Fact]
		public void AutoGainControllerGivesBackItsSettings()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(OK, r.EnableAutoGainController(true));
				Assert.True(host.Engine.bAgc);
				Assert.Equal(OK, r.SetAutoGainControllerSettings(-6, -40, 3, 12));
				short nTarget = 0, nQuiet = 0, nRate = 0, nGain = 0;
				Assert.Equal(OK, r.GetAutoGainControllerSettings(ref nTarget, ref nQuiet, ref nRate, ref nGain));
				Assert.Equal((-6, -40, 3, 12), (nTarget, nQuiet, nRate, nGain));
			}
		}

		[Fact]
		public void DriversChannelTypesAndQualitySettingsReachTheEngine()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(OK, r.InitDriversType((enumDriverTypes)1));
				Assert.Equal((enumDriverTypes)1, r.GetInputDeviceDriverType(0));
				Assert.Equal((enumInputChannelTypes)2, r.GetInputDeviceChannelType(0, 1));
				Assert.Equal((enumInputChannelTypes)1, r.GetInputDeviceChannelType(1, 0));
				Assert.Equal(OK, r.LastError);
				Assert.Equal(OK, r.SetDownmixFilterQuality(3));
				Assert.Equal(3, host.Engine.nDownmixQuality);
				// The stand-in grants no feature.
				Assert.Equal((enumErrorCodes)djWrapper.ERR_INVALID_KEY, r.EnableFeature(1, 2));
				Assert.True(r.EnableFloatingPointQuality(true));
				Assert.True(r.DJ.m_bFloatingPointQuality);
				Assert.False(r.EnableFloatingPointQuality(false));
			}
		}

		[Fact]
		public void VersionsAreTheControlsFileVersionAndTheEnginesDotted()
		{
			using (Host host = new Host())
			{
				Assembly control = typeof(AudioSoundRecorder).Assembly;
				Assert.Equal(control.GetCustomAttribute<AssemblyFileVersionAttribute>().Version, host.Recorder.GetControlVersion());
				Assert.Equal(typeof(djWrapper).Assembly.GetName().Version.ToString(), host.Recorder.GetEngineVersion());
			}
		}

		[Fact]
		public void RipsMixerLinesDriversAndChannelsOutsideFail()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// A range that ends before it starts, in no known unit, or past the track's end.
				Assert.Equal(Generic, r.CdRippingSetRange(10, 5, Seconds));
				Assert.Equal(BadIndex, r.CdRippingSetRange(0, 5, (enumScaleUnits)7));
				Assert.Equal(OK, r.CdRippingSetRange(300, 0, Seconds));
				Assert.Equal(Generic, r.CdRippingStartUsingCodec(0, 1, 0, 0, RipPath));
				Assert.Equal(BadIndex, r.CdRippingStartUsingCodec(0, 1, -1, 0, RipPath));
				Assert.Equal(Generic, r.CdRippingStartUsingCodecWavFormat(0, 1, new byte[2], 4, RipPath));
				// Automation: on no drive, with nothing added, or a track outside the disc.
				Assert.Equal(BadIndex, r.CdRippingAutomationInit(1, false, 0, ""));
				Assert.Equal(NotAvailable, r.CdRippingAutomationExec());
				Assert.Equal(OK, r.CdRippingAutomationInit(0, false, 0, ""));
				Assert.Equal(BadIndex, r.CdRippingAutomationTrackAdd(4, RipPath));
				Assert.Equal(NotAvailable, r.CdRippingAutomationExec());
				Assert.Equal(NotAvailable, r.LastError);

				// A mixer outside: the error code comes back through the value, and LastError.
				Assert.Equal((short)BadIndex, r.SetMixerWaveVolume(1, 10));
				Assert.Equal((short)BadIndex, r.GetMixerMasterVolume(1));
				Assert.False(r.GetMixerMicrophoneMute(-1));
				Assert.Equal(BadIndex, r.LastError);
				Assert.Equal("", r.GetMixerDesc(1));
				Assert.Equal(BadIndex, r.LastError);
				Assert.Equal(Generic, (enumErrorCodes)r.SetMixerMasterVolume(0, 101));

				Assert.Equal(BadIndex, r.InitDriversType((enumDriverTypes)9));
				Assert.Equal((enumDriverTypes)BadIndex, r.GetInputDeviceDriverType(2));
				Assert.Equal((enumInputChannelTypes)BadIndex, r.GetInputDeviceChannelType(0, 2));
				Assert.Equal(BadIndex, r.LastError);
			}
		}
	}
}
