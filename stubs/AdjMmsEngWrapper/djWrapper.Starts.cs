// Stand-in for the native engine: the older (non-W) starts, which behave as their W twins, and the starts from an encrypted file, an editing session and a stream mixer.
using System;
using System.IO;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// The older forms: each is its W twin ////////////////////////////////
		public short RecorderStartW(short nRecorder, short nFormat, string strOutputPath) { return RecorderStart(nRecorder, nFormat, strOutputPath); }
		public short RecorderStartParamW(short nRecorder, int nFrequency, int nChannels, int nBits, string strOutputPath) { return RecorderStartParam(nRecorder, nFrequency, nChannels, nBits, strOutputPath); }

		public short RecorderStartFromAsioDevice(short nRecorder, int nNativeFormat, short nDevice, short nFirstChannel, short nDeviceChannels, string strOutputPath)
		{
			return RecorderStartFromAsioDeviceW(nRecorder, nNativeFormat, nDevice, nFirstChannel, nDeviceChannels, strOutputPath);
		}

		public short RecorderStartParamFromAsioDevice(short nRecorder, int nFrequency, int nChannels, int nFormat, short nDevice, short nFirstChannel, short nDeviceChannels, string strOutputPath)
		{
			return RecorderStartParamFromAsioDeviceW(nRecorder, nFrequency, nChannels, nFormat, nDevice, nFirstChannel, nDeviceChannels, strOutputPath);
		}

		public short RecorderStartFromClipboard(short nRecorder, short nFormat, string strOutputPath) { return RecorderStartFromClipboardW(nRecorder, nFormat, strOutputPath); }
		public short RecorderStartParamFromClipboard(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath) { return RecorderStartParamFromClipboardW(nRecorder, nFrequency, nChannels, nFormat, strOutputPath); }
		public short RecorderStartFromURL(short nRecorder, short nFormat, string strOutputPath, string strURL) { return RecorderStartFromURLW(nRecorder, nFormat, strOutputPath, strURL); }
		public short RecorderStartParamFromURL(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strURL) { return RecorderStartParamFromURLW(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, strURL); }
		public short RecorderStartFromYoutube(short nRecorder, short nFormat, string strOutputPath, string strVideoId) { return RecorderStartFromYoutubeW(nRecorder, nFormat, strOutputPath, strVideoId); }
		public short RecorderStartParamFromYoutube(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strVideoId) { return RecorderStartParamFromYoutubeW(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, strVideoId); }

		public short RecorderStartFromFileRaw(short nRecorder, short nFormat, string strOutputPath, string strInputPath, short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			return RecorderStartFromFileRawW(nRecorder, nFormat, strOutputPath, strInputPath, nEncodeMode, bIsBigEndian, nRawFrequency, nRawChannels);
		}

		public short RecorderStartParamFromFileRaw(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strInputPath,
			short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			return RecorderStartParamFromFileRawW(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, strInputPath, nEncodeMode, bIsBigEndian, nRawFrequency, nRawChannels);
		}

		public short RecorderStartFromMemoryRaw(short nRecorder, short nFormat, string strOutputPath, byte[] buffer, int nBufferLength, short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			return RecorderStartFromMemoryRawW(nRecorder, nFormat, strOutputPath, buffer, nBufferLength, nEncodeMode, bIsBigEndian, nRawFrequency, nRawChannels);
		}

		public short RecorderStartParamFromMemoryRaw(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, byte[] buffer, int nBufferLength,
			short nEncodeMode, bool bIsBigEndian, int nRawFrequency, int nRawChannels)
		{
			return RecorderStartParamFromMemoryRawW(nRecorder, nFrequency, nChannels, nFormat, strOutputPath, buffer, nBufferLength, nEncodeMode, bIsBigEndian, nRawFrequency, nRawChannels);
		}

		// Encrypted files ////////////////////////////////
		/// <summary>
		/// A file encrypted by RecorderEncryptFile is a finite source of the file's length (XOR keeps
		/// the size). That format carries no check of the key, so any key that could have encrypted a
		/// file (not empty) is accepted: a wrong key is not detected. ERR_GENERIC for an empty key.
		/// </summary>
		public short RecorderStartParamFromFileEncrypted(short nRecorder, int nFrequency, int nChannels, int nFormat, string strOutputPath, string strInputPath, string strKey)
		{
			if (Rec(nRecorder) == null)
				return Result(ERR_INVALID_INDEX);
			if (!File.Exists(strInputPath))
				return Result(ERR_FILE_NOT_FOUND);
			if (string.IsNullOrEmpty(strKey))
				return Result(ERR_GENERIC);
			return StartFinite(nRecorder, strOutputPath, strInputPath, SoundLengthMs(strInputPath), nFrequency, nChannels);
		}

		public short RecorderStartFromFileEncrypted(short nRecorder, short nFormat, string strOutputPath, string strInputPath, string strKey)
		{
			return StartWithFormat(nRecorder, nFormat, (nFrequency, nChannels) =>
				RecorderStartParamFromFileEncrypted(nRecorder, nFrequency, nChannels, -1, strOutputPath, strInputPath, strKey));
		}

		// Live sources: recording until RecorderStop ////////////////////////////////
		/// <summary>
		/// The stand-in holds no editing sessions: the sound of another control's session (given by its
		/// window handle) is a live source named after the handle; ERR_INVALID_INDEX for a zero handle.
		/// </summary>
		public short RecorderStartFromEditingSession(short nRecorder, int hWndEditor, string strOutputPath)
		{
			if (hWndEditor == 0)
				return Result(ERR_INVALID_INDEX);
			Recorder rec;
			return BeginStart(nRecorder, strOutputPath, "Editing session 0x" + hWndEditor.ToString("X"), hWndEditor, 0, 0, out rec);
		}

		/// <summary>A stream mixer is one of the stand-in's mixers, by index (as the WASAPI mixer start records it).</summary>
		public short RecorderStartFromStreamMixer(short nRecorder, short nStreamMixer, string strOutputPath)
		{
			if (nStreamMixer < 0 || nStreamMixer >= MixerNames.Length)
				return Result(ERR_INVALID_INDEX);
			Recorder rec;
			return BeginStart(nRecorder, strOutputPath, MixerNames[nStreamMixer], nStreamMixer, 0, 0, out rec);
		}
	}
}
