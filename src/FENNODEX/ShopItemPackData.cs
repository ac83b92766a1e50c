
/*
 * Client-side state of shop item packs. ShopItemPackData tracks a pack's table number, purchase
 * counts, and its refresh and expiry times as strings; ShopCardData adds the card table number the
 * pack holds. Instances come from the constructors or from an HTTP response through Decode.
 * Because no setter is public, outside code changes them afterwards only through the Update
 * methods.
 */
namespace FENNODEX
{
    public class ShopItemPackData
    {
        public ShopItemPackData() { }

        public ShopItemPackData(int tableNo_,
                                int buyCount_,
                                string nextRefreshTime_,
                                string endExposeTime_)
        {
            tableNo = tableNo_;
            buyCount = buyCount_;
            nextRefreshTime = nextRefreshTime_;
            endExposeTime = endExposeTime_;
        }

        /// <summary>
        /// Setters are protected so ShopCardData's constructor can assign the inherited values.
        /// </summary>
        public int tableNo { get; protected set; }

        /// <summary>
        ///  해당 아이템팩 구매 횟수
        /// </summary>
        public int buyCount { get; protected set; }

        /// <summary>
        /// 누적 구매 횟수
        /// </summary>
        public int accumulatedBuyCount { get; protected set; }

        /// <summary>
        /// 아이템팩 갱신 시간
        /// </summary>
        public string nextRefreshTime { get; protected set; }

        /// <summary>
        /// 아이템팩 만료 시간
        /// </summary>
        public string endExposeTime { get; protected set; }

        /// <summary>
        /// Passes the whole conversion to HTTPResponse.Decode and returns its result unchanged.
        /// </summary>
        public static ShopItemPackData Decode(HTTPResponse res)
        {
            ShopItemPackData packData = res.Decode<ShopItemPackData>();
            return packData;
        }

        /// <summary>
        /// Sets both counts together; neither constructor sets accumulatedBuyCount, so it stays 0
        /// until this method or Decode gives it a value.
        /// </summary>
        public void UpdateBuyCount(int buyCount_, int accumulatedBuyCount_)
        {
            buyCount = buyCount_;
            accumulatedBuyCount = accumulatedBuyCount_;
        }

        /// <summary>
        /// Stores the strings as given, with no parsing and no check of refresh against expiry
        /// time.
        /// </summary>
        public void UpdateTimes(string nextRefreshTime_, string endExposeTime_)
        {
            nextRefreshTime = nextRefreshTime_;
            endExposeTime = endExposeTime_;
        }
    }

    public class ShopCardData : ShopItemPackData
    {
        public ShopCardData() { }

        /// <summary>
        /// Assigns the inherited values directly instead of calling the base constructor; neither
        /// constructor sets idx.
        /// </summary>
        public ShopCardData(int tableNo_,
                            int cardTableNo_,
                            int buyCount_,
                            string nextRefreshTime_,
                            string endExposeTime_)
        {
            tableNo = tableNo_;
            cardTableNo = cardTableNo_;
            buyCount = buyCount_;
            nextRefreshTime = nextRefreshTime_;
            endExposeTime = endExposeTime_;
        }

        /// <summary>
        /// 상품주머니에 들어가는 카드테이블 번호
        /// </summary>
        public int cardTableNo { get; private set; }

        /// <summary>
        /// 그링디 배치 몇번째칸의 몇번째 아이템 인가
        /// </summary>
        public int idx { get; private set; }

        public static ShopCardData Decode(HTTPResponse res)
        {
            ShopCardData packData = res.Decode<ShopCardData>();
            return packData;
        }

        /// <summary>
        /// Changes only the card table number and leaves the counts and times as they are.
        /// </summary>
        public void UpdateCardTableNo(int cardTableNo_)
        {
            cardTableNo = cardTableNo_;
        }

    }
}
