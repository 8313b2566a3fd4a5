// The control's sub-objects (displays, managers, encoding formats), each tied to its recorder by Init.
using System;

namespace AudioSoundRecorder
{
	/// <summary>
	/// Base of the sub-objects: Init, called when the recorder starts, keeps the recorder that every
	/// member works through, as WaveformAnalyzer does.
	/// </summary>
	public abstract class RecorderSubObject
	{
		/// <summary>
		/// Only Init sets this, so it stays null until the recorder has bound the object. Any
		/// member that reaches the engine through it, such as every RecordedSoundMan method, throws
		/// NullReferenceException if called before then.
		/// </summary>
		internal AudioSoundRecorder			m_recorder;

		/// <summary>
		/// Only code in this assembly can call this, because it is internal. Calling it again
		/// replaces the recorder, and the object then works on the new recorder's engine and index.
		/// </summary>
		internal void Init(AudioSoundRecorder sender)
		{
			m_recorder = sender;
		}
	}

	#region displays
	public class VUMeter : RecorderSubObject
	{
	}

	public class Spectrum : RecorderSubObject
	{
	}

	public class SpectrumEnh : RecorderSubObject
	{
	}

	public class Oscilloscope : RecorderSubObject
	{
	}

	public class Waveform : RecorderSubObject
	{
	}

	public class WaveformScroller : RecorderSubObject
	{
	}
	#endregion

	#region managers
	/// <summary>The sound just recorded to memory: its playback, saving and memory, in the engine for this recorder.</summary>
	public class RecordedSoundMan : RecorderSubObject
	{
		/// <summary>
		/// Every method here forwards to m_recorder.DJ with m_nRecorderIndex, so it acts on the
		/// sound of the recorder this object is bound to. The engine's int result is cast to
		/// enumErrorCodes unchanged, so a code with no named member, such as -3, still comes back
		/// as its number.
		/// </summary>
		public enumErrorCodes Play()
		{
			return (enumErrorCodes)m_recorder.DJ.RecordedSoundPlay(m_recorder.m_nRecorderIndex);
		}

		public enumErrorCodes Pause()
		{
			return (enumErrorCodes)m_recorder.DJ.RecordedSoundPause(m_recorder.m_nRecorderIndex);
		}

		public enumErrorCodes Resume()
		{
			return (enumErrorCodes)m_recorder.DJ.RecordedSoundResume(m_recorder.m_nRecorderIndex);
		}

		public enumErrorCodes Stop()
		{
			return (enumErrorCodes)m_recorder.DJ.RecordedSoundStop(m_recorder.m_nRecorderIndex);
		}

		/// <summary>
		/// The path goes to the engine exactly as given. Whether it worked shows only in the
		/// returned code.
		/// </summary>
		public enumErrorCodes SaveToDisk(string strPathname)
		{
			return (enumErrorCodes)m_recorder.DJ.RecordedSoundSaveToDisk(m_recorder.m_nRecorderIndex, strPathname);
		}

		public enumErrorCodes FreeMemory()
		{
			return (enumErrorCodes)m_recorder.DJ.RecordedSoundFreeMemory(m_recorder.m_nRecorderIndex);
		}

		/// <summary>
		/// Unlike the methods above, the pointer and the size come back raw, with no error code.
		/// They are read by two separate engine calls, each giving the value at the moment of its
		/// call.
		/// </summary>
		public IntPtr GetMemoryPtr()
		{
			return m_recorder.DJ.RecordedSoundGetMemoryPtr(m_recorder.m_nRecorderIndex);
		}

		public long GetMemorySize()
		{
			return m_recorder.DJ.RecordedSoundGetMemorySize(m_recorder.m_nRecorderIndex);
		}
	}

	public class AudioComprMan : RecorderSubObject
	{
	}

	public class GraphicBarsMan : RecorderSubObject
	{
	}

	public class CustomDSPs : RecorderSubObject
	{
	}

	public class ASIOMan : RecorderSubObject
	{
	}

	public class CoreAudioDevicesMan : RecorderSubObject
	{
	}

	public class WASAPIMan : RecorderSubObject
	{
	}

	public class ZipMan : RecorderSubObject
	{
	}

	public class DownloaderRec : RecorderSubObject
	{
	}
	#endregion

	#region encoding formats
	/// <summary>
	/// The encoding formats and their settings, sent to the engine before each session starts
	/// (SendRecordingParameters). Defaults: WAV, the input's native format, the first supported
	/// format index, 44100 Hz stereo when resampling.
	/// </summary>
	public class EncodeFormatsMan : RecorderSubObject
	{
		/// <summary>
		/// The three choices are separate fields, so recording, CD ripping and exporting can each
		/// use a different format. enumEncodingFormats names no members, so each field starts at 0
		/// and any other value is set by cast.
		/// </summary>
		public enumEncodingFormats			m_nForRecording;
		public enumEncodingFormats			m_nForCdRipping;
		public enumEncodingFormats			m_nForExporting;
		/// <summary>
		/// These four fields act as one setting. The mode decides whether the index in
		/// m_nResampleNativeFormat is read or the custom frequency and channel pair, so changing
		/// the side not in use has no effect until the mode changes.
		/// </summary>
		public enumResampleModes			m_nResampleMode			= enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT;
		public short						m_nResampleNativeFormat	= 0;
		public int							m_nResampleCustomFrequency	= 44100;
		public int							m_nResampleCustomChannels	= 2;

		/// <summary>
		/// Each format's settings live in their own object, created with the manager. Changing
		/// m_nForRecording to another format therefore keeps, for example, MP3's values for later.
		/// </summary>
		public Mp3Settings					MP3		= new Mp3Settings();
		public Mp2Settings					MP2		= new Mp2Settings();
		public OggSettings					OGG		= new OggSettings();
		public AacSettings					AAC		= new AacSettings();
		public AacPlusSettings				AACPlus	= new AacPlusSettings();
		public OpusSettings					OPUS	= new OpusSettings();
		public WmaSettings					WMA		= new WmaSettings();
		public AcmSettings					ACM		= new AcmSettings();
		public RawSettings					RAW		= new RawSettings();
		/// <summary>
		/// WAV through FLAC each get a separate ModeSettings instance, so setting WAV.m_nEncodeMode
		/// leaves W64 and the others at their own values.
		/// </summary>
		public ModeSettings					WAV		= new ModeSettings();
		public ModeSettings					W64		= new ModeSettings();
		public ModeSettings					AIFF	= new ModeSettings();
		public ModeSettings					AU		= new ModeSettings();
		public ModeSettings					PAF		= new ModeSettings();
		public ModeSettings					SVX		= new ModeSettings();
		public ModeSettings					NIST	= new ModeSettings();
		public ModeSettings					VOC		= new ModeSettings();
		public ModeSettings					IRCAM	= new ModeSettings();
		public ModeSettings					PVF		= new ModeSettings();
		public ModeSettings					CAF		= new ModeSettings();
		public ModeSettings					FLAC	= new ModeSettings();

		public class Mp3Settings
		{
			public enumMp3EncodeModes		m_nEncodeMode;
			public enumMp3EncodePresets		m_nPreset;
			/// <summary>
			/// m_nABR and m_nCBR are separate fields, each starting at 128. Changing m_nEncodeMode
			/// leaves both values in place.
			/// </summary>
			public int						m_nABR				= 128;
			public int						m_nCBR				= 128;
			public bool						m_bDownmix;
			/// <summary>
			/// This starts as an empty string rather than null, as in the other settings classes
			/// here, so readers get a string unless a caller stores null.
			/// </summary>
			public string					m_strCustomString	= "";
		}

		public class Mp2Settings
		{
			public int						m_nEncodeMode;
			public int						m_nCBR				= 128;
			public bool						m_bDownmix;
			public string					m_strCustomString	= "";
		}

		public class OggSettings
		{
			public enumOggEncodeModes		m_nEncodeMode;
			public float					m_fQuality;
			public int						m_nBitrate			= 128;
			/// <summary>0 keeps the source frequency.</summary>
			public int						m_nResampleFrequency;
			public bool						m_bDownmix;
			public string					m_strCustomString	= "";
		}

		public class AacSettings
		{
			public enumAacEncodeModes		m_nEncodeMode;
			public float					m_fQuality;
			public bool						m_bWrapInMP4;
			public string					m_strCustomString	= "";
		}

		public class AacPlusSettings
		{
			public int						m_nEncodeMode;
			public int						m_nEncodeCBR		= 64;
			public string					m_strCustomString	= "";
		}

		public class OpusSettings
		{
			public int						m_nEncodeMode;
			public int						m_nBitrate			= 64;
			public int						m_nDownmixMode;
			public string					m_strCustomString	= "";
		}

		public class WmaSettings
		{
			public enumWmaEncodeModes		m_nEncodeMode;
			public int						m_nQuality;
			public int						m_nCBR				= 128;
			public int						m_nProfile;
		}

		public class AcmSettings
		{
			/// <summary>
			/// The two indexes below are read only in ACM_ENCODE_USE_CODEC_INDEX mode. With this
			/// default of ACM_ENCODE_USE_WAV_FORMAT, both stay at 0 and do not matter.
			/// </summary>
			public enumAcmEncodeModes		m_nEncodeMode		= enumAcmEncodeModes.ACM_ENCODE_USE_WAV_FORMAT;
			public short					m_nCodecIndex;
			public short					m_nCodecFormatIndex;
		}

		/// <summary>Formats with only an encode mode; 0 is the format's default mode.</summary>
		public class ModeSettings
		{
			public int						m_nEncodeMode;
		}

		public class RawSettings : ModeSettings
		{
			/// <summary>
			/// This is false by default. It exists only on RAW, since RawSettings is the only
			/// subclass of ModeSettings.
			/// </summary>
			public bool						m_bUseBigEndian;
		}
	}
	#endregion
}
