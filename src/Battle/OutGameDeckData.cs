using System.Collections.Generic;

/// <summary>
/// One of the user's saved decks: its index and the numbers of the cards in it, in deck order.
/// </summary>
public class OutGameDeckData
{
    private int _deckIndex;
    private List<ulong> _cardUnitNoList;

    public OutGameDeckData(int deckIndex_, List<ulong> cardUnitNoList_)
    {
        _deckIndex = deckIndex_;
        _cardUnitNoList = cardUnitNoList_;
    }

    public int deckIndex { get { return _deckIndex; } }
    public List<ulong> cardUnitNoList { get { return _cardUnitNoList; } }
}
