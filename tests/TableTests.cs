using System.Collections.Generic;
using System.Globalization;
using QUADABEX;
using Xunit;

/// <summary>
/// Lookups through the shipped tables (src/Resources/tabledata and tabledatalocalize) that the
/// Logo/Login flow and a training battle rest on.
/// </summary>
[Collection("Tables")]
public class TableTests
{
    [Fact]
    public void UIStringComesFromTheCurrentNationsSheet()
    {
        // A fresh start has no nation yet (NONE): the text is the base sheet's, on one line.
        TableSingletonManager.ClearAllTableSingleton();
        Assert.Equal("Guest login does not use an external account. If the app is reinstalled or its data is reset, the account may not be found.",
            TableUIString.GetUIString(571));

        // After a change the next lookup reloads from the nation's sheet, whose "\n" become line breaks.
        StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
        Assert.Equal("Guest login does not use an external account.\nIf the app is reinstalled or its data is reset,\nthe account may not be found.",
            TableUIString.GetUIString(571));
        Assert.Equal(LocalizingNations.ENG, TableUIString.instance.localize);

        // A nation whose sheet has no rows keeps the text already loaded; the table still follows the nation.
        StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.KOR);
        Assert.Equal("Caution", TableUIString.GetUIString(405));
        Assert.Equal(LocalizingNations.KOR, TableUIString.instance.localize);
        StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
    }

    [Fact]
    public void UnknownRowsGiveTheCodesOwnFallback()
    {
        Assert.Null(TableUIString.GetData(99999));
        Assert.Throws<KeyNotFoundException>(() => TableUIString.GetUIString(99999));

        // The main-server error popup leaves the text empty when the code has no row.
        Assert.Null(TableMainServerError.GetData(999));
        StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
        Assert.Equal("Bad network.", TableMainServerError.GetMessage((int)MainServerErrorCode.BadNetwork));
        Assert.Equal("An unknown error occurred.\n(ErrorCode : {0})", TableContentsClientError.GetMessage(27));
    }

    [Fact]
    public void SettingsOfTheLogoAndLoginScenes()
    {
        Assert.Equal(LocalizingNations.ENG, TableSettingLocalizing.GetLocalizingNations(1));
        TableInitTableData initTableData = TableInitTable.GetData(1);
        Assert.Equal(2, initTableData.nickNameLimitMin);
        Assert.Equal(8, initTableData.nickNameLimitMax);
        Assert.Equal(3, TableInitTable.GetUserMaxLvLimit(FormatTableKindType.FORMAT_BASE));
    }

    [Fact]
    public void ACardLeadsToItsUnitAndItsStatsByLevel()
    {
        TableCardData cardTableData = TableCard.GetData(12);
        Assert.Equal(UnitSummonType.Unit, cardTableData.unitSummonType);
        Assert.Equal(3, TableCard.GetSummonCost(12));
        Assert.Equal(new List<int> { 12 }, cardTableData.unitLinkList);
        Assert.Equal(UnitCreateType.UnitCommon, TableUnit.GetCreateType(cardTableData.unitLinkList[0]));

        // As InGameSummonDataBase reads it: the card's stat link, then the stat row of level 2.
        TableUnitStatControlData statControlTableData = TableUnitStatControl.GetData(cardTableData.unitLinkStatList[0]);
        TableUnitStatData statTableData = TableUnitStat.GetData(statControlTableData.statTableLinkList[2 - 1]);
        Assert.Equal(2, statTableData.unitLv);
        Assert.Equal(165, statTableData.baseHp);
    }

    [Fact]
    public void TheTrainingStageAndItsAI()
    {
        // The stage row is the tier's: castle card in the middle line, guardians on the others.
        Assert.Equal(new List<int> { 2, 1, 2 }, TableStage.GetPlacementUnitList((int)LadderTier.Prologue));
        int tileInitTableNo = TableStage.GetTileInitTableList((int)LadderTier.Prologue)[0];
        Assert.Equal(new List<int> { 0, 1, 2 }, TableStageTileInit.GetTeam1TileNoList(tileInitTableNo));
        Assert.Equal(9, TableStage.GetAlliesFixedTileCount(LadderTier.Prologue));

        int aiTableNo = TableLadderTier.GetTrainingAILinkList((int)LadderTier.Prologue)[0];
        TableTutorialAIData aiTableData = TableTutorialAI.GetData(aiTableNo);
        Assert.Equal(5, aiTableData.unitNoLinkList.Count);
        Assert.Equal(21, TableAIFunction.GetData(aiTableData.aIFunctionData).aIFunctionTypeList.Count);
        Assert.Equal(new List<int> { 1 }, TableAIBaseInfo.GetData(1).aICardLvList);
        Assert.Equal(0, TableAICalibration.GetData(aiTableData.calibrationData).aICastleLv);

        // On a device whose culture writes a decimal comma the stage still gains 0.5 mana a step.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo decimalComma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        decimalComma.NumberFormat.NumberDecimalSeparator = ",";
        decimalComma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = decimalComma;
        try
        {
            TableSingletonManager.ClearAllTableSingleton();
            Assert.Equal(0.5f, TableStage.GetIncreaseMana((int)LadderTier.Prologue));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
