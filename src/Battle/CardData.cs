using QUADABEX;
using FENNODEX;

/// <summary>
/// One card the user holds (or a card in a battle deck): its number, table row, level and copies.
/// A costume changes the table row shown; the card's own row stays its origin.
/// </summary>
public class CardData
{
    private ulong _cardNo;
    private int _tableNo;
    private int _baseTableNo;
    private int _originTableNo = -1;
    private int _level;
    private int _quantity;
    private int _slotCount;
    private TransformationData _transformationData;

    public CardData(ulong cardNo_, int tableNo_, int level_, int quantity_, int slotCount_)
    {
        _cardNo = cardNo_;
        _tableNo = tableNo_;
        _baseTableNo = tableNo_;
        _level = level_;
        _quantity = quantity_;
        _slotCount = slotCount_;
    }

    public ulong cardNo { get { return _cardNo; } }
    public int tableNo { get { return _tableNo; } }
    public int level { get { return _level; } }
    public int quantity { get { return _quantity; } }
    public int slotCount { get { return _slotCount; } }
    public TransformationData transformationData { get { return _transformationData; } }

    public TableCardData cardTableData { get { return TableCard.GetData(_tableNo); } }

    /// <summary>
    /// The card this one was made from: a costume card's row gives the card it dresses.
    /// </summary>
    public int originTableNo
    {
        get
        {
            if (_originTableNo < 0)
            {
                _originTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData)
                    .GetOriginCardTableNoBySpecialCardTableNo(_baseTableNo);
            }

            return _originTableNo;
        }
    }

    public int maxLevel
    {
        get
        {
            return TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardMaxLevelData>(TableCustomDataManager.TableCustomDataType.kCardMaxLevelData)
                .GetCardMaxLevel(TableCard.GetData(originTableNo).rarity);
        }
    }

    /// <summary>
    /// The ladder tier at which the card appears; NONE for a card no tier lists.
    /// </summary>
    public LadderTier ladderTier
    {
        get
        {
            return TableCustomDataManager.GetTableCustomData<TableCustomDataManager.UnitLadderTierData>(TableCustomDataManager.TableCustomDataType.kUnitLadderTier)
                .GetUnitAppearLadderTier(originTableNo);
        }
    }

    public void SetTransformationData(TransformationData transformationData_)
    {
        _transformationData = transformationData_;
    }

    /// <summary>
    /// Turns the card into its other form; a second call turns it back.
    /// </summary>
    public void ChangeCard()
    {
        if (_transformationData == null)
        {
            return;
        }

        int otherTableNo = _tableNo;
        _tableNo = _transformationData.subTableNo;
        _transformationData = new TransformationData(otherTableNo);
    }

    /// <summary>
    /// Puts on a costume: the card shows the costume's row from now on.
    /// </summary>
    public void SetSpecialData(int specialCardTableNo, int slotIndex)
    {
        _tableNo = specialCardTableNo;
    }

    public void UpdateCardData(CardData data)
    {
        UpdateCardData(data.level, data.quantity, data.slotCount);
    }

    public void UpdateCardData(int level_, int quantity_, int slotCount_)
    {
        _level = level_;
        _quantity = quantity_;
        _slotCount = slotCount_;
    }

    public void UpdateDeltaQtyCardData(int deltaQuantity)
    {
        _quantity += deltaQuantity;
    }
}

/// <summary>
/// The other form a card can take in battle (its sub card's table row).
/// </summary>
public class TransformationData
{
    private int _subTableNo;

    public TransformationData(int subTableNo_)
    {
        _subTableNo = subTableNo_;
    }

    public int subTableNo { get { return _subTableNo; } }
}
