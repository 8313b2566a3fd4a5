// Stand-in for the native engine: a recording's output files (WAV chunks, switched files), its session's encryption and tags, and the FTP upload.
using System;
using System.Collections.Generic;
using System.IO;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// The tag types TagInfoAddToRecSession adds, in the order of its parameters.
		internal static readonly string[]	RecSessionTagTypes	= { "Author", "Title", "Album", "Year" };

		// The upload sends the file in blocks of this size, reporting its percentage after each.
		internal const int					UploadBlockBytes	= 4096;
		internal const int					UM_SET_LAST_ERROR	= 1141;
		internal const int					UM_CONNECTION_STARTED	= 1197;
		internal const int					UM_CONNECTION_DONE	= 1198;
		internal const int					UM_SOUND_UPLOAD_STARTED	= 1199;
		internal const int					UM_SOUND_UPLOAD_PERC	= 1200;
		internal const int					UM_SOUND_UPLOAD_DONE	= 1201;
		internal const int					UM_WAV_CHUNK_SAVED	= 1229;
		internal const int					UM_REC_OUTPUT_FILE_SWITCH	= 1257;

		internal partial class Recorder
		{
			// WAV chunks: while on, a recording is saved in chunks of nChunkMs into strChunkFolder, named from strChunkPrefix.
			public bool						bWavChunks;
			public int						nChunkMs, nChunksSaved;
			public string					strChunkFolder	= "", strChunkPrefix	= "";
			// The files this recording was switched away from (the file id is the position), and its size at the last switch.
			public readonly List<SwitchedFile>	switchedFiles	= new List<SwitchedFile>();
			public long						nSwitchedAtBytes;
			// The encryption asked for the current session: its output file, its key (kept as given), and whether the contents are freed.
			public string					strEncryptPath	= "", strEncryptKey	= "";
			public bool						bEncryptFreeContents;
			// Tags (type, value) added for the next recording, and those of the recording started last.
			public List<KeyValuePair<string, string>>	tagsNext	= new List<KeyValuePair<string, string>>();
			public List<KeyValuePair<string, string>>	tagsSession	= new List<KeyValuePair<string, string>>();
			// The last upload asked for: the local file and where it goes (ftp://host:port/directory/filename, passive or not).
			public string					strUploadFile	= "", strUploadTarget	= "";
			public bool						bUploadPassive;
		}

		internal class SwitchedFile
		{
			public string					strPath;
			public long						nSize, nDurationMs;
		}

		/// <summary>A recording begins (called by BeginStart): it has no switched files yet and the tags added for it become its own.</summary>
		internal static void SessionBegins(Recorder rec)
		{
			rec.switchedFiles.Clear();
			rec.nChunksSaved = 0;
			rec.nSwitchedAtMs = rec.nSwitchedAtBytes = 0;
			rec.tagsSession = rec.tagsNext;
			rec.tagsNext = new List<KeyValuePair<string, string>>();
		}

		/// <summary>
		/// While WAV chunks are on, each chunk whose length has passed on the clock is reported saved,
		/// numbered from 1; at the end of the recording (bEnd) the last, shorter chunk too.
		/// </summary>
		internal void ReportChunks(short nRecorder, Recorder rec, bool bEnd)
		{
			if (!rec.bWavChunks)
				return;
			long nChunks = (rec.DurationMs + (bEnd ? rec.nChunkMs - 1 : 0)) / rec.nChunkMs;
			while (rec.nChunksSaved < nChunks)
				PostAndCall(rec, nRecorder, UM_WAV_CHUNK_SAVED, nRecorder, ++rec.nChunksSaved);
		}

		public short SplitWavRecordingEnable(short nRecorder, bool bEnable, int nChunkDurationInMs, string strChunkOutputPath, string strChunkFilenamePrefix)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				if (bEnable && nChunkDurationInMs <= 0)
					return ERR_GENERIC;
				if (bEnable && !Directory.Exists(strChunkOutputPath))
					return ERR_FILE_NOT_FOUND;
				rec.bWavChunks = bEnable;
				if (bEnable)
				{
					rec.nChunkMs = nChunkDurationInMs;
					rec.strChunkFolder = strChunkOutputPath;
					rec.strChunkPrefix = strChunkFilenamePrefix ?? "";
				}
				return ERR_NOERROR;
			});
		}

		// Switching output files ////////////////////////////////
		/// <summary>
		/// The running recording goes on into strNewPath: each file it leaves (both of a split
		/// recording) joins the switched files with the size and duration recorded since the last
		/// switch, and UM_REC_OUTPUT_FILE_SWITCH reports its file id.
		/// </summary>
		private short SwitchOutput(short nRecorder, string strNewPath)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				if (rec.nStatus == 0)
					return ERR_NOT_AVAILABLE;
				long nMs = rec.DurationMs, nBytes = rec.SizeBytes;
				string[] paths = rec.strOutputPath.Split(new[] { "|@#|" }, StringSplitOptions.None);
				foreach (string strPath in paths)
				{
					rec.switchedFiles.Add(new SwitchedFile { strPath = strPath, nSize = (nBytes - rec.nSwitchedAtBytes) / paths.Length, nDurationMs = nMs - rec.nSwitchedAtMs });
					PostAndCall(rec, nRecorder, UM_REC_OUTPUT_FILE_SWITCH, nRecorder, rec.switchedFiles.Count - 1);
				}
				rec.nSwitchedAtMs = nMs;
				rec.nSwitchedAtBytes = nBytes;
				rec.strOutputPath = strNewPath;
				return ERR_NOERROR;
			});
		}

		public short SwitchOutputFile(short nRecorder, string strOutputPath)
		{
			return string.IsNullOrEmpty(strOutputPath) ? Result(ERR_GENERIC) : SwitchOutput(nRecorder, strOutputPath);
		}

		public short SwitchOutputFileEx(short nRecorder, string strOutputPath, bool bResetEncoderCmdLine)
		{
			return SwitchOutputFile(nRecorder, strOutputPath);
		}

		public short SwitchOutputFileSplit(short nRecorder, string strOutputPathLeft, string strOutputPathRight)
		{
			if (string.IsNullOrEmpty(strOutputPathLeft) || string.IsNullOrEmpty(strOutputPathRight))
				return Result(ERR_GENERIC);
			return SwitchOutput(nRecorder, strOutputPathLeft + "|@#|" + strOutputPathRight);
		}

		public int SwitchedOutputFileGetCount(short nRecorder)
		{
			int nCount = ERR_INVALID_INDEX;
			WithRecNotPlayer(nRecorder, rec =>
			{
				nCount = rec.switchedFiles.Count;
				return ERR_NOERROR;
			});
			return nCount;
		}

		/// <summary>What get gives for a switched file, or a negative error code for an index outside the recorders or files.</summary>
		private long SwitchedFileGet(short nRecorder, int nFileId, Func<SwitchedFile, long> get)
		{
			long nValue = ERR_INVALID_INDEX;
			WithRecNotPlayer(nRecorder, rec =>
			{
				if (nFileId < 0 || nFileId >= rec.switchedFiles.Count)
					return ERR_INVALID_INDEX;
				nValue = get(rec.switchedFiles[nFileId]);
				return ERR_NOERROR;
			});
			return nValue;
		}

		public short SwitchedOutputFileGetPathname(short nRecorder, int nFileId, char[] buffer, int nBufferLength)
		{
			WriteText(buffer, "");
			return (short)SwitchedFileGet(nRecorder, nFileId, file =>
			{
				WriteText(buffer, file.strPath);
				return ERR_NOERROR;
			});
		}

		public int SwitchedOutputFileGetSize(short nRecorder, int nFileId)
		{
			return (int)SwitchedFileGet(nRecorder, nFileId, file => file.nSize);
		}

		public int SwitchedOutputFileGetDuration(short nRecorder, int nFileId)
		{
			return (int)SwitchedFileGet(nRecorder, nFileId, file => file.nDurationMs);
		}

		// Session extras ////////////////////////////////
		public short RecorderEncryptCurrentSession(short nRecorder, string strOutputPath, string strKey, bool bFreeContents)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				if (string.IsNullOrEmpty(strOutputPath) || string.IsNullOrEmpty(strKey))
					return ERR_GENERIC;
				rec.strEncryptPath = strOutputPath;
				rec.strEncryptKey = strKey;
				rec.bEncryptFreeContents = bFreeContents;
				return ERR_NOERROR;
			});
		}

		public short TagInfoAddToRecSession(short nRecorder, string strAuthor, string strTitle, string strAlbum, string strYear)
		{
			string[] values = { strAuthor, strTitle, strAlbum, strYear };
			return WithRecNotPlayer(nRecorder, rec =>
			{
				for (int i = 0; i < values.Length; i++)
					if (!string.IsNullOrEmpty(values[i]))
						rec.tagsNext.Add(new KeyValuePair<string, string>(RecSessionTagTypes[i], values[i]));
				return ERR_NOERROR;
			});
		}

		// Upload ////////////////////////////////
		/// <summary>
		/// Uploads an existing local file with .NET's FTP client to ftp://host:port/directory/filename
		/// (passive or not, with the credentials given), on a thread of its own (which posts the
		/// messages and calls the callbacks after the first): the call returns at once, the upload is
		/// reported started, its connection started and done (connected once the
		/// server has taken the login and the transfer), its percentage after each block sent, and its
		/// end with its result. No connection (nothing listens, the host is not found, a time-out)
		/// gives ERR_NOT_AVAILABLE; a refusal by the server (the login, the directory, the transfer) or
		/// a failure once connected gives ERR_GENERIC. A connection that fails sets its error as the
		/// control's last error first (UM_SET_LAST_ERROR), as ConnectionToUrlDone reads it.
		/// </summary>
		public short RequestUploadFileToFTP(short nRecorder, string strInputPathname, string strHost, string strUsername, string strPassword, int nPort, bool bPassiveMode, string strDirectory, string strFilename)
		{
			return WithRecNotPlayer(nRecorder, rec =>
			{
				if (!File.Exists(strInputPathname))
					return ERR_FILE_NOT_FOUND;
				string strDir = (strDirectory ?? "").Trim('/');
				string strTarget = string.Format("ftp://{0}:{1}/{2}{3}", strHost, nPort, strDir.Length > 0 ? strDir + "/" : "", strFilename);
				rec.strUploadFile = strInputPathname;
				rec.strUploadTarget = strTarget;
				rec.bUploadPassive = bPassiveMode;
				PostAndCall(rec, nRecorder, UM_SOUND_UPLOAD_STARTED, nRecorder, 0);
				new System.Threading.Thread(() =>
				{
					short nResult = ERR_NOERROR;
					bool bConnected = false;
					PostAndCall(rec, nRecorder, UM_CONNECTION_STARTED, nRecorder, 0);
					try
					{
						System.Net.FtpWebRequest request = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(strTarget);
						request.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
						request.UsePassive = bPassiveMode;
						request.Credentials = new System.Net.NetworkCredential(strUsername, strPassword);
						using (Stream upload = request.GetRequestStream())
						using (FileStream file = File.OpenRead(strInputPathname))
						{
							bConnected = true;
							PostAndCall(rec, nRecorder, UM_CONNECTION_DONE, nRecorder, 1);
							byte[] block = new byte[UploadBlockBytes];
							for (int nRead; (nRead = file.Read(block, 0, block.Length)) > 0; )
							{
								upload.Write(block, 0, nRead);
								PostAndCall(rec, nRecorder, UM_SOUND_UPLOAD_PERC, nRecorder, (int)(file.Position * 100 / file.Length));
							}
						}
						request.GetResponse().Close();
					}
					catch (Exception e) when (e is System.Net.WebException || e is IOException || e is UnauthorizedAccessException || e is UriFormatException)
					{
						System.Net.WebException web = e as System.Net.WebException;
						nResult = bConnected || (web != null && web.Status == System.Net.WebExceptionStatus.ProtocolError) ? ERR_GENERIC : ERR_NOT_AVAILABLE;
						if (!bConnected)
						{
							Post(rec, UM_SET_LAST_ERROR, nRecorder, nResult);
							PostAndCall(rec, nRecorder, UM_CONNECTION_DONE, nRecorder, 0);
						}
					}
					PostAndCall(rec, nRecorder, UM_SOUND_UPLOAD_DONE, nRecorder, nResult);
				}) { IsBackground = true }.Start();
				return ERR_NOERROR;
			});
		}
	}
}
