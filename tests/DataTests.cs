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

public class CharacterDataTests
{
    [Fact]
    public void HeroesAreReadWithTheirTiersSpellsAndStats()
    {
        GameData.ParseCharacters();
        CharacterDataManager characters = CharacterDataManager.Instance;

        CharacterDataManager.HeroData thief = characters.FindHero("Thief", CharacterDataManager.Tier.Novice);
        Assert.Equal("ThiefNovice", thief.Name);
        Assert.Equal(CharacterDataManager.Faction.Outlaw, thief.ClassData.Faction);
        Assert.Equal(CharacterDataManager.SpellType.SpellMeleeDamage, thief.Spells[0].Type);
        Assert.Contains(thief.Spells, x => x.CardEntry != null && x.CardEntry.Name == "Ambush");

        HeroProfile profile = new HeroProfile() { HeroClass = "Thief", HeroTier = CharacterDataManager.Tier.Novice, HeroLevel = 1 };
        Assert.Equal(200, thief.Health(profile));
        profile.HeroLevel = 11;
        Assert.Equal(400, thief.Health(profile));

        Assert.Equal(CharacterDataManager.SpellType.SpellCastHeal, characters.FindCommonSpell(CharacterDataManager.CommonSpell.HealTrigger).Type);
        Assert.DoesNotContain(characters.PlayableClasses(), x => x.Character.Name == "Bandit");
    }
}
