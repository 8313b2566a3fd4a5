// The waveform analyzer's settings types, LOGFONT, the callback delegates and the event arguments that nobody else declares.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace AudioSoundRecorder
{
	#region waveform analyzer settings
	/// <summary>
	/// These settings types are structs, so assigning one copies every field, and a copy a caller
	/// edits changes nothing elsewhere until it is passed back. default() gives false flags, 0 for
	/// zoom and the enum fields, and Color.Empty for every colour.
	/// </summary>
	public struct WAVEFORM_ANALYZER_SETTINGS
	{
		public bool							bAppearance3d;
		public Color						colorWaveLine;
		public Color						colorWaveBackground;
		public Color						colorWavePositionLine;
		public Color						colorWavePlaybackLine;
		public Color						colorRulersBackground;
		public Color						colorRulersLines;
		public Color						colorRulersText;
		public Color						colorScrollbarsBackground;
		public Color						colorScrollbarsThumb;
		public bool							bRulerAmplitudeVisibleLeft;
		public bool							bRulerAmplitudeVisibleRight;
		public bool							bRulerTimeVisibleTop;
		public bool							bRulerTimeVisibleBottom;
		public bool							bScrollbarVisibleTop;
		public bool							bScrollbarVisibleBottom;
		public enumAnalyzerResolutions		nResolution;
		public float						fZoomFactor;
		public enumWaveformStereoModes		nStereoVisualizationMode;
		public enumWaveformLineModes		nWavePositionLineType;
		public enumWaveformLineModes		nWavePlaybackLineType;
		public bool							bWavePlaybackLineVisible;
	}

	/// <summary>The first settings with separate horizontal and vertical zoom, and a few more.</summary>
	public struct WAVEFORM_ANALYZER_SETTINGS_2
	{
		/// <summary>
		/// The first 22 fields repeat WAVEFORM_ANALYZER_SETTINGS in the same order, with
		/// fZoomFactor renamed fHorizontalZoomFactor. The six fields from fVerticalZoomFactor on
		/// are appended after them.
		/// </summary>
		public bool							bAppearance3d;
		public Color						colorWaveLine;
		public Color						colorWaveBackground;
		public Color						colorWavePositionLine;
		public Color						colorWavePlaybackLine;
		public Color						colorRulersBackground;
		public Color						colorRulersLines;
		public Color						colorRulersText;
		public Color						colorScrollbarsBackground;
		public Color						colorScrollbarsThumb;
		public bool							bRulerAmplitudeVisibleLeft;
		public bool							bRulerAmplitudeVisibleRight;
		public bool							bRulerTimeVisibleTop;
		public bool							bRulerTimeVisibleBottom;
		public bool							bScrollbarVisibleTop;
		public bool							bScrollbarVisibleBottom;
		public enumAnalyzerResolutions		nResolution;
		public float						fHorizontalZoomFactor;
		public enumWaveformStereoModes		nStereoVisualizationMode;
		public enumWaveformLineModes		nWavePositionLineType;
		public enumWaveformLineModes		nWavePlaybackLineType;
		public bool							bWavePlaybackLineVisible;
		public float						fVerticalZoomFactor;
		public Color						colorVolumeLevelLine;
		public Color						colorTimeLine;
		public bool							bUseHalfColorsForPeaks;
		public enumVolumeScales				nScaleType;
		public bool							bInvalidateAll;
	}

	public struct WANALYZER_GENERAL_SETTINGS
	{
		public bool							bAppearance3d;
		public enumAnalyzerResolutions		nResolution;
		public float						fHorizontalZoomFactor;
		public float						fVerticalZoomFactor;
		/// <summary>
		/// The position line and the playback line are each described by the same seven settings:
		/// width, dash style, colour, high cap, low cap, dash cap and transparency factor. Only the
		/// playback line also has a visibility flag here.
		/// </summary>
		public int							nPositionLineWidth;
		public enumWaveformLineDashStyles	nPositionLineDashStyle;
		public Color						colorPositionLine;
		public enumLineCaps					nPositionLineHighCap;
		public enumLineCaps					nPositionLineLowCap;
		public enumLineDashCaps				nPositionLineDashCap;
		public int							nPositionLineTranspFactor;
		public int							nPlaybackLineWidth;
		public enumWaveformLineDashStyles	nPlaybackLineDashStyle;
		public bool							bPlaybackLineVisible;
		public Color						colorPlaybackLine;
		public enumLineCaps					nPlaybackLineHighCap;
		public enumLineCaps					nPlaybackLineLowCap;
		public enumLineDashCaps				nPlaybackLineDashCap;
		public int							nPlaybackLineTranspFactor;
		public bool							bVerticalLinesOnTimeRuler;
		public bool							bAutoRefresh;
	}

	public struct WANALYZER_RULERS_SETTINGS
	{
		/// <summary>
		/// Each of the four sides has its own pair of visible and ticks flags. Top and bottom
		/// rulers get separate heights, while left and right share one width, nVertRulerWidthInPix.
		/// </summary>
		public enumVolumeScales				nAmplitudeScale;
		public bool							bVisibleLeft;
		public bool							bTicksLeft;
		public bool							bVisibleRight;
		public bool							bTicksRight;
		public bool							bVisibleTop;
		public bool							bTicksTop;
		public bool							bVisibleBottom;
		public bool							bTicksBottom;
		public Color						colorBackground;
		public Color						colorTicks;
		public Color						colorText;
		public int							nTopRulerHeightInPix;
		public int							nBottomRulerHeightInPix;
		public int							nVertRulerWidthInPix;
		public float						fTimeTicksFrequencyInPix;
	}

	public struct WANALYZER_SCROLLBARS_SETTINGS
	{
		/// <summary>
		/// One height serves both scrollbars; bVisibleTop and bVisibleBottom decide which of them
		/// appear.
		/// </summary>
		public int							nHeightInPixels;
		public enumWaveScrollbarType		nType;
		/// <summary>
		/// enumGraphicItemMaskValues carries [Flags], so several values can be combined with | into
		/// this one mask. Its members are not named, so values are set by cast.
		/// </summary>
		public enumGraphicItemMaskValues	nGraphicItemsMask;
		public bool							bVisibleTop;
		public bool							bVisibleBottom;
		public Color						colorBackground;
		public Color						colorThumb;
		public Color						colorVisibleRange;
		public enumScrollbarWaveVisibleRangeType	nVisibleRangeType;
		public int							nVisibleRangeTranspGlassFactor;
		public int							nVisibleRangeLinesWidth;
		public bool							bEnabledDuringPlayback;
		/// <summary>
		/// The three transparent-glass fields also appear in WANALYZER_WAVEFORM_SETTINGS, so the
		/// scrollbar and the waveform each keep their own glass type, 3D position and invert flag.
		/// </summary>
		public enumTranspGlassType			nTransparentGlassType;
		public int							nTransparentGlassPos3D;
		public bool							bTransparentGlassInvert3D;
	}

	public struct WANALYZER_WAVEFORM_SETTINGS
	{
		public enumWaveformStereoModes		nStereoVisualizationMode;
		/// <summary>
		/// The waveform holds one peak and centre colour pair for normal lines. A second pair plus
		/// a background, the colorWaveLineSel fields, is kept for the selection.
		/// </summary>
		public Color						colorWaveLinePeak;
		public Color						colorWaveLineCenter;
		public int							nWaveLineIntensityFactor;
		public Color						colorWaveBackground;
		public bool							bUseHalfColorsForPeaks;
		public enumWaveformSelectionMode	nSelectionMode;
		public Color						colorWaveLineSelPeak;
		public Color						colorWaveLineSelCenter;
		public Color						colorWaveSelBackground;
		public Color						colorTransparentGlass;
		public int							nTransparentGlassFactor;
		public Color						colorVolumeLevelLine;
		public Color						colorTimeLine;
		public enumTranspGlassType			nTransparentGlassType;
		public int							nTransparentGlassPos3D;
		public bool							bTransparentGlassInvert3D;
		public bool							bDrawLinesOverWave;
	}
	#endregion

	#region waveform analyzer graphic items
	/// <summary>
	/// The graphic item structs below hold only appearance; none of them carries a position or an
	/// id.
	/// </summary>
	public struct WANALYZER_VERTICAL_LINE
	{
		public Color						color;
		public int							nWidth;
		public enumWaveformLineDashStyles	nDashStyle;
		public int							nTranspFactor;
		public enumLineCaps					nHighCap;
		public enumLineCaps					nLowCap;
		public enumLineDashCaps				nDashCap;
	}

	public struct WANALYZER_HORIZONTAL_LINE
	{
		public Color						color;
		public enumHorizontalLineChannel	nChannel;
		public enumWaveformLineDashStyles	nDashStyle;
		public int							nHeightInPix;
		public int							nTranspFactor;
		public int							nVertPosInPerc;
		public enumLineCaps					nLeftCap;
		public enumLineCaps					nRightCap;
		public enumLineDashCaps				nDashCap;
	}

	public struct WANALYZER_WAVE_RANGE
	{
		public Color						colorBack;
		public Color						colorWaveLinePeak;
		public Color						colorWaveLineCenter;
	}

	public struct WANALYZER_BUDDY_PICTURE
	{
		public Color						colorTransp;
		public int							nTranspFactor;
		public enumBuddyAlignment			nAlignment;
		public int							nResizeWidth;
		public int							nResizeHeight;
		public bool							bKeepVisible;
	}

	public struct WANALYZER_BUDDY_TEXT
	{
		public Color						colorText;
		public Color						colorTextOutline;
		public int							nOutlineWidth;
		public int							nTranspFactor;
		public enumBuddyAlignment			nAlignment;
		public bool							bKeepVisible;
	}

	/// <summary>The Win32 LOGFONT, filled by Font.ToLogFont and read by Font.FromLogFont.</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class LOGFONT
	{
		/// <summary>
		/// The fields follow the Win32 LOGFONT order under LayoutKind.Sequential, so reordering or
		/// retyping any of them breaks Font.ToLogFont and Font.FromLogFont. It is a class rather
		/// than a struct so that ToLogFont fills the very object passed to it.
		/// </summary>
		public int							lfHeight;
		public int							lfWidth;
		public int							lfEscapement;
		public int							lfOrientation;
		/// <summary>
		/// This uses the Win32 weight scale: 400 for normal and 700 for bold.
		/// </summary>
		public int							lfWeight;
		/// <summary>
		/// These are byte-sized Win32 flags, where any non-zero value means on.
		/// </summary>
		public byte							lfItalic;
		public byte							lfUnderline;
		public byte							lfStrikeOut;
		public byte							lfCharSet;
		public byte							lfOutPrecision;
		public byte							lfClipPrecision;
		public byte							lfQuality;
		public byte							lfPitchAndFamily;
		/// <summary>
		/// SizeConst 32 includes the terminating null, so a face name longer than 31 characters is
		/// cut short when marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string						lfFaceName;
	}
	#endregion

	#region callbacks
	// Set through the Callback*Set methods; the engine keeps them and calls them with these arguments.
	public delegate void CallbackForRecorderEvents(short nRecorderIndex, int nEvent, int nValue);
	public delegate void CallbackZipOperationPerc(short nPlayerIndex, short nPercentage);
	public delegate void CallbackWaveformValueChange(short nPlayerIndex, short nPeakMin, short nPeakMax);
	public delegate void CallbackForCoreAudioEvents(int nEvent, int nDeviceIndex, int nValue);
	public delegate void CallbackWaveAnalyzerSpectralViewStart(short nPlayerIndex);
	public delegate void CallbackWaveAnalyzerSpectralViewDone(short nPlayerIndex, int nResult);
	public delegate void CallbackDeviceChange(int nDeviceType);
	/// <summary>
	/// The downloader's value is a long, unlike the int values of the recorder and Core Audio
	/// callbacks. A handler that narrows it to int can lose large values.
	/// </summary>
	public delegate void CallbackForDownloaderEvents(int nEvent, int nUniqueId, long nValue);
	public delegate void CallbackSoundPlaybackDone(short nPlayerIndex);
	public delegate void CallbackSoundPlaybackStatusChanged(short nPlayerIndex, int nStatus);
	public delegate void CallbackVuMeterValueChange(short nPlayerIndex, short nPeakLeft, short nPeakRight);
	public delegate void CallbackWaveformAnalyzerSelection(short nPlayerIndex, bool bSelectionAvailable, int nBeginPosInMs, int nEndPosInMs);
	public delegate void CallbackWaveformAnalyzerRange(short nPlayerIndex, int nBeginPosInMs, int nEndPosInMs);
	public delegate void CallbackWaveformAnalyzerWidth(short nPlayerIndex, int nWidthInMs, int nWidthInPixels);
	public delegate void CallbackWaveformAnalyzerMouseNotif(short nPlayerIndex, int nAction, int xPos, int yPos);
	public delegate void CallbackWaveformAnalyzerPaintDone(short nPlayerIndex, IntPtr hWnd);
	public delegate void CallbackWaveformAnalyzerLineMoved(short nPlayerIndex, short nUniqueId, int nPosInMs, bool bMovedByCode);
	public delegate void CallbackWaveformAnalyzerLineReached(short nPlayerIndex, short nUniqueId, int nPosInMs);
	public delegate void CallbackWaveformAnalyzerHorzLineMoved(short nPlayerIndex, short nUniqueId, int nStartPosInMs, int nEndPosInMs, bool bMovedByCode);
	public delegate void CallbackWaveformAnalyzerHorzLineReached(short nPlayerIndex, short nUniqueId, int nPosInMs);
	public delegate void CallbackWaveformAnalyzerHorzLineLeaved(short nPlayerIndex, short nUniqueId, int nPosInMs);
	public delegate void CallbackWaveformAnalyzerWaveRangeReached(short nPlayerIndex, short nUniqueId, int nPosInMs);
	public delegate void CallbackWaveformAnalyzerWaveRangeLeaved(short nPlayerIndex, short nUniqueId, int nPosInMs);
	public delegate void CallbackWaveformAnalyzerGraphicItemClick(short nPlayerIndex, short nUniqueId, int nButton, int xPos, int yPos);
	public delegate void CallbackWaveformAnalyzerGraphicItemDblClick(short nPlayerIndex, short nUniqueId, int nButton, int xPos, int yPos);
	public delegate void CallbackWaveformScrollerMouseNotif(short nPlayerIndex, int nAction, int xPos, int yPos);
	/// <summary>
	/// The manual-scroll position is a long, while the analyzer callbacks give positions as int. An
	/// int holds at most 2147483647 ms, about 596 hours.
	/// </summary>
	public delegate void CallbackWaveformScrollerManualScroll(short nPlayerIndex, long nNewPosInMs);
	#endregion

	#region event arguments
	public class WaveAnalyzerGraphItemClickEventArgs : EventArgs
	{
		/// <summary>
		/// These arguments carry more than CallbackWaveformAnalyzerGraphicItemClick passes:
		/// nGraphicItemType and nFlags are not in that delegate. nButton here is enumMouseButtons,
		/// where the delegate has an int.
		/// </summary>
		public enumMouseButtons				nButton;
		/// <summary>
		/// This is spelled nUniqueID here but nUniqueId in the delegates and in
		/// DownloaderEventArgs, so code copying between them must use each spelling.
		/// </summary>
		public short						nUniqueID;
		public enumGraphicItemType			nGraphicItemType;
		public uint							nFlags;
		public int							xPos;
		public int							yPos;
	}

	public class WaveAnalyzerSpectralViewDoneEventArgs : EventArgs
	{
		/// <summary>
		/// nResult is typed enumErrorCodes, while CallbackWaveAnalyzerSpectralViewDone gives an
		/// int. The cast keeps any value, so a code with no named member still arrives as its
		/// number.
		/// </summary>
		public enumErrorCodes				nResult;
	}

	/// <summary>Arguments of the downloader's session started, stopped and completed events.</summary>
	public class DownloaderEventArgs : EventArgs
	{
		/// <summary>
		/// This has the same int type as nUniqueId in CallbackForDownloaderEvents, so an id from
		/// that callback can be stored here without conversion.
		/// </summary>
		public int							nUniqueId;
	}
	#endregion
}
