// Stand-in for the native engine: the waveform analyzer's settings classes the control fills and hands over (colours as 0x00BBGGRR, -1 for none; flags 1 or 0).
using System.Runtime.InteropServices;

namespace AdjMmsEngWrapper
{
	public class WAVEFORM_ANALYZER_SETTINGS_DLL
	{
		public short	bAppearance3d;
		public int		colorWaveLine;
		public int		colorWaveBackground;
		public int		colorWavePositionLine;
		public int		colorWavePlaybackLine;
		public int		colorRulersBackground;
		public int		colorRulersLines;
		public int		colorRulersText;
		public int		colorScrollbarsBackground;
		public int		colorScrollbarsThumb;
		public short	bRulerAmplitudeVisibleLeft;
		public short	bRulerAmplitudeVisibleRight;
		public short	bRulerTimeVisibleTop;
		public short	bRulerTimeVisibleBottom;
		public short	bScrollbarVisibleTop;
		public short	bScrollbarVisibleBottom;
		public int		nResolution;
		public float	fZoomFactor;
		public int		nStereoVisualizationMode;
		public int		nWavePositionLineType;
		public int		nWavePlaybackLineType;
		public short	bWavePlaybackLineVisible;
	}

	public class WAVEFORM_ANALYZER_SETTINGS_DLL_2
	{
		public short	bAppearance3d;
		public int		colorWaveLine;
		public int		colorWaveBackground;
		public int		colorWavePositionLine;
		public int		colorWavePlaybackLine;
		public int		colorRulersBackground;
		public int		colorRulersLines;
		public int		colorRulersText;
		public int		colorScrollbarsBackground;
		public int		colorScrollbarsThumb;
		public short	bRulerAmplitudeVisibleLeft;
		public short	bRulerAmplitudeVisibleRight;
		public short	bRulerTimeVisibleTop;
		public short	bRulerTimeVisibleBottom;
		public short	bScrollbarVisibleTop;
		public short	bScrollbarVisibleBottom;
		public int		nResolution;
		public float	fHorizontalZoomFactor;
		public int		nStereoVisualizationMode;
		public int		nWavePositionLineType;
		public int		nWavePlaybackLineType;
		public short	bWavePlaybackLineVisible;
		public float	fVerticalZoomFactor;
		public int		colorVolumeLevelLine;
		public int		colorTimeLine;
		public short	bUseHalfColorsForPeaks;
		public int		nScaleType;
		public short	bInvalidateAll;
	}

	public class WANALYZER_GENERAL_SETTINGS_DLL
	{
		public short	bAppearance3d;
		public int		nResolution;
		public float	fHorizontalZoomFactor;
		public float	fVerticalZoomFactor;
		public int		nPositionLineWidth;
		public int		nPositionLineDashStyle;
		public int		colorPositionLine;
		public int		nPositionLineHighCap;
		public int		nPositionLineLowCap;
		public int		nPositionLineDashCap;
		public int		nPositionLineTranspFactor;
		public short	bPlaybackLineVisible;
		public int		nPlaybackLineWidth;
		public int		nPlaybackLineDashStyle;
		public int		colorPlaybackLine;
		public int		nPlaybackLineHighCap;
		public int		nPlaybackLineLowCap;
		public int		nPlaybackLineDashCap;
		public int		nPlaybackLineTranspFactor;
		public short	bVerticalLinesOnTimeRuler;
		public short	bAutoRefresh;
	}

	public class WANALYZER_SCROLLBARS_SETTINGS_DLL
	{
		public int		nHeightInPixels;
		public int		nType;
		public int		nGraphicItemsMask;
		public short	bVisibleTop;
		public short	bVisibleBottom;
		public int		colorBackground;
		public int		colorThumb;
		public int		colorVisibleRange;
		public int		nVisibleRangeType;
		public int		nVisibleRangeTranspGlassFactor;
		public int		nVisibleRangeLinesWidth;
		public short	bEnabledDuringPlayback;
		public int		nTransparentGlassType;
		public int		nTransparentGlassPos3D;
		public short	bTransparentGlassInvert3D;
	}

	public class WANALYZER_RULERS_SETTINGS_DLL
	{
		public int		nAmplitudeScale;
		public short	bVisibleLeft;
		public short	bTicksLeft;
		public short	bVisibleRight;
		public short	bTicksRight;
		public short	bVisibleTop;
		public short	bTicksTop;
		public short	bVisibleBottom;
		public short	bTicksBottom;
		public int		colorBackground;
		public int		colorTicks;
		public int		colorText;
		public int		nTopRulerHeightInPix;
		public int		nBottomRulerHeightInPix;
		public int		nVertRulerWidthInPix;
		public float	fTimeTicksFrequencyInPix;
	}

	public class WANALYZER_WAVEFORM_SETTINGS_DLL
	{
		public int		nStereoVisualizationMode;
		public int		colorWaveLinePeak;
		public int		colorWaveLineCenter;
		public int		nWaveLineIntensityFactor;
		public int		colorWaveBackground;
		public short	bUseHalfColorsForPeaks;
		public short	nSelectionMode;
		public int		colorWaveLineSelPeak;
		public int		colorWaveLineSelCenter;
		public int		colorWaveSelBackground;
		public int		colorTransparentGlass;
		public int		nTransparentGlassFactor;
		public int		colorVolumeLevelLine;
		public int		colorTimeLine;
		public int		nTransparentGlassType;
		public int		nTransparentGlassPos3D;
		public short	bTransparentGlassInvert3D;
		public short	bDrawLinesOverWave;
	}

	public class WANALYZER_VERTICAL_LINE_DLL
	{
		public int		color;
		public int		nWidth;
		public int		nDashStyle;
		public int		nTranspFactor;
		public int		nHighCap;
		public int		nLowCap;
		public int		nDashCap;
	}

	public class WANALYZER_HORIZONTAL_LINE_DLL
	{
		public int		color;
		public int		nChannel;
		public int		nDashStyle;
		public int		nHeightInPix;
		public int		nTranspFactor;
		public int		nVertPosInPerc;
		public int		nLeftCap;
		public int		nRightCap;
		public int		nDashCap;
	}

	public class WANALYZER_WAVE_RANGE_DLL
	{
		public int		colorBack;
		public int		colorWaveLinePeak;
		public int		colorWaveLineCenter;
	}

	public class WANALYZER_BUDDY_PICTURE_DLL
	{
		public int		colorTransp;
		public int		nTranspFactor;
		public int		nAlignment;
		public int		nResizeWidth;
		public int		nResizeHeight;
		public short	bKeepVisible;
	}

	public class WANALYZER_BUDDY_TEXT_DLL
	{
		public int		colorText;
		public int		colorTextOutline;
		public int		nOutlineWidth;
		public int		nTranspFactor;
		public int		nAlignment;
		public short	bKeepVisible;
	}

	/// <summary>The LOGFONT fields without the face name, which travels as a separate string.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public class ADJ_LOGFONT_DLL
	{
		public int		lfHeight;
		public int		lfWidth;
		public int		lfEscapement;
		public int		lfOrientation;
		public int		lfWeight;
		public byte		lfItalic;
		public byte		lfUnderline;
		public byte		lfStrikeOut;
		public byte		lfCharSet;
		public byte		lfOutPrecision;
		public byte		lfClipPrecision;
		public byte		lfQuality;
		public byte		lfPitchAndFamily;
	}

	/// <summary>
	/// The stand-in's own LOGFONT with its face name, which Font.ToLogFont fills from the rulers font; kept
	/// under the ADJ_LOGFONT_DLL field names, with lfFaceName, as the rulers settings getter gives them back.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal class LOGFONT_FACE : ADJ_LOGFONT_DLL
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string	lfFaceName;
	}
}
