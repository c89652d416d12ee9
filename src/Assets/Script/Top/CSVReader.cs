/*
 * Loads two CSV text assets once into GameManager's static fields and sets GameManager.CSVLoadFlg,
 * so later Awake calls skip parsing. Question rows are regrouped into questions of TextLineCount
 * rows each. Results are stored exactly as parsed.
 */
using UnityEngine;
using System;


public class CSVReader : MonoBehaviour
{
	private const int TextLineCount = 5;
	[SerializeField]
	private TextAsset CSV_Question;

	[SerializeField]
	private TextAsset CSV_Results;

	public void Awake() {
		if (!GameManager.CSVLoadFlg) {
			CSVLoad ();
			Debug.Log (GetType().FullName + ": Load Text");
		} else {
			Debug.Log (GetType().FullName + ": Text Already loaded");
		}
	}


	private void CSVLoad() {

		// 取得したデータを格納しておくString型の2次デ配列を用意する.
		String[,] strArray = LibCsvParser.CSVLoad(ref CSV_Question);
		String[,] strArrayResults = LibCsvParser.CSVLoad(ref CSV_Results);

		// それぞれ格納する.
		GameManager.LoadText = QuestionTextSet(strArray);
		GameManager.LoadResultsText = strArrayResults;

		// CSVの読み込みが完了しました.
		GameManager.CSVLoadFlg = true;
	}


	private String[,,] QuestionTextSet(String[,] TextS)
	{
		// Row count is divided by 5 with integer division, so 23 rows give 4 questions and the
		// last 3 rows are dropped. Only columns 0 and 1 of each row are copied.
		String[,,] Ret = new String[TextS.GetLength (0) / TextLineCount, TextLineCount, 2];
		int iLine = 0;
		for (int i = 0; i < Ret.GetLength (0); i++) {
			for (int j = 0; j < Ret.GetLength (1); j++) {
				for (int k = 0; k < 2; k++) {
					Ret [i, j, k] = TextS [iLine, k];
				}
				iLine++;
			}
		}
		return Ret;
	}

}
