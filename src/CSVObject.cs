/*
 * Parses CSV or TSV text into a jagged string array and reads cells back as typed values. Each
 * constructor calls SetData, which makes three passes. The first escapes newlines and tabs inside
 * quotes as backslash sequences and counts unquoted commas and tabs. The second drops blank lines
 * and counts rows. The third splits rows with SplitRow and trims spaces and one outer quote from
 * each cell. The getters share bounds checks that return false, 0 or null instead of throwing,
 * their one-argument forms read the row held in cursor, and GetString turns the escapes back into
 * characters.
 */
using UnityEngine;

/// <summary>
/// CSVファイルをパースするためのクラス<br>
/// パースして取得したデータを2次元配列として扱います。<br>
/// 指定した箇所の値を型に沿って返却します。<br>
/// </summary>
/// <!--
/// <remarks>
/// 【使用例】<br>
/// CSVObject csv_Object = new CSVObject("CSVの文字列", tSplitCode, tReduce);<br>
/// を実行した後<br>
/// csv_Object.GetString(行, 列));<br>
/// のようにして必要なところを指定して値を取得します。<br>
/// パースする処理を行います。取得したデータは2次元配列として保持されます。<br>
/// ひとつのレコードに指定してある単位にデータをまとめます。<br>
/// TSVでもCSVでも同じように動作しますがTSVの場合は<br>
/// "tSplitCode"に"9"を指定してください。<br>
///　さらには、改行でデータをわけます。<br>
///  </remarks>
/// -->

[System.Serializable]
public class CSVObject {
	/// <summary>
	/// 実体
	/// </summary>
	string[][] mValue;
    /// <summary>
    /// Row read by the one-argument getters; SetCursor stores it without any range check.
    /// </summary>
    public int cursor;
	/*
	 *　引き数として与えられた文字列を<br>
	　* パースする処理を行います。<br>
	　* データの区切り文字は自動で判定します。
	 */
	public CSVObject(string tText) {
		// A split code of 0 lets SetData choose the delimiter from the counts of unquoted commas
		// and tabs.
		SetData(tText, 0, false);
	}

	/*
	 *　引き数として与えられた文字列を<br>
	　* パースする処理を行います。
	 */
	public CSVObject(string tText, int tSplitCode) {
		// tSplitCode is a character code, e.g. 9 for tab or 44 for comma; zero or a negative value
		// means auto-detect.
		SetData(tText, tSplitCode, false);
	}

	/*
	 *　引き数として与えられた文字列を<br>
	　* パースする処理を行います。
	 */
	    public CSVObject(string tText, int tSplitCode, bool tReduce ) {
		// With tReduce true, trailing rows whose cells are all empty are removed after parsing.
		SetData(tText, tSplitCode, tReduce);
	}

    public void SetCursor(int tCursor)
    {
        this.cursor = tCursor;
    }

	/// <summary>
	/// CSVファイルから取得した文字列データを２次元配列にします。
	/// </summary>
	public bool SetData(string tText, int tSplitCode, bool tReduce) {
		// Null or empty input leaves mValue as it was, so on a new object the getters return their
		// defaults.
		if (string.IsNullOrEmpty(tText)) {
			return false;
		}

		int col, vlen;
		char c;
		char[] chs;
        int splitCount = 0;
        int tabCount   = 0;
		bool isQuotation = false;

		// 改行文字のみ一時的にパースし直し
		vlen = tText.Length;
		// Twice the input length plus one is enough because each quoted newline or tab expands to
		// two characters.
		chs  = new char[vlen * 2 + 1];
		vlen = 0;
		col  = 0;

		for (int p = 0 ; p < tText.Length ; p++) {
			c = tText[p];

			// Every quote toggles the in-quote state and is kept, so a doubled quote inside a
			// field switches the state off and straight back on.
			if (c == '\"') {				isQuotation = !isQuotation;
				chs[vlen] = c;
				vlen++;

			} else if (c == '\n') {
				if (!isQuotation) {
					chs[vlen] = c;
					vlen++;
				} else {
					// A newline inside quotes becomes a backslash and 'n', so the row split below
					// does not cut the field; GetString converts it back.
					chs[vlen] = '\\';
					vlen++;
					chs[vlen] = 'n';
					vlen++;
				}

			} else if (c == '\t') {
                // Only unquoted tabs count toward tab detection; quoted ones are escaped like
                // newlines.
                if (!isQuotation) {
                    chs[vlen] = c;
                    vlen++;
                    tabCount++;
                } else {
                    chs[vlen] = '\\';
                    vlen++;
                    chs[vlen] = 't';
                    vlen++;
                }

		    } else if (c == '\r') {
				// No process

			} else if (c == ',') {
				// Commas are copied either way, but only unquoted ones are counted; quoted commas
				// are left for SplitRow to skip.
				if (!isQuotation) {                    chs[vlen] = c;
					vlen++;
					splitCount++;
				} else {
					chs[vlen] = c;
					vlen++;
				}
			} else {
				chs[vlen] = c;
				vlen++;
			}
		}
		tText = new string(chs, 0, vlen);

		// 行数を取得
		int rowCount = 0;
		vlen = tText.Length;
		chs  = new char[vlen * 2 + 1];
		vlen = 0;
		col  = 0;

		// Second pass: a newline is copied only when col shows the line held characters, so
		// "a\n\n\nb" yields exactly two rows.
		for (int p = 0 ; p < tText.Length ; p++) {
			c = tText[p];

			if (c == '\n') {
				if (col > 0) {
					chs[vlen] = c;
					vlen++;
					rowCount++;
					col = 0;
				}
			} else {
				chs[vlen] = c;
				vlen++;
				col++;
			}
		}

		// 最終行が改行で終わっていない場合、
		if (0 < col) {
			// A last line without a newline is terminated here so it is counted and split like the
			// others.
			chs[vlen] = '\n';
			vlen++;
			rowCount++;
		}

		// Text made only of newlines and carriage returns gives zero rows and is rejected before
		// mValue is replaced.
		if (rowCount == 0) {
			return false;
		}

		tText = new string(chs, 0, vlen);
		mValue = new string[rowCount][];

		// 区切り文字のみ整理
		if (0 >= tSplitCode) {
			// The more frequent unquoted delimiter wins, and a tie (including none at all) falls
			// back to comma; e.g. 3 commas and 5 tabs picks tab.
			if (splitCount > 0 && splitCount > tabCount) {
				tSplitCode = ',';
			} else if (tabCount > 0 && tabCount > splitCount) {
				tSplitCode = '\t';
			} else {
				tSplitCode = ',';
			}
		}
		// The code is cast to a char, so 9 yields a tab.
		char[] delimiter = {(char)tSplitCode};

		int i, j, r, s, rlen;
		
		// 改行で行に分割
		string[] tmp = tText.Split('\n');

		// tmp ends with an empty element after the final newline, which this loop never reaches
		// because it stops at rowCount.
		for (r = 0 ; r < rowCount ; r++) {
			// 区切り文字で列に分割
			string[] cs = SplitRow(tmp[r], delimiter[0]);
			
			col = cs.Length;

			if (col > 0) {
				// Strをパース
				for (j = 0 ; j < col ; j++) {
					if (!string.IsNullOrEmpty(cs[j])) {
						string value = cs[j];
						/*
						 * 前後の空白削除
						 */
						s = value.Length;
						// Strips leading spaces one per pass; the loop count is the original
						// length, enough to remove them all. Only the space character is trimmed.
						for (i = 0 ; i < s ; i++) {
							if (value.Length == 0) {
								break;
							}
							if (value[0] == ' ') {
								value = value.Substring(1, value.Length - 1);
							}
						}
						s = value.Length;
						for (i = 0 ; i < s ; i++) {
							if (value.Length == 0) {
								break;
							}
							if (value[value.Length - 1] == ' ') {
								value = value.Substring(0, value.Length - 1);
							}
						}

						// At most one quote is removed from each end, so "\"a,b\"" becomes a,b and
						// inner quotes are kept.
						if (value.Length > 0 && value[0] == '\"') {
							value = value.Substring(1, value.Length - 1);
						}
						if (value.Length > 0 && value[value.Length - 1] == '\"') {
							value = value.Substring(0, value.Length - 1);
						}
						cs[j] = value;
					} else {
						cs[j] = string.Empty;
					}
				}

				// A single trailing empty cell is dropped, so "a,b," gives two columns, while an
				// empty cell in the middle stays.
				if (string.IsNullOrEmpty (cs[col - 1])) {
					col--;
				}

				mValue[r] = new string[col];

				for (j = 0 ; j < col ; j++) {
					mValue[r][j] = cs[j];
				}

			} else {
				mValue[r] = new string[0];
			}
		}
		
		/*
		 * 末尾の空行削除
		 */
		if (tReduce) {
			// r equals rowCount here, so vlen starts at the full row count; the backward scan
			// looks for the last row with any non-empty cell.
			vlen = r;
			for (j = r - 1 ; j >= 0; j--) {
				col = mValue[j].Length;
				for (r = 0 ; r < col ; r++) {
					if (!string.IsNullOrEmpty(mValue[j][r])) {
						break;
					}
				}
		
				// r < col means the inner loop broke on a non-empty cell, so rows up to and
				// including j are kept.
				if (r < col) {
					vlen = j + 1;
					break;
				}
			}

			// If every row is empty the scan never breaks, vlen stays rowCount, and nothing is
			// trimmed.
			if (vlen < rowCount) {
				string[][] retStrList = new string[vlen][];
				for (j = 0 ; j < vlen ; j++) {
					rlen = mValue[j].Length;
					retStrList[j] = new string[rlen];

					for (r = 0 ; r < rlen; r++) {
						retStrList[j][r] = mValue[j][r];
					}
				}
				mValue = retStrList;
			}
		}
		return true;
	}

	/// <summary>
	/// 引用符の外にある区切り文字で1行を列に分割する
	/// </summary>
	private static string[] SplitRow(string tLine, char tDelimiter) {
		// Splits only on delimiters outside quotes, keeping the quote characters for SetData to
		// trim. The piece after the last delimiter is always added, so an empty line gives one
		// empty cell.
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		bool inQuote = false;
		int start = 0;
		for (int k = 0 ; k < tLine.Length ; k++) {
			if (tLine[k] == '\"') {
				inQuote = !inQuote;
			} else if (tLine[k] == tDelimiter && !inQuote) {
				list.Add(tLine.Substring(start, k - start));
				start = k + 1;
			}
		}
		list.Add(tLine.Substring(start));
		return list.ToArray();
	}

	/// <summary>
	/// Gets the bool.
	/// </summary>
	/// <returns>The bool.</returns>
	/// <param name="r">The row.</param>
	/// <param name="c">The column.</param>
	public bool GetBool(int r, int c){
		return GetBoolean(r, c);
	}

	/// <summary>
	/// Gets the bool.
	/// </summary>
	/// <returns>The bool.</returns>
	/// <param name="c">The column.</param>
	public bool GetBool(int c){
		return GetBoolean(c);
	}

	/// <summary>
	/// 指定した箇所のbool型の値を返す
	/// </summary>
	public bool GetBoolean(int r, int c) {
		if (mValue == null) {
			return false;
		}
		if (r < 0 || r >= mValue.Length) {
			return false;
		}
		if (c < 0 || c >= mValue[r].Length) {
			return false;
		}

		string tStr = mValue[r][c];

		if (string.IsNullOrEmpty(tStr)) {
			return false;
		}
		// The comparison ignores case, so "TRUE", "True" and "1" give true; other text such as
		// "yes" or "0" gives false.
		tStr = tStr.ToLower();

		if (tStr.Equals("true") || tStr.Equals("1")) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 現在地の値を、boolに変換して返却する
	/// </summary>
	public bool GetBoolean(int c) {
		// Uses cursor as the row, so a cursor outside the rows yields false like any bad index.
		return GetBoolean(cursor, c);
	}

	/// <summary>
	/// Gets the int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="r">The row.</param>
	/// <param name="c">The column.</param>
	public int GetInt(int r, int c){
		if (mValue == null) {
			return 0;
		}
		if (r < 0 || r >= mValue.Length) {
			return 0;
		}
		if (c < 0 || c >= mValue[r].Length) {
			return 0;
		}

		string tStr = mValue[r][c];

		if (string.IsNullOrEmpty(tStr)) {
			return 0;
		}

		/*
		 * doubleが1.1f形式というわかりにくい表現をとるため、末尾のfを削る
		 */
		if (tStr[tStr.Length - 1] == 'f' || tStr[tStr.Length - 1] == 'F') {
			// A trailing f or F is cut, so "1.5f" parses as 1.5.
			tStr = tStr.Substring(0, tStr.Length - 1);
		}

		int tempInt = 0;
		
		try {
			// Parsing as double and then casting truncates toward zero, so "2.9" gives 2 and
			// "-2.9" gives -2; double.Parse here uses the current culture.
			tempInt = (int)double.Parse(tStr);
		} catch (System.Exception e){
			// Unparseable text leaves 0 as the result; Debug.Log resolves to this program's Debug
			// class, whose methods are empty.
			Debug.Log(e.Message);
		}
		
		return tempInt;
	}

	/// <summary>
	/// 現在地の値を、intに変換して返却する
	/// </summary>
	public int GetInt(int c) {
		return GetInt(cursor, c);
	}
	
		/// <summary>
	/// Gets the Lon.
	/// </summary>
	/// <returns>The Lon.</returns>
	/// <param name="r">The row.</param>
	/// <param name="c">The column.</param>
	public long GetLong(int r, int c){
		if (mValue == null) {
			return 0;
		}
		if (r < 0 || r >= mValue.Length) {
			return 0;
		}
		if (c < 0 || c >= mValue[r].Length) {
			return 0;
		}

		string tStr = mValue[r][c];

		if (string.IsNullOrEmpty(tStr)) {
			return 0;
		}

		/*
		 * doubleが1.1f形式というわかりにくい表現をとるため、末尾のfを削る
		 */
		if (tStr[tStr.Length - 1] == 'f' || tStr[tStr.Length - 1] == 'F') {
			tStr = tStr.Substring(0, tStr.Length - 1);
		}

		long tempLon = 0;
		
		try {
			// Same double parse and truncation as GetInt, so "7.8" gives 7.
			tempLon = (long)double.Parse(tStr);
		} catch (System.Exception e){
			Debug.Log(e.Message);
		}
		
		return tempLon;
	}
	
	/// <summary>
	/// 現在地の値を、longに変換して返却する
	/// </summary>
	public long GetLong(int c) {
		return GetLong(cursor, c);
	}
	
	/// <summary>
	/// Gets the uint.
	/// </summary>
	/// <returns>The uint.</returns>
	/// <param name="r">The row.</param>
	/// <param name="c">The column.</param>
	public uint GetUint(int r, int c){
		if (mValue == null) {
			return 0;
		}
		if (r < 0 || r >= mValue.Length) {
			return 0;
		}
		if (c < 0 || c >= mValue[r].Length) {
			return 0;
		}

		string tStr = mValue[r][c];

		if (string.IsNullOrEmpty(tStr)) {
			return 0;
		}

		/*
		 * doubleが1.1f形式というわかりにくい表現をとるため、末尾のfを削る
		 */
		if (tStr[tStr.Length - 1] == 'f' || tStr[tStr.Length - 1] == 'F') {
			tStr = tStr.Substring(0, tStr.Length - 1);
		}

		uint tempUint = 0;
		
		try {
			// The text is parsed as double and then cast, so "3.7" gives 3.
			tempUint = (uint)double.Parse(tStr);
		} catch (System.Exception e){
			Debug.Log(e.Message);
		}
		
		return tempUint;
	}
	
	/// <summary>
	/// 現在地の値を、uintに変換して返却する
	/// </summary>
	public uint GetUint(int c) {
		return GetUint(cursor, c);
	}

	/// <summary>
	/// 指定した箇所のfloat型の値を返す
	/// </summary>
	public float GetFloat(int r, int c) {
		if (mValue == null) {
			return 0;
		}
		if (r < 0 || r >= mValue.Length) {
			return 0;
		}
		if (c < 0 || c >= mValue[r].Length) {
			return 0;
		}

		string tStr = mValue[r][c];

		if (string.IsNullOrEmpty(tStr)) {
			return 0;
		}

		/*
		 * doubleが1.1f形式というわかりにくい表現をとるため、末尾のfを削る
		 */
		if (tStr[tStr.Length - 1] == 'f' || tStr[tStr.Length - 1] == 'F') {
			tStr = tStr.Substring(0, tStr.Length - 1);
		}

		float tempFloat = 0;
		
		try {
			// This parse uses the invariant culture, so the decimal separator is always '.', while
			// the other numeric getters use the current culture.
			tempFloat = float.Parse(tStr, System.Globalization.CultureInfo.InvariantCulture);
		} catch (System.Exception e){
			Debug.Log(e.Message);
		}
		
		return tempFloat;
	}

	/// <summary>
	/// 現在地の値を、floatに変換して返却する
	/// </summary>
	public float GetFloat(int c) {
		return GetFloat(cursor, c);
	}

	/// <summary>
	/// 指定した箇所のdouble型の値を返す
	/// </summary>
	public double GetDouble(int r, int c) {
		if (mValue == null) {
			return 0;
		}
		if (r < 0 || r >= mValue.Length) {
			return 0;
		}
		if (c < 0 || c >= mValue[r].Length) {
			return 0;
		}

		string tStr = mValue[r][c];

		if (string.IsNullOrEmpty(tStr)) {
			return 0;
		}

		/*
		 * doubleが1.1f形式というわかりにくい表現をとるため、末尾のfを削る
		 */
		if (tStr[tStr.Length - 1] == 'f' || tStr[tStr.Length - 1] == 'F') {
			tStr = tStr.Substring(0, tStr.Length - 1);
		}

		double tempDou = 0;
		
		try {
			// Unlike GetFloat, this parse uses the current culture.
			tempDou = double.Parse(tStr);
		} catch (System.Exception e){
			Debug.Log(e.Message);
		}
		
		return tempDou;
	}

	/// <summary>
	/// 現在地の値を、doubleに変換して返却する
	/// </summary>
	public double GetDouble(int c) {
		return GetDouble(cursor, c);
	}

	/// <summary>
	/// 指定した箇所のstring型の値を返す
	/// </summary>
	public string GetString(int r, int c) {
		if (mValue == null) {
			return null;
		}
		
		if (r < 0 || r >= mValue.Length) {
			return null;
		}

		if (c < 0 || c >= mValue[r].Length) {
			return null;
		}

		string tStr = mValue[r][c];

		if (string.IsNullOrEmpty(tStr)) {
			// An empty cell gives an empty string, while a bad index gives null, so callers can
			// tell the two apart.
			return string.Empty;
		}

		int i;
		int tempInt = tStr.Length;
		char[] chs = new char[tempInt];
		char c2;
		int vlen = 0;

		// Reverses SetData's escaping: backslash-n becomes a newline, backslash-t a tab and
		// backslash-quote a quote; other backslashes, including a lone trailing one, are kept.
		for (i = 0; i < tempInt; i++) {
			c2 = tStr[i];

			if (c2 == '\\' && i < tempInt - 1 && tStr[i + 1] == 'n') {
				chs[vlen] = '\n';
				vlen++;
				// Skip the escape letter that was just consumed.
				i++;

			} else if (c2 == '\\' && i < tempInt - 1 && tStr[i + 1] == 't') {
				chs[vlen] = '\t';
				vlen++;
				i++;

			} else if (c2 == '\\' && i < tempInt - 1 && tStr[i + 1] == '\"') {
				chs[vlen] = '\"';
				vlen++;
				i++;

			} else {
				chs[vlen] = c2;
				vlen++;
			}
		}

		return new string(chs, 0, vlen);
	}

	/// <summary>
	/// 現在地の値を、stringに変換して返却する
	/// </summary>
	public string GetString(int c) {
		return GetString(cursor, c);
	}

	/// <summary>
	/// 行数<br>
	/// </summary>
	public int Length {
		get { return GetLength(); }
	}
	
	/// <summary>
	/// 行数を取得
	/// </summary>
	public int GetLength() {
		if (mValue == null) {
			return 0;
		}
		return mValue.Length;
	}

	/// <summary>
	/// 列数を取得
	/// </summary>
	public int GetCount(int tLine) {
		if (mValue == null) {
			return 0;
		}
		if (tLine < 0 || tLine >= mValue.Length) {
			return 0;
		}
		return mValue[tLine].Length;
	}

	/// <summary>
	/// 現在地の列数を取得
	/// </summary>
	public int GetCount() {
		if (mValue == null) {
			return 0;
		}
		// Reads the cursor row directly, without the range check that GetCount(int) makes.
		return	mValue[cursor].Length;
	}
}
