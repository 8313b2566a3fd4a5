// Tests of the jobs of AudioSoundRecorder.4.cs and of the encoding and silence settings, through the control on a form.
using System;
using System.Collections.Generic;
using System.IO;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class RecorderJobsTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		static readonly string Left = Path.Combine(Path.GetTempPath(), "left.wav"), Right = Path.Combine(Path.GetTempPath(), "right.wav");


		/// <summary>Runs test with a temp file of nBytes (a zip or a sound: the engine only checks that it exists), then deletes it.</summary>
		static void WithFile(int nBytes, Action<string> test)
		{
			string strPath = Path.GetTempFileName();
			File.WriteAllBytes(strPath, new byte[nBytes]);
			try
			{
				test(strPath);
			}
			finally
			{
				File.Delete(strPath);
			}
		}

		/// <summary>The equalizer's bands as the control reads them: count, then each band's frequency and parameters.</summary>
		static List<(float, float, float)> Bands(AudioSoundRecorder r)
		{
			int nCount = -1;
			Assert.Equal(OK, r.EqualizerBandCountGet(ref nCount));
			var bands = new List<(float, float, float)>();
			for (int i = 0; i < nCount; i++)
			{
				float fFrequency = 0, fBandwidth = 0, fGain = 0;
				Assert.Equal(OK, r.EqualizerBandFrequencyGet(i, ref fFrequency));
				Assert.Equal(OK, r.EqualizerBandParamsGet(fFrequency, ref fBandwidth, ref fGain));
				bands.Add((fFrequency, fBandwidth, fGain));
			}
			return bands;
		}

		[Fact]
		public void EncodingAndSilenceSettingsAreHeldAndReachTheEngineAtTheNextStart()
		{
			WithFile(10, strZip =>
			{
				using (Host host = new Host())
				{
					AudioSoundRecorder r = host.Recorder;
					r.EncodeFormatForRecording = (enumEncodingFormats)3;
					r.EncodeFormatForCdRipping = (enumEncodingFormats)4;
					r.EncodeFormatForExporting = (enumEncodingFormats)5;
					r.EncodeWmaMode = (enumWmaEncodeModes)1; r.EncodeWmaVBRQuality = 75; r.EncodeWmaCBR = 96;
					r.EncodeOggMode = (enumOggEncodeModes)1; r.EncodeOggQuality = 0.5f; r.EncodeOggBitrate = 160;
					r.EncodeOggResampleFreq = 22050; r.EncodeOggDownmix = true; r.EncodeOggCustomString = "ogg";
					r.EncodeMp3Mode = (enumMp3EncodeModes)2; r.EncodeMp3Presets = (enumMp3EncodePresets)3; r.EncodeMp3ABR = 192;
					r.EncodeMp3CBR = 256; r.EncodeMp3Downmix = true; r.EncodeMp3CustomString = "mp3";
					r.EncodeAacMode = (enumAacEncodeModes)1; r.EncodeAacQuality = 0.25f; r.EncodeAacWrapInMP4 = true; r.EncodeAacCustomString = "aac";
					r.DiscardSilence = true; r.SilenceThreshold = 12; r.SilenceMinLength = 300; r.DiscardSilenceLogFile = "silence.log";
					r.CddbAddTagOnCdRipping = true;

					Assert.Equal(new object[] { (enumEncodingFormats)3, (enumEncodingFormats)4, (enumEncodingFormats)5, (enumWmaEncodeModes)1, 75, 96 },
						new object[] { r.EncodeFormatForRecording, r.EncodeFormatForCdRipping, r.EncodeFormatForExporting, r.EncodeWmaMode, r.EncodeWmaVBRQuality, r.EncodeWmaCBR });
					Assert.Equal(new object[] { (enumOggEncodeModes)1, 0.5f, 160, 22050, true, "ogg", (enumMp3EncodeModes)2, (enumMp3EncodePresets)3, 192, 256, true, "mp3" },
						new object[] { r.EncodeOggMode, r.EncodeOggQuality, r.EncodeOggBitrate, r.EncodeOggResampleFreq, r.EncodeOggDownmix, r.EncodeOggCustomString,
							r.EncodeMp3Mode, r.EncodeMp3Presets, r.EncodeMp3ABR, r.EncodeMp3CBR, r.EncodeMp3Downmix, r.EncodeMp3CustomString });
					Assert.Equal(new object[] { (enumAacEncodeModes)1, 0.25f, true, "aac", true, (short)12, 300, "silence.log", true },
						new object[] { r.EncodeAacMode, r.EncodeAacQuality, r.EncodeAacWrapInMP4, r.EncodeAacCustomString,
							r.DiscardSilence, r.SilenceThreshold, r.SilenceMinLength, r.DiscardSilenceLogFile, r.CddbAddTagOnCdRipping });

					Assert.Equal(OK, r.StartFromZipFile(Left, strZip, "", "a.wav"));
					djWrapper.Recorder e = host.Engine;
					RECORDING_DESC d = e.recording;
					Assert.Equal(new object[] { (short)3, (short)4, (short)1, 75, 96, (short)1, 0.5f, 160, 22050, 1, "ogg", (short)2, (short)3, 192, 256, 1, "mp3", 1 },
						new object[] { d.nEncodeFormatForRecording, d.nEncodeFormatForCdRipping, d.nEncodeWmaMode, d.nEncodeWmaVBRQuality, d.nEncodeWmaCBR,
							d.nEncodeOggMode, d.fEncodeOggQuality, d.nEncodeOggBitrate, d.nEncodeOggResampleFreq, d.bEncodeOggDownmix, d.strEncodeOggCustomString,
							d.nEncodeMp3Mode, d.nEncodeMp3Presets, d.nEncodeMp3ABR, d.nEncodeMp3CBR, d.bEncodeMp3Downmix, d.strEncodeMp3CustomString, d.bCddbAddTagOnCdRipping });
					Assert.Equal(new object[] { (short)1, 0.25f, 1, "aac", true, (short)12, 300, "silence.log" },
						new object[] { e.recordingAac.nEncodeAacMode, e.recordingAac.fEncodeAacQuality, e.recordingAac.bEncodeAacWrapMp4, e.recordingAac.strEncodeAacCustomString,
							e.bDiscardSilence, e.nSilenceThreshold, e.nSilenceMinLength, e.strDiscardSilenceLogFile });
				}
			});
		}

		[Fact]
		public void FilterGainGoesOutDividedBy100AndIsReadBackAsSet()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(OK, r.FilterApply((enumFilterNames)1, (enumFilterTypes)2, 500, 2000, 50, 100));
				Assert.Equal(0.5f, host.Engine.fFilterGain);
				Assert.Equal(OK, r.FilterParametersSet(300, 3000, 25, 200));
				enumFilterNames name = 0;
				enumFilterTypes type = 0;
				float f1 = 0, f2 = 0, fGain = 0, fTime = 0;
				Assert.Equal(OK, r.FilterParametersGet(ref name, ref type, ref f1, ref f2, ref fGain, ref fTime));
				Assert.Equal(new object[] { (enumFilterNames)1, (enumFilterTypes)2, 300f, 3000f, 25f, 200f }, new object[] { name, type, f1, f2, fGain, fTime });
				Assert.Equal(OK, r.FilterReset());
				Assert.True(r.FilterParametersGet(ref name, ref type, ref f1, ref f2, ref fGain, ref fTime) < 0);
			}
		}

		[Fact]
		public void EqualizerKeepsItsBandsAndGivesBackWhatWasSaved()
		{
			WithFile(0, strFile =>
			{
				using (Host host = new Host())
				{
					AudioSoundRecorder r = host.Recorder;
					Assert.Equal(OK, r.EqualizerBandAdd(100, 12, 3));
					Assert.Equal(OK, r.EqualizerBandAdd(1000, 6, -2));
					Assert.Equal(OK, r.EqualizerBandAdd(5000, 6, 0));
					Assert.Equal(OK, r.EqualizerBandRemove(5000));
					Assert.Equal(OK, r.EqualizerBandGainSet(100, 4));
					float fBandwidth = 8, fGain = -5;
					Assert.Equal(OK, r.EqualizerBandParamsSet(1000, ref fBandwidth, ref fGain));
					var saved = new List<(float, float, float)> { (100, 12, 4), (1000, 8, -5) };
					Assert.Equal(saved, Bands(r));
					bool bEnabled = false;
					Assert.Equal(OK, r.EqualizerEnable(true));
					Assert.Equal(OK, r.EqualizerIsEnabled(ref bEnabled));
					Assert.True(bEnabled);

					MemoryStream ms = new MemoryStream();
					Assert.Equal(OK, r.EqualizerSaveToFile(strFile));
					Assert.Equal(OK, r.EqualizerSaveToMemoryStream(ms));
					Assert.Equal(OK, r.EqualizerReset());
					Assert.Empty(Bands(r));
					Assert.Equal(OK, r.EqualizerLoadFromFile(strFile));
					Assert.Equal(saved, Bands(r));
					Assert.Equal(OK, r.EqualizerLoadPresets((enumEqualizerPresets)3));
					Assert.Equal(10, Bands(r).Count);
					Assert.Equal(OK, r.EqualizerLoadFromMemoryStream(ms));
					Assert.Equal(saved, Bands(r));
				}
			});
		}

		/// <summary>Starts on a control of its own (device and player sources keep recording) and checks the engine's recorder.</summary>
		static void Start(Func<AudioSoundRecorder, enumErrorCodes> start, string strOutput, int nStatus, int nSource, string strEntry)
		{
			using (Host host = new Host())
			{
				Assert.Equal(OK, start(host.Recorder));
				djWrapper.Recorder e = host.Engine;
				Assert.Equal(new object[] { strOutput, nStatus, nSource, strEntry }, new object[] { e.strOutputPath, (int)e.nStatus, e.nSource, e.strSourceEntry });
			}
		}

		[Fact]
		public void StartsReachTheEngineWithTheirSourcesAndPaths()
		{
			WithFile(10, strZip =>
			{
				string strSplit = Left + "|@#|" + Right;
				Start(r => r.StartFromZipFile(Left, strZip, "", "a.wav"), Left, 1, -1, "a.wav");
				Start(r => r.StartSplitFromZipFile(Left, Right, strZip, "", "b.wav"), strSplit, 1, -1, "b.wav");
				Start(r => r.StartSplitFromAsioDevice(1, 0, Left, Right), strSplit, 1, 1, "0+2");
				Start(r => r.StartFromDjStudioPlayer(7, true, Left), Left, 1, 7, "before effects");
				Start(r => r.StartSplitFromDjStudioPlayer(8, false, Left, Right), strSplit, 1, 8, "after effects");
				// A native format outside the engine's is refused.
				using (Host host = new Host())
				{
					host.Recorder.EncodeFormats.m_nResampleNativeFormat = 6;
					Assert.Equal((enumErrorCodes)(-2), host.Recorder.StartFromDjStudioPlayer(7, true, Left));
				}
			});
		}

		[Fact]
		public void LoadedSoundGivesItsPeakLevelsAndTags()
		{
			// 17640 bytes are 100 ms of 16-bit 44.1 kHz stereo: ten 10 ms peaks a channel.
			WithFile(17640, strSound =>
			{
				using (Host host = new Host())
				{
					AudioSoundRecorder r = host.Recorder;
					Assert.Equal(OK, r.LoadSoundForPlayback(strSound));
					float[] peaks = new float[20];
					Assert.Equal(OK, r.StreamPeakLevelsGet(peaks, 10, false, true, (enumVolumeScales)1));
					Assert.All(peaks, p => Assert.Equal((float)(20 * Math.Log10(1.0 / 32768)), p));
					// The loaded silence has no tags: none available, and no text.
					Assert.Equal(0, r.IsTagAvailable((enumTagTypes)1));
					Assert.Equal(OK, r.LastError);
					Assert.Equal("", r.GetTagString((enumTagTypes)1, 0));
					Assert.True(r.LastError < 0);
				}
			});
		}

		[Fact]
		public void EngineSettingsReachTheEngine()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(OK, r.SetFolderForTempFiles(Path.GetTempPath()));
				Assert.Equal(Path.GetTempPath(), r.DJ.m_strTempFolder);
				r.EffectsOnSpectrumEnable(true);
				Assert.True(r.DJ.m_bFeedbacksWithDspFx);
				// The control enables the internal encoders when its window is created.
				Assert.True(r.DJ.m_bInternalEncoders);
				r.EnableInternalEncoders(false);
				Assert.False(r.DJ.m_bInternalEncoders);
				enumCoreAudioDeviceTypes type = 0;
				bool bLoopback = true;
				Assert.Equal(OK, r.GetInputDeviceType(1, ref type, ref bLoopback));
				Assert.Equal(djWrapper.InputDeviceTypes[1], (int)type);
				Assert.False(bLoopback);
			}
		}

		[Fact]
		public void CallbacksAreRegisteredAndCalledByAZipStart()
		{
			WithFile(10, strZip =>
			{
				using (Host host = new Host())
				{
					AudioSoundRecorder r = host.Recorder;
					var events = new List<int>();
					var percs = new List<short>();
					CallbackForRecorderEvents onEvent = (i, nEvent, v) => events.Add(nEvent);
					CallbackZipOperationPerc onPerc = (i, nPerc) => percs.Add(nPerc);
					CallbackWaveformValueChange onWave = (i, a, b) => { };
					CallbackForCoreAudioEvents onCore = (a, b, c) => { };
					CallbackWaveAnalyzerSpectralViewStart onViewStart = i => { };
					CallbackWaveAnalyzerSpectralViewDone onViewDone = (i, n) => { };
					CallbackDeviceChange onDevice = n => { };
					CallbackForDownloaderEvents onDownload = (a, b, c) => { };
					Assert.Equal(new[] { OK, OK, OK, OK, OK, OK, OK, OK }, new[] { r.CallbackForRecorderEventsSet(onEvent), r.CallbackZipOperationPercSet(onPerc),
						r.CallbackWaveformValueChangeSet(onWave), r.CallbackForCoreAudioEventsSet(onCore), r.CallbackWaveAnalyzerSpectralViewStartSet(onViewStart),
						r.CallbackWaveAnalyzerSpectralViewDoneSet(onViewDone), r.CallbackDeviceChangeSet(onDevice), r.CallbackForDownloaderEventsSet(onDownload) });
					djWrapper.Recorder e = host.Engine;
					Assert.Equal(new Delegate[] { onWave, onViewStart, onViewDone, onCore, onDevice, onDownload },
						new[] { e.cbWaveformValueChange, e.cbSpectralViewStart, e.cbSpectralViewDone, r.DJ.m_cbCoreAudio, r.DJ.m_cbDeviceChange, r.DJ.m_cbDownloader });

					Assert.Equal(OK, r.StartFromZipFile(Left, strZip, "", "a.wav"));
					Assert.True(Host.PumpUntil(() => events.Count == 2));
					Assert.Equal(new[] { djWrapper.UM_RECORDING_START, djWrapper.UM_RECORDING_STOP }, events);
					Assert.Equal(new short[] { 50, 100 }, percs);
				}
			});
		}

		[Fact]
		public void MissingBandsFilesAndDevicesGiveErrorCodes()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				string strMissing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".eq");
				float fFrequency = -7, fBandwidth = 0, fGain = 0;
				Assert.Equal(OK, r.EqualizerBandAdd(100, 12, 3));
				Assert.True(r.EqualizerBandGainSet(200, 4) < 0);
				Assert.True(r.EqualizerBandParamsGet(200, ref fBandwidth, ref fGain) < 0);
				Assert.True(r.EqualizerBandFrequencyGet(1, ref fFrequency) < 0);
				Assert.Equal(-7, fFrequency);
				Assert.True(r.EqualizerLoadFromFile(strMissing) < 0);
				Assert.Single(Bands(r));
				Assert.True(r.LoadSoundForPlayback(strMissing) < 0);
				Assert.True(r.StartFromZipFile(Left, strMissing, "", "a.wav") < 0);
				enumCoreAudioDeviceTypes type = 0;
				bool bLoopback = false;
				Assert.True(r.GetInputDeviceType(5, ref type, ref bLoopback) < 0);
				Assert.True(r.StartSplitFromAsioDevice(5, 0, Left, Right) < 0);
				Assert.Equal(0, (int)r.Status);
			}
		}
	}
}
