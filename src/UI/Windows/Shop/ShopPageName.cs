namespace ValviNia.UI.Windows.Shop
{
    /// <summary>
    /// In the order of the shop's pages; a page is opened by its index.
    /// Lives is last, as GameRoomPaid leaves that page out.
    /// </summary>
    public enum ShopPageName
    {
        Boosters,
        Coins,
        Paws,
        Lives
    }
}
