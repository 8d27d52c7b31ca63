/*
 * Decodes a string by mapping each character through a fixed 88-entry alphabet, shifting by an
 * amount that depends on its position. initChars fills the shared chars list once, and decode
 * calls it before any lookup that decodeChar makes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class Sha1Utils {

	static List<int> syms = new List<int>{33,35,36,37,40,41,42,43,44,45,47,58,59,61,62,63,64,91,93,94,95,96,123,124,125,126 };

	static List<int> chars = new List<int>();
	const int CHAR_LENGTH = 88;

	static void initChars() {
		if (chars.Count >= CHAR_LENGTH)
			return;
		int index = 0;
		// The 26 syms entries plus inserted runs of 10, 26 and 26 codes give exactly 88, and i
		// skips past each run so it keeps matching chars' index.
		for (int i = 0; i < CHAR_LENGTH; i++) {
			chars.Add (syms [index++]);

			if (chars [i] == '/') {
				int tmp = 48;
				int j = i + 1;
				for (; j <= i+10; j++) {
					chars.Add (tmp++);
				}
				i = j - 1;
			} else if (chars [i] == '@') {
				int tmp = 'A';
				int j = i + 1;
				for (; j <= i+26; j++) {
					chars.Add (tmp++);
				}
				i = j - 1;
			} else if (chars [i] == '`') {
				int tmp = 'a';
				int j = i + 1;
				for (; j <= i+26; j++) {
					chars.Add (tmp++);
				}
				i = j - 1;
			}
		}
	}

	static char decodeChar(int c, int index) {
		int adjValue = (index+7)*3;
		int symDir = index%2==0 ? 1 : -1;
		// A character outside the alphabet gives x = -1 yet still maps to an entry.
		int x = chars.IndexOf (c);
		int y = x + symDir * adjValue;

		// Even positions shift forward and odd ones back: position 0 shifts by +21 and position 1
		// by -24, so x=5 at position 1 gives -19, which wraps to 69.
		while( y < 0) {
			y += CHAR_LENGTH; 
		}
		while( y >= CHAR_LENGTH) {
			y -= CHAR_LENGTH; 
		}
		return (char)chars [y];
	}

	public static string decode(string enc) {
		initChars ();
		StringBuilder result = new StringBuilder ();
		for(int i=0; i<enc.Length; i++) {
			result.Append (decodeChar (enc[i], i));
		}
		return result.ToString();
	}
}
