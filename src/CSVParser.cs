/*
 * Splits CSV text into rows of string fields. Each line is handled on its own, so the quote state
 * starts fresh on every line. A field is closed by a comma outside quotes, and runs of quote
 * characters are counted to decide both the quote state and how many literal quotes to keep. Rows
 * whose first field is empty are dropped from the result.
 */
using UnityEngine;
using System.Collections.Generic;

// This script supports parsing csv format data with comma delimiter.
// Runs of double quotes toggle quoting and pairs of them are kept as an escaped quote.
public class CSVParser
{
	public static List <List<string>> Parse (TextAsset asset) {
		return Parse (asset.text); 
	}
	
	public static List <List<string>> Parse (string csvText) {
		var csvTable = new List<List<string>>();
		
		// Splitting on '\n' before any quote handling means a quoted field cannot span lines, and
		// any '\r' left from CRLF endings is stripped on the next line.
		var lines = csvText.Split ('\n');
		foreach (var rawLine in lines) {
			var line = rawLine.Replace("\r", string.Empty);
			var csvLine = new List<string>();
			var csvChars = string.Empty;
			var isInsideQuote = false;
			for (var lineIndex = 0; lineIndex < line.Length; lineIndex++) {
				if (line[lineIndex] == '"') {
					var quoteCount = 1;
					for (var i = lineIndex + 1; 
					     i < line.Length && line[i] == '"';
					     i++) {
						++quoteCount;
					}
					// Advances past the whole run of quotes, so the outer loop's increment lands
					// on the first character after the run.
					lineIndex += quoteCount - 1;
					
					// An odd run both toggles the quote state and keeps half of the remaining
					// quotes, so one quote keeps nothing and three keep one; for `"a""b"` the
					// result is a"b.
					if (quoteCount % 2 != 0) {
						isInsideQuote = !isInsideQuote;
						
						--quoteCount;
					}
					
					for (var i = 0; i < quoteCount; ++i) {
						if (i % 2 == 0) csvChars += '"';
					}
				}
				else if (line[lineIndex] == ',') {
					if (!isInsideQuote) {				
						csvLine.Add (csvChars);
						csvChars = string.Empty;
					} else {
						csvChars += line[lineIndex];
					}
				} else {
					csvChars += line[lineIndex];
				}
			}
			// A trailing empty field is not added, so "a,b," gives two fields rather than three.
			if (csvChars != string.Empty) {
				csvLine.Add (csvChars);
			}
			// A blank line still yields an empty row because its Count is zero, while a line with
			// a leading comma is skipped.
			if (csvLine.Count > 0 && string.IsNullOrEmpty(csvLine[0]))
			{
				continue;
			}
			csvTable.Add (csvLine);
		}
		return csvTable;
	}
}
