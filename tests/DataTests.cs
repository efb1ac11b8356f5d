using System.Collections.Generic;
using Xunit;

public class DataTests
{
    [Fact]
    public void CsvParserKeepsQuotedCommasAndDropsRowsWithAnEmptyFirstCell()
    {
        List<List<string>> rows = CSVParser.Parse("ID,Name\r\n1,\"Big, \"\"Bad\"\" Bob\"\n,skipped\n2,Ann,");

        Assert.Equal(3, rows.Count);
        Assert.Equal("Big, \"Bad\" Bob", rows[1][1]);
        Assert.Equal(new[] { "2", "Ann" }, rows[2]);
    }

    [Fact]
    public void ValidationTableIsReadColumnByColumn()
    {
        ValidationDataManager manager = ValidationDataManager.Instance;

        Assert.True(manager.ParseServer(new List<string> { "Factions,Rarities\nHero,Common\nOutlaw,\n,Rare\n" }));

        Assert.Equal(new[] { "Hero", "Outlaw" }, manager.FindValidation("Factions"));
        Assert.Equal(new[] { "Common" }, manager.FindValidation("Rarities"));
    }
}
