/*
 * Hosts a non-visual recorder control that drives an external audio engine through the DJ wrapper.
 * Creating the window handle runs the engine's global start-up. InitRecorder or
 * InitRecordingSystem then registers one recorder with a linked player and sets up the helper
 * objects. Destroying the handle tears that down, but only when m_bInitialized is set. Most calls
 * address the recorder by m_nRecorderIndex or by that index plus 1000, and store the engine's
 * result in m_errorLast so LastError can report it. Encoder settings are kept in EncodeFormats and
 * reach the engine only when SendRecordingParameters copies them into descriptor structures.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using AdjMmsEngWrapper;

namespace AudioSoundRecorder
{
	/// <summary>
	/// Component for recording audio streams from capture sources.
	/// </summary>
	public partial class AudioSoundRecorder : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The control has no visible surface of its own. At design time it paints its bitmap and
		/// pins itself to 48x48 pixels, so it looks like an icon on the form; at run time it hides
		/// itself on its first paint.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) 
		{
			if (!DesignMode)
				Visible = false; // Because we draw the icon in OnPaint(), probably not the fastest way...
			// The bitmap is loaded from a resource embedded next to this type and disposed right
			// after drawing, so no GDI handle outlives the paint call.
			using (Bitmap myBitmap = new Bitmap(typeof(AudioSoundRecorder), "AudioSoundRecorder_big.bmp"))
				e.Graphics.DrawImage(myBitmap, 0, 0);
			// Calling SetBounds on every design-time paint snaps the control back to 48x48
			// whenever the designer resizes it.
			if (this.DesignMode)
				SetBounds(Location.X, Location.Y, 48, 48);
		}

		/// <summary>
		/// Runs the engine's process-level start-up once a real window exists, and records the
		/// handle that every later engine call uses as the owner window.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// Initialize the audio engine only at run time ! (when OnHandleCreated is called,
			// the DesignMode property is checked because when placing the component on the form,
			// and after selecting another component, a OnHandleCreated event is fired - if we do not
			// check that the DesignMode property is true, we will get a bug (blame it on this.Parent)
			if (!DesignMode)
			{
				// The global engine start-up calls run in this order, and each helper receives
				// this control before any recorder is created. Neither InitRecorder nor
				// InitRecordingSystem repeats these calls.
				DJ.GetInitInfo(0, "asrecnet");

				string strKey = "rum.st;Trum.st;";
				DJ.RecorderDotNetInit(strKey);
				DJ.EnableInternalEncoders(true);
				ASIO.Init(this);
				CoreAudioDevices.Init(this);
				WASAPI.Init(this);
				DisplayWaveformScroller.Init(this);
				DisplaySpectrumEnh.Init(this);
				ZIP.Init(this);
				Downloader.Init(this);
			}

			// The handle is cached so OnHandleDestroyed can still pass it to the engine after the
			// window is gone, and so the Init methods can hand it over as an integer.
			this.m_hCtrlHandle = this.Handle;
		}

		/// <summary>
		/// Teardown runs only if one of the Init methods succeeded. Clearing m_bInitialized first
		/// means a second destroy does nothing, and it lets a new Init run on a recreated handle.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (m_bInitialized)
			{
				m_bInitialized = false;
				// Steps run in reverse dependency order: stop the clock, drop the graphic bars
				// tied to this window, then the single player (count 1), then the recorder, and
				// finally the engine's global exit.
				DJ.StopRealTimeClock();
				DJ.GraphicBarsDestroyFromCtrl(m_hCtrlHandle);
				DJ.RemoveAllocatedPlayers(m_nPlayerIndex, 1);
				DJ.RemoveRecorder(m_nRecorderIndex);
				DJ.DotNetExit();
				m_errorLast = enumErrorCodes.ERR_NOERROR;
			}
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Packs a colour into the engine's integer layout, with red in the low byte, then green,
		/// then blue. For example R=0x12, G=0x34, B=0x56 gives 0x563412. An empty colour maps to
		/// -1, which the unpacking methods below treat as "no colour".
		/// </summary>
		internal int ColorToInt(Color color)
		{
			if (color.IsEmpty == true)
				return -1;
			else
				return (0 | color.R | ((color.G) << 8) | ((color.B) << 16));
		}
		/// <summary>
		/// Inverse of ColorToInt: -1 becomes Color.Empty, and any other value is unpacked as red,
		/// green and blue from its low three bytes with alpha fixed at 255. For example 0x563412
		/// gives R=0x12, G=0x34, B=0x56.
		/// </summary>
		internal void IntToColor(int color32, ref Color color)
		{
			if (color32 == -1)
			{
				color = Color.Empty;
				return;
			}
			color = Color.FromArgb(255,color32 & 0xFF, (color32 & 0xFF00) >>8, (color32 & 0xFF0000)>>16);
		}

		/// <summary>
		/// Splits a packed colour the same way as IntToColor. For -1 it returns false and leaves
		/// all three outputs at 0, so callers can tell "no colour" apart from black.
		/// </summary>
		internal bool GetRGB(int colorRGB, out int red, out int green, out int blue)
		{
			red = green = blue = 0;
			if (colorRGB == -1)
				return false;
			red = colorRGB & 0xFF;
			green = (colorRGB & 0xFF00)>>8;
			blue = (colorRGB & 0xFF0000)>>16;
			return true;
		}

		/// <summary>
		/// Only feedback types other than 0 and FBK_SPECTRUM need a target window. For those, a
		/// null handle or one that IsWindow rejects returns ERR_INVALID_WINDOW without calling the
		/// engine and without updating m_errorLast.
		/// </summary>
		internal enumErrorCodes CreateFeedback(enumFeedbacks nType, IntPtr hWndTarget)
		{
			if((nType != 0) && (nType != enumFeedbacks.FBK_SPECTRUM))
			{
				if(hWndTarget.ToInt32() == 0 || IsWindow(hWndTarget) == 0)
					return enumErrorCodes.ERR_INVALID_WINDOW;
			}

			// Feedback calls identify the recorder by its index plus 1000, narrowed to short. For
			// example recorder index 2 becomes id 1002.
			m_errorLast = (enumErrorCodes)DJ.CreateFeedback((short)(m_nRecorderIndex + 1000), (short)nType, hWndTarget);
			return m_errorLast;
		}

		/// <summary>
		/// Shows or hides a feedback already created for this recorder and records the engine's
		/// result as the last error.
		/// </summary>
		internal enumErrorCodes ShowFeedback(enumFeedbacks nType, bool bShow)
		{
			m_errorLast = (enumErrorCodes)DJ.ShowFeedback((short)(m_nRecorderIndex + 1000), (short)nType, bShow);
			return m_errorLast;
		}
	
		/// <summary>
		/// Moves an existing feedback of the given type to another target window using the same
		/// index-plus-1000 id; the window is not validated here.
		/// </summary>
		internal enumErrorCodes SetFeedbackHwnd(enumFeedbacks nType, IntPtr hWndTarget)
		{
			m_errorLast = (enumErrorCodes)DJ.SetFeedbackHwnd((short)(m_nRecorderIndex + 1000), (short)nType, hWndTarget);
			return m_errorLast;
		}

		/// <summary>
		/// Same window check as CreateFeedback, but it applies to the parent window that will hold
		/// a feedback placed at the given rectangle.
		/// </summary>
		internal enumErrorCodes CreateFeedbackEx(enumFeedbacks nType, IntPtr hWndParent, int nLeft, int nTop, int nWidth, int nHeight)
		{
			if((nType != 0) && (nType != enumFeedbacks.FBK_SPECTRUM))
			{
				if(hWndParent.ToInt32() == 0 || IsWindow(hWndParent) == 0)
					return enumErrorCodes.ERR_INVALID_WINDOW;
			}

			m_errorLast = (enumErrorCodes)DJ.CreateFeedbackEx((short)(m_nRecorderIndex+1000), 
				(short)nType, (int)hWndParent, nLeft, nTop, nWidth, nHeight);
			return m_errorLast;
		}

		/// <summary>
		/// Width and height are cast to uint, so a negative value reaches the engine as a very
		/// large size.
		/// </summary>
		internal enumErrorCodes ResizeFeedback(enumFeedbacks nType, int nWidth, int nHeight)
		{
			m_errorLast = (enumErrorCodes)DJ.ResizeFeedback((short)(m_nRecorderIndex+1000), 
				(short)nType, (uint)nWidth, (uint)nHeight);
			return m_errorLast;
		}

		/// <summary>
		/// These overloads fill the caller's descriptor from the engine's current settings for the
		/// matching feedback kind: VU meter, spectrum, oscilloscope or waveform. No error code is
		/// recorded.
		/// </summary>
		internal void GetConfigFeedback(ref VU_PARAMS_DESC config)
		{
			DJ.GetConfigVuMeter((short)(m_nRecorderIndex + 1000), config);
		}
		internal void GetConfigFeedback(ref SPECTR_PARAMS_DESC config)
		{
			DJ.GetConfigSpectrum((short)(m_nRecorderIndex + 1000), config);
		}
		internal void GetConfigFeedback(ref OSCILL_PARAMS_DESC config)
		{
			DJ.GetConfigOscilloscope((short)(m_nRecorderIndex + 1000), config);
		}
		internal void GetConfigFeedback(ref WAVEFORM_DISPLAY_DESC config)
		{
			DJ.GetConfigWaveform((short)(m_nRecorderIndex + 1000), config);
		}

		/// <summary>
		/// These overloads push a descriptor back to the engine for the matching feedback kind and
		/// record its result in m_errorLast.
		/// </summary>
		internal enumErrorCodes SetConfigFeedback(ref VU_PARAMS_DESC config)
		{
			m_errorLast = (enumErrorCodes)DJ.SetConfigVuMeter((short)(m_nRecorderIndex + 1000), config);
			return m_errorLast;
		}
		internal enumErrorCodes SetConfigFeedback(ref SPECTR_PARAMS_DESC config)
		{
			m_errorLast = (enumErrorCodes)DJ.SetConfigSpectrum((short)(m_nRecorderIndex + 1000), config);
			return m_errorLast;
		}
		internal enumErrorCodes SetConfigFeedback(ref OSCILL_PARAMS_DESC config)
		{
			m_errorLast = (enumErrorCodes)DJ.SetConfigOscilloscope((short)(m_nRecorderIndex + 1000), config);
			return m_errorLast;
		}
		internal enumErrorCodes SetConfigFeedback(ref WAVEFORM_DISPLAY_DESC config)
		{
			m_errorLast = (enumErrorCodes)DJ.SetConfigWaveform((short)(m_nRecorderIndex + 1000), config);
			return m_errorLast;
		}

		/// <summary>
		/// Copies every encoder setting held in EncodeFormats into the engine's descriptor
		/// structures, one call per group. Settings changed through the Encode* properties have no
		/// effect on the engine until this runs.
		/// </summary>
		internal void SendRecordingParameters()
		{
			// Encoding formats
			RECORDING_DESC recording = new RECORDING_DESC();
			recording.nEncodeFormatForCdRipping = (short)EncodeFormats.m_nForCdRipping;
			recording.nEncodeFormatForRecording = (short)EncodeFormats.m_nForRecording;
			recording.nEncodeWmaMode = (short)EncodeFormats.WMA.m_nEncodeMode;
			recording.nEncodeWmaVBRQuality = EncodeFormats.WMA.m_nQuality;
			recording.nEncodeWmaCBR = EncodeFormats.WMA.m_nCBR;
			recording.nEncodeOggMode = (short)EncodeFormats.OGG.m_nEncodeMode;
			recording.fEncodeOggQuality = EncodeFormats.OGG.m_fQuality;
			recording.nEncodeOggBitrate = EncodeFormats.OGG.m_nBitrate;
			recording.nEncodeOggResampleFreq = EncodeFormats.OGG.m_nResampleFrequency;
			// The descriptors carry booleans as 1 or 0, so each bool field is mapped explicitly.
			if(EncodeFormats.OGG.m_bDownmix)
				recording.bEncodeOggDownmix = 1;
			else
				recording.bEncodeOggDownmix = 0;
			recording.nEncodeMp3Mode = (short)EncodeFormats.MP3.m_nEncodeMode;
			recording.nEncodeMp3Presets = (short)EncodeFormats.MP3.m_nPreset;
			recording.nEncodeMp3ABR = EncodeFormats.MP3.m_nABR;
			recording.nEncodeMp3CBR = EncodeFormats.MP3.m_nCBR;
			if(EncodeFormats.MP3.m_bDownmix)
				recording.bEncodeMp3Downmix = 1;
			else
				recording.bEncodeMp3Downmix = 0;
			if(m_bCddbAddTagOnCdRipping) recording.bCddbAddTagOnCdRipping = 1; else recording.bCddbAddTagOnCdRipping = 0;
			recording.strEncodeOggCustomString = EncodeFormats.OGG.m_strCustomString;
			recording.strEncodeMp3CustomString = EncodeFormats.MP3.m_strCustomString;
			recording.nEncodeWmaProfile = EncodeFormats.WMA.m_nProfile;
			// The main descriptor and the format-specific descriptors below are addressed by the
			// plain recorder index. The encoding-mode, RAW and ACM calls further down use the
			// index plus 1000.
			DJ.SetRecordingParameters(m_nRecorderIndex, recording);

			RECORDING_AAC_DESC aac = new RECORDING_AAC_DESC();
			aac.nEncodeAacMode = (short)EncodeFormats.AAC.m_nEncodeMode;
			aac.fEncodeAacQuality = EncodeFormats.AAC.m_fQuality;
			if(EncodeFormats.AAC.m_bWrapInMP4)
				aac.bEncodeAacWrapMp4 = 1;
			else
				aac.bEncodeAacWrapMp4 = 0;
			aac.strEncodeAacCustomString = EncodeFormats.AAC.m_strCustomString;
			DJ.SetRecordingParametersAac(m_nRecorderIndex, aac);

			RECORDING_MP2_DESC mp2 = new RECORDING_MP2_DESC();
			mp2.nEncodeMp2Mode = (short)EncodeFormats.MP2.m_nEncodeMode;
			mp2.nEncodeMp2CBR = EncodeFormats.MP2.m_nCBR;
			if(EncodeFormats.MP2.m_bDownmix)
				mp2.bEncodeMp2Downmix = 1;
			else
				mp2.bEncodeMp2Downmix = 0;
			mp2.strEncodeMp2CustomString = EncodeFormats.MP2.m_strCustomString;
			DJ.SetRecordingParametersMp2(m_nRecorderIndex, mp2);

			RECORDING_OPUS_DESC opus = new RECORDING_OPUS_DESC();
			opus.nEncodeOpusMode = (short)EncodeFormats.OPUS.m_nEncodeMode;
			opus.nEncodeOpusBitrate = EncodeFormats.OPUS.m_nBitrate;
			opus.nEncodeOpusDownmixMode = (short)EncodeFormats.OPUS.m_nDownmixMode;
			opus.strEncodeOpusCustomString = EncodeFormats.OPUS.m_strCustomString;
			DJ.SetRecordingParametersOpus(m_nRecorderIndex, opus);

			RECORDING_AACP_DESC aacplus = new RECORDING_AACP_DESC();
			aacplus.nEncodeMode = (short)EncodeFormats.AACPlus.m_nEncodeMode;
			aacplus.nEncodeBitrate = EncodeFormats.AACPlus.m_nEncodeCBR;
			aacplus.strEncodeCustomString = EncodeFormats.AACPlus.m_strCustomString;
			DJ.SetRecordingParametersAacPlus(m_nRecorderIndex, aacplus);

			// Encoding modes
			ENCODING_MODES_DESC modes = new ENCODING_MODES_DESC();
			modes.nWavMode = (short)EncodeFormats.WAV.m_nEncodeMode;
			modes.nW64Mode = (short)EncodeFormats.W64.m_nEncodeMode;
			modes.nAIFFMode = (short)EncodeFormats.AIFF.m_nEncodeMode;
			modes.nAUMode = (short)EncodeFormats.AU.m_nEncodeMode;
			modes.nPAFMode = (short)EncodeFormats.PAF.m_nEncodeMode;
			modes.nSVXMode = (short)EncodeFormats.SVX.m_nEncodeMode;
			modes.nNISTMode = (short)EncodeFormats.NIST.m_nEncodeMode;
			modes.nVOCMode = (short)EncodeFormats.VOC.m_nEncodeMode;
			modes.nIRCAMMode = (short)EncodeFormats.IRCAM.m_nEncodeMode;
			modes.nPVFMode = (short)EncodeFormats.PVF.m_nEncodeMode;
			modes.nCAFMode = (short)EncodeFormats.CAF.m_nEncodeMode;
			modes.nRAWMode = (short)EncodeFormats.RAW.m_nEncodeMode;
			modes.nFLACMode = (short)EncodeFormats.FLAC.m_nEncodeMode;
			// Sets the sub-mode the engine uses for each uncompressed or lossless container
			// format.
			DJ.SetMiscEncodingModes((short)(m_nRecorderIndex+1000), modes);

			// Additional settings for RAW files
			short nMustConvert = 0;
			if(EncodeFormats.RAW.m_bUseBigEndian)
				nMustConvert = 1;
			DJ.SetRawEndianness((short)(m_nRecorderIndex+1000), nMustConvert);

			// ACM codec parameters
			switch(EncodeFormats.ACM.m_nEncodeMode)
			{
				case enumAcmEncodeModes.ACM_ENCODE_USE_CODEC_INDEX:
					DJ.SetCodecACM((short)(m_nRecorderIndex+1000), EncodeFormats.ACM.m_nCodecIndex, EncodeFormats.ACM.m_nCodecFormatIndex);
					break;
				case enumAcmEncodeModes.ACM_ENCODE_USE_WAV_FORMAT:
					DJ.SetCodecACM((short)(m_nRecorderIndex+1000), -2, -2);
					break;
			}
		}

		/// <summary>
		/// The picture path is first reduced to an ASCII-only form with CheckUnicodePathname before
		/// it is passed across to the engine.
		/// </summary>
		internal enumErrorCodes SetFeedbackBackPictureFromFile(enumFeedbacks nFeedbackType, string strPathname)
		{
			strPathname = CheckUnicodePathname(strPathname, false);
			m_errorLast = (enumErrorCodes)DJ.SetFeedbackBackPictureFromFile((short)(m_nRecorderIndex + 1000), 
				(short)nFeedbackType, strPathname);
			return m_errorLast;
		}

		/// <summary>
		/// The bitmap handle is narrowed to a 32-bit integer for the engine call.
		/// </summary>
		internal enumErrorCodes SetFeedbackBackPictureFromHandle(enumFeedbacks nFeedbackType, IntPtr hBitmap)
		{
			m_errorLast = (enumErrorCodes)DJ.SetFeedbackBackPictureFromHandle((short)(m_nRecorderIndex + 1000), 
				(short)nFeedbackType, hBitmap.ToInt32());
			return m_errorLast;
		}

		/// <summary>
		/// Detects non-ASCII characters by round-tripping the path through ASCII: any such
		/// character comes back as '?', so the strings differ. For example "C:\é.wav" round-trips
		/// to "C:\?.wav". An all-ASCII path is returned unchanged; otherwise the Win32 short (8.3)
		/// form is returned.
		/// </summary>
		internal string CheckUnicodePathname(string strPathname, bool bForSave)
		{
			string test = System.Text.ASCIIEncoding.ASCII.GetString(System.Text.ASCIIEncoding.ASCII.GetBytes(strPathname));
			if(test == strPathname)
				return strPathname;

			// A short path name can only be produced for a file that exists, so a path meant for
			// saving is first created as an empty file.
			if(bForSave)
			{
				// Create the file so that we can get its valid short path name
				if(System.IO.File.Exists(strPathname) == false)
					System.IO.File.Create(strPathname).Close();
			}
	
			// The buffer holds up to 255 characters, and its capacity is passed as the size limit
			// to GetShortPathName.
			System.Text.StringBuilder strBuffer = new System.Text.StringBuilder(255);
			GetShortPathName(strPathname, strBuffer, strBuffer.Capacity);
			return strBuffer.ToString();
		}

		#region Properties
		[Category("Behaviour"), Description("Information about the component"), 
			Editor(typeof(AboutBoxEditor), typeof(System.Drawing.Design.UITypeEditor)), 
			EditorBrowsable(EditorBrowsableState.Never)]
		public string About
		{
			get
			{
				return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).LegalCopyright;
			}
		}
		/// <summary>
		/// Holds the result of the most recent engine call made through this control. Some early
		/// returns, such as an invalid feedback window, do not update it.
		/// </summary>
		[Browsable(false)]
		public enumErrorCodes LastError
		{
			get
			{
				return m_errorLast;
			}
		}
		/// <summary>
		/// Queries the engine on every read rather than caching the recorder state.
		/// </summary>
		[Browsable(false)]
		public enumRecorderStates Status
		{
			get
			{
				return (enumRecorderStates)DJ.GetRecorderStatus(m_nRecorderIndex);
			}
		}
		/// <summary>
		/// The silence setters always store the value. They forward it to the engine only at run
		/// time, and InitRecorder and InitRecordingSystem replay the stored values, so settings
		/// made before initialization still take effect.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
		public bool DiscardSilence
		{
			get
			{
				return m_bDiscardSilence;
			}
			set
			{
				m_bDiscardSilence = value;
				if (!DesignMode)
					DJ.SetRecorderDiscardSilence(m_nRecorderIndex, m_bDiscardSilence);
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(0)]
		public short SilenceThreshold
		{
			get
			{
				return m_nSilenceThreshold;
			}
			set
			{
				m_nSilenceThreshold = value;
				if (!DesignMode)
                {
					DJ.SetRecorderSilenceThreshold(m_nRecorderIndex, m_nSilenceThreshold);
                }
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(10)]
		public int SilenceMinLength
		{
			get
			{
				return m_nSilenceMinLength;
			}
			set
			{
				m_nSilenceMinLength = value;
				if(!DesignMode)
					DJ.SetRecorderSilenceMinLength(m_nRecorderIndex, m_nSilenceMinLength);
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue("")]
		public string DiscardSilenceLogFile
		{
			get
			{
				return m_strDiscardSilenceLogFile;
			}
			set
			{
				m_strDiscardSilenceLogFile = value;
				if (!DesignMode)
					DJ.SetRecorderDiscardSilenceLogFile(m_nRecorderIndex, m_strDiscardSilenceLogFile);
			}
		}

		// Encoding formats and parameters
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public enumEncodingFormats EncodeFormatForRecording
		{
			get
			{
				return EncodeFormats.m_nForRecording;
			}
			set
			{
				EncodeFormats.m_nForRecording = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public enumEncodingFormats EncodeFormatForCdRipping
		{
			get
			{
				return EncodeFormats.m_nForCdRipping;
			}
			set
			{
				EncodeFormats.m_nForCdRipping = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public enumEncodingFormats EncodeFormatForExporting
		{
			get
			{
				return EncodeFormats.m_nForExporting;
			}
			set
			{
				EncodeFormats.m_nForExporting = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public enumWmaEncodeModes EncodeWmaMode
		{
			get
			{
				return EncodeFormats.WMA.m_nEncodeMode;
			}
			set
			{
				EncodeFormats.WMA.m_nEncodeMode = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int EncodeWmaVBRQuality
		{
			get
			{
				return EncodeFormats.WMA.m_nQuality;
			}
			set
			{
				EncodeFormats.WMA.m_nQuality = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int EncodeWmaCBR
		{
			get
			{
				return EncodeFormats.WMA.m_nCBR;
			}
			set
			{
				EncodeFormats.WMA.m_nCBR = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public enumOggEncodeModes EncodeOggMode
		{
			get
			{
				return EncodeFormats.OGG.m_nEncodeMode;
			}
			set
			{
				EncodeFormats.OGG.m_nEncodeMode = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public float EncodeOggQuality
		{
			get
			{
				return EncodeFormats.OGG.m_fQuality;
			}
			set
			{
				EncodeFormats.OGG.m_fQuality = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int EncodeOggBitrate
		{
			get
			{
				return EncodeFormats.OGG.m_nBitrate;
			}
			set
			{
				EncodeFormats.OGG.m_nBitrate = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int EncodeOggResampleFreq
		{
			get
			{
				return EncodeFormats.OGG.m_nResampleFrequency;
			}
			set
			{
				EncodeFormats.OGG.m_nResampleFrequency = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool EncodeOggDownmix
		{
			get
			{
				return EncodeFormats.OGG.m_bDownmix;
			}
			set
			{
				EncodeFormats.OGG.m_bDownmix = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string EncodeOggCustomString
		{
			get
			{
				return EncodeFormats.OGG.m_strCustomString;
			}
			set
			{
				EncodeFormats.OGG.m_strCustomString = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public enumMp3EncodeModes EncodeMp3Mode
		{
			get
			{
				return EncodeFormats.MP3.m_nEncodeMode;
			}
			set
			{
				EncodeFormats.MP3.m_nEncodeMode = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public enumMp3EncodePresets EncodeMp3Presets
		{
			get
			{
				return EncodeFormats.MP3.m_nPreset;
			}
			set
			{
				EncodeFormats.MP3.m_nPreset = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int EncodeMp3ABR
		{
			get
			{
				return EncodeFormats.MP3.m_nABR;
			}
			set
			{
				EncodeFormats.MP3.m_nABR = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int EncodeMp3CBR
		{
			get
			{
				return EncodeFormats.MP3.m_nCBR;
			}
			set
			{
				EncodeFormats.MP3.m_nCBR = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool EncodeMp3Downmix
		{
			get
			{
				return EncodeFormats.MP3.m_bDownmix;
			}
			set
			{
				EncodeFormats.MP3.m_bDownmix = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string EncodeMp3CustomString
		{
			get
			{
				return EncodeFormats.MP3.m_strCustomString;
			}
			set
			{
				EncodeFormats.MP3.m_strCustomString = value;
			}
		}

		/// <summary>
		/// Read by SendRecordingParameters, which passes it to the engine as 1 or 0 in the main
		/// recording descriptor.
		/// </summary>
		[Category("Behaviour"), Description("Automatically adds tag information to the file generated by a CD ripping session"), DefaultValue(false)]
		public bool CddbAddTagOnCdRipping
		{
			get
			{
				return m_bCddbAddTagOnCdRipping;
			}
			set
			{
				m_bCddbAddTagOnCdRipping = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public enumAacEncodeModes EncodeAacMode
		{
			get
			{
				return EncodeFormats.AAC.m_nEncodeMode;
			}
			set
			{
				EncodeFormats.AAC.m_nEncodeMode = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public float EncodeAacQuality
		{
			get
			{
				return EncodeFormats.AAC.m_fQuality;
			}
			set
			{
				EncodeFormats.AAC.m_fQuality = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool EncodeAacWrapInMP4
		{
			get
			{
				return EncodeFormats.AAC.m_bWrapInMP4;
			}
			set
			{
				EncodeFormats.AAC.m_bWrapInMP4 = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string EncodeAacCustomString
		{
			get
			{
				return EncodeFormats.AAC.m_strCustomString;
			}
			set
			{
				EncodeFormats.AAC.m_strCustomString = value;
			}
		}
		#endregion

		/// <summary>
		/// Opens the about box as a modal dialog and blocks until it is closed.
		/// </summary>
		public void AboutBox()
		{
			AboutBoxForm formAbout = new AboutBoxForm();
			formAbout.ShowDialog();
		}

		// Internal method
		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes InitRecorder()
		{
			return InitRecorder(-2, -1);
		}

		/// <summary>
		/// Registers one recorder and a linked player with the engine, then sets up the helper
		/// objects. It returns ERR_ALREADY_INITIALIZED if called twice. m_bInitialized is set only
		/// at the very end, so any failure leaves the control free for a retry.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes InitRecorder(short nInputDevice, short nInputChannel)
		{
			m_errorLast = enumErrorCodes.ERR_NOERROR;
			if (m_bInitialized)
			{
				m_errorLast = enumErrorCodes.ERR_ALREADY_INITIALIZED;
				return m_errorLast;
			}

			// Needs a parent window, because its handle is passed to the output initialisation.
			DJ.InitOutputsEx(this.Parent.Handle.ToInt32(), m_hCtrlHandle.ToInt32(), 5 * 100); // 5 seconds before timeout
			DJ.InitInputsEx(m_hCtrlHandle.ToInt32());

			// Open the specified input for visualization
			if (nInputDevice != -1 && nInputDevice != -2)
			if (DJ.CheckInput(nInputDevice) == false)	// See if it exists
				nInputDevice = -1;

			DJ.WaveformAnalyzerEnableSettings2();
			// A negative return is an error code; zero or above is the new recorder's index.
			short nErr = DJ.AddRecorder(m_hCtrlHandle, nInputDevice);
			if (nErr < 0)
			{
				m_errorLast = (enumErrorCodes)nErr;
				return m_errorLast;
			}
			else
				m_nRecorderIndex = nErr;

			// Channel handling runs only when an input device is in use. For -1 it reads a default
			// channel; otherwise it stores the requested channel as the default. If storing fails,
			// the recorder is removed again before returning the error.
			if(nInputDevice != -1)
			{
				// Find out what channel we should use
				if(nInputChannel == -1)
					nInputChannel = DJ.GetInputDeviceChannelDefault(0);
				else
				{	// Set the DJ compo registry with this new value
					nErr = DJ.SetInputDeviceChannelDefault(nInputDevice, nInputChannel);
					if (nErr != 0)
					{
						m_errorLast = (enumErrorCodes)nErr;
						DJ.RemoveRecorder(m_nRecorderIndex);
						return m_errorLast;
					}
				}
			}

			// Replays the silence settings stored by the property setters.
			DJ.SetRecorderDiscardSilence(m_nRecorderIndex, m_bDiscardSilence);
			DJ.SetRecorderDiscardSilenceLogFile(m_nRecorderIndex, m_strDiscardSilenceLogFile);
			DJ.SetRecorderSilenceThreshold(m_nRecorderIndex, m_nSilenceThreshold);
			DJ.SetRecorderSilenceMinLength(m_nRecorderIndex, m_nSilenceMinLength);
			// Creates the feedback of type -1 with no target window, before the helper objects
			// that work on this recorder are initialised.
			DJ.CreateFeedback((short)(m_nRecorderIndex+1000), -1, (System.IntPtr)0);
            DisplayVUMeter.Init(this);
            DisplaySpectrum.Init(this);
            DisplayOscilloscope.Init(this);
            DisplayWaveform.Init(this);
            AudioCompressionManager.Init(this);
            RecordedSound.Init(this);
            DisplayWaveformAnalyzer.Init(this);
            GraphicBarsManager.Init(this);
            CustomDSP.Init(this);
            EncodeFormats.Init(this);

			// Create our player, to be linked with our recorder
			nErr = DJ.AddPlayerForRecorder(m_hCtrlHandle, m_nRecorderIndex);
			if (nErr < 0)
			{
				m_errorLast = (enumErrorCodes)nErr;
				DJ.RemoveRecorder(m_nRecorderIndex);
				return m_errorLast;
			}
			else
				m_nPlayerIndex = nErr;

			DJ.LinkRecorderToPlayer(m_nRecorderIndex, m_nPlayerIndex);

			// Posts WM_USER + 10000 (0x0400 + 10000 = 11024) to this control's own window. It is
			// handled later by the message loop, not during this call.
			if(nInputDevice != -1)
				PostMessage(m_hCtrlHandle, 0x0400 + 10000, 0, 0);
			// Only this method creates the callback manager; InitRecordingSystem does not.
			DJ.CallbackManagerCreate(m_hCtrlHandle);
			m_bInitialized = true;
			return enumErrorCodes.ERR_NOERROR;
		}

		// Internal method
		public enumErrorCodes InitRecordingSystem()
		{
			m_errorLast = enumErrorCodes.ERR_NOERROR;
			if (m_bInitialized)
			{
				m_errorLast = enumErrorCodes.ERR_ALREADY_INITIALIZED;
				return m_errorLast;
			}

			DJ.InitOutputsEx(this.Parent.Handle.ToInt32(), m_hCtrlHandle.ToInt32(), 5 * 100); // 5 seconds before timeout
			DJ.InitInputsEx(m_hCtrlHandle.ToInt32());

			DJ.WaveformAnalyzerEnableSettings2();
			// Input device -1 is fixed here, so this path never opens a capture input for
			// visualization.
			short nErr = DJ.AddRecorder(m_hCtrlHandle, -1);
			if (nErr < 0)
			{
				m_errorLast = (enumErrorCodes)nErr;
				return m_errorLast;
			}
			else
				m_nRecorderIndex = nErr;

			DJ.SetRecorderDiscardSilence(m_nRecorderIndex, m_bDiscardSilence);
			DJ.SetRecorderDiscardSilenceLogFile(m_nRecorderIndex, m_strDiscardSilenceLogFile);
			DJ.SetRecorderSilenceThreshold(m_nRecorderIndex, m_nSilenceThreshold);
			DJ.SetRecorderSilenceMinLength(m_nRecorderIndex, m_nSilenceMinLength);
			// The same feedback and helper initialisation as in InitRecorder, run in the same
			// order, so both paths leave the helper objects ready.
			DJ.CreateFeedback((short)(m_nRecorderIndex+1000), -1, (System.IntPtr)0);
            DisplayVUMeter.Init(this);
            DisplaySpectrum.Init(this);
            DisplayOscilloscope.Init(this);
            DisplayWaveform.Init(this);
            AudioCompressionManager.Init(this);
            RecordedSound.Init(this);
            DisplayWaveformAnalyzer.Init(this);
            GraphicBarsManager.Init(this);
            CustomDSP.Init(this);
            EncodeFormats.Init(this);

			// Create our player, to be linked with our recorder
			nErr = DJ.AddPlayerForRecorder(m_hCtrlHandle, m_nRecorderIndex);
			// A player failure rolls back the recorder exactly as in InitRecorder.
			if (nErr < 0)
			{
				m_errorLast = (enumErrorCodes)nErr;
				DJ.RemoveRecorder(m_nRecorderIndex);
				return m_errorLast;
			}
			else
				m_nPlayerIndex = nErr;

			DJ.LinkRecorderToPlayer(m_nRecorderIndex, m_nPlayerIndex);

			// This path always posts the message, because its device value is -1 and the condition
			// used in InitRecorder does not apply.
			PostMessage(m_hCtrlHandle, 0x0400 + 10000, 0, 0);
			m_bInitialized = true;
			return enumErrorCodes.ERR_NOERROR;
		}
	}
}
