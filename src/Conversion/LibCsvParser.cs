/*
 * Turns CSV text into a 2D string array: SplitCsvGrid splits the text into lines, sizes the grid
 * from the widest row SplitCsvLine yields, then fills it and unescapes doubled quotes.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class LibCsvParser : MonoBehaviour {
    public static string[,] CSVLoad(ref TextAsset csvtext) {
		return SplitCsvGrid(csvtext.text);
	}

	public static string[,] CSVLoad(string csvtext) {
		return SplitCsvGrid(csvtext);
	}

	public static string[,] SplitCsvGrid(string csvText) {
		string[] lines = csvText.Split("\n"[0]);
		
		// 最大列数の生成
		int cols = 0;
		for(int i=0; i<lines.Length; i++) {
			string[] row = SplitCsvLine( lines[i] );
			cols = Mathf.Max(cols, row.Length);
		}

		// 要素の格納
		string[,] grid = new string[lines.Length-1, cols-1];
		for(int i=0; i<lines.Length-1; i++) {
			string[] row = SplitCsvLine( lines[i] );
			for(int j=0; j<row.Length-1; j++) {
				grid[i,j] = row[j];
				// 2重引用符表現を引用符表現に戻す
				// 2重引用符が存在する文字列なので、２重引用符から引用符に置換する grid変数に格納されているcsvの文字列の操作をすでに終えたためすべてカットしても問題がない。
				grid[i,j] = grid[i,j].Replace("\"\"", "\"");
			}
		}
		
		return grid;
	}
	
	public static string[] SplitCsvLine(string line){
		// 整形して返す
		return(from Match m in Regex.Matches(line,"(((?<x>(?=[,\\r\\n]+))|\"(?<x>([^\"]|\"\")+)\"|(?<x>[^,\\r\\n]+)),?)",
																										   RegexOptions.ExplicitCapture) select m.Groups[1].Value).ToArray();
	}
}
