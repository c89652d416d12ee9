/*
 * Checks how the CSV files load into the static arrays of GameManager at start, and that loading
 * happens only once.
 */
using UnityEngine;
using Xunit;

// CSV のテキスト
public class TextTests
{
    public TextTests() { Game.Start(); }

    [Fact]
    public void CsvReaderGroupsQuestionsAndResults()
    {
        string[,,] q = GameManager.LoadText;
        // The question array is 2 × 5 × 2, so each question has five rows of two cells.
        Assert.Equal(new[] { 2, 5, 2 }, new[] { q.GetLength(0), q.GetLength(1), q.GetLength(2) });
        Assert.Equal("休みの日はなにをする？", q[0, 0, 0]);
        // A quoted field keeps its comma.
        Assert.Equal("友だちと会う, 遊ぶ", q[0, 3, 0]);
        // Doubled quotes inside a field become single quotes.
        Assert.Equal("\"あまい\" おやつ", q[1, 1, 0]);
        Assert.Equal("4", q[1, 4, 1]);
        // The results array is 6 × 2.
        Assert.Equal(new[] { 6, 2 }, new[] { GameManager.LoadResultsText.GetLength(0), GameManager.LoadResultsText.GetLength(1) });
        Assert.Equal("ふしぎな夢見る人", GameManager.LoadResultsText[5, 1]);
    }

    [Fact]
    public void CsvLoadsOnce()
    {
        string[,,] loaded = GameManager.LoadText;
        // This reader gets tiny CSV text, so a second load would replace LoadText with a different
        // array.
        GameObject reader = Engine.Prefab("Test/Reader", () =>
        {
            GameObject g = new GameObject("Reader");
            CSVReader c = g.AddComponent<CSVReader>();
            Engine.Set(c, "CSV_Question", new TextAsset("a,b\r\n"));
            Engine.Set(c, "CSV_Results", new TextAsset("a,b\r\n"));
            return g;
        });
        Object.Instantiate(reader);
        // The same array instance shows that the new reader did not load again.
        Assert.Same(loaded, GameManager.LoadText);
    }
}
