// The control's enumerations, with the members its code names (the rest are reached by cast).
using System;

namespace AudioSoundRecorder
{
	/// <summary>
	/// 0 is success and every error is negative. -1 ... -5 are the engine's own codes, passed on as
	/// the engine gives them; the codes below are set by the control or come from the downloader.
	/// </summary>
	public enum enumErrorCodes
	{
		ERR_NOERROR							= 0,
		ERR_ALREADY_INITIALIZED				= -10,
		ERR_INVALID_WINDOW					= -11,
		ERR_INVALID_FORMAT					= -12,
		ERR_DOWNLOADER_URL_NOT_FOUND		= -20,
		ERR_DOWNLOADER_FILE_NOT_FOUND		= -21,
		ERR_DOWNLOADER_LOCAL_FILE_FAILURE	= -22,
		ERR_DOWNLOADER_REMOTE_FILE_FAILURE	= -23,
		ERR_DOWNLOADER_CONNECTION_TIMEOUT	= -24,
		ERR_DOWNLOADER_DATA_TIMEOUT			= -25
	}

	/// <summary>Type 0 and the spectrum can be created without a target window; the others need one.</summary>
	public enum enumFeedbacks
	{
		FBK_SPECTRUM						= 1
	}

	public enum enumEncodingFormats
	{
	}

	/// <summary>
	/// Native format: recording uses the supported format index EncodeFormatsMan.m_nResampleNativeFormat;
	/// any other mode uses its custom frequency and channels. Native is the default.
	/// </summary>
	public enum enumResampleModes
	{
		RESAMPLE_MODE_NATIVE_FORMAT			= 0
	}

	/// <summary>Use the codec and format indexes set, or the WAV format (the default).</summary>
	public enum enumAcmEncodeModes
	{
		ACM_ENCODE_USE_CODEC_INDEX			= 0,
		ACM_ENCODE_USE_WAV_FORMAT			= 1
	}

	public enum enumCdCoverSizes
	{
		CD_COVER_SIZE_SMALL					= 0,
		CD_COVER_SIZE_MEDIUM				= 1,
		CD_COVER_SIZE_LARGE					= 2
	}

	// Enumerations whose members the code does not name: their values go to and come from the engine.
	public enum enumAacEncodeModes {}
	public enum enumAnalyzerResolutions {}
	public enum enumBassModules {}
	public enum enumBassPluginStreamCreateFuncs {}
	public enum enumBitmapModes {}
	public enum enumBuddyAlignment {}
	public enum enumCdActions {}
	public enum enumCdIdCodes {}
	public enum enumCdStatus {}
	public enum enumCddbAlbumInfo {}
	public enum enumComponentTypes {}
	public enum enumCoreAudioDataFlows {}
	public enum enumCoreAudioDeviceStates {}
	public enum enumCoreAudioDeviceTypes {}
	public enum enumCoreAudioRoles {}
	public enum enumDriverTypes {}
	public enum enumEqualizerPresets {}
	public enum enumFilterNames {}
	public enum enumFilterTypes {}
	public enum enumGraphicFormats {}
	[Flags]
	public enum enumGraphicItemMaskValues {}
	public enum enumGraphicItemType {}
	public enum enumHorizontalLineChannel {}
	public enum enumHorizontalLineHeadlineType {}
	public enum enumInputChannelTypes {}
	public enum enumLineCaps {}
	public enum enumLineDashCaps {}
	public enum enumMouseActions {}
	public enum enumMouseButtons {}
	public enum enumMouseNotifyEvents {}
	public enum enumMp3EncodeModes {}
	public enum enumMp3EncodePresets {}
	public enum enumOggEncodeModes {}
	public enum enumPlaybackStatus {}
	public enum enumRAWEncodeModes {}
	/// <summary>The engine's recorder status: 0 stopped, 1 recording, 2 paused.</summary>
	public enum enumRecorderStates {}
	public enum enumRecordingModes {}
	public enum enumScaleUnits {}
	public enum enumScrollbarWaveVisibleRangeType {}
	public enum enumSoundActivationSystemModes {}
	public enum enumSoundEditCommands {}
	public enum enumTagTypes {}
	public enum enumTrackerCursorModes {}
	public enum enumTranspGlassType {}
	public enum enumVolumeScales {}
	public enum enumWaveAnalyzerHorzLines {}
	public enum enumWaveAnalyzerRectangles {}
	public enum enumWaveAnalyzerVertLines {}
	public enum enumWaveAnalyzerViewModes {}
	public enum enumWaveScrollbarType {}
	public enum enumWaveSnapshotViewMode {}
	public enum enumWaveformChannels {}
	public enum enumWaveformLineDashStyles {}
	public enum enumWaveformLineModes {}
	public enum enumWaveformSelectionMode {}
	public enum enumWaveformStereoModes {}
	public enum enumWaveformTypes {}
	public enum enumWmaEncodeModes {}
}
