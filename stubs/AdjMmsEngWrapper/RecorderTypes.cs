// Stand-in for the native engine: the settings classes the recorder control fills and hands over (encoders, feedback displays).
namespace AdjMmsEngWrapper
{
	public class RECORDING_DESC
	{
		public short	nEncodeFormatForCdRipping;
		public short	nEncodeFormatForRecording;
		public short	nEncodeWmaMode;
		public int		nEncodeWmaVBRQuality;
		public int		nEncodeWmaCBR;
		public int		nEncodeWmaProfile;
		public short	nEncodeOggMode;
		public float	fEncodeOggQuality;
		public int		nEncodeOggBitrate;
		public int		nEncodeOggResampleFreq;
		public int		bEncodeOggDownmix;
		public string	strEncodeOggCustomString	= "";
		public short	nEncodeMp3Mode;
		public short	nEncodeMp3Presets;
		public int		nEncodeMp3ABR;
		public int		nEncodeMp3CBR;
		public int		bEncodeMp3Downmix;
		public string	strEncodeMp3CustomString	= "";
		public int		bCddbAddTagOnCdRipping;
	}

	public class RECORDING_AAC_DESC
	{
		public short	nEncodeAacMode;
		public float	fEncodeAacQuality;
		public int		bEncodeAacWrapMp4;
		public string	strEncodeAacCustomString	= "";
	}

	public class RECORDING_MP2_DESC
	{
		public short	nEncodeMp2Mode;
		public int		nEncodeMp2CBR;
		public int		bEncodeMp2Downmix;
		public string	strEncodeMp2CustomString	= "";
	}

	public class RECORDING_OPUS_DESC
	{
		public short	nEncodeOpusMode;
		public int		nEncodeOpusBitrate;
		public short	nEncodeOpusDownmixMode;
		public string	strEncodeOpusCustomString	= "";
	}

	public class RECORDING_AACP_DESC
	{
		public short	nEncodeMode;
		public int		nEncodeBitrate;
		public string	strEncodeCustomString		= "";
	}

	public class ENCODING_MODES_DESC
	{
		public short	nWavMode;
		public short	nW64Mode;
		public short	nAIFFMode;
		public short	nAUMode;
		public short	nPAFMode;
		public short	nSVXMode;
		public short	nNISTMode;
		public short	nVOCMode;
		public short	nIRCAMMode;
		public short	nPVFMode;
		public short	nCAFMode;
		public short	nRAWMode;
		public short	nFLACMode;
	}

	// The feedback displays' settings (colours as 0x00BBGGRR, -1 for none). The control passes
	// them through; SetConfig* keeps a copy and GetConfig* fills the caller's object from it.
	public class VU_PARAMS_DESC
	{
		public int		nColorBackground;
		public int		nColorLeft;
		public int		nColorRight;
		public short	bHorizontal;
	}

	public class SPECTR_PARAMS_DESC
	{
		public int		nColorBackground;
		public int		nColorBars;
		public short	nBarsCount;
		public short	nBarWidth;
	}

	public class OSCILL_PARAMS_DESC
	{
		public int		nColorBackground;
		public int		nColorLine;
		public short	nLineWidth;
	}

	public class WAVEFORM_DISPLAY_DESC
	{
		public int		nColorBackground;
		public int		nColorWave;
		public short	nResolution;
	}
}
