// Stand-in for the native engine: the CD drive (its disc, status and ripping), its CDDB and covers.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// The drive's statuses (GetCdStatus, UM_CD_PLAYER_STATUS_CHANGED) and the actions of PerformActionOnCd.
		internal const short				CD_STATUS_STOPPED	= 0;
		internal const short				CD_STATUS_PLAYING	= 1;
		internal const short				CD_STATUS_PAUSED	= 2;
		internal const short				CD_STATUS_OPEN		= 3;
		internal const short				CD_ACTION_PLAY		= 0;	// plays, or resumes when paused
		internal const short				CD_ACTION_STOP		= 1;
		internal const short				CD_ACTION_PAUSE		= 2;
		internal const short				CD_ACTION_EJECT		= 3;
		internal const short				CD_ACTION_CLOSE		= 4;	// closes the tray on the drive's disc
		// GetCdIdentificationDotNet: 0 the disc id, 1 the table of contents, 2, 3, 4 the cover URLs (small, medium, large).
		internal static readonly string[]	CdCoverSizeNames	= { "small", "medium", "large" };
		// The cover files are blank square bitmaps with sides of these pixels (small, medium, large).
		internal static readonly int[]		CdCoverSizePixels	= { 75, 150, 300 };
		// The stand-in drive reads 200 times faster than the audio plays: the 185 s track rips in 0.925 s.
		internal const int					CdReadSpeed			= 200;

		// The stand-in's CDDB: a fixed list of servers, all on this machine, and the one disc it
		// knows, filed under the id that CdDiscId derives from the stand-in disc's table of contents.
		// Album info (enumCddbAlbumInfo): 0 title, 1 artist, 2 year, 3 genre.
		internal static readonly string[]	CddbServers			= { "localhost:8880 Stand-in CDDB service", "localhost:8881 Stand-in CDDB mirror" };
		internal const string				CddbDiscId			= "21027403";
		internal static readonly string[]	CddbAlbumInfo		= { "Stand-in Sessions", "The Stand-in Ensemble", "2024", "Instrumental" };
		internal static readonly string[]	CddbTrackTitles		= { "Opening Signal", "Quiet Channel", "Closing Tone" };

		internal const int					UM_CD_PLAYER_STATUS_CHANGED	= 1155;
		internal const int					UM_CD_RIPPING_START	= 1159;
		internal const int					UM_CD_RIPPING_PERC	= 1160;
		internal const int					UM_CD_RIPPING_STOP	= 1161;
		internal const int					UM_CDDB_SERVERS_AVAIL	= 1167;
		internal const int					UM_CDDB_ALBUM_INFO_AVAIL	= 1168;
		internal const int					UM_CD_COVER_URLS_AVAIL	= 1174;
		internal const int					UM_CD_COVER_SMALL_FILE_AVAIL	= 1175;	// then medium and large
		internal const int					UM_CD_RIPPING_SIZE	= 1178;
		internal const int					UM_CD_RIPPING_EXTRACTION_PERC	= 1262;
		internal const int					UM_CD_RIPPING_ENCODE_PERC	= 1264;

		internal short						m_nCdStatus			= CD_STATUS_STOPPED;
		internal bool						m_bCdMonitor;
		// CDDB: the servers list received, the server of the last album request and whether it found the disc.
		internal bool						m_bCddbServersListed, m_bCddbAlbumFound;
		internal short						m_nCddbServer;
		internal string						m_strCddbProxyHost	= "", m_strCddbProxyUser = "", m_strCddbProxyPassword = "";
		internal int						m_nCddbProxyPort;
		// The rip running (null when none) on the recorder m_nRipRecorder; drive, track and position are in m_nRip*,
		// the part of the track it reads (CdRippingSetRange) from m_nRipFromMs to m_nRipToMs.
		internal Recorder					m_ripRec;
		internal int						m_nRipFromMs, m_nRipToMs;
		internal short						m_nRipRecorder;
		internal string						m_strRipOutputPath	= "";
		internal DateTime					m_dtRipStarted;
		private System.Windows.Forms.Timer	m_ripTimer;

		/// <summary>Where each track starts, in frames of 1/75 s after the 2 s lead-in, then where the lead-out starts.</summary>
		internal static int[] CdFrameOffsets()
		{
			int[] offsets = new int[CdTrackLengthsMs.Length + 1];
			offsets[0] = 150;
			for (int i = 0; i < CdTrackLengthsMs.Length; i++)
				offsets[i + 1] = offsets[i] + CdTrackLengthsMs[i] * 75 / 1000;
			return offsets;
		}

		/// <summary>
		/// The disc id, as hex: the digit sums of the tracks' start seconds (mod 255) in the top byte,
		/// the seconds from the first track to the lead-out in the next two, the track count in the last.
		/// </summary>
		internal static string CdDiscId()
		{
			int[] seconds = CdFrameOffsets().Select(nFrame => nFrame / 75).ToArray();
			int nDigitSum = seconds.Take(CdTrackLengthsMs.Length).Sum(n => n.ToString().Sum(c => c - '0'));
			return ((nDigitSum % 255) << 24 | (seconds[seconds.Length - 1] - seconds[0]) << 8 | CdTrackLengthsMs.Length).ToString("x8");
		}

		/// <summary>ERR_NOERROR when the drive holds its disc (the tray closed) and the track, when one is given, is on it.</summary>
		private short CdCheck(short nDrive, int nTrack = 1)
		{
			if (nDrive != 0 || nTrack < 1 || nTrack > CdTrackLengthsMs.Length)
				return ERR_INVALID_INDEX;
			return m_nCdStatus == CD_STATUS_OPEN ? ERR_NOT_AVAILABLE : ERR_NOERROR;
		}

		/// <summary>Writes the text (or nothing on error) into the caller's buffer; gives the result as the DotNet getters do.</summary>
		private uint CdText(short nError, char[] buffer, Func<string> text)
		{
			WriteText(buffer, nError == ERR_NOERROR ? text() : "");
			return unchecked((uint)Result(nError));
		}

		/// <summary>The UTF-8 getters: their callers trim only NULs, so the rest of the buffer is NULs; nSize is the text's length.</summary>
		private uint CddbText(short nError, char[] buffer, ref uint nSize, Func<string> text)
		{
			string strText = nError == ERR_NOERROR ? text() : "";
			for (int i = 0; buffer != null && i < buffer.Length; i++)
				buffer[i] = i < strText.Length ? strText[i] : '\0';
			nSize = (uint)strText.Length;
			return unchecked((uint)Result(nError));
		}

		private static void PostTo(IntPtr hWnd, int nMsg, int wParam, int lParam)
		{
			if (hWnd != IntPtr.Zero)
				PostToWindow(hWnd, nMsg, wParam, lParam);
		}

		// The drive and its disc ////////////////////////////////
		public short GetCdDrivesCount()
		{
			Result(ERR_NOERROR);
			return 1;
		}

		public uint GetCdDriveDescDotNet(short nDrive, char[] buffer, uint nBufferLength)
		{
			return CdText(nDrive == 0 ? ERR_NOERROR : ERR_INVALID_INDEX, buffer, () => CdDriveName);
		}

		public uint GetCdDriveLetterDotNet(short nDrive, char[] buffer, uint nBufferLength)
		{
			return CdText(nDrive == 0 ? ERR_NOERROR : ERR_INVALID_INDEX, buffer, () => CdDriveLetter + ":");
		}

		public short GetCdNumTracks(short nDrive)
		{
			short nError = CdCheck(nDrive);
			return nError != ERR_NOERROR ? Result(nError) : (short)CdTrackLengthsMs.Length;
		}

		public uint GetCdIdentificationDotNet(short nDrive, short nType, char[] buffer, uint nBufferLength)
		{
			short nError = CdCheck(nDrive);
			if (nError == ERR_NOERROR && (nType < 0 || nType > 4))
				nError = ERR_INVALID_INDEX;
			return CdText(nError, buffer, () => nType == 0 ? CdDiscId() : nType == 1 ? CdTrackLengthsMs.Length + " " + string.Join(" ", CdFrameOffsets())
				: CdCoverUrl(nType - 2));
		}

		/// <summary>The track's length in ms.</summary>
		public int GetCdTrackDuration(short nDrive, short nTrack)
		{
			short nError = CdCheck(nDrive, nTrack);
			return nError != ERR_NOERROR ? Result(nError) : CdTrackLengthsMs[nTrack - 1];
		}

		public uint GetCdTrackPathnameDotNet(short nDrive, short nTrack, char[] buffer, uint nBufferLength)
		{
			return CdText(CdCheck(nDrive, nTrack), buffer, () => CdDriveLetter + ":\\Track" + nTrack.ToString("00") + ".cda");
		}

		public short GetCdStatus(short nDrive)
		{
			return nDrive != 0 ? Result(ERR_INVALID_INDEX) : m_nCdStatus;
		}

		/// <summary>
		/// Plays, stops, pauses, ejects or closes: the status changes and every recorder's window is
		/// told. Closing the tray puts the disc back; with the monitor on, its album info is then looked
		/// up, and once found its cover URLs are available.
		/// </summary>
		public short PerformActionOnCd(short nDrive, short nAction)
		{
			if (nDrive != 0 || nAction < CD_ACTION_PLAY || nAction > CD_ACTION_CLOSE)
				return Result(ERR_INVALID_INDEX);
			bool bOpen = m_nCdStatus == CD_STATUS_OPEN;
			if ((bOpen && nAction <= CD_ACTION_PAUSE) || (nAction == CD_ACTION_PAUSE && m_nCdStatus != CD_STATUS_PLAYING)
				|| (nAction == CD_ACTION_EJECT && m_ripRec != null))
				return Result(ERR_NOT_AVAILABLE);
			short nStatus = nAction == CD_ACTION_PLAY ? CD_STATUS_PLAYING : nAction == CD_ACTION_PAUSE ? CD_STATUS_PAUSED
				: nAction == CD_ACTION_EJECT ? CD_STATUS_OPEN : CD_STATUS_STOPPED;
			if (nAction == CD_ACTION_CLOSE && !bOpen)
				nStatus = m_nCdStatus;
			if (nStatus != m_nCdStatus)
			{
				m_nCdStatus = nStatus;
				if (nStatus == CD_STATUS_OPEN)
					m_bCddbAlbumFound = false;
				foreach (Recorder rec in m_recorders)
					Post(rec, UM_CD_PLAYER_STATUS_CHANGED, nDrive, nStatus);
				if (bOpen && m_bCdMonitor)
				{
					m_bCddbAlbumFound = CdDiscId() == CddbDiscId;
					foreach (Recorder rec in m_recorders)
					{
						Post(rec, UM_CDDB_ALBUM_INFO_AVAIL, nDrive, m_bCddbAlbumFound ? 1 : 0);
						if (m_bCddbAlbumFound)
							Post(rec, UM_CD_COVER_URLS_AVAIL, nDrive, ERR_NOERROR);
					}
				}
			}
			return Result(ERR_NOERROR);
		}

		public void EnableCdMonitor(bool bEnable)
		{
			m_bCdMonitor = bEnable;
		}

		// Ripping ////////////////////////////////
		/// <summary>
		/// Rips a track (or the range set for this rip) on the recorder: it reads on the clock at
		/// CdReadSpeed, reports its progress (each 100 ms) and its end; it writes no audio.
		/// </summary>
		public short CdRippingStart(short nRecorder, short nDrive, short nTrack, string strOutputPath)
		{
			Recorder rec = Rec(nRecorder);
			short nError = rec == null || nRecorder >= 1000 ? ERR_INVALID_INDEX : CdCheck(nDrive, nTrack);
			if (nError == ERR_NOERROR && (m_ripRec != null || rec.nStatus != 0))
				nError = ERR_NOT_AVAILABLE;
			if (nError != ERR_NOERROR)
				return Result(nError);
			int nLength = CdTrackLengthsMs[nTrack - 1];
			int nFrom = (int)Math.Min(rec.nRipFromMs, nLength), nTo = rec.nRipToMs < 0 ? nLength : (int)Math.Min(rec.nRipToMs, nLength);
			if (nFrom >= nTo)
				return Result(ERR_GENERIC);
			rec.nRipFromMs = 0;
			rec.nRipToMs = -1;
			m_ripRec = rec;
			m_nRipRecorder = nRecorder;
			m_nRipDrive = nDrive;
			m_nRipTrack = nTrack;
			m_nRipPosMs = m_nRipFromMs = nFrom;
			m_nRipToMs = nTo;
			m_strRipOutputPath = strOutputPath ?? "";
			m_dtRipStarted = DateTime.Now;
			Post(rec, UM_CD_RIPPING_START, nDrive, nTrack);
			InvokeCallback(rec.cbRecorderEvents, nRecorder, UM_CD_RIPPING_START, (int)nTrack);
			if (m_ripTimer == null)
			{
				m_ripTimer = new System.Windows.Forms.Timer { Interval = 100 };
				m_ripTimer.Tick += (sender, e) => RipProgress();
			}
			m_ripTimer.Start();
			return Result(ERR_NOERROR);
		}

		/// <summary>Reports how far the rip has read (percentages, size at its resampling, the automation's share); at the end it stops as completed.</summary>
		private void RipProgress()
		{
			if (m_ripRec == null || Rec(m_nRipRecorder) != m_ripRec)
			{
				m_ripRec = null;
				m_ripTimer.Stop();
				return;
			}
			m_nRipPosMs = (int)Math.Min(m_nRipToMs, m_nRipFromMs + (DateTime.Now - m_dtRipStarted).TotalMilliseconds * CdReadSpeed);
			int nPerc = (int)((m_nRipPosMs - m_nRipFromMs) * 100L / (m_nRipToMs - m_nRipFromMs));
			foreach (int nMsg in new[] { UM_CD_RIPPING_PERC, UM_CD_RIPPING_EXTRACTION_PERC, UM_CD_RIPPING_NORMALIZE_PERC, UM_CD_RIPPING_ENCODE_PERC })
				if (nMsg != UM_CD_RIPPING_NORMALIZE_PERC || m_ripRec.bRipNormalize)
					Post(m_ripRec, nMsg, m_nRipDrive, nPerc << 16 | m_nRipTrack);
			Post(m_ripRec, UM_CD_RIPPING_SIZE, m_nRipDrive << 16 | m_nRipTrack, (int)((m_nRipPosMs - m_nRipFromMs) * m_ripRec.RipBytesPerSecond / 1000));
			RipAutomationProgress(nPerc);
			if (m_nRipPosMs == m_nRipToMs)
				RipEnd(true);
		}

		private void RipEnd(bool bCompleted)
		{
			Recorder rec = m_ripRec;
			int nCompletedTrack = (bCompleted ? 1 << 16 : 0) | m_nRipTrack;
			m_ripRec = null;
			m_ripTimer.Stop();
			Post(rec, UM_CD_RIPPING_STOP, m_nRipDrive, nCompletedTrack);
			InvokeCallback(rec.cbRecorderEvents, m_nRipRecorder, UM_CD_RIPPING_STOP, nCompletedTrack);
			RipAutomationNext(rec, bCompleted, rec.nAutoTrack + 1);
		}

		/// <summary>Stops the recorder's rip where it has read to, as not completed.</summary>
		public short CdRippingStop(short nRecorder)
		{
			Recorder rec = Rec(nRecorder);
			if (rec == null || nRecorder >= 1000)
				return Result(ERR_INVALID_INDEX);
			if (m_ripRec == rec)
				RipProgress();
			if (m_ripRec != rec)
				return Result(ERR_NOT_AVAILABLE);
			RipEnd(false);
			return Result(ERR_NOERROR);
		}

		// CDDB ////////////////////////////////
		public short CDDBRequestServersList(IntPtr hWnd)
		{
			m_bCddbServersListed = true;
			PostTo(hWnd, UM_CDDB_SERVERS_AVAIL, 0, CddbServers.Length);
			return Result(ERR_NOERROR);
		}

		public uint CDDBGetServerNameDotNet(short nServer, char[] buffer, uint nBufferLength)
		{
			short nError = nServer < 0 || nServer >= CddbServers.Length ? ERR_INVALID_INDEX : m_bCddbServersListed ? ERR_NOERROR : ERR_NOT_AVAILABLE;
			return CdText(nError, buffer, () => CddbServers[nServer]);
		}

		/// <summary>
		/// Looks the drive's disc up by its id in the stand-in's CDDB; the window is told whether it was
		/// found, and when it was, that its cover URLs are available.
		/// </summary>
		public short CDDBRequestAlbumInfo(short nDrive, IntPtr hWnd, short nServer)
		{
			short nError = nServer < 0 || nServer >= CddbServers.Length ? ERR_INVALID_INDEX : CdCheck(nDrive);
			if (nError != ERR_NOERROR)
				return Result(nError);
			m_nCddbServer = nServer;
			m_bCddbAlbumFound = CdDiscId() == CddbDiscId;
			PostTo(hWnd, UM_CDDB_ALBUM_INFO_AVAIL, nDrive, m_bCddbAlbumFound ? 1 : 0);
			if (m_bCddbAlbumFound)
				PostTo(hWnd, UM_CD_COVER_URLS_AVAIL, nDrive, ERR_NOERROR);
			return Result(ERR_NOERROR);
		}

		/// <summary>ERR_NOERROR when the disc's album info has been found and the item is in it.</summary>
		private short CddbCheck(short nDrive, int nItem, int nItems)
		{
			short nError = CdCheck(nDrive);
			if (nError == ERR_NOERROR && (nItem < 0 || nItem >= nItems))
				nError = ERR_INVALID_INDEX;
			return nError == ERR_NOERROR && !m_bCddbAlbumFound ? ERR_NOT_AVAILABLE : nError;
		}

		public uint CDDBGetCdAlbumInfoUtf8DotNet(short nDrive, short nInfo, char[] buffer, ref uint nBufferSize)
		{
			return CddbText(CddbCheck(nDrive, nInfo, CddbAlbumInfo.Length), buffer, ref nBufferSize, () => CddbAlbumInfo[nInfo]);
		}

		public uint CDDBGetCdTrackTitleUtf8DotNet(short nDrive, short nTrack, char[] buffer, ref uint nBufferSize)
		{
			return CddbText(CddbCheck(nDrive, nTrack - 1, CddbTrackTitles.Length), buffer, ref nBufferSize, () => CddbTrackTitles[nTrack - 1]);
		}

		public void CDDBSetProxyDetails(string strHost, int nPort, string strUsername, string strPassword)
		{
			m_strCddbProxyHost = strHost ?? "";
			m_nCddbProxyPort = nPort;
			m_strCddbProxyUser = strUsername ?? "";
			m_strCddbProxyPassword = strPassword ?? "";
		}

		// Covers ////////////////////////////////
		/// <summary>The URL the stand-in holds for its disc's cover in a size (enumCdCoverSizes).</summary>
		internal static string CdCoverUrl(int nSize)
		{
			return "http://localhost/covers/" + CddbDiscId + "-" + CdCoverSizeNames[nSize] + ".jpg";
		}

		public uint GetCdCoverPictureURLDotNet(short nDrive, short nSize, char[] buffer, uint nBufferLength)
		{
			short nError = CdCheck(nDrive);
			if (nError == ERR_NOERROR && (nSize < 0 || nSize >= CdCoverSizeNames.Length))
				nError = ERR_INVALID_INDEX;
			return CdText(nError, buffer, () => CdCoverUrl(nSize));
		}

		/// <summary>
		/// The stand-in downloads no cover: it writes a blank bitmap of the size into the folder for
		/// temporary files (SetFolderForTempFiles, else the system's), named from the disc id and the
		/// size, gives its path, and tells every recorder's window that the cover file of that size is
		/// available. ERR_GENERIC when the file cannot be written.
		/// </summary>
		public uint GetCdCoverPictureFileDotNet(short nDrive, short nSize, char[] buffer, uint nBufferLength)
		{
			short nError = CdCheck(nDrive);
			if (nError == ERR_NOERROR && (nSize < 0 || nSize >= CdCoverSizeNames.Length))
				nError = ERR_INVALID_INDEX;
			if (nError != ERR_NOERROR)
				return CdText(nError, buffer, () => "");
			string strPath = Path.Combine(TempFolder, CdDiscId() + "-" + CdCoverSizeNames[nSize] + ".bmp");
			try
			{
				using (Bitmap cover = new Bitmap(CdCoverSizePixels[nSize], CdCoverSizePixels[nSize]))
				{
					using (Graphics g = Graphics.FromImage(cover))
						g.Clear(Color.White);
					cover.Save(strPath, ImageFormat.Bmp);
				}
			}
			catch (Exception e) when (e is System.Runtime.InteropServices.ExternalException || e is IOException || e is UnauthorizedAccessException)
			{
				return CdText(ERR_GENERIC, buffer, () => "");
			}
			foreach (Recorder rec in m_recorders)
				Post(rec, UM_CD_COVER_SMALL_FILE_AVAIL + nSize, nDrive, ERR_NOERROR);
			return CdText(ERR_NOERROR, buffer, () => strPath);
		}
	}
}
