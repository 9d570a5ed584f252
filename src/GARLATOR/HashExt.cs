/*
 * Extension methods over the non-generic Hashtable treat it as a map of settings or document codes
 * keyed by strings, and read values back as strings, ints, longs, doubles or bools, with a default
 * when a key is absent. Most typed readers go through GetStr, which turns a missing key into an
 * empty string and can cut the value to a maximum length. GetInt and GetLong hand a value stored
 * as the other numeric type to each other. Other members turn keys to and from delimited text,
 * rename or merge keys, and evaluate a formula by putting key values in place of key names before
 * StrFunc.MathEvaluateFuncLight sees the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GARLATOR
{
	internal static class HashExt
	{
		/// <summary>
		/// Only GetDouble calls this, so the text is passed through StrFunc.FixDoubleDecimal before
		/// double.TryParse reads it.
		/// </summary>
		static void CorrectDecimal(ref string strVal) {
			StrFunc.FixDoubleDecimal(ref strVal);
		}

		//--------------------------------------------------------------------------------------------
		static public object GetObject(this Hashtable hash, string strKey) {
			// GetObject
			// Methods to return object from hashtable
			if (hash.ContainsKey(strKey))
				return(hash[strKey]);
			else
				return null;
		}

		//--------------------------------------------------------------------------------------------
		static public bool IsKeySetTo(this Hashtable hash, string strKey, string strValueToCheck) {
			// A missing key gives false even when strValueToCheck is empty, while a present key
			// whose value is empty matches an empty check string; the comparison with == is
			// case-sensitive.
			if (!hash.ContainsKey(strKey)) return false;
			var strVal = GetStr(hash, strKey);
			if (strVal == strValueToCheck)
				return true;
			return false;
		}
		//--------------------------------------------------------------------------------------------
		static public bool IsKeySet(this Hashtable hash, string strKey) {
			if (hash.ContainsKey(strKey))
				return true;
			return false;
		}
		//--------------------------------------------------------------------------------------------
		static public bool IsValueEmpty(this Hashtable hash, string strKey) {
			// A missing key and a key whose value reads as empty through GetStr both count as
			// empty.
			if (!hash.ContainsKey(strKey))
				return true;
			string strVal = GetStr(hash, strKey);
			if (strVal.IsEmpty())
				return true;
			return false;
		}
		//--------------------------------------------------------------------------------------------
		static public DictionaryEntry GetDic(this Hashtable hash, string strKey) {
			// Hämtar ett dictionary
			if (hash.ContainsKey(strKey))
				return((DictionaryEntry) hash[strKey]);
			else
				return new DictionaryEntry("","");
		}

		//--------------------------------------------------------------------------------------------
		static public string MapKeysToString(this Hashtable map, string strDelimiter, bool bAddEnkelfnutt) {
			// Returnerar en sträng med alla Keys separerade med strDelimiter
			string      itemkey;
			string itemvalue;
			StringBuilder sReturnString = new  StringBuilder();

			// Keys come out in Hashtable enumeration order, which is neither sorted nor insertion
			// order, and keys whose text is empty are skipped.
			foreach(DictionaryEntry item in map) {
				itemkey   = item.Key.ToString();
				itemvalue = item.Value.ToString();

				if (itemkey.IsEmpty()) continue;

				// The delimiter goes in only between keys, so keys a and b with delimiter "," and
				// quoting turned on give 'a','b'.
				if (sReturnString.Length > 0) sReturnString.Append(strDelimiter);
				if (bAddEnkelfnutt)
					sReturnString.Append("'" + itemkey + "'");
				else
					sReturnString.Append(itemkey);
			}
			return(sReturnString.ToString());
		}
		//--------------------------------------------------------------------------------------------
		static public string ItemsToString(this Hashtable map, string strPreItemPair, string strEqualSign, string strPostItemPair, string strRowDelimiter) {
			// Returnerar en sträng med alla Items separerade (varje item är begränsade med strEqualSign)
			string      itemkey;
			string itemvalue;
			StringBuilder sReturnString = new  StringBuilder();

			// Every entry is written, empty keys included; with "[", "=", "]" and ";" the entries
			// x→1 and y→2 give [x=1];[y=2], in enumeration order.
			foreach(DictionaryEntry item in map) {
				itemkey   = item.Key.ToString();
				itemvalue = item.Value.ToString();

				if (sReturnString.Length > 0) sReturnString.Append(strRowDelimiter);
				sReturnString.Append(strPreItemPair + itemkey + strEqualSign + itemvalue + strPostItemPair);
			}
			return(sReturnString.ToString());
		}

		//--------------------------------------------------------------------------------------------
		static public ArrayList MapKeysToArray(this Hashtable map) {
			// Skapa en vektor av alla keys i ett hashmap
			string   sKey;
			var t = new ArrayList();
			foreach(DictionaryEntry item in map) {
				sKey = item.Key.ToString();
				if (sKey.IsEmpty()) continue;
				t.Add(sKey);
			}
			// The keys are sorted with the default string comparer, so this gives a repeatable
			// order, unlike MapKeysToString.
			t.Sort();
			return(t);
		}
		//--------------------------------------------------------------------------------------------

		static public void StringToMapKeys(this Hashtable hash, string strDelimitedText, bool bRemoveEnkelfjutt) {
			// Skapa ett map där mapkeys kommer från en strängtext

			var sa = new ArrayList();
			// StringExt.StringCommaOrSemicolonToArray fills sa with the pieces of the text. Each
			// piece becomes a key with an empty string value, so duplicate pieces collapse into
			// one key and any existing value of such a key is overwritten with an empty string.
			StringExt.StringCommaOrSemicolonToArray(strDelimitedText, sa, true, true, -1);
			foreach (string sVal in sa) {
				string sValKey = sVal;
				if (bRemoveEnkelfjutt)
					sValKey = StringExt.RemoveEnkelFnuttar(sVal);
				hash[sValKey] = "";
			}
		}
		static public void StringToMapKeys(this Hashtable hash, string strDelimitedText, char strDelimiter) {
			// Skapa ett map där mapkeys kommer från en strängtext

			string[] stab = strDelimitedText.Split(strDelimiter);
			// Split keeps empty pieces, so "a,,b" split on ',' adds the keys "a", "" and "b", each
			// mapped to an empty string.
			foreach (string s in stab) {
				hash[s] = "";
			}
		}
		//--------------------------------------------------------------------------------------------
		static public bool Lookup(this Hashtable hash, string strKey, out string strVal) {
			// Söker upp en nyckel
			if (!hash.ContainsKey(strKey)) {
				strVal = "";
				return false;
			}
			strVal = GetStr(hash, strKey);
			return true;
		}
		//--------------------------------------------------------------------------------------------
		static public bool Lookup(this Hashtable hash, string strKey, out int nVal) {
			// Söker upp en nyckel
			if (!hash.ContainsKey(strKey)) {
				// A missing key gives -1 here, not GetInt's default of 0. A present key with text
				// that will not parse still returns true, with whatever GetInt produced.
				nVal = -1;
				return false;
			}
			nVal = GetInt(hash, strKey);
			return true;
		}
		//--------------------------------------------------------------------------------------------
		static public bool Lookup(this Hashtable hash, int nKey, out string strVal) {
			// Söker upp en nyckel
			var sKey = nKey.ToString();
			// The int is turned into its decimal text, so key 5 looks up "5"; an entry stored
			// under the boxed int 5 is a different Hashtable key and is not found.
			return (Lookup(hash, sKey, out strVal));
		}
		//--------------------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------------------
		static public string GetPath(this Hashtable hash, string strKey) {
			// Lookup för en path, utan '"' sist
			//
			if (!hash.ContainsKey(strKey))
				return "";
			else {
				var val = hash[strKey].ToString();
				if (val.IsEmpty()) 
					return "";
				// Only one trailing double quote is removed, so a value ending in two quotes keeps
				// one of them.
				if (val.Right(1) == "\"") 
					val = val.Remove(val.GetLength() - 1);

				return(val);
			}
		}
		//--------------------------------------------------------------------------------------------
		static public void MakeValueSafePath(this Hashtable hash, string strKey) {
			//
			// Gör om till en s k SafePath som inte ska vara med '"' sist av pathen
			// Gör detta om värdet i hashen ska sparas till en fil
			//
			if (!hash.ContainsKey(strKey)) return;

			// The same trim as GetPath, but written back into the hash, so the stored value itself
			// changes; missing or empty values are left as they are.
			var val = hash[strKey].ToString();
			if (val.IsEmpty()) return;
			if (val.Right(1) == "\"") 
				hash[strKey] = val.Remove(val.GetLength() - 1);
		}
		//--------------------------------------------------------------------------------------------
		static public string GetStr(this Hashtable hash, string strKey, int iMaxSz=0) {
			if (!hash.ContainsKey(strKey))
				return "";
			else {
				// Any stored type is turned into text through ToString, so a boxed int 7 reads as
				// "7".
				var val = hash[strKey].ToString();
				if (val.IsEmpty()) 
					return "";
				// Cut to iMaxSz characters, so iMaxSz=5 turns "abcdefg" into "abcde".
				if (iMaxSz>0 && val.Length > iMaxSz) {
					// kolla inte på blanka, vi trimmar sist
					val = val.Substring(0,iMaxSz);
				}

				return(val);
			}
		}
		/// <summary>
		/// bRet is used only when the value is missing or empty; present text that GetBoolVal does
		/// not accept gives false rather than bRet.
		/// </summary>
		static public bool GetBool(this Hashtable hash, string strKey, bool bRet=false) {
			string strVal = hash.GetStr(strKey);
			if (strVal.IsEmpty())
				return bRet;
			else if (strVal.GetBoolVal())
				return true;

			return false;
		}
		//--------------------------------------------------------------------------------------------
		static public string GetStr(this Hashtable hash, string strKey, string strDefault, int iMaxSz=0) {
			var strVal = hash.GetStr(strKey, iMaxSz);
			// strDefault also replaces a value that exists but reads as empty, not only a missing
			// key.
			if (strVal.IsEmpty()) strVal = strDefault;
			return strVal;
		}
		//--------------------------------------------------------------------------------------------
		static public void DuplicateCode(this Hashtable hash, string cSourceKey, string cDestinationKey) {
			// The string form of the source is stored, so an int becomes text, and a missing
			// source puts an empty string at the destination.
			hash[cDestinationKey] = hash.GetStr(cSourceKey);
		}
		//--------------------------------------------------------------------------------------------
		static public void SetAtConcatenate(this Hashtable hash, string strKey, string strToAdd, string strSeparator) {
			// Sätter Αn nyckel, sparar ev redan uppräkning
			if (hash.ContainsKey(strKey)) {
				var val = hash[strKey].ToString();
				// An existing value is extended through the string extension Add with
				// strSeparator, while a missing key gets strToAdd alone with no separator in
				// front.
				val = val.Add(strToAdd, strSeparator);
				hash[strKey] = val;
			}
			else 
				hash[strKey] = strToAdd;
		}
		//--------------------------------------------------------------------------------------------
		static public void SetAt(this Hashtable hash, string strKey, string strValue) {
			// Sätter Αn nyckel
			hash[strKey] = strValue;
		}
		/// <summary>
		/// The int is stored boxed, not as text, and GetInt reads it back through its int branch
		/// without parsing.
		/// </summary>
		static public void SetAt(this Hashtable hash, string strKey, int nValue) {
			// Sätter Αn nyckel
			hash[strKey] = nValue;
		}
		//--------------------------------------------------------------------------------------------
		static public int GetInt(this Hashtable hash, string strKey, int iDefault=0) {
			// A boxed int is read directly, a long through GetLong with a narrowing cast, and a
			// string through int.TryParse; any other stored type yields iDefault. A string that
			// does not parse gives 0, not iDefault, because TryParse writes 0 to nVal when it
			// fails.
			int nVal = iDefault;
			if (hash.ContainsKey(strKey)) {
				if (hash[strKey] is int) 
					nVal = (int) hash[strKey];
				else if (hash[strKey] is long) 
					nVal = (int) hash.GetLong(strKey, iDefault);
				else if (hash[strKey] is string) {
					var sVal = hash.GetStr(strKey);
					if (sVal.IsNotEmpty()) 
						int.TryParse(sVal, out nVal);
				}
			}
			return nVal;
		}
		//--------------------------------------------------------------------------------------------
		static public long GetLong(this Hashtable hash, string strKey, long nDefault=0) {
			// A boxed int goes through GetInt, which hands back to GetLong only for longs, so the
			// two cannot call each other in a loop. A failed parse gives 0, not nDefault.
			long nVal = nDefault;
			if (hash.ContainsKey(strKey)) {
				if (hash[strKey] is long) 
					nVal = (long) hash[strKey];
				else if (hash[strKey] is int) 
					nVal = hash.GetInt(strKey, (int) nDefault);
				else if (hash[strKey] is string) {
					var sVal = hash.GetStr(strKey);
					if (sVal.IsNotEmpty()) {
						// Spaces are removed before parsing, so "1 000 000" reads as 1000000;
						// GetInt does not remove them.
						sVal = sVal.Replace(" ", "");
						long.TryParse(sVal, out nVal);
					}
				}
			}
			return nVal;
		}
		//--------------------------------------------------------------------------------------------
		static public double GetDouble(this Hashtable hash, string strKey, double dDefault) {
			double dVal = dDefault;
			if (hash.ContainsKey(strKey)) {
				var sVal = hash.GetStr(strKey);
				CorrectDecimal(ref sVal);
				// A present key whose text fails to parse gives 0 rather than dDefault, since
				// TryParse sets dVal to 0 on failure; this overload of TryParse uses the current
				// culture.
				double.TryParse(sVal, out dVal);
			}
			return dVal;
		}

		//--------------------------------------------------------------------------------------------
		static public void RenameKey(this Hashtable hash, string strOld, string strNew) {

			// Kopierar innehåll från gammalt namn till ett nytt namn
			try {
				// The new key gets the old value as text, and an empty string if the old key is
				// missing. If strOld equals strNew, the Remove that follows deletes the key just
				// written.
				hash[strNew]= hash.GetStr(strOld);
				hash.Remove(strOld);
			}
			catch (Exception ex) {
				ExceptionEx.Log("(HashExt.RenameKey) " + ex.Message, true, true);
			}
		}

		//--------------------------------------------------------------------------------------------
		static public void ReplaceKey(this Hashtable hash, string strKeep, string strNew) {

			try {
				// strKeep keeps its own value unless that value is empty, in which case it takes
				// the value of strNew; strNew is removed either way. With strKeep empty and strNew
				// "5", strKeep ends as "5" and strNew is gone.
				if (hash.GetStr(strKeep).IsEmpty())
					hash[strKeep]= hash.GetStr(strNew);
				hash.Remove(strNew);
			}
			catch (Exception ex) {
				ExceptionEx.Log("(HashExt.ReplaceKey) " + ex.Message, true, true);
			}
		}
		//--------------------------------------------------------------------------------------------
		static public void RemoveKey(this Hashtable hash, object oKey) {
			hash.Remove(oKey);
		}
		//--------------------------------------------------------------------------------------------
		static public void RemoveAll(this Hashtable hash) {
			// tar bort alla nycklar
			hash.Clear();
		}
		//--------------------------------------------------------------------------------------------
		static public void DocCodeAdd(this Hashtable hash, object oKey, object oVal) {
			hash[oKey] = oVal;
		}
		//--------------------------------------------------------------------------------------------
		static public string DocCodeGet(this Hashtable hash, object oKey) {
			// Keys can be any object here, so the boxed int 3 and the string "3" are different
			// keys.
			if (hash.ContainsKey(oKey)) 
				return(hash[oKey].ToString());
			else
				return("");
		}
		//--------------------------------------------------------------------------------------------
		static public void UpdateWith(this Hashtable first, Hashtable second) {
			// Entries of second overwrite the same keys in first, and keys found only in first
			// stay; value objects are shared between the two tables.
			foreach (DictionaryEntry d in second) {
				first[d.Key] = d.Value;
			}
		}

		/// <summary>
		/// One operand comes from each table, parsed by StrFunc.StringToDouble and formatted with
		/// iDecimals through StrFunc.DoubleToString. An unknown operator, or "/" with a zero
		/// divisor, leaves dRes at 0, so the formatted zero is returned.
		/// </summary>
		static public string Calculate(this Hashtable hash, string strArgCode1, Hashtable hash2, string strArgCode2, string strOperation, int iDecimals) {
			string strRes = "";
			var str1 = hash.GetStr(strArgCode1);
			var str2 = hash2.GetStr(strArgCode2);
			double dVal1	= 0;
			double dVal2	= 0;
			double dRes		= 0;

			StrFunc.StringToDouble(str1, out dVal1);
			StrFunc.StringToDouble(str2, out dVal2);

			if (strOperation == "+") dRes = dVal1 + dVal2;
			if (strOperation == "-") dRes = dVal1 - dVal2;
			if (strOperation == "*") dRes = dVal1 * dVal2;
			if (strOperation == "/") if (dVal2 != 0) dRes = dVal1 / dVal2;

			strRes = StrFunc.DoubleToString(dRes, iDecimals, false);
			return strRes;
		}

		//--------------------------------------------------------------------------------------------
		static public void DocCodeSearchAndReplaceNumbers(this Hashtable map, ref string strText) {
			// Söker, ersätter alla mapkeys i strText med mapvalue
			// Fungerar för siffror endast ty endast mappar med siffror ska styra detta

			string strKey;
			string strVal;

			// All keys are replaced in one pass over the text, the longest first where keys
			// overlap, so a key inside another key (such as "1" in "10") or inside a value
			// already put in is left alone.
			if (map.Count == 0) return;
			List<string> keys = new List<string>();
			foreach(DictionaryEntry item in map) {
				strKey = item.Key.ToString();
				keys.Add(strKey);
			}
			// Regex.Escape makes characters such as '+' or '.' in a key match literally; keys of
			// equal length have no fixed order between them.
			keys.Sort((a, b) => b.Length.CompareTo(a.Length));
			strText = Regex.Replace(strText, string.Join("|", keys.ConvertAll(Regex.Escape)), m => {
				// An empty value is replaced by "0" so the formula keeps an operand: key "12" with
				// an empty value turns "12+3" into "0+3".
				strVal = map[m.Value].ToString();
				if (strVal.IsEmpty()) 
					strVal = "0";
				return strVal;
			});
		}
		//--------------------------------------------------------------------------------------------
		static public void  CalculateDocCodeString(this Hashtable mapValues, string strDocCodeFormula, out string strRes) {
			// Kerna i utvärdering av en formel

			// Byt ut alla docCodes mot dess värden i mappen
			string strText = strDocCodeFormula;
			// Substitution must come first so the evaluator gets values in place of key names;
			// with A=2 and B=3, "A*B" becomes "2*3".
			mapValues.DocCodeSearchAndReplaceNumbers(ref strText);


			// Utvärdera strängen
			StrFunc.MathEvaluateFuncLight(strText, out strRes);
		}

		/// <summary>
		/// When bErase is true the target is emptied first and ends with exactly the entries of
		/// hashFrom. Otherwise this acts like UpdateWith, and value objects are shared rather than
		/// copied.
		/// </summary>
		static public void CopyDeepToMe(this Hashtable hashTo, Hashtable hashFrom, bool bErase = false) {
			// kopierar eller uppdaterar values i from med till

			if (bErase) hashTo.Clear();

			foreach (DictionaryEntry d in hashFrom) {
				hashTo[d.Key] = d.Value;
			}
		}

	}

}
