// Stand-in for the native engine: the waveform analyzer of each recorder's player (window, range, selection, zoom, settings, lines, graphic items, peaks of the loaded silence).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace AdjMmsEngWrapper
{
	public partial class djWrapper
	{
		// Graphic item types (the values of GraphicItemGetType); a type argument is taken as a mask of them.
		internal const short				GRAPHIC_ITEM_VERTICAL_LINE		= 1;
		internal const short				GRAPHIC_ITEM_HORIZONTAL_LINE	= 2;
		internal const short				GRAPHIC_ITEM_WAVE_RANGE			= 4;
		// The item "type" that names the older API's vertical lines, kept apart from the graphic items.
		private const short					WA_VLINES		= -1;
		// Analysis finds one peak for each 10 ms of the loaded sound.
		internal const int					WA_PEAK_MS		= 10;
		// The loaded sound's frequency, which turns the positions in samples that the bitmap, snapshot and
		// width members take into ms: the stand-in takes a sound as 16-bit 44.1 kHz stereo (SoundLengthMs).
		internal const int					WA_FREQUENCY	= 44100;
		// While the recorded sound plays, its position is compared with the lines and ranges this often.
		internal const int					WA_TICK_MS		= 20;
		// The analyzer's notifications (wParam the player; lParam as each says).
		internal const int					UM_WAVEANALYZER_SELECTION		= 1191;
		internal const int					UM_WAVEANALYZER_RANGE			= 1192;
		internal const int					UM_WAVEANALYZER_WIDTH			= 1193;
		/// <summary>lParam: low word the line, high word 1 when code moved it.</summary>
		internal const int					UM_WAVEANALYZER_LINE_MOVED		= 1245;
		/// <summary>lParam: the window painted.</summary>
		internal const int					UM_WAVEANALYZER_PAINT_DONE		= 1253;
		/// <summary>lParam: the line (also for the horizontal lines and wave ranges below).</summary>
		internal const int					UM_WAVEANALYZER_LINE_REACHED	= 1280;
		internal const int					UM_WAVEANALYZER_HORZLINE_REACHED	= 1301;
		internal const int					UM_WAVEANALYZER_HORZLINE_LEAVED	= 1302;
		internal const int					UM_WAVEANALYZER_WAVERANGE_REACHED	= 1303;
		internal const int					UM_WAVEANALYZER_WAVERANGE_LEAVED	= 1304;
		internal const int					UM_WAVEANALYZER_HORZLINE_MOVED	= 1306;

		internal partial class Recorder
		{
			public WaveAnalyzer				analyzer;
			/// <summary>
			/// While the recorded sound plays: the timer comparing its position with the analyzer's lines and
			/// ranges, the position compared last (-1 when no playing is watched), and when the playing as
			/// last seen would have been at 0 ms (its clock).
			/// </summary>
			public System.Windows.Forms.Timer	waTimer;
			public long						nWaPosMs	= -1;
			public DateTime					dtWaOrigin;

			/// <summary>When the playing, as it runs now, would have been at 0 ms.</summary>
			public DateTime PlayOrigin
			{
				get { return dtPlayStarted.AddMilliseconds(-nPlayedMs); }
			}
		}

		/// <summary>
		/// The analyzer window of a player. Its settings, vertical lines and graphic items are kept as
		/// name/value texts, the form in which they are saved: "view." (settings, settings 2, general
		/// and wave settings share it), "rulers.", "scroll.", "font." (rulers font), "misc.".
		/// </summary>
		internal class WaveAnalyzer
		{
			public int						nLeft, nTop, nWidth, nHeight, nBackColor;
			/// <summary>The window it was created in; the stand-in has no window of its own.</summary>
			public IntPtr					hWndParent;
			public bool						bShown		= true;
			/// <summary>The sound shown (analysed, peaks loaded or empty settings): 0 when none.</summary>
			public int						nDurationMs, nPeaks;
			public short					nChannels;
			public int						nRangeBegin, nRangeEnd;
			public bool						bSelection;
			public int						nSelBegin, nSelEnd;
			public short					nNextId		= 1;
			public Dictionary<string, string>			settings	= new Dictionary<string, string> { { "font.lfHeight", "-11" }, { "font.lfWeight", "400" }, { "font.lfFaceName", "Arial" } };
			public List<Dictionary<string, string>>	vlines		= new List<Dictionary<string, string>>();
			public List<Dictionary<string, string>>	items		= new List<Dictionary<string, string>>();
		}

		// Helpers ////////////////////////////////

		/// <summary>The analyzer of a player index, or null and why: no such recorder, or no analyzer created.</summary>
		private WaveAnalyzer Wa(short nIndex, out short nError)
		{
			Recorder rec = Rec(nIndex);
			nError = rec == null ? ERR_INVALID_INDEX : rec.analyzer == null ? ERR_NOT_AVAILABLE : ERR_NOERROR;
			return rec == null ? null : rec.analyzer;
		}

		/// <summary>
		/// Runs action on the analyzer of the index; its result, or why there is no analyzer, is the last
		/// error. When it succeeds and has changed the selection, the displayed range or the display's
		/// width (in ms or pixels), the control is told so.
		/// </summary>
		private short WaDo(short nIndex, Func<WaveAnalyzer, short> action)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an == null)
				return Result(nError);
			int[] before = WaView(an);
			nError = action(an);
			int[] after = WaView(an);
			if (nError != ERR_NOERROR)
				return Result(nError);
			if (!before.Take(3).SequenceEqual(after.Take(3)))
				WaNotify(nIndex, UM_WAVEANALYZER_SELECTION, 0, "Selection", after[0] == 1, after[1], after[2]);
			if (before[3] != after[3] || before[4] != after[4])
				WaNotify(nIndex, UM_WAVEANALYZER_RANGE, 0, "Range", after[3], after[4]);
			if (before[4] - before[3] != after[4] - after[3] || before[5] != after[5])
				WaNotify(nIndex, UM_WAVEANALYZER_WIDTH, 0, "Width", after[4] - after[3], after[5]);
			return Result(nError);
		}

		/// <summary>What the selection, range and width notifications report: selection (1 or 0, begin, end), range (begin, end), wave width in pixels.</summary>
		private static int[] WaView(WaveAnalyzer an)
		{
			return new[] { WaB(an.bSelection), an.nSelBegin, an.nSelEnd, an.nRangeBegin, an.nRangeEnd, WaLayout(an)[1][2] };
		}

		/// <summary>
		/// Tells the control of a change of the analyzer of the player: posts the message to the recorder's
		/// window (wParam the player) and calls the callback registered with CallbackWaveformAnalyzer{strName}Set
		/// with the player and args.
		/// </summary>
		private void WaNotify(short nIndex, int nMsg, int lParam, string strName, params object[] args)
		{
			Recorder rec = Rec(nIndex);
			Delegate callback;
			Post(rec, nMsg, PlayerIndex(nIndex), lParam);
			rec.viewCallbacks.TryGetValue("CallbackWaveformAnalyzer" + strName + "Set", out callback);
			InvokeCallback(callback, new object[] { PlayerIndex(nIndex) }.Concat(args).ToArray());
		}

		/// <summary>A position in samples of the loaded sound in ms (0, the whole sound, stays 0).</summary>
		private static int WaMs(int nSamples)
		{
			return (int)((long)nSamples * 1000 / WA_FREQUENCY);
		}

		/// <summary>A graphic item (of the type, when nType > 0) or an older vertical line (WA_VLINES), or null and why.</summary>
		private Dictionary<string, string> WaItem(short nIndex, short nId, short nType, out short nError)
		{
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an == null)
				return null;
			Dictionary<string, string> item = (nType == WA_VLINES ? an.vlines : an.items).Find(d => WaNum(d, "id") == nId);
			nError = item == null ? ERR_INVALID_INDEX : nType > 0 && WaNum(item, "type") != nType ? ERR_GENERIC : ERR_NOERROR;
			return nError == ERR_NOERROR ? item : null;
		}

		private short WaDoItem(short nIndex, short nId, short nType, Func<Dictionary<string, string>, short> action)
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nId, nType, out nError);
			return Result(item == null ? nError : action(item));
		}

		private static string WaStr(object value)
		{
			return value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static int WaNum(Dictionary<string, string> d, string strKey)
		{
			string s;
			return d.TryGetValue(strKey, out s) ? int.Parse(s, CultureInfo.InvariantCulture) : 0;
		}

		private static string WaText(Dictionary<string, string> d, string strKey)
		{
			string s;
			return d.TryGetValue(strKey, out s) ? s : "";
		}

		/// <summary>Sets name/value pairs (name, value, name, value...).</summary>
		private static short WaSet(Dictionary<string, string> d, params object[] pairs)
		{
			for (int i = 0; i < pairs.Length; i += 2)
				d[(string)pairs[i]] = WaStr(pairs[i + 1]);
			return ERR_NOERROR;
		}

		/// <summary>Keeps the fields of an engine settings object, each name after the prefix.</summary>
		private static short WaPut(Dictionary<string, string> d, string strPrefix, object settings)
		{
			if (settings == null)
				return ERR_GENERIC;
			foreach (FieldInfo f in settings.GetType().GetFields())
				d[strPrefix + f.Name] = WaStr(f.GetValue(settings));
			return ERR_NOERROR;
		}

		/// <summary>An engine settings object made from what was kept; fields never set are 0.</summary>
		private static T WaTake<T>(Dictionary<string, string> d, string strPrefix) where T : new()
		{
			object settings = new T();
			foreach (FieldInfo f in typeof(T).GetFields())
				if (d.ContainsKey(strPrefix + f.Name))
					f.SetValue(settings, Convert.ChangeType(d[strPrefix + f.Name], f.FieldType, CultureInfo.InvariantCulture));
			return (T)settings;
		}

		private static short WaB(bool b)
		{
			return (short)(b ? 1 : 0);
		}

		/// <summary>A text result: into the buffer, and its length (what fits) into nLength.</summary>
		private static void WaTextOut(char[] buffer, ref int nLength, string strText)
		{
			WriteText(buffer, strText);
			nLength = Math.Min(strText.Length, buffer == null ? 0 : buffer.Length);
		}

		private short WaKeep(short nIndex, params object[] pairs)
		{
			return WaDo(nIndex, an => WaSet(an.settings, pairs));
		}

		private short WaPutSettings(short nIndex, string strPrefix, object settings)
		{
			return WaDo(nIndex, an => WaPut(an.settings, strPrefix, settings));
		}

		private short WaGet<T>(short nIndex, string strPrefix, ref T settings) where T : new()
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null)
				settings = WaTake<T>(an.settings, strPrefix);
			return Result(nError);
		}

		private short WaGetItem<T>(short nIndex, short nId, short nType, string strPrefix, ref T settings) where T : new()
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nId, nType, out nError);
			if (item != null)
				settings = WaTake<T>(item, strPrefix);
			return Result(nError);
		}

		private short WaPutItem(short nIndex, short nId, short nType, string strPrefix, object settings)
		{
			return WaDoItem(nIndex, nId, nType, item => WaPut(item, strPrefix, settings));
		}

		/// <summary>Shows the sound of a duration, with its peaks (0 when not analysed), whole.</summary>
		private static void WaSound(WaveAnalyzer an, int nDurationMs, short nChannels, int nPeaks)
		{
			an.nDurationMs = nDurationMs;
			an.nChannels = nChannels;
			an.nPeaks = nPeaks;
			an.bSelection = false;
			WaShow(an, 0, nDurationMs);
		}

		/// <summary>Displays nWidth ms from nBegin, moved back inside the sound where it passes its ends.</summary>
		private static short WaShow(WaveAnalyzer an, long nBegin, long nWidth)
		{
			if (an.nDurationMs <= 0)
				return ERR_NOT_AVAILABLE;
			nWidth = Math.Min(Math.Max(nWidth, 1), an.nDurationMs);
			an.nRangeBegin = (int)Math.Min(Math.Max(nBegin, 0), an.nDurationMs - nWidth);
			an.nRangeEnd = an.nRangeBegin + (int)nWidth;
			return ERR_NOERROR;
		}

		/// <summary>
		/// The number of peaks in a range in ms of the analysed sound (to its end when nEnd is 0 or -1),
		/// or a negative error code; either way kept as the last error.
		/// </summary>
		private int WaPeaks(short nIndex, int nStart, int nEnd)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null && an.nPeaks == 0)
				nError = ERR_NOT_AVAILABLE;
			else if (an != null && (nEnd == 0 || nEnd == -1))
				nEnd = an.nDurationMs;
			if (nError == ERR_NOERROR && (nStart < 0 || nEnd > an.nDurationMs || nStart > nEnd))
				nError = ERR_GENERIC;
			Result(nError);
			return nError != ERR_NOERROR ? nError : (int)((long)an.nPeaks * (nEnd - nStart) / an.nDurationMs);
		}

		/// <summary>A picture of a range asked for: accepted when the range and size are valid; nothing is drawn.</summary>
		private short WaRender(short nIndex, int nStart, int nEnd, int nWidth, int nHeight, bool bTarget)
		{
			int nPeaks = WaPeaks(nIndex, nStart, nEnd);
			return Result(nPeaks < 0 ? (short)nPeaks : nWidth <= 0 || nHeight <= 0 || !bTarget ? ERR_GENERIC : ERR_NOERROR);
		}

		/// <summary>
		/// The analyzer's rectangles in the parent's coordinates ({ left, top, width, height }), by
		/// number: 0 window, 1 wave, 2 top time ruler, 3 bottom time ruler, 4 left amplitude ruler,
		/// 5 right amplitude ruler, 6 top scrollbar, 7 bottom scrollbar; empty when hidden.
		/// </summary>
		private static int[][] WaLayout(WaveAnalyzer an)
		{
			Func<string, string, int> part = (strShown, strSize) => WaNum(an.settings, strShown) == 1 ? WaNum(an.settings, strSize) : 0;
			int nScrollTop = part("scroll.bVisibleTop", "scroll.nHeightInPixels"), nScrollBottom = part("scroll.bVisibleBottom", "scroll.nHeightInPixels");
			int nRulerTop = part("rulers.bVisibleTop", "rulers.nTopRulerHeightInPix"), nRulerBottom = part("rulers.bVisibleBottom", "rulers.nBottomRulerHeightInPix");
			int nRulerLeft = part("rulers.bVisibleLeft", "rulers.nVertRulerWidthInPix"), nRulerRight = part("rulers.bVisibleRight", "rulers.nVertRulerWidthInPix");
			int x = an.nLeft + nRulerLeft, w = Math.Max(0, an.nWidth - nRulerLeft - nRulerRight);
			int y = an.nTop + nScrollTop + nRulerTop, h = Math.Max(0, an.nHeight - nScrollTop - nRulerTop - nRulerBottom - nScrollBottom);
			return new[]
			{
				new[] { an.nLeft, an.nTop, an.nWidth, an.nHeight },
				new[] { x, y, w, h },
				new[] { x, y - nRulerTop, w, nRulerTop },
				new[] { x, y + h, w, nRulerBottom },
				new[] { an.nLeft, y, nRulerLeft, h },
				new[] { x + w, y, nRulerRight, h },
				new[] { an.nLeft, an.nTop, an.nWidth, nScrollTop },
				new[] { an.nLeft, y + h + nRulerBottom, an.nWidth, nScrollBottom }
			};
		}

		/// <summary>The plain text a Save member writes: a "[kind]" line opening each record, then its "name=value" lines.</summary>
		private static string WaToText(string strKind, IEnumerable<Dictionary<string, string>> records)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Dictionary<string, string> d in records)
			{
				sb.Append('[').Append(strKind).Append("]\n");
				foreach (KeyValuePair<string, string> kv in d)
					sb.Append(kv.Key).Append('=').Append(Uri.EscapeDataString(kv.Value)).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>The records of such a text, or null when it is not a text of that kind.</summary>
		private static List<Dictionary<string, string>> WaFromText(string strText, string strKind)
		{
			List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
			foreach (string strLine in strText.TrimStart('\uFEFF').Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int n = strLine.IndexOf('=');
				if (strLine == "[" + strKind + "]")
					records.Add(new Dictionary<string, string>());
				else if (records.Count == 0 || n <= 0)
					return null;
				else
					records[records.Count - 1][strLine.Substring(0, n)] = Uri.UnescapeDataString(strLine.Substring(n + 1));
			}
			return records;
		}

		/// <summary>Writes the records of one kind (null: nothing to save) of the analyzer of the index to a file.</summary>
		private short WaSave(short nIndex, string strPathname, string strKind, Func<WaveAnalyzer, IEnumerable<Dictionary<string, string>>> records)
		{
			return WaDo(nIndex, an =>
			{
				IEnumerable<Dictionary<string, string>> list = records(an);
				if (list == null)
					return ERR_NOT_AVAILABLE;
				try
				{
					File.WriteAllText(strPathname, WaToText(strKind, list));
					return ERR_NOERROR;
				}
				catch (Exception)
				{
					return ERR_GENERIC;
				}
			});
		}

		/// <summary>
		/// Reads records of one kind from a file, or from the first nLength bytes of buffer when
		/// strPathname is null, and gives them to apply, which tells whether they were valid.
		/// </summary>
		private short WaLoad(short nIndex, string strPathname, byte[] buffer, int nLength, string strKind, Func<WaveAnalyzer, List<Dictionary<string, string>>, bool> apply)
		{
			return WaDo(nIndex, an =>
			{
				try
				{
					List<Dictionary<string, string>> records = WaFromText(strPathname == null ? Encoding.UTF8.GetString(buffer, 0, nLength) : File.ReadAllText(strPathname), strKind);
					return records != null && apply(an, records) ? ERR_NOERROR : ERR_GENERIC;
				}
				catch (Exception e)
				{
					return e is FileNotFoundException || e is DirectoryNotFoundException ? ERR_FILE_NOT_FOUND : ERR_GENERIC;
				}
			});
		}

		private static bool WaApplySettings(WaveAnalyzer an, List<Dictionary<string, string>> records)
		{
			if (records.Count == 1)
				an.settings = records[0];
			return records.Count == 1;
		}

		private static bool WaApplyItems(WaveAnalyzer an, List<Dictionary<string, string>> records)
		{
			if (!records.TrueForAll(d => d.ContainsKey("id") && d.ContainsKey("type")))
				return false;
			an.items = records;
			an.nNextId = (short)(records.Select(d => WaNum(d, "id")).DefaultIfEmpty(0).Max() + 1);
			return true;
		}

		private static bool WaApplyPeaks(WaveAnalyzer an, List<Dictionary<string, string>> records)
		{
			if (records.Count != 1 || WaNum(records[0], "duration") <= 0 || WaNum(records[0], "peaks") <= 0)
				return false;
			WaSound(an, WaNum(records[0], "duration"), (short)WaNum(records[0], "channels"), WaNum(records[0], "peaks"));
			return true;
		}

		/// <summary>Adds a graphic item; its new unique id, or 0 with the reason as the last error.</summary>
		private short WaAddItem(short nIndex, short nType, string strName, string strDescription, int nStart, int nEnd, Func<Dictionary<string, string>, short> setParams)
		{
			short nId = 0;
			WaDo(nIndex, an =>
			{
				Dictionary<string, string> item = new Dictionary<string, string>();
				if (nStart < 0 || nEnd < nStart || setParams(item) != ERR_NOERROR)
					return ERR_GENERIC;
				an.items.Add(item);
				nId = an.nNextId++;
				return WaSet(item, "id", nId, "type", nType, "name", strName ?? "", "desc", strDescription ?? "", "start", nStart, "end", nEnd, "shown", 1);
			});
			return nId;
		}

		private short WaAddLine(short nIndex, short nId, string strName, int nPosition, int nColor, short nMode, short nWidth)
		{
			return WaDo(nIndex, an =>
			{
				if (nPosition < 0 || an.vlines.Exists(d => WaNum(d, "id") == nId))
					return ERR_GENERIC;
				an.vlines.Add(new Dictionary<string, string>());
				return WaSet(an.vlines[an.vlines.Count - 1], "id", nId, "name", strName, "start", nPosition, "shown", 1, "line.color", nColor, "line.nDashStyle", nMode, "line.nWidth", nWidth);
			});
		}

		// Window ////////////////////////////////

		public short GetLastError()
		{
			return m_nLastError;
		}

		public short WaveformAnalyzerCreateDotNet(short nIndex, IntPtr hWndParent, int nLeft, int nTop, int nWidth, int nHeight, int nParentBackColor)
		{
			Recorder rec = Rec(nIndex);
			if (rec == null)
				return Result(ERR_INVALID_INDEX);
			rec.analyzer = new WaveAnalyzer { nBackColor = nParentBackColor, hWndParent = hWndParent };
			if (WaveformAnalyzerMove(nIndex, nLeft, nTop, nWidth, nHeight) != ERR_NOERROR)
				rec.analyzer = null;
			return m_nLastError;
		}

		public short WaveformAnalyzerMove(short nIndex, int nLeft, int nTop, int nWidth, int nHeight)
		{
			return WaDo(nIndex, an =>
			{
				if (nWidth < 0 || nHeight < 0)
					return ERR_GENERIC;
				an.nLeft = nLeft;
				an.nTop = nTop;
				an.nWidth = nWidth;
				an.nHeight = nHeight;
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerShow(short nIndex, bool bShow)
		{
			return WaDo(nIndex, an =>
			{
				an.bShown = bShow;
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerDestroy(short nIndex)
		{
			return WaDo(nIndex, an =>
			{
				Rec(nIndex).analyzer = null;
				return ERR_NOERROR;
			});
		}

		/// <summary>Repaints the analyzer (nothing is drawn): when it is shown, the paint is reported done, for the window it was created in.</summary>
		public short WaveformAnalyzerRefresh(short nIndex)
		{
			return WaDo(nIndex, an =>
			{
				if (an.bShown)
					WaNotify(nIndex, UM_WAVEANALYZER_PAINT_DONE, (int)an.hWndParent.ToInt64(), "PaintDone", an.hWndParent);
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerGetRectangle(short nIndex, short nIdRectangle, short nIdSecondary, ref int nLeft, ref int nTop, ref int nWidth, ref int nHeight)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null && (nIdRectangle < 0 || nIdRectangle > 7))
				nError = ERR_INVALID_INDEX;
			else if (an != null)
			{
				int[] r = WaLayout(an)[nIdRectangle];
				nLeft = r[0];
				nTop = r[1];
				nWidth = r[2];
				nHeight = r[3];
			}
			return Result(nError);
		}

		/// <summary>The rectangle (see WaLayout) holding a point of the analyzer window; ERR_GENERIC outside it.</summary>
		public short WaveformAnalyzerMouseActionRectangleGet(short nIndex, int xPos, int yPos, ref short nRectangle)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an == null)
				return Result(nError);
			int[][] layout = WaLayout(an);
			Func<int, bool> holds = i => an.nLeft + xPos >= layout[i][0] && an.nLeft + xPos < layout[i][0] + layout[i][2] && an.nTop + yPos >= layout[i][1] && an.nTop + yPos < layout[i][1] + layout[i][3];
			if (!holds(0))
				return Result(ERR_GENERIC);
			nRectangle = (short)Enumerable.Range(1, 7).FirstOrDefault(holds);
			return Result(ERR_NOERROR);
		}

		// Lines and ranges the playback passes ////////////////////////////////

		/// <summary>
		/// Called after each change of the recorded sound's playback (PlaybackChanged). While it plays, a
		/// timer on the control's thread compares its position at each tick with the analyzer's lines and
		/// ranges; when it pauses or stops, the stretch since the last tick is compared up to where it ended.
		/// </summary>
		internal void WaPlayback(short nRecorder, Recorder rec)
		{
			lock (rec)
			{
				if (rec.nPlayStatus != 1 && rec.nWaPosMs >= 0)
					WaPassed(nRecorder, rec, DateTime.Now);
				rec.nWaPosMs = rec.nPlayStatus == 1 ? rec.nPlayedMs : -1;
				rec.dtWaOrigin = rec.PlayOrigin;
			}
			if (rec.nPlayStatus != 1 || rec.waTimer != null)
				return;
			rec.waTimer = new System.Windows.Forms.Timer { Interval = WA_TICK_MS };
			rec.waTimer.Tick += (sender, e) =>
			{
				lock (rec)
				{
					if (rec.nPlayStatus == 1 && rec.nWaPosMs >= 0)
					{
						// Moved since the last tick (a seek): compared up to where it was moved from, then from where it was moved to.
						if (rec.PlayOrigin != rec.dtWaOrigin)
						{
							WaPassed(nRecorder, rec, rec.dtPlayStarted);
							rec.nWaPosMs = rec.nPlayedMs;
							rec.dtWaOrigin = rec.PlayOrigin;
						}
						WaPassed(nRecorder, rec, DateTime.Now);
						return;
					}
				}
				((System.Windows.Forms.Timer)sender).Dispose();
				if (rec.waTimer == sender)
					rec.waTimer = null;
			};
			rec.waTimer.Start();
		}

		/// <summary>
		/// Reports what the playback passed from the position compared last to where its clock was at dtAt
		/// (up to where it ends): the vertical lines it reached, the horizontal lines and wave ranges whose
		/// start it reached and whose end it left; nothing once the recorder is no longer the engine's.
		/// </summary>
		private void WaPassed(short nRecorder, Recorder rec, DateTime dtAt)
		{
			long nFrom = rec.nWaPosMs, nTo = Math.Min((long)(dtAt - rec.dtWaOrigin).TotalMilliseconds, PlaybackEndMs(rec));
			Func<Dictionary<string, string>, string, bool> passed = (d, strKey) => nFrom < WaNum(d, strKey) && WaNum(d, strKey) <= nTo;
			rec.nWaPosMs = nTo;
			if (rec.analyzer == null || Rec(nRecorder) != rec)
				return;
			foreach (Dictionary<string, string> line in rec.analyzer.vlines.ToArray().Where(d => passed(d, "start")))
				WaNotify(nRecorder, UM_WAVEANALYZER_LINE_REACHED, (ushort)WaNum(line, "id"), "LineReached", (short)WaNum(line, "id"), WaNum(line, "start"));
			foreach (Dictionary<string, string> item in rec.analyzer.items.ToArray())
			{
				bool bRange = WaNum(item, "type") == GRAPHIC_ITEM_WAVE_RANGE;
				if (!bRange && WaNum(item, "type") != GRAPHIC_ITEM_HORIZONTAL_LINE)
					continue;
				if (passed(item, "start"))
					WaNotify(nRecorder, bRange ? UM_WAVEANALYZER_WAVERANGE_REACHED : UM_WAVEANALYZER_HORZLINE_REACHED, (ushort)WaNum(item, "id"), bRange ? "WaveRangeReached" : "HorzLineReached", (short)WaNum(item, "id"), WaNum(item, "start"));
				if (passed(item, "end"))
					WaNotify(nRecorder, bRange ? UM_WAVEANALYZER_WAVERANGE_LEAVED : UM_WAVEANALYZER_HORZLINE_LEAVED, (ushort)WaNum(item, "id"), bRange ? "WaveRangeLeaved" : "HorzLineLeaved", (short)WaNum(item, "id"), WaNum(item, "end"));
			}
		}

		// Sound and peaks ////////////////////////////////

		/// <summary>Analyses the player's loaded sound (silence): posts the start, 50 and 100 percent and the stop with the number of peaks.</summary>
		public short WaveformAnalyzerAnalyzeSound(short nIndex)
		{
			return WaDo(nIndex, an =>
			{
				Recorder rec = Rec(nIndex);
				if (rec.strLoadedSound.Length == 0 || rec.nLoadedDurationMs <= 0)
					return ERR_NOT_AVAILABLE;
				Post(rec, UM_WAVE_ANALYSIS_START, nIndex, 0);
				Post(rec, UM_WAVE_ANALYSIS_PERC, nIndex, 50);
				WaSound(an, (int)rec.nLoadedDurationMs, 2, (int)((rec.nLoadedDurationMs + WA_PEAK_MS - 1) / WA_PEAK_MS));
				Post(rec, UM_WAVE_ANALYSIS_PERC, nIndex, 100);
				Post(rec, UM_WAVE_ANALYSIS_STOP, nIndex, an.nPeaks);
				return ERR_NOERROR;
			});
		}

		/// <summary>The analysis ends within WaveformAnalyzerAnalyzeSound, so nothing is left to cancel.</summary>
		public short CancelAnalyseSoundWaveform(short nIndex)
		{
			return WaDo(nIndex, an => ERR_NOERROR);
		}

		public short WaveformAnalyzerFreeMemory(short nIndex)
		{
			return WaDo(nIndex, an =>
			{
				an.nPeaks = 0;
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerSetEmptySettings(short nIndex, int nDurationMs, short nChannels)
		{
			return WaDo(nIndex, an =>
			{
				if (nDurationMs <= 0 || nChannels <= 0)
					return ERR_GENERIC;
				WaSound(an, nDurationMs, nChannels, 0);
				return ERR_NOERROR;
			});
		}

		/// <summary>The width in pixels (one a peak) of a range in samples.</summary>
		public int GetSoundWaveformPeaksNumForRange(short nIndex, int nStartPos, int nEndPos)
		{
			return WaPeaks(nIndex, WaMs(nStartPos), WaMs(nEndPos));
		}

		public short GetSoundWaveformPeakLevelsForRangeSize(short nIndex, int nStartPos, int nEndPos, ref int nBufferLength)
		{
			int nPeaks = WaPeaks(nIndex, nStartPos, nEndPos);
			if (nPeaks >= 0)
				nBufferLength = nPeaks;
			return m_nLastError;
		}

		/// <summary>The levels of the peaks in a range: the loaded sound is silence, so all are 0.</summary>
		public short GetSoundWaveformPeakLevelsForRange(short nIndex, short nChannel, int nStartPos, int nEndPos, bool bValueInPerc, short[] pBufferMin, short[] pBufferMax, int nBufferLength)
		{
			if (WaPeaks(nIndex, nStartPos, nEndPos) < 0)
				return m_nLastError;
			if (pBufferMin == null || pBufferMax == null || nBufferLength < 0 || nBufferLength > Math.Min(pBufferMin.Length, pBufferMax.Length))
				return Result(ERR_GENERIC);
			Array.Clear(pBufferMin, 0, nBufferLength);
			Array.Clear(pBufferMax, 0, nBufferLength);
			return ERR_NOERROR;
		}

		public short GetSoundWaveformMinMaxPeakLevelsForRange(short nIndex, int nBeginPosInMs, int nEndPosInMs, ref float fPeakMin, ref float fPeakMax, short nWaveformType)
		{
			if (WaPeaks(nIndex, nBeginPosInMs, nEndPosInMs) >= 0)
				fPeakMin = fPeakMax = 0;
			return m_nLastError;
		}

		public short SoundWaveformPeaksSave(short nIndex, string strPathname)
		{
			return WaSave(nIndex, strPathname, "peaks", an => an.nPeaks == 0 ? null : new[] { new Dictionary<string, string> { { "duration", WaStr(an.nDurationMs) }, { "channels", WaStr(an.nChannels) }, { "peaks", WaStr(an.nPeaks) } } });
		}

		public short SoundWaveformPeaksLoad(short nIndex, string strPathname)
		{
			return WaLoad(nIndex, strPathname, null, 0, "peaks", WaApplyPeaks);
		}

		public short SoundWaveformPeaksLoadFromMemory(short nIndex, byte[] pBuffer, int nBufferLength)
		{
			return WaLoad(nIndex, null, pBuffer, nBufferLength, "peaks", WaApplyPeaks);
		}

		// Pictures: accepted for valid arguments, nothing drawn; ranges in samples, except DrawWaveformOnHDC's in ms ////////////////////////////////

		public short CreateSoundWaveformOnSizedBitmap(short nIndex, int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, short nWaveformType, string strPathname)
		{
			return WaRender(nIndex, WaMs(nStartPos), WaMs(nEndPos), nBitmapWidth, nBitmapHeight, strPathname != null);
		}

		public short CreateSoundWaveformOnSizedBitmap2(short nIndex, int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, short nWaveformType, string strPathname, short nFormat, int nFormatParameter)
		{
			return WaRender(nIndex, WaMs(nStartPos), WaMs(nEndPos), nBitmapWidth, nBitmapHeight, !string.IsNullOrEmpty(strPathname));
		}

		public short CreateWaveSnapshotViewOnSizedBitmap(short nIndex, short nMode, int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, short nChannel, string strPathname, short nFormat, int nFormatParameter)
		{
			return WaRender(nIndex, WaMs(nStartPos), WaMs(nEndPos), nBitmapWidth, nBitmapHeight, strPathname != null);
		}

		public short DrawWaveformOnHDC(short nIndex, int hDC, int nPosLeft, int nPosTop, int nWidth, int nHeight, short nStereoMode, bool bUseHalfColorsForPeaks, bool bShowMaskedGraphicItems, int nStartPos, int nEndPos)
		{
			return WaRender(nIndex, nStartPos, nEndPos, nWidth, nHeight, hDC != 0);
		}

		public short DrawWaveSnapshotViewOnHDC(short nIndex, short nMode, int hDC, int nPosLeft, int nPosTop, int nWidth, int nHeight, short nChannel, bool bShowMaskedGraphicItems, int nStartPos, int nEndPos)
		{
			return WaRender(nIndex, WaMs(nStartPos), WaMs(nEndPos), nWidth, nHeight, hDC != 0);
		}

		/// <summary>The bitmap the last memory picture made: none, as the stand-in draws nothing.</summary>
		public int GetSoundWaveformBitmap(short nIndex)
		{
			WaDo(nIndex, an => ERR_NOERROR);
			return 0;
		}

		public short WaveformAnalyzerSnapshotWindowSaveToFile(short nIndex, string strPathname, short nFormat, int nFormatParameter)
		{
			return WaDo(nIndex, an => string.IsNullOrEmpty(strPathname) ? ERR_GENERIC : ERR_NOERROR);
		}

		// Range, selection, zoom ////////////////////////////////

		public short WaveformAnalyzerGetDisplayRange(short nIndex, ref int nBeginPosInMs, ref int nEndPosInMs)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null)
			{
				nBeginPosInMs = an.nRangeBegin;
				nEndPosInMs = an.nRangeEnd;
			}
			return Result(nError);
		}

		public short WaveformAnalyzerSetDisplayRange(short nIndex, int nBeginPosInMs, int nEndPosInMs)
		{
			return WaDo(nIndex, an => an.nDurationMs > 0 && (nBeginPosInMs < 0 || nEndPosInMs > an.nDurationMs || nBeginPosInMs >= nEndPosInMs) ? ERR_GENERIC : WaShow(an, nBeginPosInMs, nEndPosInMs - nBeginPosInMs));
		}

		public short WaveformAnalyzerGetSelection(short nIndex, ref bool bSelectionAvailable, ref int nBeginPosInMs, ref int nEndPosInMs)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null)
			{
				bSelectionAvailable = an.bSelection;
				nBeginPosInMs = an.nSelBegin;
				nEndPosInMs = an.nSelEnd;
			}
			return Result(nError);
		}

		public short WaveformAnalyzerSetSelection(short nIndex, bool bSelectionAvailable, int nBeginPosInMs, int nEndPosInMs)
		{
			return WaDo(nIndex, an =>
			{
				if (bSelectionAvailable && an.nDurationMs <= 0)
					return ERR_NOT_AVAILABLE;
				if (bSelectionAvailable && (nBeginPosInMs < 0 || nEndPosInMs > an.nDurationMs || nBeginPosInMs > nEndPosInMs))
					return ERR_GENERIC;
				an.bSelection = bSelectionAvailable;
				an.nSelBegin = bSelectionAvailable ? nBeginPosInMs : 0;
				an.nSelEnd = bSelectionAvailable ? nEndPosInMs : 0;
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerGetDisplayWidth(short nIndex, ref int nWidthInMs, ref int nWidthInPixels)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null)
			{
				nWidthInMs = an.nRangeEnd - an.nRangeBegin;
				nWidthInPixels = WaLayout(an)[1][2];
			}
			return Result(nError);
		}

		/// <summary>Moves the displayed range by the ms that nPixels of the wave area show (positive: later).</summary>
		public short WaveformAnalyzerScroll(short nIndex, int nPixels)
		{
			return WaDo(nIndex, an =>
			{
				int nWidthPixels = WaLayout(an)[1][2], nWidthMs = an.nRangeEnd - an.nRangeBegin;
				return nWidthPixels <= 0 ? ERR_NOT_AVAILABLE : WaShow(an, an.nRangeBegin + (long)nPixels * nWidthMs / nWidthPixels, nWidthMs);
			});
		}

		/// <summary>nDirection 0 halves the displayed range around its centre, 1 doubles it.</summary>
		public short WaveformAnalyzerZoom(short nIndex, int nDirection)
		{
			return WaDo(nIndex, an =>
			{
				long nWidth = an.nRangeEnd - an.nRangeBegin, nCentre = an.nRangeBegin + nWidth / 2;
				if (nDirection != 0 && nDirection != 1)
					return ERR_GENERIC;
				nWidth = nDirection == 0 ? nWidth / 2 : nWidth * 2;
				return WaShow(an, nCentre - nWidth / 2, nWidth);
			});
		}

		public short WaveformAnalyzerZoomToSelection(short nIndex, bool bRemoveSelectionAfterZoom)
		{
			return WaDo(nIndex, an =>
			{
				if (!an.bSelection || an.nSelEnd <= an.nSelBegin)
					return ERR_NOT_AVAILABLE;
				an.bSelection = !bRemoveSelectionAfterZoom;
				return WaShow(an, an.nSelBegin, an.nSelEnd - an.nSelBegin);
			});
		}

		public short WaveformAnalyzerZoomToFullSound(short nIndex)
		{
			return WaDo(nIndex, an => WaShow(an, 0, an.nDurationMs));
		}

		// Settings ////////////////////////////////

		public short WaveformAnalyzerGetSettings(short nIndex, ref WAVEFORM_ANALYZER_SETTINGS_DLL settings)
		{
			return WaGet(nIndex, "view.", ref settings);
		}

		public short WaveformAnalyzerSetSettings(short nIndex, ref WAVEFORM_ANALYZER_SETTINGS_DLL settings)
		{
			return WaPutSettings(nIndex, "view.", settings);
		}

		public short WaveformAnalyzerGetSettings2(short nIndex, ref WAVEFORM_ANALYZER_SETTINGS_DLL_2 settings)
		{
			return WaGet(nIndex, "view.", ref settings);
		}

		public short WaveformAnalyzerSetSettings2(short nIndex, ref WAVEFORM_ANALYZER_SETTINGS_DLL_2 settings)
		{
			return WaPutSettings(nIndex, "view.", settings);
		}

		public short WaveformAnalyzerGetGeneralSettings(short nIndex, ref WANALYZER_GENERAL_SETTINGS_DLL settings)
		{
			return WaGet(nIndex, "view.", ref settings);
		}

		public short WaveformAnalyzerSetGeneralSettings(short nIndex, ref WANALYZER_GENERAL_SETTINGS_DLL settings)
		{
			return WaPutSettings(nIndex, "view.", settings);
		}

		public short WaveformAnalyzerGetWaveSettings(short nIndex, ref WANALYZER_WAVEFORM_SETTINGS_DLL settings)
		{
			return WaGet(nIndex, "view.", ref settings);
		}

		public short WaveformAnalyzerSetWaveSettings(short nIndex, ref WANALYZER_WAVEFORM_SETTINGS_DLL settings)
		{
			return WaPutSettings(nIndex, "view.", settings);
		}

		public short WaveformAnalyzerGetScrollbarsSettings(short nIndex, ref WANALYZER_SCROLLBARS_SETTINGS_DLL settings)
		{
			return WaGet(nIndex, "scroll.", ref settings);
		}

		public short WaveformAnalyzerSetScrollbarsSettings(short nIndex, ref WANALYZER_SCROLLBARS_SETTINGS_DLL settings)
		{
			return WaPutSettings(nIndex, "scroll.", settings);
		}

		/// <summary>The rulers settings and their font, as set or loaded (the default font until then).</summary>
		public short WaveformAnalyzerGetRulersSettings(short nIndex, ref WANALYZER_RULERS_SETTINGS_DLL settings, ref ADJ_LOGFONT_DLL logFont, char[] buffFaceName, ref int nFaceNameBufferLen)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null)
			{
				settings = WaTake<WANALYZER_RULERS_SETTINGS_DLL>(an.settings, "rulers.");
				logFont = WaTake<ADJ_LOGFONT_DLL>(an.settings, "font.");
				WaTextOut(buffFaceName, ref nFaceNameBufferLen, WaText(an.settings, "font.lfFaceName"));
			}
			return Result(nError);
		}

		/// <summary>Keeps the rulers settings, and the font of the handle (see WaFont) as its LOGFONT and face name.</summary>
		public short WaveformAnalyzerSetRulersSettings(short nIndex, ref WANALYZER_RULERS_SETTINGS_DLL settings, int hFont)
		{
			object kept = settings;
			return WaDo(nIndex, an =>
			{
				LOGFONT_FACE logFont = new LOGFONT_FACE();
				using (Font font = WaFont(hFont))
				{
					if (font == null || WaPut(an.settings, "rulers.", kept) != ERR_NOERROR)
						return ERR_GENERIC;
					font.ToLogFont(logFont);
				}
				return WaPut(an.settings, "font.", logFont);
			});
		}

		[DllImport("gdiplus.dll")]
		private static extern int GdipGetFamily(IntPtr hFont, out IntPtr hFamily);
		[DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
		private static extern int GdipGetFamilyName(IntPtr hFamily, StringBuilder name, short nLanguage);
		[DllImport("gdiplus.dll")]
		private static extern int GdipDeleteFontFamily(IntPtr hFamily);
		[DllImport("gdiplus.dll")]
		private static extern int GdipGetFontSize(IntPtr hFont, out float fSize);
		[DllImport("gdiplus.dll")]
		private static extern int GdipGetFontStyle(IntPtr hFont, out int nStyle);
		[DllImport("gdiplus.dll")]
		private static extern int GdipGetFontUnit(IntPtr hFont, out int nUnit);

		/// <summary>
		/// The font of a handle from Font.ToHfont, which the control cuts to 32 bits; null when it can't be
		/// read. On .NET it is a GDI font handle, which Font.FromHfont reads. Under Mono it is the address of
		/// the native GDI+ font, which Font.FromHfont can't read back (it fails with OutOfMemory): the address
		/// nearest to a font made here that ends in those 32 bits is taken, and the font's family, size,
		/// style and unit are read from it through the GDI+ flat API.
		/// </summary>
		private static Font WaFont(int hFont)
		{
			if (Type.GetType("Mono.Runtime") == null)
				return Font.FromHfont((IntPtr)hFont);
			long nOwn;
			using (Font own = new Font(FontFamily.GenericSansSerif, 8))
				nOwn = own.ToHfont().ToInt64();
			IntPtr h = (IntPtr)(nOwn + (hFont - (int)nOwn)), hFamily;
			StringBuilder name = new StringBuilder(32);
			float fSize;
			int nStyle, nUnit;
			if (GdipGetFamily(h, out hFamily) != 0)
				return null;
			int nError = GdipGetFamilyName(hFamily, name, 0) | GdipDeleteFontFamily(hFamily) | GdipGetFontSize(h, out fSize) | GdipGetFontStyle(h, out nStyle) | GdipGetFontUnit(h, out nUnit);
			return nError != 0 ? null : new Font(name.ToString(), fSize, (FontStyle)nStyle, (GraphicsUnit)nUnit);
		}

		public short WaveformAnalyzerSaveSettings(short nIndex, string strPathname)
		{
			return WaSave(nIndex, strPathname, "settings", an => new[] { an.settings });
		}

		public short WaveformAnalyzerLoadSettings(short nIndex, string strPathname)
		{
			return WaLoad(nIndex, strPathname, null, 0, "settings", WaApplySettings);
		}

		public short WaveformAnalyzerLoadSettingsFromBuffer(short nIndex, byte[] buffer, int nLength)
		{
			return WaLoad(nIndex, null, buffer, nLength, "settings", WaApplySettings);
		}

		/// <summary>The vertical zoom in percent, kept as the settings' vertical zoom factor (200 gives 2).</summary>
		public short WaveformAnalyzerSetVerticalZoomFactor(short nIndex, short nZoomPercentage)
		{
			return nZoomPercentage > 0 ? WaKeep(nIndex, "view.fVerticalZoomFactor", nZoomPercentage / 100f) : WaDo(nIndex, an => ERR_GENERIC);
		}

		public short WaveformAnalyzerSetPositionLineWidth(short nIndex, short nWidthInPixels)
		{
			return nWidthInPixels > 0 ? WaKeep(nIndex, "view.nPositionLineWidth", nWidthInPixels) : WaDo(nIndex, an => ERR_GENERIC);
		}

		public short WaveformAnalyzerSetPlaybackLineWidth(short nIndex, short nWidthInPixels)
		{
			return nWidthInPixels > 0 ? WaKeep(nIndex, "view.nPlaybackLineWidth", nWidthInPixels) : WaDo(nIndex, an => ERR_GENERIC);
		}

		public short EnableScrollbarsDuringPlayback(short nIndex, bool bEnable)
		{
			return WaKeep(nIndex, "scroll.bEnabledDuringPlayback", WaB(bEnable));
		}

		public short WaveformAnalyzerViewModeSet(short nIndex, short nMode)
		{
			return WaKeep(nIndex, "misc.nViewMode", nMode);
		}

		public short WaveformAnalyzerViewModeGet(short nIndex, ref short nMode)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null)
				nMode = (short)WaNum(an.settings, "misc.nViewMode");
			return Result(nError);
		}

		public short WaveformAnalyzerSetCursors(short nIndex, short nCursorMode, IntPtr hCursorResize, IntPtr hCursorPan)
		{
			return WaKeep(nIndex, "misc.nCursorMode", nCursorMode, "misc.hCursorResize", hCursorResize, "misc.hCursorPan", hCursorPan);
		}

		public short WaveformAnalyzerEnableSelection(short nIndex, bool bEnable)
		{
			return WaKeep(nIndex, "misc.bMouseSelection", WaB(bEnable));
		}

		public short WaveformAnalyzerEnableVertLineMouseMove(short nIndex, bool bEnable)
		{
			return WaKeep(nIndex, "misc.bVertLineMouseMove", WaB(bEnable));
		}

		public short WaveformAnalyzerAutoZoomEnable(short nIndex, bool bEnable)
		{
			return WaKeep(nIndex, "misc.bAutoZoom", WaB(bEnable));
		}

		public short WaveformAnalyzerFormattedTimeSettings(short nIndex, bool bShowHour, string strHourSeparator, string strMsSeparator, short nNumberOfMsDigits, bool bRemoveZeroes)
		{
			return WaKeep(nIndex, "misc.bShowHour", WaB(bShowHour), "misc.strHourSeparator", strHourSeparator, "misc.strMsSeparator", strMsSeparator, "misc.nMsDigits", nNumberOfMsDigits, "misc.bRemoveZeroes", WaB(bRemoveZeroes));
		}

		public short WaveformAnalyzerGraphicItemsMaskSet(short nIndex, int nGraphicItemsMask)
		{
			return WaKeep(nIndex, "misc.nGraphicItemsMask", nGraphicItemsMask);
		}

		public short WaveformAnalyzerEnableGraphicItemsMouseMove(short nIndex, int nGraphicItemsMask, bool bEnable)
		{
			return WaDo(nIndex, an =>
			{
				int nMask = WaNum(an.settings, "misc.nMouseMoveMask");
				return WaSet(an.settings, "misc.nMouseMoveMask", bEnable ? nMask | nGraphicItemsMask : nMask & ~nGraphicItemsMask);
			});
		}

		public short WaveformAnalyzerSetBackPictureFromFile(short nIndex, string strPathname, short nMode)
		{
			return File.Exists(strPathname) ? WaKeep(nIndex, "misc.strBackPicture", strPathname, "misc.hBackPicture", 0, "misc.nBackPictureMode", nMode) : WaDo(nIndex, an => ERR_FILE_NOT_FOUND);
		}

		public short WaveformAnalyzerSetBackPictureFromHandle(short nIndex, int hBitmap, short nMode)
		{
			return hBitmap != 0 ? WaKeep(nIndex, "misc.strBackPicture", "", "misc.hBackPicture", hBitmap, "misc.nBackPictureMode", nMode) : WaDo(nIndex, an => ERR_GENERIC);
		}

		// Vertical lines (the older API: ids chosen by the caller) ////////////////////////////////

		public short WaveformAnalyzerVerticalLineAdd(short nIndex, short nUniqueId, int nPosition, int nColor, short nMode, short nWidth)
		{
			return WaAddLine(nIndex, nUniqueId, "", nPosition, nColor, nMode, nWidth);
		}

		public short WaveformAnalyzerVerticalLineAddWithName(short nIndex, short nUniqueId, string strFriendlyName, int nPosition, int nColor, short nMode, short nWidth)
		{
			return WaAddLine(nIndex, nUniqueId, strFriendlyName ?? "", nPosition, nColor, nMode, nWidth);
		}

		public short WaveformAnalyzerVerticalLineSetParams(short nIndex, short nUniqueId, int nColor, short nMode, short nWidth)
		{
			return WaDoItem(nIndex, nUniqueId, WA_VLINES, line => WaSet(line, "line.color", nColor, "line.nDashStyle", nMode, "line.nWidth", nWidth));
		}

		public short WaveformAnalyzerVerticalLineRemove(short nIndex, short nUniqueId)
		{
			return WaDoItem(nIndex, nUniqueId, WA_VLINES, line => Rec(nIndex).analyzer.vlines.Remove(line) ? ERR_NOERROR : ERR_GENERIC);
		}

		/// <summary>The position of the line in ms, or a negative error code.</summary>
		public int WaveformAnalyzerVerticalLineGetPosition(short nIndex, short nUniqueId)
		{
			short nError;
			Dictionary<string, string> line = WaItem(nIndex, nUniqueId, WA_VLINES, out nError);
			Result(nError);
			return line == null ? nError : WaNum(line, "start");
		}

		/// <summary>Moves the line; a new position is reported as moved by code.</summary>
		public short WaveformAnalyzerVerticalLineSetPosition(short nIndex, short nUniqueId, int nPosition)
		{
			return WaDoItem(nIndex, nUniqueId, WA_VLINES, line =>
			{
				if (nPosition < 0)
					return ERR_GENERIC;
				int nOld = WaNum(line, "start");
				WaSet(line, "start", nPosition);
				if (nPosition != nOld)
					WaNotify(nIndex, UM_WAVEANALYZER_LINE_MOVED, 1 << 16 | (ushort)nUniqueId, "LineMoved", nUniqueId, nPosition, true);
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerVerticalLineShow(short nIndex, short nUniqueId, bool bShow)
		{
			return WaDoItem(nIndex, nUniqueId, WA_VLINES, line => WaSet(line, "shown", WaB(bShow)));
		}

		public short WaveformAnalyzerVerticalLineGetName(short nIndex, short nUniqueId, char[] strFriendlyName, int nBufferLength)
		{
			return WaDoItem(nIndex, nUniqueId, WA_VLINES, line =>
			{
				WriteText(strFriendlyName, WaText(line, "name"));
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerVerticalLineSetName(short nIndex, short nUniqueId, string strFriendlyName)
		{
			return WaDoItem(nIndex, nUniqueId, WA_VLINES, line => WaSet(line, "name", strFriendlyName ?? ""));
		}

		public short WaveformAnalyzerVerticalLinesSave(short nIndex, string strPathname)
		{
			return WaSave(nIndex, strPathname, "vline", an => an.vlines);
		}

		public short WaveformAnalyzerVerticalLinesLoad(short nIndex, string strPathname)
		{
			return WaLoad(nIndex, strPathname, null, 0, "vline", (an, records) =>
			{
				if (!records.TrueForAll(d => d.ContainsKey("id")))
					return false;
				an.vlines = records;
				return true;
			});
		}

		// Graphic items ////////////////////////////////

		public short WaveformAnalyzerGraphicItemVerticalLineAdd(short nIndex, string strFriendlyName, int nPositionInMs, int nColor, short nMode, short nWidth, short nReserved)
		{
			return WaAddItem(nIndex, GRAPHIC_ITEM_VERTICAL_LINE, strFriendlyName, "", nPositionInMs, nPositionInMs, item => WaSet(item, "line.color", nColor, "line.nDashStyle", nMode, "line.nWidth", nWidth));
		}

		public short WaveformAnalyzerGraphicItemVerticalLineAddEx(short nIndex, string strFriendlyName, string strDescription, int nPositionInMs, ref WANALYZER_VERTICAL_LINE_DLL settings)
		{
			object kept = settings;
			return WaAddItem(nIndex, GRAPHIC_ITEM_VERTICAL_LINE, strFriendlyName, strDescription, nPositionInMs, nPositionInMs, item => WaPut(item, "line.", kept));
		}

		public short WaveformAnalyzerGraphicItemVerticalLineSetParams(short nIndex, short nUniqueID, int nColor, short nMode, short nWidth, short nReserved)
		{
			return WaDoItem(nIndex, nUniqueID, GRAPHIC_ITEM_VERTICAL_LINE, item => WaSet(item, "line.color", nColor, "line.nDashStyle", nMode, "line.nWidth", nWidth));
		}

		public short WaveformAnalyzerGraphicItemVerticalLineSetParamsEx(short nIndex, short nUniqueID, ref WANALYZER_VERTICAL_LINE_DLL settings)
		{
			return WaPutItem(nIndex, nUniqueID, GRAPHIC_ITEM_VERTICAL_LINE, "line.", settings);
		}

		public short WaveformAnalyzerGraphicItemVerticalLineGetParamsEx(short nIndex, short nUniqueID, ref WANALYZER_VERTICAL_LINE_DLL settings)
		{
			return WaGetItem(nIndex, nUniqueID, GRAPHIC_ITEM_VERTICAL_LINE, "line.", ref settings);
		}

		public short WaveformAnalyzerGraphicItemHorizontalLineAdd(short nIndex, string strFriendlyName, int nStartPosInMs, int nEndPosInMs, int nColor, short nHeadlineType, short nChannel, short nHeightInPix, short nVertPosInPerc, short nReserved)
		{
			return WaAddItem(nIndex, GRAPHIC_ITEM_HORIZONTAL_LINE, strFriendlyName, "", nStartPosInMs, nEndPosInMs, item => WaSet(item, "line.color", nColor, "line.nHeadlineType", nHeadlineType, "line.nChannel", nChannel, "line.nHeightInPix", nHeightInPix, "line.nVertPosInPerc", nVertPosInPerc));
		}

		public short WaveformAnalyzerGraphicItemHorizontalLineAddEx(short nIndex, string strFriendlyName, string strDescription, int nStartPosInMs, int nEndPosInMs, ref WANALYZER_HORIZONTAL_LINE_DLL settings)
		{
			object kept = settings;
			return WaAddItem(nIndex, GRAPHIC_ITEM_HORIZONTAL_LINE, strFriendlyName, strDescription, nStartPosInMs, nEndPosInMs, item => WaPut(item, "line.", kept));
		}

		public short WaveformAnalyzerGraphicItemHorizontalLineSetParams(short nIndex, short nUniqueID, int nColor, short nHeadlineType, short nChannel, short nHeightInPix, short nVertPosInPerc, short nReserved)
		{
			return WaDoItem(nIndex, nUniqueID, GRAPHIC_ITEM_HORIZONTAL_LINE, item => WaSet(item, "line.color", nColor, "line.nHeadlineType", nHeadlineType, "line.nChannel", nChannel, "line.nHeightInPix", nHeightInPix, "line.nVertPosInPerc", nVertPosInPerc));
		}

		public short WaveformAnalyzerGraphicItemHorizontalLineSetParamsEx(short nIndex, short nUniqueID, ref WANALYZER_HORIZONTAL_LINE_DLL settings)
		{
			return WaPutItem(nIndex, nUniqueID, GRAPHIC_ITEM_HORIZONTAL_LINE, "line.", settings);
		}

		public short WaveformAnalyzerGraphicItemHorizontalLineGetParamsEx(short nIndex, short nUniqueID, ref WANALYZER_HORIZONTAL_LINE_DLL settings)
		{
			return WaGetItem(nIndex, nUniqueID, GRAPHIC_ITEM_HORIZONTAL_LINE, "line.", ref settings);
		}

		public short WaveformAnalyzerGraphicItemWaveRangeAdd(short nIndex, string strFriendlyName, int nStartPosInMs, int nEndPosInMs, int nColorBack, int nColorWave, short nReserved)
		{
			return WaAddItem(nIndex, GRAPHIC_ITEM_WAVE_RANGE, strFriendlyName, "", nStartPosInMs, nEndPosInMs, item => WaSet(item, "line.colorBack", nColorBack, "line.colorWaveLinePeak", nColorWave, "line.colorWaveLineCenter", nColorWave));
		}

		public short WaveformAnalyzerGraphicItemWaveRangeAddEx(short nIndex, string strFriendlyName, string strDescription, int nStartPosInMs, int nEndPosInMs, ref WANALYZER_WAVE_RANGE_DLL settings)
		{
			object kept = settings;
			return WaAddItem(nIndex, GRAPHIC_ITEM_WAVE_RANGE, strFriendlyName, strDescription, nStartPosInMs, nEndPosInMs, item => WaPut(item, "line.", kept));
		}

		public short WaveformAnalyzerGraphicItemWaveRangeSetParams(short nIndex, short nUniqueID, int nColorBack, int nColorWave, short nReserved)
		{
			return WaDoItem(nIndex, nUniqueID, GRAPHIC_ITEM_WAVE_RANGE, item => WaSet(item, "line.colorBack", nColorBack, "line.colorWaveLinePeak", nColorWave, "line.colorWaveLineCenter", nColorWave));
		}

		public short WaveformAnalyzerGraphicItemWaveRangeSetParamsEx(short nIndex, short nUniqueID, ref WANALYZER_WAVE_RANGE_DLL settings)
		{
			return WaPutItem(nIndex, nUniqueID, GRAPHIC_ITEM_WAVE_RANGE, "line.", settings);
		}

		public short WaveformAnalyzerGraphicItemWaveRangeGetParamsEx(short nIndex, short nUniqueID, ref WANALYZER_WAVE_RANGE_DLL settings)
		{
			return WaGetItem(nIndex, nUniqueID, GRAPHIC_ITEM_WAVE_RANGE, "line.", ref settings);
		}

		public short WaveformAnalyzerGraphicItemRemove(short nIndex, short nUniqueID)
		{
			return WaDoItem(nIndex, nUniqueID, 0, item => Rec(nIndex).analyzer.items.Remove(item) ? ERR_NOERROR : ERR_GENERIC);
		}

		/// <summary>Moves the item; a horizontal line moved is reported as moved by code.</summary>
		public short WaveformAnalyzerGraphicItemPositionSet(short nIndex, short nUniqueID, int nStartPosInMs, int nEndPosInMs)
		{
			return WaDoItem(nIndex, nUniqueID, 0, item =>
			{
				bool bHorzLine = WaNum(item, "type") == GRAPHIC_ITEM_HORIZONTAL_LINE, bMoved = WaNum(item, "start") != nStartPosInMs || WaNum(item, "end") != nEndPosInMs;
				if (WaNum(item, "type") == GRAPHIC_ITEM_VERTICAL_LINE)
					nEndPosInMs = nStartPosInMs;
				if (nStartPosInMs < 0 || nEndPosInMs < nStartPosInMs)
					return ERR_GENERIC;
				WaSet(item, "start", nStartPosInMs, "end", nEndPosInMs);
				if (bHorzLine && bMoved)
					WaNotify(nIndex, UM_WAVEANALYZER_HORZLINE_MOVED, 1 << 16 | (ushort)nUniqueID, "HorzLineMoved", nUniqueID, nStartPosInMs, nEndPosInMs, true);
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerGraphicItemPositionGet(short nIndex, short nUniqueID, ref int nStartPosInMs, ref int nEndPosInMs)
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nUniqueID, 0, out nError);
			if (item != null)
			{
				nStartPosInMs = WaNum(item, "start");
				nEndPosInMs = WaNum(item, "end");
			}
			return Result(nError);
		}

		/// <summary>The vertical position in percent of the height (a horizontal line's nVertPosInPerc).</summary>
		public short WaveformAnalyzerGraphicItemVertPositionSet(short nIndex, short nUniqueID, int nPosInPerc)
		{
			return WaDoItem(nIndex, nUniqueID, 0, item => nPosInPerc < 0 || nPosInPerc > 100 ? ERR_GENERIC : WaSet(item, "line.nVertPosInPerc", nPosInPerc));
		}

		public short WaveformAnalyzerGraphicItemVertPositionGet(short nIndex, short nUniqueID, ref int nPosInPerc)
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nUniqueID, 0, out nError);
			if (item != null)
				nPosInPerc = WaNum(item, "line.nVertPosInPerc");
			return Result(nError);
		}

		public short WaveformAnalyzerGraphicItemGetName(short nIndex, short nUniqueId, char[] strFriendlyName, ref int nStrLen)
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nUniqueId, 0, out nError);
			if (item != null)
				WaTextOut(strFriendlyName, ref nStrLen, WaText(item, "name"));
			return Result(nError);
		}

		public short WaveformAnalyzerGraphicItemSetName(short nIndex, short nUniqueId, string strFriendlyName)
		{
			return WaDoItem(nIndex, nUniqueId, 0, item => WaSet(item, "name", strFriendlyName ?? ""));
		}

		public short WaveformAnalyzerGraphicItemGetDescription(short nIndex, short nUniqueId, char[] strDescription, ref int nStrLen)
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nUniqueId, 0, out nError);
			if (item != null)
				WaTextOut(strDescription, ref nStrLen, WaText(item, "desc"));
			return Result(nError);
		}

		public short WaveformAnalyzerGraphicItemSetDescription(short nIndex, short nUniqueId, string strDescription)
		{
			return WaDoItem(nIndex, nUniqueId, 0, item => WaSet(item, "desc", strDescription ?? ""));
		}

		public short WaveformAnalyzerGraphicItemShow(short nIndex, short nUniqueID, bool bShow)
		{
			return WaDoItem(nIndex, nUniqueID, 0, item => WaSet(item, "shown", WaB(bShow)));
		}

		public short WaveformAnalyzerGraphicItemGetType(short nIndex, short nUniqueID, ref short nType)
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nUniqueID, 0, out nError);
			if (item != null)
				nType = (short)WaNum(item, "type");
			return Result(nError);
		}

		public short WaveformAnalyzerGraphicItemsCountGet(short nIndex, short nType, ref short nCount)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			if (an != null)
				nCount = (short)an.items.Count(d => (WaNum(d, "type") & nType) != 0);
			return Result(nError);
		}

		public short WaveformAnalyzerGraphicItemUniqueIdGet(short nIndex, short nType, short nItemIndex, ref short nUniqueId)
		{
			short nError;
			WaveAnalyzer an = Wa(nIndex, out nError);
			List<Dictionary<string, string>> items = an == null ? null : an.items.FindAll(d => (WaNum(d, "type") & nType) != 0);
			if (items != null && (nItemIndex < 0 || nItemIndex >= items.Count))
				nError = ERR_INVALID_INDEX;
			else if (items != null)
				nUniqueId = (short)WaNum(items[nItemIndex], "id");
			return Result(nError);
		}

		public short WaveformAnalyzerGraphicItemsTypeShow(short nIndex, short nType, bool bShow)
		{
			return WaDo(nIndex, an =>
			{
				foreach (Dictionary<string, string> item in an.items.Where(d => (WaNum(d, "type") & nType) != 0))
					WaSet(item, "shown", WaB(bShow));
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerGraphicItemsTypeRemove(short nIndex, short nType)
		{
			return WaDo(nIndex, an =>
			{
				an.items.RemoveAll(d => (WaNum(d, "type") & nType) != 0);
				return ERR_NOERROR;
			});
		}

		public short WaveformAnalyzerGraphicItemsSave(short nIndex, string strPathname)
		{
			return WaSave(nIndex, strPathname, "item", an => an.items);
		}

		public short WaveformAnalyzerGraphicItemsLoad(short nIndex, string strPathname)
		{
			return WaLoad(nIndex, strPathname, null, 0, "item", WaApplyItems);
		}

		public short WaveformAnalyzerGraphicItemsLoadFromBuffer(short nIndex, byte[] buffer, int nLength)
		{
			return WaLoad(nIndex, null, buffer, nLength, "item", WaApplyItems);
		}

		// Buddy pictures and texts of graphic items ////////////////////////////////

		public short WaveformAnalyzerGraphicItemBuddyPictureSet(short nIndex, short nUniqueID, string strPathname, ref WANALYZER_BUDDY_PICTURE_DLL settings)
		{
			object kept = settings;
			return WaDoItem(nIndex, nUniqueID, 0, item => !File.Exists(strPathname) ? ERR_FILE_NOT_FOUND : WaPut(item, "pic.", kept) == ERR_NOERROR ? WaSet(item, "pic.source", strPathname, "pic.handle", 0) : ERR_GENERIC);
		}

		public short WaveformAnalyzerGraphicItemBuddyPictureSetFromMemory(short nIndex, short nUniqueID, byte[] buffer, int nLength, ref WANALYZER_BUDDY_PICTURE_DLL settings)
		{
			object kept = settings;
			return WaDoItem(nIndex, nUniqueID, 0, item => buffer == null || nLength <= 0 || nLength > buffer.Length || WaPut(item, "pic.", kept) != ERR_NOERROR ? ERR_GENERIC : WaSet(item, "pic.source", "memory", "pic.handle", 0));
		}

		public short WaveformAnalyzerGraphicItemBuddyPictureSetFromHandle(short nIndex, short nUniqueID, int hBitmap, ref WANALYZER_BUDDY_PICTURE_DLL settings)
		{
			object kept = settings;
			return WaDoItem(nIndex, nUniqueID, 0, item => hBitmap == 0 || WaPut(item, "pic.", kept) != ERR_NOERROR ? ERR_GENERIC : WaSet(item, "pic.source", "handle", "pic.handle", hBitmap));
		}

		/// <summary>The bitmap handle given for the buddy picture; 0 for a picture from a file or memory (nothing is decoded).</summary>
		public short WaveformAnalyzerGraphicItemBuddyPictureGet(short nIndex, short nUniqueID, ref int hBitmap)
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nUniqueID, 0, out nError);
			if (item != null && !item.ContainsKey("pic.source"))
				nError = ERR_NOT_AVAILABLE;
			else if (item != null)
				hBitmap = WaNum(item, "pic.handle");
			return Result(nError);
		}

		public short WaveformAnalyzerGraphicItemBuddyPictureSetParams(short nIndex, short nUniqueID, ref WANALYZER_BUDDY_PICTURE_DLL settings)
		{
			return WaPutItem(nIndex, nUniqueID, 0, "pic.", settings);
		}

		public short WaveformAnalyzerGraphicItemBuddyPictureGetParams(short nIndex, short nUniqueID, ref WANALYZER_BUDDY_PICTURE_DLL settings)
		{
			return WaGetItem(nIndex, nUniqueID, 0, "pic.", ref settings);
		}

		public short WaveformAnalyzerGraphicItemBuddyTextSet(short nIndex, short nUniqueID, string strText, ref WANALYZER_BUDDY_TEXT_DLL settings, ref ADJ_LOGFONT_DLL logFont, string strFaceName)
		{
			object kept = settings, keptFont = logFont;
			return WaDoItem(nIndex, nUniqueID, 0, item => strText == null || WaPut(item, "text.", kept) != ERR_NOERROR || WaPut(item, "font.", keptFont) != ERR_NOERROR ? ERR_GENERIC : WaSet(item, "text.text", strText, "font.lfFaceName", strFaceName ?? ""));
		}

		public short WaveformAnalyzerGraphicItemBuddyTextGet(short nIndex, short nUniqueID, char[] buffText, ref int nBufferLen, ref ADJ_LOGFONT_DLL logFont, char[] buffFaceName, ref int nFaceNameBufferLen)
		{
			short nError;
			Dictionary<string, string> item = WaItem(nIndex, nUniqueID, 0, out nError);
			if (item != null && !item.ContainsKey("text.text"))
				nError = ERR_NOT_AVAILABLE;
			else if (item != null)
			{
				WaTextOut(buffText, ref nBufferLen, item["text.text"]);
				logFont = WaTake<ADJ_LOGFONT_DLL>(item, "font.");
				WaTextOut(buffFaceName, ref nFaceNameBufferLen, WaText(item, "font.lfFaceName"));
			}
			return Result(nError);
		}

		public short WaveformAnalyzerGraphicItemBuddyTextSetParams(short nIndex, short nUniqueID, ref WANALYZER_BUDDY_TEXT_DLL settings)
		{
			return WaPutItem(nIndex, nUniqueID, 0, "text.", settings);
		}

		public short WaveformAnalyzerGraphicItemBuddyTextGetParams(short nIndex, short nUniqueID, ref WANALYZER_BUDDY_TEXT_DLL settings)
		{
			return WaGetItem(nIndex, nUniqueID, 0, "text.", ref settings);
		}
	}
}
